/*
 * Builds the purchase query page in code: a date bar, the result list, and a search panel with
 * keyword, warehouse, status and receipt-method pickers. The query button both raises Clicked and
 * runs RefreshPiao_Command.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Stock
{
    public partial class QueryZhangInView : global::Frame.BaseContentPage
    {
        private Grid BackLayout;
        private Picker Picker_仓库, Picker_入库方式, Picker_时间单位, Picker_票状态;
        private RelativeLayout SearchLayout;
        private ListView ZhangInListView;
        private DatePicker dp_开始日期, dp_结束日期;

        /// <summary>
        /// Search row starts zero-height; title bar fills page during dialog or query.
        /// </summary>
        private void InitializeComponent()
        {
            var pageLayout = new RelativeLayout();

            BackLayout = new Grid();
            BackLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            BackLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            BackLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });

            // Date range bar
            var dateBar = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 0, 10, 0)
            };
            Grid.SetRow(dateBar, 0);

            dp_开始日期 = new DatePicker
            {
                WidthRequest = 90,
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            dp_开始日期.SetBinding(DatePicker.DateProperty, new Binding("开始日期"));
            dateBar.Children.Add(dp_开始日期);

            var toLabel = new Label
            {
                Text = "至",
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            dateBar.Children.Add(toLabel);

            dp_结束日期 = new DatePicker
            {
                WidthRequest = 90,
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            dp_结束日期.SetBinding(DatePicker.DateProperty, new Binding("结束日期"));
            dateBar.Children.Add(dp_结束日期);

            var dateUnitLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            Picker_时间单位 = new Picker
            {
                FontSize = 14,
                WidthRequest = 70
            };
            Picker_时间单位.SetBinding(Picker.ItemsSourceProperty, new Binding("DateUnits"));
            Picker_时间单位.SetBinding(Picker.SelectedItemProperty, new Binding("DateUnit_Now"));
            dateUnitLayout.Children.Add(Picker_时间单位);

            var dateUnitImage = new Image
            {
                Source = "xialablue.png",
                HeightRequest = 25,
                WidthRequest = 25
            };
            var dateUnitTap = new TapGestureRecognizer();
            dateUnitTap.Tapped += Picker_时间单位选择;
            dateUnitImage.GestureRecognizers.Add(dateUnitTap);
            dateUnitLayout.Children.Add(dateUnitImage);

            dateBar.Children.Add(dateUnitLayout);
            BackLayout.Children.Add(dateBar);

            // Result list
            ZhangInListView = new ListView
            {
                Margin = new Thickness(10),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            ZhangInListView.SetBinding(ListView.RowHeightProperty, new Binding("rowHeight"));
            Grid.SetRow(ZhangInListView, 1);
            ZhangInListView.ItemSelected += listViewTest_ItemSelected;
            ZhangInListView.SetBinding(ListView.ItemsSourceProperty, new Binding("zhangInQueries"));

            var footerLayout = new StackLayout { HeightRequest = 30 };
            var loadAllLabel = new Label
            {
                Text = "已经加载全部",
                FontSize = 14,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            loadAllLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLoadAll"));
            footerLayout.Children.Add(loadAllLabel);
            ZhangInListView.Footer = footerLayout;

            ZhangInListView.ItemTemplate = new DataTemplate(CreateItemCell);

            BackLayout.Children.Add(ZhangInListView);

            // Search panel
            SearchLayout = new RelativeLayout();
            Grid.SetRow(SearchLayout, 2);
            SearchLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "TransparentBackColor");
            var closeSearchTap = new TapGestureRecognizer();
            closeSearchTap.Tapped += CloseSearchLayout;
            SearchLayout.GestureRecognizers.Add(closeSearchTap);

            var searchPanel = new StackLayout
            {
                BackgroundColor = Color.LightGray,
                Spacing = 1
            };
            var searchPanelTap = new TapGestureRecognizer();
            searchPanelTap.Tapped += TapGestureRecognizer_Tapped;
            searchPanel.GestureRecognizers.Add(searchPanelTap);

            // Goods keyword row
            var goodsRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            var goodsLabel = new Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = "商品",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0)
            };
            goodsRow.Children.Add(goodsLabel);
            var keywordEntry = new Entry
            {
                FontSize = 14,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            keywordEntry.SetBinding(Entry.TextProperty, new Binding("搜索关键字"));
            goodsRow.Children.Add(keywordEntry);
            searchPanel.Children.Add(goodsRow);

            // Warehouse row
            var libRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            var libLabel = new Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = "仓库",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0)
            };
            libRow.Children.Add(libLabel);
            Picker_仓库 = new Picker
            {
                Title = "请选择仓库",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Picker_仓库.SetBinding(Picker.ItemsSourceProperty, new Binding("Libs"));
            Picker_仓库.SetBinding(Picker.SelectedItemProperty, new Binding("Lib_Now"));
            Picker_仓库.ItemDisplayBinding = new Binding("仓库名称");
            Picker_仓库.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEnabled仓库"));
            libRow.Children.Add(Picker_仓库);
            var libImage = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = "dropdown.png",
                HeightRequest = 34,
                WidthRequest = 34,
                Margin = new Thickness(5, 2, 5, 2)
            };
            libImage.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEnabled仓库"));
            var libTap = new TapGestureRecognizer();
            libTap.Tapped += Picker_仓库Tapped;
            libImage.GestureRecognizers.Add(libTap);
            libRow.Children.Add(libImage);
            searchPanel.Children.Add(libRow);

            // Invoice status row
            var statusRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            var statusLabel = new Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = "票状态",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0)
            };
            statusRow.Children.Add(statusLabel);
            Picker_票状态 = new Picker
            {
                Title = "请选择票状态",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Picker_票状态.SetBinding(Picker.ItemsSourceProperty, new Binding("票状态s"));
            Picker_票状态.SetBinding(Picker.SelectedItemProperty, new Binding("票状态_Now"));
            statusRow.Children.Add(Picker_票状态);
            var statusImage = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = "dropdown.png",
                HeightRequest = 34,
                WidthRequest = 34,
                Margin = new Thickness(5, 2, 5, 2)
            };
            var statusTap = new TapGestureRecognizer();
            statusTap.Tapped += Picker_票状态Tapped;
            statusImage.GestureRecognizers.Add(statusTap);
            statusRow.Children.Add(statusImage);
            searchPanel.Children.Add(statusRow);

            // Receipt method row
            var methodRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            var methodLabel = new Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = "入库方式",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0)
            };
            methodRow.Children.Add(methodLabel);
            Picker_入库方式 = new Picker
            {
                Title = "请选择入库方式",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Picker_入库方式.SetBinding(Picker.ItemsSourceProperty, new Binding("入库方式s"));
            Picker_入库方式.SetBinding(Picker.SelectedItemProperty, new Binding("入库方式_Now"));
            methodRow.Children.Add(Picker_入库方式);
            var methodImage = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = "dropdown.png",
                HeightRequest = 34,
                WidthRequest = 34,
                Margin = new Thickness(5, 2, 5, 2)
            };
            var methodTap = new TapGestureRecognizer();
            methodTap.Tapped += Picker_入库方式Tapped;
            methodImage.GestureRecognizers.Add(methodTap);
            methodRow.Children.Add(methodImage);
            searchPanel.Children.Add(methodRow);

            // Query button row
            var buttonRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 44,
                BackgroundColor = Color.White
            };
            var queryButton = new Button
            {
                HeightRequest = 40,
                Text = "查询",
                FontSize = 16,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(40, 2, 40, 2)
            };
            queryButton.Clicked += Button_Clicked;
            queryButton.SetBinding(Button.CommandProperty, new Binding("RefreshPiao_Command"));
            queryButton.SetDynamicResource(VisualElement.StyleProperty, "BlackFontColorBtn");
            buttonRow.Children.Add(queryButton);
            searchPanel.Children.Add(buttonRow);

            SearchLayout.Children.Add(searchPanel,
                xConstraint: Constraint.RelativeToParent(parent => parent.Width - 300),
                widthConstraint: Constraint.RelativeToParent(parent => 300));

            BackLayout.Children.Add(SearchLayout);

            pageLayout.Children.Add(BackLayout,
                yConstraint: Constraint.RelativeToParent(parent => 40),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height - 40));

            // Title bar
            TopTitleBtnView = new global::Frame.TopTitleButtonView();
            Grid.SetRow(TopTitleBtnView, 0);
            TopTitleBtnView.SetValue(global::Frame.TopTitleButtonView.IsShowDialogProperty, false);
            TopTitleBtnView.SetBinding(global::Frame.TopTitleButtonView.TitleProperty, new Binding("Title"));
            TopTitleBtnView.SetBinding(global::Frame.TopTitleButtonView.ItemsSourceProperty, new Binding("MenubtnLists"));

            var dialogTrigger = new Trigger(typeof(global::Frame.TopTitleButtonView))
            {
                Property = global::Frame.TopTitleButtonView.IsShowDialogProperty,
                Value = true
            };
            dialogTrigger.Setters.Add(new Setter
            {
                Property = RelativeLayout.HeightConstraintProperty,
                Value = Constraint.RelativeToParent(parent => parent.Height)
            });
            TopTitleBtnView.Triggers.Add(dialogTrigger);

            var queryTrigger = new Trigger(typeof(global::Frame.TopTitleButtonView))
            {
                Property = global::Frame.TopTitleButtonView.IsShowQueryProperty,
                Value = true
            };
            queryTrigger.Setters.Add(new Setter
            {
                Property = RelativeLayout.HeightConstraintProperty,
                Value = Constraint.RelativeToParent(parent => parent.Height)
            });
            TopTitleBtnView.Triggers.Add(queryTrigger);

            pageLayout.Children.Add(TopTitleBtnView,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent => 40));

            Content = pageLayout;
        }
    }
}
