/*
 * Builds the goods-selection page in code: search row, category column beside the goods list, a
 * hidden cart panel, a tap-to-close overlay and a bottom bar. The controls the handlers show, hide
 * or animate are kept in fields.
 */
using System.Collections.Generic;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class OrderSelectGoodsView : BaseContentPage
    {
        private OrderSelectGoodsView thislayout;
        private RelativeLayout backlayout;
        private SearchView serchView;
        private ScrollView goodstypeScroll;
        private StackLayout GoodsTypeLayout, goodslayout, transLayout;
        private ListView lv_Goods, goodslist;
        private Label txt_尚无;
        private BoxView animations;
        private Button btn_购物车;

        /// <summary>
        /// Builds the page in code; title bar overlays the top 40 units of content.
        /// </summary>
        private void InitializeComponent()
        {
            thislayout = this;

            Resources = new ResourceDictionary();
            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 14d });
            Resources.Add(labelStyle);
            Resources.Add("Goods_ListTemplate", new DataTemplate(LoadGoodsTemplate));

            var rootLayout = new RelativeLayout();

            backlayout = new RelativeLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            RelativeLayout.SetYConstraint(backlayout, Constraint.RelativeToParent(parent => 40));
            RelativeLayout.SetHeightConstraint(backlayout, Constraint.RelativeToParent(parent => parent.Height - 40));

            var mainGrid = new Grid
            {
                RowSpacing = 0,
                Padding = new Thickness(5)
            };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(260) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });

            // Search bar row
            var searchRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetRow(searchRow, 0);

            var categoryButton = new Button
            {
                Text = "按分类",
                BackgroundColor = (Color)Application.Current.Resources["BackGroudBlueColor"],
                FontSize = 14,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 40,
                WidthRequest = 80
            };
            categoryButton.SetValue(Button.BorderRadiusProperty, 1);
            categoryButton.Clicked += Button_Clicked;
            searchRow.Children.Add(categoryButton);

            serchView = new SearchView { HorizontalOptions = LayoutOptions.FillAndExpand };
            serchView.SetBinding(SearchView.SearchCommandProperty, "RefreshGoods_Command");
            serchView.SetBinding(SearchView.TextValueProperty, new Binding("pinYiMa", BindingMode.TwoWay));
            serchView.TextChanged += SearchView_TextChanged;
            searchRow.Children.Add(serchView);

            mainGrid.Children.Add(searchRow);

            // Goods area
            var goodsArea = new StackLayout { Orientation = StackOrientation.Vertical };
            Grid.SetRow(goodsArea, 1);
            Grid.SetRowSpan(goodsArea, 2);

            var goodsRow = new StackLayout { Orientation = StackOrientation.Horizontal };

            goodstypeScroll = new ScrollView
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            GoodsTypeLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 1,
                BackgroundColor = Color.LightGray,
                WidthRequest = 150
            };
            goodstypeScroll.Content = GoodsTypeLayout;
            goodsRow.Children.Add(goodstypeScroll);

            var divider = new BoxView
            {
                Color = Color.LightGray,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 1
            };
            var dividerShownTrigger = new DataTrigger(typeof(BoxView))
            {
                Binding = new Binding("IsVisible", source: goodstypeScroll),
                Value = true
            };
            dividerShownTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            divider.Triggers.Add(dividerShownTrigger);
            var dividerHiddenTrigger = new DataTrigger(typeof(BoxView))
            {
                Binding = new Binding("IsVisible", source: goodstypeScroll),
                Value = false
            };
            dividerHiddenTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            divider.Triggers.Add(dividerHiddenTrigger);
            goodsRow.Children.Add(divider);

            lv_Goods = new ListView
            {
                RowHeight = 150,
                Margin = new Thickness(0, 10, 0, 10)
            };
            Grid.SetRow(lv_Goods, 1);
            lv_Goods.ItemAppearing += Lv_Goods_ItemAppearing;
            lv_Goods.ItemSelected += lv_Goods_ItemSelected;
            lv_Goods.SetBinding(ListView.ItemsSourceProperty, "Goods");
            lv_Goods.ItemTemplate = (DataTemplate)Resources["Goods_ListTemplate"];
            goodsRow.Children.Add(lv_Goods);

            goodsArea.Children.Add(goodsRow);
            mainGrid.Children.Add(goodsArea);

            // Cart panel
            goodslayout = new StackLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["BackGroudBlueColor"],
                Padding = new Thickness(5, 10, 5, 0),
                IsVisible = false
            };
            Grid.SetRow(goodslayout, 2);

            var cartContent = new StackLayout
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            txt_尚无 = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 10, 0, 0),
                Text = "尚无添加商品",
                FontSize = 14
            };
            txt_尚无.SetBinding(VisualElement.IsVisibleProperty, new Binding("goodsCount",
                converter: (IValueConverter)Application.Current.Resources["boolToCountConverter"],
                converterParameter: "goodsCount"));
            cartContent.Children.Add(txt_尚无);

            goodslist = new ListView
            {
                HeightRequest = 250,
                MinimumHeightRequest = 250,
                IsVisible = false,
                RowHeight = 65
            };
            goodslist.SetBinding(ListView.ItemsSourceProperty, "ZhangOutOrders");
            goodslist.ItemTemplate = new DataTemplate(创建商品行);
            cartContent.Children.Add(goodslist);

            goodslayout.Children.Add(cartContent);
            mainGrid.Children.Add(goodslayout);

            // Transparent overlay
            transLayout = new StackLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["TransparentBackColor"],
                IsVisible = false
            };
            Grid.SetRowSpan(transLayout, 2);
            Grid.SetRow(transLayout, 0);
            var overlayTap = new TapGestureRecognizer();
            overlayTap.Tapped += TransLayout_Click;
            transLayout.GestureRecognizers.Add(overlayTap);
            mainGrid.Children.Add(transLayout);

            // Bottom bar
            var bottomGrid = new Grid { HeightRequest = 50 };
            Grid.SetRow(bottomGrid, 3);
            bottomGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            bottomGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            bottomGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            bottomGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            bottomGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var topLine = new BoxView
            {
                Color = Color.LightGray,
                HeightRequest = 1,
                Margin = new Thickness(5, 0, 5, 0)
            };
            Grid.SetRow(topLine, 0);
            Grid.SetColumnSpan(topLine, 3);
            bottomGrid.Children.Add(topLine);

            btn_购物车 = new Button
            {
                FontSize = 15,
                BackgroundColor = (Color)Application.Current.Resources["BackGroudBlueColor"],
                WidthRequest = 110,
                Margin = new Thickness(5, 0, 0, 0),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 46
            };
            btn_购物车.SetBinding(Button.TextProperty, "str购物车标题");
            Grid.SetColumn(btn_购物车, 0);
            Grid.SetRow(btn_购物车, 1);
            btn_购物车.SetValue(Button.BorderRadiusProperty, 0);
            btn_购物车.Clicked += TapGestureRecognizer_Tapped;
            bottomGrid.Children.Add(btn_购物车);

            var totalLabel = new Label
            {
                Margin = new Thickness(10, 0, 0, 0),
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(totalLabel, 1);
            Grid.SetRow(totalLabel, 1);
            totalLabel.SetBinding(Label.TextProperty, new Binding("dec总金额", stringFormat: "总金额:{0:0.##}"));
            bottomGrid.Children.Add(totalLabel);

            var confirmButton = new Button
            {
                BackgroundColor = (Color)Application.Current.Resources["CheckedOrangeColor"],
                Text = "选好了",
                FontSize = 15,
                TextColor = Color.White,
                WidthRequest = 110,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 46
            };
            Grid.SetRow(confirmButton, 1);
            Grid.SetColumn(confirmButton, 2);
            confirmButton.SetValue(Button.BorderRadiusProperty, 0);
            confirmButton.SetBinding(Button.CommandProperty, "Confirm_Command");
            var confirmHiddenTrigger = new DataTrigger(typeof(Button))
            {
                Binding = new Binding("IsVisible", source: txt_尚无),
                Value = true
            };
            confirmHiddenTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            confirmButton.Triggers.Add(confirmHiddenTrigger);
            var confirmShownTrigger = new DataTrigger(typeof(Button))
            {
                Binding = new Binding("IsVisible", source: txt_尚无),
                Value = false
            };
            confirmShownTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            confirmButton.Triggers.Add(confirmShownTrigger);
            bottomGrid.Children.Add(confirmButton);

            mainGrid.Children.Add(bottomGrid);
            ((ICollection<View>)backlayout.Children).Add(mainGrid);

            // Add-to-cart animation marker
            animations = new BoxView
            {
                Color = (Color)Application.Current.Resources["BackGroudBlueColor"],
                IsVisible = false
            };
            RelativeLayout.SetXConstraint(animations, Constraint.RelativeToParent(parent => parent.Width * 0.5 - 20));
            RelativeLayout.SetYConstraint(animations, Constraint.RelativeToParent(parent => parent.Height * 0.5 - 20));
            RelativeLayout.SetWidthConstraint(animations, Constraint.RelativeToParent(parent => 40));
            RelativeLayout.SetHeightConstraint(animations, Constraint.RelativeToParent(parent => 40));
            ((ICollection<View>)backlayout.Children).Add(animations);

            ((ICollection<View>)rootLayout.Children).Add(backlayout);

            // Title bar
            TopTitleBtnView = new TopTitleButtonView();
            RelativeLayout.SetWidthConstraint(TopTitleBtnView, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(TopTitleBtnView, Constraint.RelativeToParent(parent => 40));
            Grid.SetRow(TopTitleBtnView, 0);
            TopTitleBtnView.SetValue(TopTitleButtonView.IsShowDialogProperty, false);
            TopTitleBtnView.SetBinding(TopTitleButtonView.TitleProperty, "Title");
            TopTitleBtnView.SetBinding(TopTitleButtonView.CloseCommandProperty, "BackButton_Command");
            TopTitleBtnView.SetBinding(TopTitleButtonView.ItemsSourceProperty, "MenubtnLists");

            var dialogTrigger = new Trigger(typeof(TopTitleButtonView))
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

            var queryTrigger = new Trigger(typeof(TopTitleButtonView))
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

            ((ICollection<View>)rootLayout.Children).Add(TopTitleBtnView);

            Content = rootLayout;
        }
    }
}
