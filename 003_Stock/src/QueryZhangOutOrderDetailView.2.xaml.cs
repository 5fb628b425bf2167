using Business;

using Plugin.Media.Abstractions;

using SkiaSharp;

using System.Timers;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    public partial class QueryZhangOutOrderDetailView : Frame.BaseContentPage
    {
        public QueryZhangOutOrderDetailView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Title bar stays 40 high, the list fills below it; the bar takes full height while its
        /// dialog or query is shown.
        /// </summary>
        private void InitializeComponent()
        {
            var pageResources = new ResourceDictionary();
            var detailTemplateLoader = new ZhangDetailItemTemplate { root = this };
            var detailTemplate = new DataTemplate(detailTemplateLoader.LoadDataTemplate);
            detailTemplateLoader.parentValues = new object[] { detailTemplate, pageResources, this };
            pageResources.Add("PiaoOutQueryDetial_DataTemplate", detailTemplate);
            Resources = pageResources;

            var rootLayout = new RelativeLayout();

            var listPanel = new StackLayout
            {
                Padding = new Thickness(10)
            };

            listview_zhangdetail = new ListView();
            listview_zhangdetail.SetBinding(ListView.RowHeightProperty, "rowHeight");
            listview_zhangdetail.ItemTemplate = (DataTemplate)Resources["PiaoOutQueryDetial_DataTemplate"];
            listview_zhangdetail.VerticalOptions = LayoutOptions.FillAndExpand;
            listview_zhangdetail.ItemSelected += ListView_ItemSelected;
            listview_zhangdetail.SetBinding(ListView.ItemsSourceProperty, "zhangOutQuery_PiaoOuts");
            listPanel.Children.Add(listview_zhangdetail);

            rootLayout.Children.Add(
                listPanel,
                yConstraint: Constraint.Constant(40),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height - 40));

            TopTitleBtnView = new Frame.TopTitleButtonView();
            Grid.SetRow(TopTitleBtnView, 0);
            TopTitleBtnView.SetValue(Frame.TopTitleButtonView.IsShowDialogProperty, false);
            TopTitleBtnView.SetBinding(Frame.TopTitleButtonView.TitleProperty, "Title");
            TopTitleBtnView.SetBinding(Frame.TopTitleButtonView.ItemsSourceProperty, "MenubtnLists");

            TopTitleBtnView.Triggers.Add(new Trigger(typeof(Frame.TopTitleButtonView))
            {
                Property = Frame.TopTitleButtonView.IsShowDialogProperty,
                Value = true,
                Setters =
                {
                    new Setter
                    {
                        Property = RelativeLayout.HeightConstraintProperty,
                        Value = Constraint.RelativeToParent(parent => parent.Height)
                    }
                }
            });
            TopTitleBtnView.Triggers.Add(new Trigger(typeof(Frame.TopTitleButtonView))
            {
                Property = Frame.TopTitleButtonView.IsShowQueryProperty,
                Value = true,
                Setters =
                {
                    new Setter
                    {
                        Property = RelativeLayout.HeightConstraintProperty,
                        Value = Constraint.RelativeToParent(parent => parent.Height)
                    }
                }
            });

            rootLayout.Children.Add(
                TopTitleBtnView,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.Constant(40));

            Content = rootLayout;
        }
    }
}
