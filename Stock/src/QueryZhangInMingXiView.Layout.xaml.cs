/*
 * Builds in code the purchase-detail query page. A grid sits under a 40-high title bar and has
 * three rows: a date bar, the result list, and a search panel row that starts collapsed. Entries
 * and pickers bind two-way to the view model's properties. Each list cell comes from
 * ZhangInMingXiItemTemplate. The cell's detail labels carry StyleIds equal to column names, and
 * its behavior gets the view model's static SelectedColumnNames.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    public partial class QueryZhangInMingXiView : Frame.BaseContentPage
    {
        private Grid BackLayout;
        private Picker Picker_时间单位;
        private RelativeLayout SearchLayout;
        private ListView ZhangInListView;
        private DatePicker dp_开始日期, dp_结束日期;

        /// <summary>
        /// The search row starts at zero height, which hides the search panel.
        /// </summary>
        private void InitializeComponent()
        {
            var rootLayout = new RelativeLayout();

            BackLayout = new Grid();
            BackLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            BackLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            BackLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });

            // Date range and time unit selection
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

            var toLabel = new Label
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

            var dropDownImage = new Image
            {
                Source = ImageSource.FromFile("xialablue.png"),
                HeightRequest = 25,
                WidthRequest = 25
            };
            var dropDownTap = new TapGestureRecognizer();
            dropDownTap.Tapped += Picker_时间单位选择;
            dropDownImage.GestureRecognizers.Add(dropDownTap);
            unitLayout.Children.Add(dropDownImage);

            dateLayout.Children.Add(unitLayout);
            BackLayout.Children.Add(dateLayout);

            // Result list
            ZhangInListView = new ListView
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            ZhangInListView.SetBinding(ListView.RowHeightProperty, "rowHeight");
            Grid.SetRow(ZhangInListView, 1);
            ZhangInListView.ItemSelected += listViewTest_ItemSelected;
            ZhangInListView.ItemAppearing += ListView_ItemAppearing;
            ZhangInListView.SetBinding(ListView.ItemsSourceProperty, "ZhangInQueries");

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
            ZhangInListView.Footer = footerLayout;

            var templateLoader = new ZhangInMingXiItemTemplate
            {
                root = this
            };
            var itemTemplate = new DataTemplate(templateLoader.LoadDataTemplate);
            templateLoader.parentValues = new object[] { itemTemplate, ZhangInListView, BackLayout, rootLayout, this };
            ZhangInListView.ItemTemplate = itemTemplate;
            BackLayout.Children.Add(ZhangInListView);

            // Search panel
            SearchLayout = new RelativeLayout
            {
                BackgroundColor = (Color)FindStaticResource("TransparentBackColor")
            };
            Grid.SetRow(SearchLayout, 2);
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

            StackLayout CreateSearchRow(string title, string path)
            {
                var row = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HeightRequest = 40,
                    BackgroundColor = Color.White
                };
                row.Children.Add(new Label
                {
                    WidthRequest = 80,
                    FontSize = 14,
                    Text = title,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(15, 0, 0, 0)
                });
                var entry = new Entry
                {
                    FontSize = 14,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                entry.SetBinding(Entry.TextProperty, path, BindingMode.TwoWay);
                row.Children.Add(entry);
                return row;
            }

            searchPanel.Children.Add(CreateSearchRow("供应商", "供应商名称"));
            searchPanel.Children.Add(CreateSearchRow("拼音码", "拼音码"));
            searchPanel.Children.Add(CreateSearchRow("品名", "品名"));

            var buttonLayout = new StackLayout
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
                Style = (Style)FindStaticResource("BlackFontColorBtn")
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

            // Title bar
            TopTitleBtnView = new Frame.TopTitleButtonView();
            Grid.SetRow(TopTitleBtnView, 0);
            TopTitleBtnView.SetValue(Frame.TopTitleButtonView.IsShowDialogProperty, false);
            TopTitleBtnView.SetBinding(Frame.TopTitleButtonView.TitleProperty, "Title");
            TopTitleBtnView.SetBinding(Frame.TopTitleButtonView.ItemsSourceProperty, "MenubtnLists");

            var dialogTrigger = new Trigger(typeof(Frame.TopTitleButtonView))
            {
                Property = Frame.TopTitleButtonView.IsShowDialogProperty,
                Value = true
            };
            dialogTrigger.Setters.Add(new Setter
            {
                Property = RelativeLayout.HeightConstraintProperty,
                Value = Constraint.RelativeToParent(parent => parent.Height)
            });
            TopTitleBtnView.Triggers.Add(dialogTrigger);

            var queryTrigger = new Trigger(typeof(Frame.TopTitleButtonView))
            {
                Property = Frame.TopTitleButtonView.IsShowQueryProperty,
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

        /// <summary>
        /// Looks in the application resources only when the page has no such key. The
        /// ResourceDictionary indexer throws KeyNotFoundException if the key is in neither.
        /// </summary>
        private object FindStaticResource(string key)
        {
            // Page resources override application resources with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// The row of the list, as the page's XAML template lays it out: the goods name and
        /// specification, then the detail labels shown as SelectedColumnNames says.
        /// </summary>
        private sealed class ZhangInMingXiItemTemplate
        {
            internal object[] parentValues;
            /// <summary>
            /// The page whose resources the template resolves styles and converters from.
            /// </summary>
            internal QueryZhangInMingXiView root;

            /// <summary>
            /// Each entry holds the label's StyleId, its binding path and its format. The StyleId
            /// can differ from the path: "顾客分类2" binds 顾客分类 again under its own id. With
            /// "{0:0.###}", 12.5 shows as 12.5, 3 as 3, and 1.23456 as 1.235.
            /// </summary>
            static readonly string[][] 列 =
            {
                new[] { "日期", "日期", "日期：{0:yyyy-MM-dd}" }, new[] { "时间", "时间", "时间：{0:yyyy-MM-dd}" }, new[] { "票号", "票号", "票号：{0}" },
                new[] { "利润", "利润", "利润：{0:0.###}" }, new[] { "商家编码", "商家编码", "商家编码：{0}" }, new[] { "单位", "单位", "单位：{0}" },
                new[] { "数量", "数量", "数量：{0:0.###}" }, new[] { "卖价", "卖价", "卖价：{0:0.###}" }, new[] { "进价", "进价", "进价：{0:0.###}" },
                new[] { "成本金额", "成本金额", "成本金额：{0:0.###}" }, new[] { "货位", "货位", "货位：{0}" }, new[] { "折扣", "折扣", "折扣：{0:0.###}" },
                new[] { "顾客分类", "顾客分类", "顾客分类：{0}" }, new[] { "销售金额", "销售金额", "销售金额：{0:0.###}" }, new[] { "顾客名称", "顾客名称", "顾客名称：{0}" },
                new[] { "顾客地址", "顾客地址", "顾客地址：{0}" }, new[] { "联系电话", "联系电话", "联系电话：{0}" }, new[] { "品牌", "品牌", "品牌：{0}" },
                new[] { "批号", "批号", "批号：{0}" }, new[] { "收银", "收银", "收银：{0:0.###}" }, new[] { "业务员", "业务员", "业务员：{0}" },
                new[] { "收款员", "收款员", "收款员：{0}" }, new[] { "仓库名称", "仓库名称", "仓库名称：{0}" }, new[] { "付款方式", "付款方式", "付款方式：{0}" },
                new[] { "序列号", "序列号", "序列号：{0}" }, new[] { "销售方式", "销售方式", "销售方式：{0}" }, new[] { "备注", "备注", "备注：{0}" },
                new[] { "供应商名称", "供应商名称", "供应商名称：{0}" }, new[] { "有效期", "有效期", "有效期：{0}" }, new[] { "帐备注", "帐备注", "帐备注：{0}" },
                new[] { "顾客分类2", "顾客分类", "顾客分类：{0}" }, new[] { "商品分类名称", "商品分类名称", "商品分类名称：{0}" }, new[] { "单据号", "单据号", "单据号：{0}" },
                new[] { "售价", "售价", "售价：{0:0.###}" }, new[] { "条码", "条码", "条码：{0}" }, new[] { "销售量", "销售量", "销售量：{0:0.###}" },
                new[] { "基本单位", "基本单位", "基本单位：{0}" }, new[] { "门店", "门店", "门店：{0}" }, new[] { "含税金额", "含税金额", "含税金额：{0}" },
            };

            /// <summary>
            /// The DataTemplate calls this for each cell it creates, so every call builds a new
            /// grid. Row 0 (32 high) holds the name and specification, and the star row holds the
            /// detail labels.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var grid = new Grid { Padding = new Thickness(6), RowSpacing = 0 };
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(32) });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                var title = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
                var 品名 = new Label { StyleId = "品名", Style = (Style)root.FindStaticResource("TitleStyle"), Margin = new Thickness(10, 0, 0, 0), VerticalOptions = LayoutOptions.EndAndExpand, LineBreakMode = LineBreakMode.TailTruncation };
                品名.SetBinding(Label.TextProperty, "品名");
                var 规格 = new Label { StyleId = "规格", Style = (Style)root.FindStaticResource("TitleStyle"), VerticalOptions = LayoutOptions.EndAndExpand, LineBreakMode = LineBreakMode.TailTruncation };
                规格.SetBinding(Label.TextProperty, new Binding("规格", converter: (IValueConverter)root.FindStaticResource("converter_规格斜杠"), converterParameter: "规格"));
                title.Children.Add(品名);
                title.Children.Add(规格);
                grid.Children.Add(title);

                var wrapLayout = new Frame.WrapLayout { StyleId = "wrapLayout", VerticalOptions = LayoutOptions.Start };
                Grid.SetRow(wrapLayout, 1);
                // The static value is read when the cell is built. Cells made earlier keep the
                // string they were given.
                wrapLayout.Behaviors.Add(new Frame.DgvColumnSetBehavior { SelectedColumnNames = QueryZhangInMingXiViewModel.SelectedColumnNames });
                foreach (var c in 列)
                {
                    // A label is added for every entry in 列, whatever the page's column list is.
                    // Its StyleId is the column name matched against the selection.
                    var label = new Label { StyleId = c[0], FontSize = 13, Margin = new Thickness(10, 3, 0, 3) };
                    label.SetBinding(Label.TextProperty, new Binding(c[1], stringFormat: c[2]));
                    wrapLayout.Children.Add(label);
                }
                // The four custom-field labels start hidden. Their text is the caption, a colon,
                // then the bound value.
                foreach (var (name, caption) in new[] { ("自定义1", Frame.GoodsCustomFiledsBinding.自定义1), ("自定义2", Frame.GoodsCustomFiledsBinding.自定义2),
                    ("自定义3", Frame.GoodsCustomFiledsBinding.自定义3), ("自定义4", Frame.GoodsCustomFiledsBinding.自定义4) })
                {
                    var value = new Span();
                    value.SetBinding(Span.TextProperty, name);
                    var text = new FormattedString();
                    text.Spans.Add(new Span { Text = caption });
                    text.Spans.Add(new Span { Text = ":" });
                    text.Spans.Add(value);
                    wrapLayout.Children.Add(new Label { StyleId = name, FontSize = 13, Margin = new Thickness(10, 3, 0, 3), IsVisible = false, FormattedText = text });
                }
                grid.Children.Add(wrapLayout);
                return new ViewCell { View = grid };
            }
        }
    }
}
