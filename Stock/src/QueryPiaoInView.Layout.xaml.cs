/*
 * Builds the purchase-slip query page in code. It has a date bar, the bound result list, a search
 * panel in a zero-height third grid row, and a 40-high title bar added last so it draws on top.
 */
using System;

using Xamarin.Forms;
using Frame;
using Business;

namespace Stock
{
    public partial class QueryPiaoInView : BaseContentPage
    {
        private QueryPiaoInView thislayout;
        private DatePicker dp_开始日期;
        private DatePicker dp_结束日期;
        private Picker Picker_时间单位;
        private ListView myListView;
        private RelativeLayout SearchLayout;
        private StackLayout SearchGrid;
        private Picker Picker_仓库;
        private Picker Picker_入库方式;
        private Picker Picker_票状态;

        private void InitializeComponent()
        {
            thislayout = this;
            var rootLayout = new RelativeLayout();

            var mainGrid = new Grid();
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });
            RelativeLayout.SetYConstraint(mainGrid, Constraint.RelativeToParent((a) => { return 40; }));
            RelativeLayout.SetHeightConstraint(mainGrid, Constraint.RelativeToParent((a) => { return a.Height - 40; }));

            #region 日期选择
            var dateLayout = new StackLayout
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

            dateLayout.Children.Add(new Label
            {
                Text = "至",
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });

