/*
 * Builds the sales-slip query page in code: a date bar, a bound result list and a search panel in
 * grid row 2, under a 40-high title bar.
 */
using Frame;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using Business;
using Xamarin.Essentials;
using Acr.UserDialogs;

namespace Stock
{
	public partial class QueryPiaoOutView : BaseContentPage
	{
        private Grid BackLayout;
        private DatePicker dp_开始日期, dp_结束日期;
        private Picker Picker_时间单位, Picker_仓库选择, Picker_票状态选择, Picker_销售方式选择;
        private ListView myListView;
        /// <summary>
        /// Lies in grid row 2, whose height starts at 0; its 300-wide panel is pinned to the right
        /// edge.
        /// </summary>
        private RelativeLayout SearchLayout;

        /// <summary>
        /// Builds the page in code; BackLayout sits 40 below the top, under the 40-high title bar.
        /// </summary>
        private void InitializeComponent()
        {
            RelativeLayout rootLayout = new RelativeLayout();

            BackLayout = new Grid();
            BackLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            BackLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            BackLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });

            StackLayout dateLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 0, 10, 0)
            };
            Grid.SetRow(dateLayout, 0);

            dp_开始日期 = new DatePicker
            {
                WidthRequest = 90,
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            dp_开始日期.SetBinding(DatePicker.DateProperty, "开始日期", BindingMode.TwoWay);
            dateLayout.Children.Add(dp_开始日期);

            Label toLabel = new Label
            {
                Text = "至",
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            dateLayout.Children.Add(toLabel);

            dp_结束日期 = new DatePicker
            {
                WidthRequest = 90,
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            dp_结束日期.SetBinding(DatePicker.DateProperty, "结束日期", BindingMode.TwoWay);
            dateLayout.Children.Add(dp_结束日期);

            StackLayout dateUnitLayout = new StackLayout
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
            Picker_时间单位.SetBinding(Picker.ItemsSourceProperty, "DateUnits");
            Picker_时间单位.SetBinding(Picker.SelectedItemProperty, "DateUnit_Now");
            dateUnitLayout.Children.Add(Picker_时间单位);

            Image dateUnitImage = new Image
            {
                Source = "xialablue.png",
                HeightRequest = 25,
                WidthRequest = 25
            };
            TapGestureRecognizer dateUnitTap = new TapGestureRecognizer();
            dateUnitTap.Tapped += Picker_时间单位选择;
            dateUnitImage.GestureRecognizers.Add(dateUnitTap);
            dateUnitLayout.Children.Add(dateUnitImage);

            dateLayout.Children.Add(dateUnitLayout);
            BackLayout.Children.Add(dateLayout);

            myListView = new ListView
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(myListView, 1);
            myListView.SetBinding(ListView.RowHeightProperty, "rowHeight");
            myListView.ItemSelected += listViewTest_ItemSelected;
            myListView.SetBinding(ListView.ItemsSourceProperty, "PiaoOutQueries");

            StackLayout footerLayout = new StackLayout
            {
                HeightRequest = 30
            };
            Label loadAllLabel = new Label
            {
                Text = "已经加载全部",
                FontSize = 14,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            loadAllLabel.SetBinding(VisualElement.IsVisibleProperty, "IsLoadAll");
            footerLayout.Children.Add(loadAllLabel);
            myListView.Footer = footerLayout;

            myListView.ItemTemplate = new DataTemplate(CreateItemCell);

            BackLayout.Children.Add(myListView);

            SearchLayout = new RelativeLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["TransparentBackColor"]
            };
            Grid.SetRow(SearchLayout, 2);
            TapGestureRecognizer closeSearchTap = new TapGestureRecognizer();
            closeSearchTap.Tapped += CloseSearchLayout;
            SearchLayout.GestureRecognizers.Add(closeSearchTap);

            StackLayout searchPanel = new StackLayout
            {
                BackgroundColor = Color.LightGray,
                Spacing = 1
            };
            TapGestureRecognizer searchPanelTap = new TapGestureRecognizer();
            searchPanelTap.Tapped += TapGestureRecognizer_Tapped;
            searchPanel.GestureRecognizers.Add(searchPanelTap);

            StackLayout customerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            Label customerLabel = new Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = "顾客名称",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0)
            };
            customerLayout.Children.Add(customerLabel);
            Entry customerEntry = new Entry
            {
                FontSize = 14,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            customerEntry.SetBinding(Entry.TextProperty, "CustOmerName", BindingMode.TwoWay);
            customerLayout.Children.Add(customerEntry);
            searchPanel.Children.Add(customerLayout);

            StackLayout libLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            Label libLabel = new Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = "仓库",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0)
            };
            libLayout.Children.Add(libLabel);
            Picker_仓库选择 = new Picker
            {
                Title = "请选择仓库",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemDisplayBinding = new Binding("仓库名称")
            };
            Picker_仓库选择.SetBinding(Picker.ItemsSourceProperty, "Libs");
            Picker_仓库选择.SetBinding(Picker.SelectedItemProperty, "Now_Lib", BindingMode.TwoWay);
            Picker_仓库选择.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled仓库");
            libLayout.Children.Add(Picker_仓库选择);
            Image libImage = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = "dropdown.png",
                HeightRequest = 34,
                WidthRequest = 34,
                Margin = new Thickness(5, 2, 5, 2)
            };
            libImage.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled仓库");
            TapGestureRecognizer libTap = new TapGestureRecognizer();
            libTap.Tapped += Picker_仓库选择Tapped;
            libImage.GestureRecognizers.Add(libTap);
            libLayout.Children.Add(libImage);
            searchPanel.Children.Add(libLayout);

            StackLayout saleModeLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            Label saleModeLabel = new Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = "销售方式",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0)
            };
            saleModeLayout.Children.Add(saleModeLabel);
            Picker_销售方式选择 = new Picker
            {
                Title = "请选择销售方式",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Picker_销售方式选择.SetBinding(Picker.ItemsSourceProperty, "XiaoShouFangShis");
            Picker_销售方式选择.SetBinding(Picker.SelectedItemProperty, "Now_XiaoShouFangShi", BindingMode.TwoWay);
            saleModeLayout.Children.Add(Picker_销售方式选择);
            Image saleModeImage = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = "dropdown.png",
                HeightRequest = 34,
                WidthRequest = 34,
                Margin = new Thickness(5, 2, 5, 2)
            };
            TapGestureRecognizer saleModeTap = new TapGestureRecognizer();
            saleModeTap.Tapped += Picker_销售方式选择Tapped;
            saleModeImage.GestureRecognizers.Add(saleModeTap);
            saleModeLayout.Children.Add(saleModeImage);
            searchPanel.Children.Add(saleModeLayout);

            StackLayout piaoStateLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            Label piaoStateLabel = new Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = "票状态",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0)
            };
            piaoStateLayout.Children.Add(piaoStateLabel);
            Picker_票状态选择 = new Picker
            {
                Title = "请选择票状态",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Picker_票状态选择.SetBinding(Picker.ItemsSourceProperty, "PiaoStates");
            Picker_票状态选择.SetBinding(Picker.SelectedItemProperty, "Now_PiaoState", BindingMode.TwoWay);
            piaoStateLayout.Children.Add(Picker_票状态选择);
            Image piaoStateImage = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = "dropdown.png",
                HeightRequest = 34,
                WidthRequest = 34,
                Margin = new Thickness(5, 2, 5, 2)
            };
            TapGestureRecognizer piaoStateTap = new TapGestureRecognizer();
            piaoStateTap.Tapped += Picker_票状态选择Tapped;
            piaoStateImage.GestureRecognizers.Add(piaoStateTap);
            piaoStateLayout.Children.Add(piaoStateImage);
            searchPanel.Children.Add(piaoStateLayout);

            StackLayout buttonLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 44,
                BackgroundColor = Color.White
            };
            Button queryButton = new Button
            {
                HeightRequest = 40,
                Text = "查询",
                FontSize = 16,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(40, 2, 40, 2),
                Style = (Style)Application.Current.Resources["BlackFontColorBtn"]
            };
            queryButton.Clicked += Button_Clicked;
            buttonLayout.Children.Add(queryButton);
            searchPanel.Children.Add(buttonLayout);

            SearchLayout.Children.Add(searchPanel,
                xConstraint: Constraint.RelativeToParent(parent => parent.Width - 300),
                widthConstraint: Constraint.RelativeToParent(parent => 300));
            BackLayout.Children.Add(SearchLayout);

            rootLayout.Children.Add(BackLayout,
                yConstraint: Constraint.RelativeToParent(parent => 40),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height - 40));

            TopTitleBtnView = new TopTitleButtonView();
            Grid.SetRow(TopTitleBtnView, 0);
            TopTitleBtnView.SetValue(TopTitleButtonView.IsShowDialogProperty, false);
            TopTitleBtnView.SetBinding(TopTitleButtonView.TitleProperty, "Title");
            TopTitleBtnView.SetBinding(TopTitleButtonView.ItemsSourceProperty, "MenubtnLists");

            Trigger dialogTrigger = new Trigger(typeof(TopTitleButtonView))
            {
                Property = TopTitleButtonView.IsShowDialogProperty,
                Value = true
            };
            dialogTrigger.Setters.Add(new Setter
            {
                Property = RelativeLayout.HeightConstraintProperty,
                Value = Constraint.RelativeToParent(parent => parent.Height)
            });
            TopTitleBtnView.Triggers.Add(dialogTrigger);

            Trigger queryTrigger = new Trigger(typeof(TopTitleButtonView))
            {
                Property = TopTitleButtonView.IsShowQueryProperty,
                Value = true
            };
            queryTrigger.Setters.Add(new Setter
            {
                Property = RelativeLayout.HeightConstraintProperty,
                Value = Constraint.RelativeToParent(parent => parent.Height)
            });
            TopTitleBtnView.Triggers.Add(queryTrigger);

            rootLayout.Children.Add(TopTitleBtnView,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent => 40));

            Content = rootLayout;
        }
    }
}
