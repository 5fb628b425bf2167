/*
 * Builds the order-line page in code: one ViewCell template is created, stored in the page
 * Resources under PiaoOutQueryDetial_DataTemplate, and read back for the list bound to
 * zhangOutQuery_PiaoOuts. Each cell shows the customer name above a wrap of labels, one per entry
 * in 列, with DgvColumnSetBehavior given QueryZhangOutOrderDetailViewModel.SelectedColumnNames.
 */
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
        private ListView listview_zhangdetail;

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

        /// <summary>
        /// The row of the list, as the page's XAML template lays it out: the customer, then the
        /// order line's labels shown as SelectedColumnNames says.
        /// </summary>
        private sealed class ZhangDetailItemTemplate
        {
            /// <summary>
            /// Filled only after the DataTemplate exists, because the template itself is one of
            /// these values.
            /// </summary>
            internal object[] parentValues;
            internal QueryZhangOutOrderDetailView root;

            /// <summary>
            /// Each entry gives the binding path (also the label's StyleId), then its format
            /// string, then an optional style key; 数量 3.50 shows as 数量：3.5, and the two date
            /// columns show only yyyy-MM-dd, with no time.
            /// </summary>
            static readonly string[][] 列 =
            {
                new[] { "票号", "票号：{0}" }, new[] { "品名", "品名：{0}" }, new[] { "品牌", "品牌：{0}" }, new[] { "规格", "规格：{0}" }, new[] { "单位", "单位：{0}" },
                new[] { "条码", "条码：{0}" }, new[] { "数量", "数量：{0:0.##}" }, new[] { "售价", "售价：{0:0.##}" }, new[] { "备注", "备注：{0}", "LabelEnd" },
                new[] { "备注1", "备注1：{0}", "LabelEnd" }, new[] { "零售价", "零售价：{0}", "LabelEnd" }, new[] { "单据号", "单据号：{0}" },
                new[] { "经办人", "经办人：{0}", "LabelEnd" }, new[] { "已销售", "已销售：{0}", "LabelEnd" }, new[] { "未出库", "未出库：{0}", "LabelEnd" },
                new[] { "操作员", "操作员：{0}", "LabelEnd" }, new[] { "帐备注", "帐备注：{0}", "LabelEnd" }, new[] { "顾客分类", "顾客分类：{0}", "LabelEnd" },
                new[] { "录入日期", "录入日期：{0:yyyy-MM-dd}", "LabelEnd" }, new[] { "交货日期", "交货日期：{0:yyyy-MM-dd}", "LabelEnd" },
                new[] { "仓库名称", "仓库名称：{0}", "LabelEnd" }, new[] { "联系电话", "联系电话：{0}", "LabelEnd" }, new[] { "顾客地址", "顾客地址：{0}", "LabelEnd" },
                new[] { "商品备注", "商品备注：{0}", "LabelEnd" }, new[] { "商家编码", "商家编码：{0}", "LabelEnd" }, new[] { "顾客分类2", "顾客分类2：{0}", "LabelEnd" },
                new[] { "联系方式2", "联系方式2：{0}", "LabelEnd" }, new[] { "顾客所属区域", "顾客所属区域：{0}", "LabelEnd" },
            };

            /// <summary>
            /// The resource indexer throws if the key is missing from the application resources.
            /// </summary>
            static Style 样式(string key) => (Style)Application.Current.Resources[key];

            /// <summary>
            /// Runs once for each cell the list creates, so every cell gets its own labels and
            /// behavior.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var grid = new Grid { Padding = new Thickness(6), RowSpacing = 0 };
                // Row 0, 32 high, holds the customer name; the star row takes the label wrap.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(32) });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                var 顾客名称 = new Label { StyleId = "顾客名称", Style = 样式("TitleStyle"), Margin = new Thickness(10, 0, 0, 0), VerticalOptions = LayoutOptions.EndAndExpand };
                顾客名称.SetBinding(Label.TextProperty, "顾客名称");
                grid.Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0, Children = { 顾客名称 } });

                var wrapLayout = new Frame.WrapLayout { StyleId = "wrapLayout", VerticalOptions = LayoutOptions.Start };
                Grid.SetRow(wrapLayout, 1);
                // The static column list is read at the moment each cell is built.
                wrapLayout.Behaviors.Add(new Frame.DgvColumnSetBehavior { SelectedColumnNames = QueryZhangOutOrderDetailViewModel.SelectedColumnNames });
                foreach (var c in 列)
                {
                    var label = new Label { StyleId = c[0], FontSize = 13, Margin = new Thickness(10, 3, 0, 3) };
                    // Only entries with a third item get a named style.
                    if (c.Length > 2)
                        label.Style = 样式(c[2]);
                    label.SetBinding(Label.TextProperty, new Binding(c[0], stringFormat: c[1]));
                    wrapLayout.Children.Add(label);
                }
                grid.Children.Add(wrapLayout);
                return new ViewCell { View = grid };
            }
        }
    }
}
