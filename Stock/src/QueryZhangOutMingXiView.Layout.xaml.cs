/*
 * Builds the 销售明细 page in code: a date bar, a list of zhangOutQueries, a zero-height search row,
 * and a title bar on top.
 */
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    public partial class QueryZhangOutMingXiView : BaseContentPage
    {
        private Grid BackLayout;
        private Picker Picker_时间单位;
        private RelativeLayout SearchLayout;
        private ListView ZhangOutListView;
        private DatePicker dp_开始日期, dp_结束日期;

        /// <summary>
        /// Title bar is added last to overlay the list; triggers stretch it to full height.
        /// </summary>
        private void InitializeComponent()
        {
            var rootLayout = new RelativeLayout();

            BackLayout = new Grid();
            RelativeLayout.SetYConstraint(BackLayout, Constraint.RelativeToParent(parent => 40d));
            RelativeLayout.SetHeightConstraint(BackLayout, Constraint.RelativeToParent(parent => parent.Height - 40d));
            BackLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60d) });
            BackLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            BackLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0d) });

            // Date range and time unit bar
            var dateBar = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10d, 0d, 10d, 0d)
            };
            Grid.SetRow(dateBar, 0);

            dp_开始日期 = new DatePicker
            {
                WidthRequest = 90d,
                FontSize = 13d,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            dp_开始日期.SetBinding(DatePicker.DateProperty, "开始日期", BindingMode.TwoWay);
            dateBar.Children.Add(dp_开始日期);

            var toLabel = new Label
            {
                Text = "至",
                FontSize = 13d,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            dateBar.Children.Add(toLabel);

            dp_结束日期 = new DatePicker
            {
                WidthRequest = 90d,
                FontSize = 13d,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            dp_结束日期.SetBinding(DatePicker.DateProperty, "结束日期", BindingMode.TwoWay);
            dateBar.Children.Add(dp_结束日期);

            var unitLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            Picker_时间单位 = new Picker
            {
                FontSize = 14d,
                WidthRequest = 70d
            };
            Picker_时间单位.SetBinding(Picker.ItemsSourceProperty, "DateUnits");
            Picker_时间单位.SetBinding(Picker.SelectedItemProperty, "DateUnit_Now");
            unitLayout.Children.Add(Picker_时间单位);

            var unitImage = new Image
            {
                Source = ImageSource.FromFile("xialablue.png"),
                HeightRequest = 25d,
                WidthRequest = 25d
            };
            var unitTap = new TapGestureRecognizer();
            unitTap.Tapped += Picker_时间单位选择;
            unitImage.GestureRecognizers.Add(unitTap);
            unitLayout.Children.Add(unitImage);

            dateBar.Children.Add(unitLayout);
            BackLayout.Children.Add(dateBar);

            // Ledger list
            ZhangOutListView = new ListView
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            ZhangOutListView.SetBinding(ListView.RowHeightProperty, "rowHeight");
            Grid.SetRow(ZhangOutListView, 1);
            ZhangOutListView.ItemSelected += listViewTest_ItemSelected;
            ZhangOutListView.ItemAppearing += ListView_ItemAppearing;
            ZhangOutListView.SetBinding(ListView.ItemsSourceProperty, "zhangOutQueries");

            var footerLayout = new StackLayout { HeightRequest = 30d };
            var loadAllLabel = new Label
            {
                Text = "已经加载全部",
                FontSize = 14d,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            loadAllLabel.SetBinding(VisualElement.IsVisibleProperty, "IsLoadAll");
            footerLayout.Children.Add(loadAllLabel);
            ZhangOutListView.Footer = footerLayout;

            var itemTemplate = new DataTemplate();
            var itemTemplateLoader = new ZhangOutMingXiItemTemplate
            {
                parentValues = new object[] { itemTemplate, ZhangOutListView, BackLayout, rootLayout, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)itemTemplate).LoadTemplate = itemTemplateLoader.LoadDataTemplate;
            ZhangOutListView.ItemTemplate = itemTemplate;

            BackLayout.Children.Add(ZhangOutListView);

            // Search panel
            SearchLayout = new RelativeLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["TransparentBackColor"]
            };
            Grid.SetRow(SearchLayout, 2);
            var closeSearchTap = new TapGestureRecognizer();
            closeSearchTap.Tapped += CloseSearchLayout;
            SearchLayout.GestureRecognizers.Add(closeSearchTap);

            var searchPanel = new StackLayout
            {
                BackgroundColor = Color.LightGray,
                Spacing = 1d
            };
            RelativeLayout.SetXConstraint(searchPanel, Constraint.RelativeToParent(parent => parent.Width - 300d));
            RelativeLayout.SetWidthConstraint(searchPanel, Constraint.RelativeToParent(parent => 300d));
            var searchPanelTap = new TapGestureRecognizer();
            searchPanelTap.Tapped += TapGestureRecognizer_Tapped;
            searchPanel.GestureRecognizers.Add(searchPanelTap);

            var customerRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40d,
                BackgroundColor = Color.White
            };
            customerRow.Children.Add(new Label
            {
                WidthRequest = 80d,
                FontSize = 14d,
                Text = "顾客",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15d, 0d, 0d, 0d)
            });
            var customerEntry = new Entry
            {
                FontSize = 14d,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            customerEntry.SetBinding(Entry.TextProperty, "顾客名称", BindingMode.TwoWay);
            customerRow.Children.Add(customerEntry);
            searchPanel.Children.Add(customerRow);

            var pinyinRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40d,
                BackgroundColor = Color.White
            };
            pinyinRow.Children.Add(new Label
            {
                WidthRequest = 80d,
                FontSize = 14d,
                Text = "拼音码",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15d, 0d, 0d, 0d)
            });
            var pinyinEntry = new Entry
            {
                FontSize = 14d,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            pinyinEntry.SetBinding(Entry.TextProperty, "拼音码", BindingMode.TwoWay);
            pinyinRow.Children.Add(pinyinEntry);
            searchPanel.Children.Add(pinyinRow);

            var productRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40d,
                BackgroundColor = Color.White
            };
            productRow.Children.Add(new Label
            {
                WidthRequest = 80d,
                FontSize = 14d,
                Text = "品名",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15d, 0d, 0d, 0d)
            });
            var productEntry = new Entry
            {
                FontSize = 14d,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            productEntry.SetBinding(Entry.TextProperty, "品名", BindingMode.TwoWay);
            productRow.Children.Add(productEntry);
            searchPanel.Children.Add(productRow);

            var buttonRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 44d,
                BackgroundColor = Color.White
            };
            var queryButton = new Button
            {
                HeightRequest = 40d,
                Text = "查询",
                FontSize = 16d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(40d, 2d, 40d, 2d),
                Style = (Style)Application.Current.Resources["BlackFontColorBtn"]
            };
            queryButton.Clicked += Button_Clicked;
            buttonRow.Children.Add(queryButton);
            searchPanel.Children.Add(buttonRow);

            ((System.Collections.Generic.ICollection<View>)SearchLayout.Children).Add(searchPanel);
            BackLayout.Children.Add(SearchLayout);

            ((System.Collections.Generic.ICollection<View>)rootLayout.Children).Add(BackLayout);

            // Title bar
            TopTitleBtnView = new TopTitleButtonView();
            RelativeLayout.SetWidthConstraint(TopTitleBtnView, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(TopTitleBtnView, Constraint.RelativeToParent(parent => 40d));
            Grid.SetRow(TopTitleBtnView, 0);
            TopTitleBtnView.SetValue(TopTitleButtonView.IsShowDialogProperty, false);
            TopTitleBtnView.SetBinding(TopTitleButtonView.TitleProperty, "Title");
            TopTitleBtnView.SetBinding(TopTitleButtonView.ItemsSourceProperty, "MenubtnLists");

            var showDialogTrigger = new Trigger(typeof(TopTitleButtonView))
            {
                Property = TopTitleButtonView.IsShowDialogProperty,
                Value = true
            };
            showDialogTrigger.Setters.Add(new Setter
            {
                Property = RelativeLayout.HeightConstraintProperty,
                Value = Constraint.RelativeToParent(parent => parent.Height)
            });
            TopTitleBtnView.Triggers.Add(showDialogTrigger);

            var showQueryTrigger = new Trigger(typeof(TopTitleButtonView))
            {
                Property = TopTitleButtonView.IsShowQueryProperty,
                Value = true
            };
            showQueryTrigger.Setters.Add(new Setter
            {
                Property = RelativeLayout.HeightConstraintProperty,
                Value = Constraint.RelativeToParent(parent => parent.Height)
            });
            TopTitleBtnView.Triggers.Add(showQueryTrigger);

            ((System.Collections.Generic.ICollection<View>)rootLayout.Children).Add(TopTitleBtnView);

            Content = rootLayout;
        }
	}
}
