/*
 * Partial declaration of the page's controls. InitializeComponent creates them, binds them by name
 * to the binding context and wires their handlers, so these fields stay null until it has run.
 */
using Xamarin.Forms;

namespace Stock
{
    public partial class PiaoOutSelectGoodsView : Frame.BaseContentPage
    {
        PiaoOutSelectGoodsView thislayout;
        RelativeLayout backlayout;
        Frame.SearchView serchView;
        ScrollView goodstypeScroll;
        StackLayout GoodsTypeLayout;
        ListView lv_Goods;
        StackLayout goodslayout;
        Label txt_尚无;
        ListView goodslist;
        StackLayout transLayout;
        BoxView animations;
        Frame.TopTitleButtonView TopTitleBtnView;

        /// <summary>
        /// Builds the page in code: the title bar is added after the content so it overlaps it and
        /// can stretch to full height when showing a dialog or query.
        /// </summary>
        private void InitializeComponent()
        {
            thislayout = this;
            Color blueColor = (Color)Application.Current.Resources["BackGroudBlueColor"];

            //页面资源
            Resources = new ResourceDictionary();
            Resources.Add(new Style(typeof(Label))
            {
                Setters = { new Setter { Property = Label.FontSizeProperty, Value = 14d } }
            });
            Resources.Add("Goods_ListTemplate", new DataTemplate(CreateGoodsCell));

            RelativeLayout pageLayout = new RelativeLayout();

            backlayout = new RelativeLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            RelativeLayout.SetYConstraint(backlayout, Constraint.RelativeToParent(parent => parent.Height * 0 + 40));
            RelativeLayout.SetHeightConstraint(backlayout, Constraint.RelativeToParent(parent => parent.Height - 40));

            Grid mainGrid = new Grid
            {
                RowSpacing = 0,
                Padding = new Thickness(5),
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(45, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(260, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(60, GridUnitType.Absolute) },
                },
            };

            //搜索栏
            StackLayout searchLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetRow(searchLayout, 0);
            Button classButton = new Button
            {
                Text = "按分类",
                BackgroundColor = blueColor,
                FontSize = 14,
                BorderRadius = 1,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 40,
                WidthRequest = 80,
            };
            classButton.Clicked += Button_Clicked;
            searchLayout.Children.Add(classButton);
            serchView = new Frame.SearchView { HorizontalOptions = LayoutOptions.FillAndExpand };
            serchView.SetBinding(Frame.SearchView.SearchCommandProperty, "RefreshGoods_Command");
            serchView.SetBinding(Frame.SearchView.TextValueProperty, "pinYiMa", BindingMode.TwoWay);
            serchView.TextChanged += SearchView_TextChanged;
            searchLayout.Children.Add(serchView);
            mainGrid.Children.Add(searchLayout);

            //商品类别与商品列表
            StackLayout goodsPanel = new StackLayout { Orientation = StackOrientation.Vertical };
            Grid.SetRow(goodsPanel, 1);
            Grid.SetRowSpan(goodsPanel, 2);
            StackLayout goodsRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            goodstypeScroll = new ScrollView
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            GoodsTypeLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 1,
                BackgroundColor = Color.LightGray,
                WidthRequest = 150,
            };
            goodstypeScroll.Content = GoodsTypeLayout;
            goodsRow.Children.Add(goodstypeScroll);
            BoxView typeDivider = new BoxView
            {
                Color = Color.LightGray,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 1,
            };
            typeDivider.Triggers.Add(new DataTrigger(typeof(BoxView))
            {
                Binding = new Binding("IsVisible", source: goodstypeScroll),
                Value = true,
                Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = true } },
            });
            typeDivider.Triggers.Add(new DataTrigger(typeof(BoxView))
            {
                Binding = new Binding("IsVisible", source: goodstypeScroll),
                Value = false,
                Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = false } },
            });
            goodsRow.Children.Add(typeDivider);
            lv_Goods = new ListView
            {
                RowHeight = 150,
                Margin = new Thickness(0, 10, 0, 10),
            };
            Grid.SetRow(lv_Goods, 1);
            lv_Goods.ItemAppearing += Lv_Goods_ItemAppearing;
            lv_Goods.ItemSelected += lv_Goods_ItemSelected;
            lv_Goods.SetBinding(ListView.ItemsSourceProperty, "Goods");
            lv_Goods.ItemTemplate = (DataTemplate)Resources["Goods_ListTemplate"];
            goodsRow.Children.Add(lv_Goods);
            goodsPanel.Children.Add(goodsRow);
            mainGrid.Children.Add(goodsPanel);

            //已选商品
            goodslayout = new StackLayout
            {
                BackgroundColor = blueColor,
                Padding = new Thickness(5, 10, 5, 0),
                IsVisible = false,
            };
            Grid.SetRow(goodslayout, 2);
            StackLayout cartLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            txt_尚无 = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 10, 0, 0),
                Text = "尚无添加商品",
                FontSize = 14,
            };
            txt_尚无.SetBinding(VisualElement.IsVisibleProperty, new Binding("goodsCount", converter: (IValueConverter)Application.Current.Resources["boolToCountConverter"], converterParameter: "goodsCount"));
            cartLayout.Children.Add(txt_尚无);
            goodslist = new ListView
            {
                HeightRequest = 250,
                MinimumHeightRequest = 250,
                IsVisible = false,
                RowHeight = 65,
            };
            goodslist.SetBinding(ListView.ItemsSourceProperty, "ZhangOuts");
            goodslist.ItemTemplate = new DataTemplate(LoadDataTemplate);
            cartLayout.Children.Add(goodslist);
            goodslayout.Children.Add(cartLayout);
            mainGrid.Children.Add(goodslayout);

            //遮罩层
            transLayout = new StackLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["TransparentBackColor"],
                IsVisible = false,
            };
            Grid.SetRowSpan(transLayout, 2);
            Grid.SetRow(transLayout, 0);
            TapGestureRecognizer transTap = new TapGestureRecognizer();
            transTap.Tapped += TransLayout_Click;
            transLayout.GestureRecognizers.Add(transTap);
            mainGrid.Children.Add(transLayout);

            //底部操作栏
            Grid bottomGrid = new Grid
            {
                HeightRequest = 50,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                },
            };
            Grid.SetRow(bottomGrid, 3);
            BoxView bottomLine = new BoxView
            {
                Color = Color.LightGray,
                HeightRequest = 1,
                Margin = new Thickness(5, 0, 5, 0),
            };
            Grid.SetRow(bottomLine, 0);
            Grid.SetColumnSpan(bottomLine, 3);
            bottomGrid.Children.Add(bottomLine);
            Button cartButton = new Button
            {
                FontSize = 15,
                BackgroundColor = blueColor,
                BorderRadius = 0,
                WidthRequest = 110,
                Margin = new Thickness(5, 0, 0, 0),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 46,
            };
            cartButton.SetBinding(Button.TextProperty, "str购物车标题");
            Grid.SetColumn(cartButton, 0);
            Grid.SetRow(cartButton, 1);
            cartButton.Clicked += TapGestureRecognizer_Tapped;
            bottomGrid.Children.Add(cartButton);
            Label totalLabel = new Label
            {
                Margin = new Thickness(10, 0, 0, 0),
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };
            totalLabel.SetBinding(Label.TextProperty, "dec总金额", stringFormat: "总金额:{0:0.##}");
            Grid.SetColumn(totalLabel, 1);
            Grid.SetRow(totalLabel, 1);
            bottomGrid.Children.Add(totalLabel);
            Button confirmButton = new Button
            {
                BackgroundColor = (Color)Application.Current.Resources["CheckedOrangeColor"],
                Text = "选好了",
                FontSize = 15,
                BorderRadius = 0,
                TextColor = Color.White,
                WidthRequest = 110,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 46,
            };
            Grid.SetRow(confirmButton, 1);
            Grid.SetColumn(confirmButton, 2);
            confirmButton.SetBinding(Button.CommandProperty, "Confirm_Command");
            confirmButton.Triggers.Add(new DataTrigger(typeof(Button))
            {
                Binding = new Binding("IsVisible", source: txt_尚无),
                Value = true,
                Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = false } },
            });
            confirmButton.Triggers.Add(new DataTrigger(typeof(Button))
            {
                Binding = new Binding("IsVisible", source: txt_尚无),
                Value = false,
                Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = true } },
            });
            bottomGrid.Children.Add(confirmButton);
            mainGrid.Children.Add(bottomGrid);

            ((System.Collections.Generic.ICollection<View>)backlayout.Children).Add(mainGrid);

            animations = new BoxView
            {
                Color = blueColor,
                IsVisible = false,
            };
            RelativeLayout.SetXConstraint(animations, Constraint.RelativeToParent(parent => parent.Width * 0.5 - 20));
            RelativeLayout.SetYConstraint(animations, Constraint.RelativeToParent(parent => parent.Height * 0.5 - 20));
            RelativeLayout.SetWidthConstraint(animations, Constraint.RelativeToParent(parent => parent.Width * 0 + 40));
            RelativeLayout.SetHeightConstraint(animations, Constraint.RelativeToParent(parent => parent.Height * 0 + 40));
            ((System.Collections.Generic.ICollection<View>)backlayout.Children).Add(animations);

            ((System.Collections.Generic.ICollection<View>)pageLayout.Children).Add(backlayout);

            //顶部标题栏
            TopTitleBtnView = new Frame.TopTitleButtonView();
            RelativeLayout.SetWidthConstraint(TopTitleBtnView, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(TopTitleBtnView, Constraint.RelativeToParent(parent => parent.Height * 0 + 40));
            Grid.SetRow(TopTitleBtnView, 0);
            TopTitleBtnView.SetValue(Frame.TopTitleButtonView.IsShowDialogProperty, false);
            TopTitleBtnView.SetBinding(Frame.TopTitleButtonView.TitleProperty, "Title");
            TopTitleBtnView.SetBinding(Frame.TopTitleButtonView.ItemsSourceProperty, "MenubtnLists");
            TopTitleBtnView.SetBinding(Frame.TopTitleButtonView.CloseCommandProperty, "BackButton_Command");
            TopTitleBtnView.Triggers.Add(new Trigger(typeof(Frame.TopTitleButtonView))
            {
                Property = Frame.TopTitleButtonView.IsShowDialogProperty,
                Value = true,
                Setters = { new Setter { Property = RelativeLayout.HeightConstraintProperty, Value = Constraint.RelativeToParent(parent => parent.Height) } },
            });
            TopTitleBtnView.Triggers.Add(new Trigger(typeof(Frame.TopTitleButtonView))
            {
                Property = Frame.TopTitleButtonView.IsShowQueryProperty,
                Value = true,
                Setters = { new Setter { Property = RelativeLayout.HeightConstraintProperty, Value = Constraint.RelativeToParent(parent => parent.Height) } },
            });
            ((System.Collections.Generic.ICollection<View>)pageLayout.Children).Add(TopTitleBtnView);

            Content = pageLayout;
        }
    }
}