            dp_结束日期 = new DatePicker
            {
                WidthRequest = 90,
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            dp_结束日期.SetBinding(DatePicker.DateProperty, "结束日期", BindingMode.TwoWay);
            dateLayout.Children.Add(dp_结束日期);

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
            Picker_时间单位.SetBinding(Picker.ItemsSourceProperty, "DateUnits");
            Picker_时间单位.SetBinding(Picker.SelectedItemProperty, "DateUnit_Now");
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
            dateLayout.Children.Add(dateUnitLayout);
            mainGrid.Children.Add(dateLayout);
            #endregion

            #region 查询结果列表
            myListView = new ListView
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(myListView, 1);
            myListView.SetBinding(ListView.RowHeightProperty, "rowHeight");
            myListView.ItemSelected += listViewTest_ItemSelected;
            myListView.SetBinding(ListView.ItemsSourceProperty, "piaoInQueries");

            var footerLayout = new StackLayout { HeightRequest = 30 };
            var loadAllLabel = new Label
            {
                Text = "已经加载全部",
                FontSize = 14,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            loadAllLabel.SetBinding(VisualElement.IsVisibleProperty, "IsLoadAll");
            footerLayout.Children.Add(loadAllLabel);
            myListView.Footer = footerLayout;

            myListView.ItemTemplate = new DataTemplate(LoadItemTemplate);
            mainGrid.Children.Add(myListView);
            #endregion

            #region 查询条件面板
            SearchLayout = new RelativeLayout();
            Grid.SetRow(SearchLayout, 2);
            SearchLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "TransparentBackColor");
            var searchLayoutTap = new TapGestureRecognizer();
            searchLayoutTap.Tapped += CloseSearchLayout;
            SearchLayout.GestureRecognizers.Add(searchLayoutTap);

            SearchGrid = new StackLayout
            {
                BackgroundColor = Color.LightGray,
                Spacing = 1
            };
            RelativeLayout.SetXConstraint(SearchGrid, Constraint.RelativeToParent((a) => { return a.Width - 300; }));
            RelativeLayout.SetWidthConstraint(SearchGrid, Constraint.RelativeToParent((a) => { return 300; }));
            var searchGridTap = new TapGestureRecognizer();
            searchGridTap.Tapped += TapGestureRecognizer_Tapped;
            SearchGrid.GestureRecognizers.Add(searchGridTap);

            var supplierLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            supplierLayout.Children.Add(new Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = "供应商名称",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0)
            });
            var supplierEntry = new Entry
            {
                FontSize = 14,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            supplierEntry.SetBinding(Entry.TextProperty, "供应商名称", BindingMode.TwoWay);
            supplierLayout.Children.Add(supplierEntry);
            SearchGrid.Children.Add(supplierLayout);

            var libLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            libLayout.Children.Add(new Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = "仓库",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0)
            });
            Picker_仓库 = new Picker
            {
                Title = "请选择仓库",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Picker_仓库.SetBinding(Picker.ItemsSourceProperty, "Libs");
            Picker_仓库.SetBinding(Picker.SelectedItemProperty, "Lib_Now", BindingMode.TwoWay);
            Picker_仓库.ItemDisplayBinding = new Binding("仓库名称");
            Picker_仓库.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled仓库");
            libLayout.Children.Add(Picker_仓库);
            var libImage = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = "dropdown.png",
                HeightRequest = 34,
                WidthRequest = 34,
                Margin = new Thickness(5, 2, 5, 2)
            };
            libImage.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled仓库");
            var libTap = new TapGestureRecognizer();
            libTap.Tapped += Picker_仓库Tapped;
            libImage.GestureRecognizers.Add(libTap);
            libLayout.Children.Add(libImage);
            SearchGrid.Children.Add(libLayout);

            var inTypeLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            inTypeLayout.Children.Add(new Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = "入库方式",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0)
            });
            Picker_入库方式 = new Picker
            {
                Title = "请选择入库方式",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Picker_入库方式.SetBinding(Picker.ItemsSourceProperty, "入库方式s");
            Picker_入库方式.SetBinding(Picker.SelectedItemProperty, "入库方式_Now", BindingMode.TwoWay);
            inTypeLayout.Children.Add(Picker_入库方式);
            var inTypeImage = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = "dropdown.png",
                HeightRequest = 34,
                WidthRequest = 34,
                Margin = new Thickness(5, 2, 5, 2)
            };
            var inTypeTap = new TapGestureRecognizer();
            inTypeTap.Tapped += Picker_入库方式Tapped;
            inTypeImage.GestureRecognizers.Add(inTypeTap);
            inTypeLayout.Children.Add(inTypeImage);
            SearchGrid.Children.Add(inTypeLayout);

            var stateLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            stateLayout.Children.Add(new Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = "票状态",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0)
            });
            Picker_票状态 = new Picker
            {
                Title = "请选择票状态",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Picker_票状态.SetBinding(Picker.ItemsSourceProperty, "票状态s");
            Picker_票状态.SetBinding(Picker.SelectedItemProperty, "票状态_Now", BindingMode.TwoWay);
            stateLayout.Children.Add(Picker_票状态);
            var stateImage = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = "dropdown.png",
                HeightRequest = 34,
                WidthRequest = 34,
                Margin = new Thickness(5, 2, 5, 2)
            };
            var stateTap = new TapGestureRecognizer();
            stateTap.Tapped += Picker_票状态Tapped;
            stateImage.GestureRecognizers.Add(stateTap);
            stateLayout.Children.Add(stateImage);
            SearchGrid.Children.Add(stateLayout);

            var buttonLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 44,
                BackgroundColor = Color.White
            };
            var searchButton = new Button
            {
                HeightRequest = 40,
                Text = "查询",
                FontSize = 16,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(40, 2, 40, 2)
            };
            searchButton.Clicked += Button_Clicked;
            searchButton.SetDynamicResource(VisualElement.StyleProperty, "BlackFontColorBtn");
            buttonLayout.Children.Add(searchButton);
            SearchGrid.Children.Add(buttonLayout);

            ((System.Collections.Generic.ICollection<View>)SearchLayout.Children).Add(SearchGrid);
            mainGrid.Children.Add(SearchLayout);
            #endregion

            ((System.Collections.Generic.ICollection<View>)rootLayout.Children).Add(mainGrid);

            #region 顶部标题栏
            TopTitleBtnView = new TopTitleButtonView();
            RelativeLayout.SetWidthConstraint(TopTitleBtnView, Constraint.RelativeToParent((a) => { return a.Width; }));
            RelativeLayout.SetHeightConstraint(TopTitleBtnView, Constraint.RelativeToParent((a) => { return 40; }));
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
                Value = Constraint.RelativeToParent((a) => { return a.Height; })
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
                Value = Constraint.RelativeToParent((a) => { return a.Height; })
            });
            TopTitleBtnView.Triggers.Add(showQueryTrigger);

            ((System.Collections.Generic.ICollection<View>)rootLayout.Children).Add(TopTitleBtnView);
            #endregion

            Content = rootLayout;
        }
    }
}
