/*
 * Fields for the page's search bar, result list, filter panel and pickers. All are assigned in
 * InitializeComponent, which builds the whole layout in code and must run before they are used.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Business;
using Frame;
namespace Stock;
/// <summary>
/// SD报表-库存查询
/// </summary>
public partial class QueryNowLibView : BaseContentPage
{
    private TapGestureRecognizer btn_搜索;
    private Entry SearchEntry;
    private Image btn_dele;
    private ListView ListView_库存列表;
    private RelativeLayout SearchLayout;
    private StackLayout SearchGrid;
    private Picker Picker_仓库选择, Picker_运算符;

    /// <summary>
    /// Builds the page in code; panel row starts at height 0, below a 40-unit title bar.
    /// </summary>
    private void InitializeComponent()
    {
        var rootLayout = new RelativeLayout();

        // 主体区域
        var mainGrid = new Grid();
        mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
        mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });
        RelativeLayout.SetYConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Height * 0 + 40));
        RelativeLayout.SetHeightConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Height * 1 - 40));

        var listLayout = new StackLayout
        {
            Orientation = StackOrientation.Vertical,
            HorizontalOptions = LayoutOptions.FillAndExpand
        };
        Grid.SetRow(listLayout, 0);

        // 搜索栏
        var searchBarBorder = new StackLayout
        {
            BackgroundColor = Color.LightGray,
            Padding = new Thickness(1),
            HeightRequest = 50,
            HorizontalOptions = LayoutOptions.FillAndExpand
        };
        var searchBar = new StackLayout
        {
            HeightRequest = 50,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Orientation = StackOrientation.Horizontal,
            Padding = new Thickness(5, 0, 5, 0),
            BackgroundColor = Color.White
        };

        var scanImage = new Image
        {
            Source = "grayscan.png",
            Margin = new Thickness(5),
            VerticalOptions = LayoutOptions.CenterAndExpand,
            HeightRequest = 36,
            WidthRequest = 36
        };
        var scanTap = new TapGestureRecognizer();
        scanTap.SetBinding(TapGestureRecognizer.CommandProperty, "ScanGoods_Command");
        scanImage.GestureRecognizers.Add(scanTap);
        searchBar.Children.Add(scanImage);

        searchBar.Children.Add(new BoxView { Color = Color.LightGray, HeightRequest = 50, WidthRequest = 1 });

        var searchBox = new StackLayout
        {
            BackgroundColor = Color.White,
            HeightRequest = 42,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Orientation = StackOrientation.Horizontal,
            Margin = new Thickness(5)
        };
        var searchImage = new Image
        {
            Source = "shensequery.png",
            HeightRequest = 30,
            WidthRequest = 30,
            Margin = new Thickness(5, 0, 0, 0),
            VerticalOptions = LayoutOptions.CenterAndExpand
        };
        btn_搜索 = new TapGestureRecognizer();
        btn_搜索.Tapped += Btn_搜索_Tapped;
        searchImage.GestureRecognizers.Add(btn_搜索);
        searchBox.Children.Add(searchImage);

        var searchInput = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            HorizontalOptions = LayoutOptions.FillAndExpand
        };
        SearchEntry = new Entry
        {
            Placeholder = "拼音码/条码/名称",
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.CenterAndExpand,
            HeightRequest = 42,
            FontSize = 13,
            ReturnType = ReturnType.Search
        };
        SearchEntry.SetBinding(Entry.TextProperty, "查询条件");
        SearchEntry.TextChanged += SearchEntry_TextChanged;
        SearchEntry.Completed += Search_Completed;
        searchInput.Children.Add(SearchEntry);

        btn_dele = new Image
        {
            IsVisible = false,
            Source = "dele.png",
            HeightRequest = 20,
            WidthRequest = 20,
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.CenterAndExpand
        };
        Grid.SetColumn(btn_dele, 1);
        var deleteTap = new TapGestureRecognizer();
        deleteTap.Tapped += DeleteEntryText_Click;
        btn_dele.GestureRecognizers.Add(deleteTap);
        searchInput.Children.Add(btn_dele);

        searchBox.Children.Add(searchInput);
        searchBar.Children.Add(searchBox);

        searchBar.Children.Add(new BoxView { Color = Color.LightGray, HeightRequest = 50, WidthRequest = 1 });

        var filterImage = new Image
        {
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.CenterAndExpand,
            Source = "shaixuan.png",
            HeightRequest = 36,
            WidthRequest = 36,
            Margin = new Thickness(0, 5, 5, 5)
        };
        var filterTap = new TapGestureRecognizer();
        filterTap.SetBinding(TapGestureRecognizer.CommandProperty, "SearchGoods_Command");
        filterImage.GestureRecognizers.Add(filterTap);
        searchBar.Children.Add(filterImage);

        searchBarBorder.Children.Add(searchBar);
        listLayout.Children.Add(searchBarBorder);

        // 库存列表
        ListView_库存列表 = new ListView
        {
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand
        };
        Grid.SetRow(ListView_库存列表, 0);
        ListView_库存列表.SetBinding(ListView.RowHeightProperty, "rowHeight");
        ListView_库存列表.ItemAppearing += ListView_库存列表_ItemAppearing;
        ListView_库存列表.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "Nowlibs");
        ListView_库存列表.ItemSelected += listViewTest_ItemSelected;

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
        ListView_库存列表.Footer = footer;

        ListView_库存列表.ItemTemplate = new DataTemplate(CreateGoodsCell);

        listLayout.Children.Add(ListView_库存列表);
        mainGrid.Children.Add(listLayout);

        // 筛选面板
        SearchLayout = new RelativeLayout
        {
            BackgroundColor = (Color)Application.Current.Resources["TransparentBackColor"]
        };
        Grid.SetRow(SearchLayout, 1);
        var closeSearchTap = new TapGestureRecognizer();
        closeSearchTap.Tapped += CloseSearchLayout_Click;
        SearchLayout.GestureRecognizers.Add(closeSearchTap);

        SearchGrid = new StackLayout
        {
            Padding = new Thickness(0, 15, 0, 15),
            BackgroundColor = Color.LightGray,
            Spacing = 1
        };
        RelativeLayout.SetXConstraint(SearchGrid, Constraint.RelativeToParent(parent => parent.Width * 1 - 300));
        RelativeLayout.SetWidthConstraint(SearchGrid, Constraint.RelativeToParent(parent => parent.Width * 0 + 300));
        var searchGridTap = new TapGestureRecognizer();
        searchGridTap.Tapped += TapGestureRecognizer_Tapped;
        SearchGrid.GestureRecognizers.Add(searchGridTap);

        // 商品分类
        var goodsClassRow = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            HeightRequest = 40,
            BackgroundColor = Color.White
        };
        var goodsClassTap = new TapGestureRecognizer();
        goodsClassTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectGoodsClass_Command");
        goodsClassRow.GestureRecognizers.Add(goodsClassTap);
        goodsClassRow.Children.Add(new Label
        {
            WidthRequest = 75,
            FontSize = 13,
            Text = "商品分类",
            VerticalOptions = LayoutOptions.CenterAndExpand,
            Margin = new Thickness(8, 0, 0, 0)
        });
        var goodsClassName = new Label
        {
            FontSize = 13,
            TextColor = Color.Gray,
            VerticalOptions = LayoutOptions.CenterAndExpand
        };
        goodsClassName.SetBinding(Label.TextProperty, "商品分类_Now.名称");
        goodsClassRow.Children.Add(goodsClassName);
        goodsClassRow.Children.Add(new Image
        {
            Source = "jiantou.png",
            Margin = new Thickness(0, 0, 5, 0),
            HorizontalOptions = LayoutOptions.EndAndExpand,
            VerticalOptions = LayoutOptions.CenterAndExpand,
            HeightRequest = 24,
            WidthRequest = 24
        });
        SearchGrid.Children.Add(goodsClassRow);

        // 仓库
        var libRow = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            HeightRequest = 40,
            BackgroundColor = Color.White
        };
        libRow.SetBinding(VisualElement.IsVisibleProperty, "是否为网络版");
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
            FontSize = 14,
            VerticalOptions = LayoutOptions.CenterAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            ItemDisplayBinding = new Binding("仓库名称")
        };
        Picker_仓库选择.SetBinding(Picker.ItemsSourceProperty, "Libs");
        Picker_仓库选择.SetBinding(Picker.SelectedItemProperty, "Lib_Now", BindingMode.TwoWay);
        Picker_仓库选择.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled仓库");
        libRow.Children.Add(Picker_仓库选择);
        var libDropdown = new Image
        {
            HorizontalOptions = LayoutOptions.End,
            Source = "dropdown.png",
            HeightRequest = 34,
            WidthRequest = 34,
            Margin = new Thickness(5, 2, 5, 2)
        };
        libDropdown.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled仓库");
        var libDropdownTap = new TapGestureRecognizer();
        libDropdownTap.Tapped += Picker_仓库选择Tapped;
        libDropdown.GestureRecognizers.Add(libDropdownTap);
        libRow.Children.Add(libDropdown);
        SearchGrid.Children.Add(libRow);

        // 库存数量
        var quantityRow = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            HeightRequest = 40,
            BackgroundColor = Color.White
        };
        quantityRow.Children.Add(new Label
        {
            WidthRequest = 80,
            FontSize = 14,
            Text = "库存数量",
            VerticalOptions = LayoutOptions.CenterAndExpand,
            Margin = new Thickness(15, 0, 0, 0)
        });
        Picker_运算符 = new Picker
        {
            Title = "请选择运算符号",
            VerticalOptions = LayoutOptions.CenterAndExpand,
            WidthRequest = 60,
            FontSize = 14
        };
        Picker_运算符.SetBinding(Picker.ItemsSourceProperty, "运算符s");
        Picker_运算符.SetBinding(Picker.SelectedItemProperty, "运算符_Now", BindingMode.TwoWay);
        quantityRow.Children.Add(Picker_运算符);
        var operatorDropdown = new Image
        {
            Source = "dropdown.png",
            HeightRequest = 34,
            WidthRequest = 34,
            Margin = new Thickness(2, 2, 2, 2)
        };
        var operatorDropdownTap = new TapGestureRecognizer();
        operatorDropdownTap.Tapped += Picker_运算符Tapped;
        operatorDropdown.GestureRecognizers.Add(operatorDropdownTap);
        quantityRow.Children.Add(operatorDropdown);
        var quantityEntry = new Entry
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Keyboard = Keyboard.Numeric,
            FontSize = 14
        };
        quantityEntry.SetBinding(Entry.TextProperty, "库存数量");
        quantityRow.Children.Add(quantityEntry);
        SearchGrid.Children.Add(quantityRow);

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
        SearchGrid.Children.Add(buttonRow);

        ((System.Collections.Generic.ICollection<View>)SearchLayout.Children).Add(SearchGrid);
        mainGrid.Children.Add(SearchLayout);
        ((System.Collections.Generic.ICollection<View>)rootLayout.Children).Add(mainGrid);

        // 顶部标题栏
        TopTitleBtnView = new TopTitleButtonView();
        RelativeLayout.SetWidthConstraint(TopTitleBtnView, Constraint.RelativeToParent(parent => parent.Width * 1 + 0));
        RelativeLayout.SetHeightConstraint(TopTitleBtnView, Constraint.RelativeToParent(parent => parent.Height * 0 + 40));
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
            Value = Constraint.RelativeToParent(parent => parent.Height * 1)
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
            Value = Constraint.RelativeToParent(parent => parent.Height * 1)
        });
        TopTitleBtnView.Triggers.Add(showQueryTrigger);

        ((System.Collections.Generic.ICollection<View>)rootLayout.Children).Add(TopTitleBtnView);

        Content = rootLayout;
    }
}
