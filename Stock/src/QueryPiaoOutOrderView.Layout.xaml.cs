/*
 * Builds the sales-order query page in code. It has a date bar, the order list bound to
 * PiaoOutQueries, and a search panel filtering by customer, warehouse and state.
 */
using Business;
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    public partial class QueryPiaoOutOrderView : BaseContentPage
    {
        private Grid BackLayout;
        private DatePicker dp_开始日期;
        private DatePicker dp_结束日期;
        private Picker Picker_时间单位;
        private ListView myListView;
        /// <summary>
        /// Placed in a zero-height grid row.
        /// </summary>
        private RelativeLayout SearchLayout;
        /// <summary>
        /// The picker is bound two-way to Now_Lib. Both the picker and its dropdown image follow
        /// IsEnabled仓库.
        /// </summary>
        private Picker Picker_仓库选择;
        private Picker Picker_票状态选择;

        /// <summary>
        /// Builds the page in code. The grid starts 40 down, below the 40-high title bar, which is
        /// added last so it draws on top.
        /// </summary>
        private void InitializeComponent()
        {
            var root = new RelativeLayout();

            BackLayout = new Grid();
            BackLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            BackLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            BackLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });
            RelativeLayout.SetYConstraint(BackLayout, Constraint.RelativeToParent(parent => parent.Height * 0 + 40));
            RelativeLayout.SetHeightConstraint(BackLayout, Constraint.RelativeToParent(parent => parent.Height * 1 - 40));

            // 日期栏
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
            dp_开始日期.SetBinding(DatePicker.DateProperty, "开始日期", BindingMode.TwoWay);
            dateBar.Children.Add(dp_开始日期);

            dateBar.Children.Add(new Label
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
            dateBar.Children.Add(dp_结束日期);

            var unitLayout = new StackLayout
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
            unitLayout.Children.Add(Picker_时间单位);

            var unitImage = new Image
            {
                Source = ImageSource.FromFile("xialablue.png"),
                HeightRequest = 25,
                WidthRequest = 25
            };
            var unitTap = new TapGestureRecognizer();
            unitTap.Tapped += Picker_时间单位选择;
            unitImage.GestureRecognizers.Add(unitTap);
            unitLayout.Children.Add(unitImage);
            dateBar.Children.Add(unitLayout);
            BackLayout.Children.Add(dateBar);

            // 列表
            myListView = new ListView
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(myListView, 1);
            myListView.SetBinding(ListView.RowHeightProperty, "rowHeight");
            myListView.ItemSelected += listViewTest_ItemSelected;
            myListView.SetBinding(ListView.ItemsSourceProperty, "PiaoOutQueries");

            var footer = new StackLayout { HeightRequest = 30 };
            var loadAllLabel = new Label
            {
                Text = "已经加载全部",
                FontSize = 14,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            loadAllLabel.SetBinding(VisualElement.IsVisibleProperty, "IsLoadAll");
            footer.Children.Add(loadAllLabel);
            myListView.Footer = footer;
            myListView.ItemTemplate = new DataTemplate(CreateOrderCell);
            BackLayout.Children.Add(myListView);

            // 查询面板
            SearchLayout = new RelativeLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["TransparentBackColor"]
            };
            Grid.SetRow(SearchLayout, 2);
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += CloseSearchLayout;
            SearchLayout.GestureRecognizers.Add(closeTap);

            var searchPanel = new StackLayout
            {
                BackgroundColor = Color.LightGray,
                Spacing = 1
            };
            RelativeLayout.SetXConstraint(searchPanel, Constraint.RelativeToParent(parent => parent.Width * 1 - 300));
            RelativeLayout.SetWidthConstraint(searchPanel, Constraint.RelativeToParent(parent => parent.Width * 0 + 300));
            var panelTap = new TapGestureRecognizer();
            panelTap.Tapped += TapGestureRecognizer_Tapped;
            searchPanel.GestureRecognizers.Add(panelTap);

            // 顾客名称
            var customerRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            customerRow.Children.Add(new Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = "顾客名称",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0)
            });
            var customerEntry = new Entry
            {
                FontSize = 14,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            customerEntry.SetBinding(Entry.TextProperty, "CustOmerName", BindingMode.TwoWay);
            customerRow.Children.Add(customerEntry);
            searchPanel.Children.Add(customerRow);

            // 仓库
            var libRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            libRow.Children.Add(new Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = "仓库",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0)
            });
            Picker_仓库选择 = new Picker
            {
                Title = "请选择仓库",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Picker_仓库选择.SetBinding(Picker.ItemsSourceProperty, "Libs");
            Picker_仓库选择.ItemDisplayBinding = new Binding("仓库名称");
            Picker_仓库选择.SetBinding(Picker.SelectedItemProperty, "Now_Lib", BindingMode.TwoWay);
            Picker_仓库选择.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled仓库");
            libRow.Children.Add(Picker_仓库选择);

            var libImage = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = ImageSource.FromFile("dropdown.png"),
                HeightRequest = 34,
                WidthRequest = 34,
                Margin = new Thickness(5, 2, 5, 2)
            };
            libImage.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled仓库");
            var libTap = new TapGestureRecognizer();
            libTap.Tapped += Picker_仓库选择Tapped;
            libImage.GestureRecognizers.Add(libTap);
            libRow.Children.Add(libImage);
            searchPanel.Children.Add(libRow);

            // 票状态
            var stateRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            stateRow.Children.Add(new Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = "票状态",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0)
            });
            Picker_票状态选择 = new Picker
            {
                Title = "请选择票状态",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Picker_票状态选择.SetBinding(Picker.ItemsSourceProperty, "PiaoStates");
            Picker_票状态选择.SetBinding(Picker.SelectedItemProperty, "Now_PiaoState", BindingMode.TwoWay);
            stateRow.Children.Add(Picker_票状态选择);

            var stateImage = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = ImageSource.FromFile("dropdown.png"),
                HeightRequest = 34,
                WidthRequest = 34,
                Margin = new Thickness(5, 2, 5, 2)
            };
            var stateTap = new TapGestureRecognizer();
            stateTap.Tapped += Picker_票状态选择Tapped;
            stateImage.GestureRecognizers.Add(stateTap);
            stateRow.Children.Add(stateImage);
            searchPanel.Children.Add(stateRow);

            // 查询按钮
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
                Margin = new Thickness(40, 2, 40, 2),
                Style = (Style)Application.Current.Resources["BlackFontColorBtn"]
            };
            queryButton.Clicked += Button_Clicked;
            buttonRow.Children.Add(queryButton);
            searchPanel.Children.Add(buttonRow);

            ((System.Collections.Generic.ICollection<View>)SearchLayout.Children).Add(searchPanel);
            BackLayout.Children.Add(SearchLayout);
            ((System.Collections.Generic.ICollection<View>)root.Children).Add(BackLayout);

            // 顶部标题栏
            TopTitleBtnView = new TopTitleButtonView();
            RelativeLayout.SetWidthConstraint(TopTitleBtnView, Constraint.RelativeToParent(parent => parent.Width * 1 + 0));
            RelativeLayout.SetHeightConstraint(TopTitleBtnView, Constraint.RelativeToParent(parent => parent.Height * 0 + 40));
            Grid.SetRow(TopTitleBtnView, 0);
            TopTitleBtnView.SetValue(TopTitleButtonView.IsShowDialogProperty, false);
            TopTitleBtnView.SetBinding(TopTitleButtonView.TitleProperty, "Title");
            TopTitleBtnView.SetBinding(TopTitleButtonView.ItemsSourceProperty, "MenubtnLists");

            var dialogTrigger = new Trigger(typeof(TopTitleButtonView))
            {
                Property = TopTitleButtonView.IsShowDialogProperty,
                Value = true
            };
            dialogTrigger.Setters.Add(new Setter
            {
                Property = RelativeLayout.HeightConstraintProperty,
                Value = Constraint.RelativeToParent(parent => parent.Height * 1)
            });
            TopTitleBtnView.Triggers.Add(dialogTrigger);

            var queryTrigger = new Trigger(typeof(TopTitleButtonView))
            {
                Property = TopTitleButtonView.IsShowQueryProperty,
                Value = true
            };
            queryTrigger.Setters.Add(new Setter
            {
                Property = RelativeLayout.HeightConstraintProperty,
                Value = Constraint.RelativeToParent(parent => parent.Height * 1)
            });
            TopTitleBtnView.Triggers.Add(queryTrigger);

            ((System.Collections.Generic.ICollection<View>)root.Children).Add(TopTitleBtnView);

            Content = root;
        }
    }
}
