/*
 * Lays out the sales query page in code: a date and time-unit bar over a paged list bound to
 * zhangOutQueries, a zero-height search panel row with keyword, warehouse, sale type and state,
 * and a 40-high title bar laid over the top.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Frame;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Acr.UserDialogs;
using Xamarin.Essentials;
using Business;

namespace Stock
{
    /// <summary>
    /// 销售面板点击后的查询界面
    /// </summary>
    public partial class QueryZhangOutView : BaseContentPage
    {
        private Grid BackLayout;
        private Xamarin.Forms.Picker Picker_仓库选择, Picker_时间单位, Picker_票状态选择, Picker_销售方式选择;
        private RelativeLayout SearchLayout;
        private Xamarin.Forms.ListView ZhangOutListView;
        private Xamarin.Forms.DatePicker dp_开始日期, dp_结束日期;

        /// <summary>
        /// Replaces the Content and TopTitleBtnView set by the base constructor. Content1 keeps the
        /// earlier title view's.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary { { "FalseValue", false } };

            var pageLayout = new Xamarin.Forms.RelativeLayout();

            // 主体部分：顶部筛选栏、列表、查询侧栏
            BackLayout = new Xamarin.Forms.Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(60) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(0) },
                },
            };
            Xamarin.Forms.RelativeLayout.SetYConstraint(BackLayout, Constraint.RelativeToParent(p => 40));
            Xamarin.Forms.RelativeLayout.SetHeightConstraint(BackLayout, Constraint.RelativeToParent(p => p.Height - 40));

            // 日期与时间单位
            var dateBar = new Xamarin.Forms.StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 0, 10, 0),
            };
            Xamarin.Forms.Grid.SetRow(dateBar, 0);

            dp_开始日期 = new Xamarin.Forms.DatePicker
            {
                WidthRequest = 90,
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };
            dp_开始日期.SetBinding(Xamarin.Forms.DatePicker.DateProperty, "开始日期", BindingMode.TwoWay);
            dateBar.Children.Add(dp_开始日期);

            dateBar.Children.Add(new Xamarin.Forms.Label
            {
                Text = "至",
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            });

            dp_结束日期 = new Xamarin.Forms.DatePicker
            {
                WidthRequest = 90,
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };
            dp_结束日期.SetBinding(Xamarin.Forms.DatePicker.DateProperty, "结束日期", BindingMode.TwoWay);
            dateBar.Children.Add(dp_结束日期);

            var dateUnitBar = new Xamarin.Forms.StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };
            Picker_时间单位 = new Xamarin.Forms.Picker
            {
                FontSize = 14,
                WidthRequest = 70,
            };
            Picker_时间单位.SetBinding(Xamarin.Forms.Picker.ItemsSourceProperty, "DateUnits");
            Picker_时间单位.SetBinding(Xamarin.Forms.Picker.SelectedItemProperty, "DateUnit_Now");
            dateUnitBar.Children.Add(Picker_时间单位);

            var dateUnitImage = new Xamarin.Forms.Image
            {
                Source = "xialablue.png",
                HeightRequest = 25,
                WidthRequest = 25,
            };
            var dateUnitTap = new TapGestureRecognizer();
            dateUnitTap.Tapped += Picker_时间单位选择;
            dateUnitImage.GestureRecognizers.Add(dateUnitTap);
            dateUnitBar.Children.Add(dateUnitImage);
            dateBar.Children.Add(dateUnitBar);
            BackLayout.Children.Add(dateBar);

            // 查询结果列表
            var loadAllLabel = new Xamarin.Forms.Label
            {
                Text = "已经加载全部",
                FontSize = 14,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
            };
            loadAllLabel.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, "IsLoadAll");

            ZhangOutListView = new Xamarin.Forms.ListView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Footer = new Xamarin.Forms.StackLayout
                {
                    HeightRequest = 30,
                    Children = { loadAllLabel },
                },
            };
            ZhangOutListView.SetBinding(Xamarin.Forms.ListView.RowHeightProperty, "rowHeight");
            Xamarin.Forms.Grid.SetRow(ZhangOutListView, 1);
            ZhangOutListView.ItemSelected += listViewTest_ItemSelected;
            ZhangOutListView.ItemAppearing += ListView_ItemAppearing;
            ZhangOutListView.SetBinding(Xamarin.Forms.ListView.ItemsSourceProperty, "zhangOutQueries");

            ZhangOutListView.ItemTemplate = new DataTemplate(CreateItemCell);
            BackLayout.Children.Add(ZhangOutListView);

            // 查询侧栏
            SearchLayout = new Xamarin.Forms.RelativeLayout
            {
                BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["TransparentBackColor"],
            };
            Xamarin.Forms.Grid.SetRow(SearchLayout, 2);
            var closeSearchTap = new TapGestureRecognizer();
            closeSearchTap.Tapped += CloseSearchLayout;
            SearchLayout.GestureRecognizers.Add(closeSearchTap);

            var searchPanel = new Xamarin.Forms.StackLayout
            {
                BackgroundColor = Color.LightGray,
                Spacing = 1,
            };
            Xamarin.Forms.RelativeLayout.SetXConstraint(searchPanel, Constraint.RelativeToParent(p => p.Width - 300));
            Xamarin.Forms.RelativeLayout.SetWidthConstraint(searchPanel, Constraint.RelativeToParent(p => 300));
            var searchPanelTap = new TapGestureRecognizer();
            searchPanelTap.Tapped += TapGestureRecognizer_Tapped;
            searchPanel.GestureRecognizers.Add(searchPanelTap);

            // 商品
            var goodsRow = new Xamarin.Forms.StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White,
            };
            goodsRow.Children.Add(new Xamarin.Forms.Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = "商品",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0),
            });
            var keywordEntry = new Xamarin.Forms.Entry
            {
                FontSize = 14,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            keywordEntry.SetBinding(Xamarin.Forms.Entry.TextProperty, "关键字", BindingMode.TwoWay);
            goodsRow.Children.Add(keywordEntry);
            searchPanel.Children.Add(goodsRow);

            // 仓库
            var libRow = new Xamarin.Forms.StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White,
            };
            libRow.Children.Add(new Xamarin.Forms.Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = "仓库",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0),
            });
            Picker_仓库选择 = new Xamarin.Forms.Picker
            {
                Title = "请选择仓库",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemDisplayBinding = new Binding("仓库名称"),
                FontSize = 14,
            };
            Picker_仓库选择.SetBinding(Xamarin.Forms.Picker.ItemsSourceProperty, "libs");
            Picker_仓库选择.SetBinding(Xamarin.Forms.Picker.SelectedItemProperty, "lib_Now", BindingMode.TwoWay);
            Picker_仓库选择.SetBinding(Xamarin.Forms.VisualElement.IsEnabledProperty, "IsEnabled仓库");
            libRow.Children.Add(Picker_仓库选择);
            var libImage = new Xamarin.Forms.Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = "dropdown.png",
                HeightRequest = 34,
                WidthRequest = 34,
                Margin = new Thickness(5, 2, 5, 2),
            };
            libImage.SetBinding(Xamarin.Forms.VisualElement.IsEnabledProperty, "IsEnabled仓库");
            var libTap = new TapGestureRecognizer();
            libTap.Tapped += Picker_仓库选择Tapped;
            libImage.GestureRecognizers.Add(libTap);
            libRow.Children.Add(libImage);
            searchPanel.Children.Add(libRow);

            // 销售方式
            var saleTypeRow = new Xamarin.Forms.StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White,
            };
            saleTypeRow.Children.Add(new Xamarin.Forms.Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = "销售方式",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0),
            });
            Picker_销售方式选择 = new Xamarin.Forms.Picker
            {
                Title = "请选择销售方式",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            Picker_销售方式选择.SetBinding(Xamarin.Forms.Picker.ItemsSourceProperty, "XiaoShouFangShis");
            Picker_销售方式选择.SetBinding(Xamarin.Forms.Picker.SelectedItemProperty, "Now_XiaoShouFangShi", BindingMode.TwoWay);
            saleTypeRow.Children.Add(Picker_销售方式选择);
            var saleTypeImage = new Xamarin.Forms.Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = "dropdown.png",
                HeightRequest = 34,
                WidthRequest = 34,
                Margin = new Thickness(5, 2, 5, 2),
            };
            var saleTypeTap = new TapGestureRecognizer();
            saleTypeTap.Tapped += Picker_销售方式选择Tapped;
            saleTypeImage.GestureRecognizers.Add(saleTypeTap);
            saleTypeRow.Children.Add(saleTypeImage);
            searchPanel.Children.Add(saleTypeRow);

            // 票状态
            var stateRow = new Xamarin.Forms.StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White,
            };
            stateRow.Children.Add(new Xamarin.Forms.Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = "票状态",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0),
            });
            Picker_票状态选择 = new Xamarin.Forms.Picker
            {
                Title = "请选择票状态",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            Picker_票状态选择.SetBinding(Xamarin.Forms.Picker.ItemsSourceProperty, "PiaoStates");
            Picker_票状态选择.SetBinding(Xamarin.Forms.Picker.SelectedItemProperty, "Now_PiaoState", BindingMode.TwoWay);
            stateRow.Children.Add(Picker_票状态选择);
            var stateImage = new Xamarin.Forms.Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = "dropdown.png",
                HeightRequest = 34,
                WidthRequest = 34,
                Margin = new Thickness(5, 2, 5, 2),
            };
            var stateTap = new TapGestureRecognizer();
            stateTap.Tapped += Picker_票状态选择Tapped;
            stateImage.GestureRecognizers.Add(stateTap);
            stateRow.Children.Add(stateImage);
            searchPanel.Children.Add(stateRow);

            // 查询按钮
            var buttonRow = new Xamarin.Forms.StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 44,
                BackgroundColor = Color.White,
            };
            var queryButton = new Xamarin.Forms.Button
            {
                HeightRequest = 40,
                Text = "查询",
                FontSize = 16,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(40, 2, 40, 2),
                Style = (Style)Xamarin.Forms.Application.Current.Resources["BlackFontColorBtn"],
            };
            queryButton.Clicked += Button_Clicked;
            buttonRow.Children.Add(queryButton);
            searchPanel.Children.Add(buttonRow);

            ((System.Collections.Generic.ICollection<View>)SearchLayout.Children).Add(searchPanel);
            BackLayout.Children.Add(SearchLayout);
            ((System.Collections.Generic.ICollection<View>)pageLayout.Children).Add(BackLayout);

            // 顶部标题
            TopTitleBtnView = new TopTitleButtonView();
            Xamarin.Forms.RelativeLayout.SetWidthConstraint(TopTitleBtnView, Constraint.RelativeToParent(p => p.Width));
            Xamarin.Forms.RelativeLayout.SetHeightConstraint(TopTitleBtnView, Constraint.RelativeToParent(p => 40));
            Xamarin.Forms.Grid.SetRow(TopTitleBtnView, 0);
            TopTitleBtnView.SetValue(TopTitleButtonView.IsShowDialogProperty, false);
            TopTitleBtnView.SetBinding(TopTitleButtonView.TitleProperty, "Title");
            TopTitleBtnView.SetBinding(TopTitleButtonView.ItemsSourceProperty, "MenubtnLists");
            TopTitleBtnView.Triggers.Add(new Trigger(typeof(TopTitleButtonView))
            {
                Property = TopTitleButtonView.IsShowDialogProperty,
                Value = "True",
                Setters =
                {
                    new Setter
                    {
                        Property = Xamarin.Forms.RelativeLayout.HeightConstraintProperty,
                        Value = Constraint.RelativeToParent(p => p.Height),
                    },
                },
            });
            TopTitleBtnView.Triggers.Add(new Trigger(typeof(TopTitleButtonView))
            {
                Property = TopTitleButtonView.IsShowQueryProperty,
                Value = "True",
                Setters =
                {
                    new Setter
                    {
                        Property = Xamarin.Forms.RelativeLayout.HeightConstraintProperty,
                        Value = Constraint.RelativeToParent(p => p.Height),
                    },
                },
            });
            ((System.Collections.Generic.ICollection<View>)pageLayout.Children).Add(TopTitleBtnView);

            Content = pageLayout;
        }
    }
}
