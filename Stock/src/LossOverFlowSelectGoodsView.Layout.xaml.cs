/*
 * Builds this page's whole interface in code. A 40-unit title bar is drawn over a RelativeLayout
 * whose area below it holds a four-row grid: a search bar, a category column beside the goods
 * list, a hidden panel of chosen goods, a hidden overlay and a bottom bar with cart, total and
 * confirm. Most content comes from bindings on the page's BindingContext, such as Goods, ZhangIns,
 * goodsCount, dec总金额 and the commands. Clicks, selection, item appearing and text changes go to
 * handler methods of this partial class. The fields keep the elements that those handlers show,
 * hide or move, and they are set only once InitializeComponent has run.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Frame;


namespace Stock
{
    /// <summary>
    /// 报溢差异商品选择界面
    /// </summary>
    public partial class LossOverFlowSelectGoodsView : BaseContentPage
    {
        /// <summary>
        /// Holds the page itself; it is assigned at the start of InitializeComponent.
        /// </summary>
        private LossOverFlowSelectGoodsView thislayout;
        private RelativeLayout backlayout;
        private SearchView serchView;
        private ScrollView goodstypeScroll;
        /// <summary>
        /// goodslayout is the chosen-goods panel in grid row 2, and transLayout is the overlay over
        /// rows 0 and 1. Both start hidden.
        /// </summary>
        private StackLayout GoodsTypeLayout, goodslayout, transLayout;
        private ListView lv_Goods, goodslist;
        private Label txt_尚无;
        /// <summary>
        /// A 40 by 40 box centred in backlayout, hidden at start.
        /// </summary>
        private BoxView animations;

        private void InitializeComponent ()
        {
            this.thislayout = this;

            //页面资源
            Style labelStyle = new Style (typeof (Label));
            // Added without a key, so this style is implicit: it gives font size 13 to every Label
            // in the page that sets no size of its own. That includes Labels built by the cell
            // templates; txt_尚无 sets 14 and keeps it.
            labelStyle.Setters.Add (new Setter { Property = Label.FontSizeProperty , Value = 13d });
            // The same template instance is registered under a key and also set directly as
            // lv_Goods' ItemTemplate.
            DataTemplate goodsListTemplate = new DataTemplate (CreateGoodsCell);
            ResourceDictionary resources = new ResourceDictionary ();
            resources.Add (labelStyle);
            resources.Add ("Goods_ListTemplate" , goodsListTemplate);
            this.Resources = resources;

            RelativeLayout rootLayout = new RelativeLayout ();

            this.backlayout = new RelativeLayout ();
            this.backlayout.VerticalOptions = LayoutOptions.FillAndExpand;
            this.backlayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            // Starts backlayout 40 units down and shortens it by 40, leaving the band for the
            // title bar. On a 640-unit-tall page it takes y 40 to 640, height 600.
            RelativeLayout.SetYConstraint (this.backlayout , Constraint.RelativeToParent ((parent) => { return 40; }));
            RelativeLayout.SetHeightConstraint (this.backlayout , Constraint.RelativeToParent ((parent) => { return parent.Height - 40; }));

            Grid mainGrid = new Grid ();
            mainGrid.RowSpacing = 0;
            mainGrid.Padding = new Thickness (5);
            // Rows are 45 for search, star for goods, 260 for the chosen panel and 60 for the
            // bottom bar. Hidden children do not shrink the fixed rows. With a height of 600 less
            // 10 of padding, the star row gets 590 - 45 - 260 - 60 = 225.
            mainGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (45) });
            mainGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (260) });
            mainGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (60) });

            //查询栏
            StackLayout searchLayout = new StackLayout ();
            Grid.SetRow (searchLayout , 0);
            searchLayout.Orientation = StackOrientation.Horizontal;

            Button categoryButton = new Button ();
            categoryButton.Text = "按分类";
            categoryButton.BackgroundColor = (Color)Application.Current.Resources["BackGroudBlueColor"];
            categoryButton.FontSize = 14;
            categoryButton.BorderRadius = 1;
            categoryButton.TextColor = Color.White;
            categoryButton.VerticalOptions = LayoutOptions.CenterAndExpand;
            categoryButton.HeightRequest = 40;
            categoryButton.WidthRequest = 80;
            // Clicks on the category button go to Button_Clicked.
            categoryButton.Clicked += this.Button_Clicked;
            searchLayout.Children.Add (categoryButton);

            this.serchView = new SearchView ();
            // Running the search executes RefreshGoods_Command. The text is bound two-way to
            // pinYiMa, so typed text also flows back into the context, and every change raises
            // SearchView_TextChanged.
            this.serchView.SetBinding (SearchView.SearchCommandProperty , new Binding ("RefreshGoods_Command"));
            this.serchView.SetBinding (SearchView.TextValueProperty , new Binding ("pinYiMa" , BindingMode.TwoWay));
            this.serchView.HorizontalOptions = LayoutOptions.FillAndExpand;
            this.serchView.TextChanged += this.SearchView_TextChanged;
            searchLayout.Children.Add (this.serchView);
            mainGrid.Children.Add (searchLayout);

            //商品分类及商品列表
            StackLayout goodsArea = new StackLayout ();
            goodsArea.Orientation = StackOrientation.Vertical;
            Grid.SetRow (goodsArea , 1);
            // The goods area spans rows 1 and 2, so the list uses the 260-unit row too while the
            // chosen panel is hidden. With the numbers above it gets 225 + 260 = 485.
            Grid.SetRowSpan (goodsArea , 2);

            StackLayout goodsRow = new StackLayout ();
            goodsRow.Orientation = StackOrientation.Horizontal;

            this.goodstypeScroll = new ScrollView ();
            this.goodstypeScroll.BackgroundColor = Color.White;
            this.goodstypeScroll.VerticalOptions = LayoutOptions.FillAndExpand;

            this.GoodsTypeLayout = new StackLayout ();
            this.GoodsTypeLayout.Orientation = StackOrientation.Vertical;
            this.GoodsTypeLayout.VerticalOptions = LayoutOptions.Start;
            this.GoodsTypeLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            this.GoodsTypeLayout.Spacing = 1;
            this.GoodsTypeLayout.BackgroundColor = Color.LightGray;
            // A fixed width of 150 keeps the category column from taking space from the list
            // beside it in the horizontal stack.
            this.GoodsTypeLayout.WidthRequest = 150;
            this.goodstypeScroll.Content = this.GoodsTypeLayout;
            goodsRow.Children.Add (this.goodstypeScroll);

            BoxView separator = new BoxView ();
            separator.Color = Color.LightGray;
            separator.VerticalOptions = LayoutOptions.FillAndExpand;
            separator.WidthRequest = 1;

            // Two data triggers, one for each value, make the separator's visibility follow
            // goodstypeScroll.IsVisible, so the divider shows or hides with the category column.
            DataTrigger scrollVisibleTrigger = new DataTrigger (typeof (BoxView));
            scrollVisibleTrigger.Binding = new Binding ("IsVisible" , source: this.goodstypeScroll);
            scrollVisibleTrigger.Value = true;
            scrollVisibleTrigger.Setters.Add (new Setter { Property = VisualElement.IsVisibleProperty , Value = true });
            separator.Triggers.Add (scrollVisibleTrigger);

            DataTrigger scrollHiddenTrigger = new DataTrigger (typeof (BoxView));
            scrollHiddenTrigger.Binding = new Binding ("IsVisible" , source: this.goodstypeScroll);
            scrollHiddenTrigger.Value = false;
            scrollHiddenTrigger.Setters.Add (new Setter { Property = VisualElement.IsVisibleProperty , Value = false });
            separator.Triggers.Add (scrollHiddenTrigger);
            goodsRow.Children.Add (separator);

            this.lv_Goods = new ListView ();
            this.lv_Goods.RowHeight = 150;
            this.lv_Goods.Margin = new Thickness (0 , 10 , 0 , 10);
            this.lv_Goods.HorizontalOptions = LayoutOptions.FillAndExpand;
            // Selection goes to lv_Goods_ItemSelected and each row coming into view to
            // Lv_Goods_ItemAppearing. Rows come from Goods and use the CreateGoodsCell template.
            this.lv_Goods.ItemSelected += this.lv_Goods_ItemSelected;
            this.lv_Goods.SetBinding (ListView.ItemsSourceProperty , new Binding ("Goods"));
            this.lv_Goods.ItemAppearing += this.Lv_Goods_ItemAppearing;
            this.lv_Goods.ItemTemplate = goodsListTemplate;
            goodsRow.Children.Add (this.lv_Goods);

            goodsArea.Children.Add (goodsRow);
            mainGrid.Children.Add (goodsArea);

            //已选择商品
            this.goodslayout = new StackLayout ();
            this.goodslayout.BackgroundColor = (Color)Application.Current.Resources["BackGroudBlueColor"];
            this.goodslayout.Padding = new Thickness (5 , 10 , 5 , 0);
            // Also in row 2 and added after goodsArea, so when shown it is drawn over the lower
            // 260 units of the goods list.
            this.goodslayout.IsVisible = false;
            Grid.SetRow (this.goodslayout , 2);

            StackLayout selectedArea = new StackLayout ();
            selectedArea.BackgroundColor = Color.White;
            selectedArea.VerticalOptions = LayoutOptions.FillAndExpand;

            this.txt_尚无 = new Label ();
            this.txt_尚无.HorizontalOptions = LayoutOptions.CenterAndExpand;
            this.txt_尚无.Margin = new Thickness (0 , 10 , 0 , 0);
            this.txt_尚无.Text = "尚无添加商品";
            this.txt_尚无.FontSize = 14;
            // The empty-list hint is visible or not according to goodsCount, passed through the
            // application-wide boolToCountConverter with "goodsCount" as the parameter.
            this.txt_尚无.SetBinding (VisualElement.IsVisibleProperty , new Binding ("goodsCount" ,
                converter: (IValueConverter)Application.Current.Resources["boolToCountConverter"] ,
                converterParameter: "goodsCount"));
            selectedArea.Children.Add (this.txt_尚无);

            this.goodslist = new ListView ();
            this.goodslist.HeightRequest = 250;
            this.goodslist.MinimumHeightRequest = 250;
            // The chosen-goods list starts hidden on its own, apart from the hint's binding. Its
            // 250 height fits inside the 260 row, less the panel's 10-unit top padding.
            this.goodslist.IsVisible = false;
            this.goodslist.SetBinding (ListView.ItemsSourceProperty , new Binding ("ZhangIns"));
            this.goodslist.RowHeight = 65;
            this.goodslist.ItemTemplate = new DataTemplate (CreateSelectedGoodsCell);
            selectedArea.Children.Add (this.goodslist);

            this.goodslayout.Children.Add (selectedArea);
            mainGrid.Children.Add (this.goodslayout);

            //遮罩层
            this.transLayout = new StackLayout ();
            // The overlay spans rows 0 and 1 and is added after the goods area, so it covers the
            // search bar and goods but not the chosen panel in row 2. A tap on it goes to
            // TransLayout_Click.
            Grid.SetRowSpan (this.transLayout , 2);
            Grid.SetRow (this.transLayout , 0);
            this.transLayout.BackgroundColor = (Color)Application.Current.Resources["TransparentBackColor"];
            this.transLayout.IsVisible = false;
            TapGestureRecognizer transTap = new TapGestureRecognizer ();
            transTap.Tapped += this.TransLayout_Click;
            this.transLayout.GestureRecognizers.Add (transTap);
            mainGrid.Children.Add (this.transLayout);

            //底部汇总
            Grid bottomGrid = new Grid ();
            bottomGrid.HeightRequest = 50;
            Grid.SetRow (bottomGrid , 3);
            bottomGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
            bottomGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
            bottomGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
            // A 1-unit row holds the divider line and the star row holds the three controls.
            bottomGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1) });
            bottomGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Star });

            BoxView bottomLine = new BoxView ();
            bottomLine.Color = Color.LightGray;
            bottomLine.HeightRequest = 1;
            Grid.SetRow (bottomLine , 0);
            Grid.SetColumnSpan (bottomLine , 3);
            bottomLine.Margin = new Thickness (5 , 0 , 5 , 0);
            bottomGrid.Children.Add (bottomLine);

            Button cartButton = new Button ();
            // The cart button's text comes from str购物车标题, and its click goes to
            // TapGestureRecognizer_Tapped.
            cartButton.SetBinding (Button.TextProperty , new Binding ("str购物车标题"));
            cartButton.FontSize = 15;
            Grid.SetColumn (cartButton , 0);
            Grid.SetRow (cartButton , 1);
            cartButton.BackgroundColor = (Color)Application.Current.Resources["BackGroudBlueColor"];
            cartButton.BorderRadius = 0;
            cartButton.Clicked += this.TapGestureRecognizer_Tapped;
            cartButton.WidthRequest = 110;
            cartButton.Margin = new Thickness (5 , 0 , 0 , 0);
            cartButton.TextColor = Color.White;
            cartButton.VerticalOptions = LayoutOptions.CenterAndExpand;
            cartButton.HeightRequest = 46;
            bottomGrid.Children.Add (cartButton);

            Label totalLabel = new Label ();
            Grid.SetColumn (totalLabel , 1);
            Grid.SetRow (totalLabel , 1);
            totalLabel.Margin = new Thickness (10 , 0 , 0 , 0);
            // Shows at most two decimals and drops trailing zeros: 3.456 gives "总金额:3.46" and 7
            // gives "总金额:7".
            totalLabel.SetBinding (Label.TextProperty , new Binding ("dec总金额" , stringFormat: "总金额:{0:0.##}"));
            totalLabel.FontSize = 13;
            totalLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            bottomGrid.Children.Add (totalLabel);

            Button confirmButton = new Button ();
            confirmButton.BackgroundColor = (Color)Application.Current.Resources["CheckedOrangeColor"];
            confirmButton.Text = "选好了";
            Grid.SetRow (confirmButton , 1);
            Grid.SetColumn (confirmButton , 2);
            confirmButton.FontSize = 15;
            confirmButton.BorderRadius = 0;
            confirmButton.TextColor = Color.White;
            confirmButton.WidthRequest = 110;
            confirmButton.VerticalOptions = LayoutOptions.CenterAndExpand;
            confirmButton.HeightRequest = 46;
            confirmButton.SetBinding (Button.CommandProperty , new Binding ("Confirm_Command"));

            // These two triggers make the confirm button the opposite of the empty-list hint. It
            // is hidden while txt_尚无 is visible and shown once it is hidden, so Confirm_Command
            // can only be tapped when the hint is gone.
            DataTrigger emptyVisibleTrigger = new DataTrigger (typeof (Button));
            emptyVisibleTrigger.Binding = new Binding ("IsVisible" , source: this.txt_尚无);
            emptyVisibleTrigger.Value = true;
            emptyVisibleTrigger.Setters.Add (new Setter { Property = VisualElement.IsVisibleProperty , Value = false });
            confirmButton.Triggers.Add (emptyVisibleTrigger);

            DataTrigger emptyHiddenTrigger = new DataTrigger (typeof (Button));
            emptyHiddenTrigger.Binding = new Binding ("IsVisible" , source: this.txt_尚无);
            emptyHiddenTrigger.Value = false;
            emptyHiddenTrigger.Setters.Add (new Setter { Property = VisualElement.IsVisibleProperty , Value = true });
            confirmButton.Triggers.Add (emptyHiddenTrigger);
            bottomGrid.Children.Add (confirmButton);

            mainGrid.Children.Add (bottomGrid);
            ((ICollection<View>)this.backlayout.Children).Add (mainGrid);

            //动画
            this.animations = new BoxView ();
            // Centres the 40-unit box by taking off half its size. In a 360 by 600 backlayout it
            // sits at x 160, y 280.
            RelativeLayout.SetXConstraint (this.animations , Constraint.RelativeToParent ((parent) => { return parent.Width * 0.5 - 20; }));
            RelativeLayout.SetYConstraint (this.animations , Constraint.RelativeToParent ((parent) => { return parent.Height * 0.5 - 20; }));
            RelativeLayout.SetWidthConstraint (this.animations , Constraint.RelativeToParent ((parent) => { return 40; }));
            RelativeLayout.SetHeightConstraint (this.animations , Constraint.RelativeToParent ((parent) => { return 40; }));
            this.animations.Color = (Color)Application.Current.Resources["BackGroudBlueColor"];
            this.animations.IsVisible = false;
            ((ICollection<View>)this.backlayout.Children).Add (this.animations);

            ((ICollection<View>)rootLayout.Children).Add (this.backlayout);

            //标题栏
            this.TopTitleBtnView = new TopTitleButtonView ();
            // The title bar spans the full width at height 40. It is added to rootLayout after
            // backlayout, so it is drawn on top of it.
            RelativeLayout.SetWidthConstraint (this.TopTitleBtnView , Constraint.RelativeToParent ((parent) => { return parent.Width; }));
            RelativeLayout.SetHeightConstraint (this.TopTitleBtnView , Constraint.RelativeToParent ((parent) => { return 40; }));
            Grid.SetRow (this.TopTitleBtnView , 0);
            // The dialog flag starts false, so the title bar starts at its 40-unit height.
            this.TopTitleBtnView.SetValue (TopTitleButtonView.IsShowDialogProperty , false);
            this.TopTitleBtnView.SetBinding (TopTitleButtonView.TitleProperty , new Binding ("Title"));
            this.TopTitleBtnView.SetBinding (TopTitleButtonView.ItemsSourceProperty , new Binding ("MenubtnLists"));

            // While IsShowDialog is true, this trigger swaps the height constraint to the full
            // parent height so the title bar's content can cover the page. When the flag turns
            // false, the trigger puts the 40-unit constraint back.
            Trigger dialogTrigger = new Trigger (typeof (TopTitleButtonView));
            dialogTrigger.Property = TopTitleButtonView.IsShowDialogProperty;
            dialogTrigger.Value = true;
            dialogTrigger.Setters.Add (new Setter
            {
                Property = RelativeLayout.HeightConstraintProperty ,
                Value = Constraint.RelativeToParent ((parent) => { return parent.Height; })
            });
            this.TopTitleBtnView.Triggers.Add (dialogTrigger);

            // Same as the dialog trigger, but driven by IsShowQuery. Either flag alone is enough
            // to expand the bar.
            Trigger queryTrigger = new Trigger (typeof (TopTitleButtonView));
            queryTrigger.Property = TopTitleButtonView.IsShowQueryProperty;
            queryTrigger.Value = true;
            queryTrigger.Setters.Add (new Setter
            {
                Property = RelativeLayout.HeightConstraintProperty ,
                Value = Constraint.RelativeToParent ((parent) => { return parent.Height; })
            });
            this.TopTitleBtnView.Triggers.Add (queryTrigger);

            ((ICollection<View>)rootLayout.Children).Add (this.TopTitleBtnView);

            // Sets the assembled root as the page content, which makes the whole tree built above
            // appear on screen.
            this.Content = rootLayout;
        }
    }
}
