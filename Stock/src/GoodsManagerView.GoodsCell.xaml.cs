/*
 * Builds in code the row template for the goods list: a ViewCell whose grid holds a title line
 * (name and spec), a tappable picture and a wrapping panel of detail labels. Every labelled
 * element is bound to a property of the row's item and registered by name in a name scope that
 * belongs to that cell, with the same name copied into StyleId when it has none. A behavior on the
 * detail panel receives the view model's selected column names. Styles and converters are looked
 * up on the page first, then on the application.
 */
using Frame;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;


namespace Stock
{
    // 【货品资料表】菜单-资料-商品
	public partial class GoodsManagerView : BaseContentPage
	{
        // 商品列表的行模板
        private ViewCell CreateGoodsItemCell()
        {
            // Each cell gets its own name scope, so every row can register the same names without
            // clashing with other rows.
            var cell = new ViewCell();
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(cell, nameScope);

            // Row 0 is a fixed 32-high title line and row 1 takes the remaining height. Column 0
            // is 124 wide, enough for the 92-wide picture plus its 15 left margin (107), and
            // column 1 gets the rest.
            var grid = new Grid { Padding = new Thickness(5), RowSpacing = 0 };
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(32) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(124) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // 品名、规格
            var titlePanel = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
            // The title spans both columns, so a long name uses the full width before truncating
            // at the tail.
            Grid.SetRow(titlePanel, 0);
            Grid.SetColumnSpan(titlePanel, 2);

            var nameLabel = new Label
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = (Style)FindStaticResource("TitleStyle"),
                Margin = new Thickness(10, 0, 0, 0)
            };
            nameLabel.SetBinding(Label.TextProperty, "品名");
            RegisterCellName(nameScope, nameLabel, "品名");
            titlePanel.Children.Add(nameLabel);

            var specLabel = new Label
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = (Style)FindStaticResource("TitleStyle")
            };
            specLabel.SetBinding(Label.TextProperty, new Binding("规格",
                converter: (IValueConverter)FindStaticResource("converter_规格斜杠"),
                converterParameter: "规格"));
            RegisterCellName(nameScope, specLabel, "规格");
            titlePanel.Children.Add(specLabel);

            grid.Children.Add(titlePanel);

            // 图片
            var picturePanel = new StackLayout();
            Grid.SetColumn(picturePanel, 0);
            Grid.SetRow(picturePanel, 1);

            var picture = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 92,
                Aspect = Aspect.AspectFill,
                WidthRequest = 92,
                Margin = new Thickness(15, 0, 0, 0)
            };
            picture.SetBinding(Image.SourceProperty, "图片");
            // Tapping the picture calls Picture_Click with the Image as sender.
            var pictureTap = new TapGestureRecognizer();
            pictureTap.Tapped += Picture_Click;
            picture.GestureRecognizers.Add(pictureTap);
            RegisterCellName(nameScope, picture, "图片");
            picturePanel.Children.Add(picture);

            grid.Children.Add(picturePanel);

            // 明细字段，按所选列显示
            var infoPanel = new WrapLayout();
            Grid.SetColumn(infoPanel, 1);
            Grid.SetRow(infoPanel, 1);

            // The column names are read once with SetValue when the cell is built, not bound, so
            // the behavior keeps whatever object SelectedColumnNames returned at that moment.
            var columnSetBehavior = new GoodsDgvColumnSetBehavior();
            columnSetBehavior.SetValue(GoodsDgvColumnSetBehavior.SelectedColumnNamesProperty, GoodsManagerViewModel.SelectedColumnNames);
            infoPanel.Behaviors.Add(columnSetBehavior);

            // Arguments are the registered name, the binding path, the format and whether to apply
            // LabelEnd. Name and path differ for 售价 (零售价), 备注 (商品备注) and 库存数量 (数量). A "{0:0.##}"
            // format keeps at most two decimals, so 3.456 shows as 3.46 and 12.5 as 12.5.
            AddInfoLabel(infoPanel, nameScope, "品牌", "品牌", "品牌：{0}", true);
            AddInfoLabel(infoPanel, nameScope, "分类", "分类", "分类：{0}", true);
            AddInfoLabel(infoPanel, nameScope, "单位", "单位", "单位：{0}", true);
            AddInfoLabel(infoPanel, nameScope, "售价", "零售价", "售价：{0:0.##}", false);
            AddInfoLabel(infoPanel, nameScope, "特价", "特价", "特价：{0:0.##}", false);
            AddInfoLabel(infoPanel, nameScope, "备注", "商品备注", "备注：{0}", true);
            AddInfoLabel(infoPanel, nameScope, "拼音码", "拼音码", "拼音码：{0}", true);
            AddInfoLabel(infoPanel, nameScope, "条码", "条码", "条码：{0}", true);
            AddInfoLabel(infoPanel, nameScope, "分类编号", "分类编号", "分类编号：{0}", false);
            AddInfoLabel(infoPanel, nameScope, "商家编码", "商家编码", "商家编码：{0}", false);
            AddInfoLabel(infoPanel, nameScope, "商品折扣", "商品折扣", "商品折扣：{0:0.##}", false);
            AddInfoLabel(infoPanel, nameScope, "积分金额", "积分金额", "积分金额：{0:0.##}", false);
            AddInfoLabel(infoPanel, nameScope, "预警下限", "预警下限", "预警下限：{0:0.##}", false);
            AddInfoLabel(infoPanel, nameScope, "库存数量", "数量", "库存数量：{0:0.##}", false);
            AddInfoLabel(infoPanel, nameScope, "最低限价", "最低限价", "最低限价：{0:0.##}", false);
            AddInfoLabel(infoPanel, nameScope, "普通限价", "普通限价", "普通限价1：{0:0.##}", false);
            AddInfoLabel(infoPanel, nameScope, "默认进价", "默认进价", "默认进价2：{0:0.##}", false);
            AddInfoLabel(infoPanel, nameScope, "是否已停用", "是否已停用", "是否已停用：{0}", false);
            AddInfoLabel(infoPanel, nameScope, "是否特价商品", "是否特价商品", "是否特价商品：{0}", false);
            AddInfoLabel(infoPanel, nameScope, "是否计算库存", "是否计算库存", "是否计算库存：{0}", false);
            AddInfoLabel(infoPanel, nameScope, "是否启用序列号", "是否启用序列号", "是否启用序列号：{0}", false);

            grid.Children.Add(infoPanel);

            cell.View = grid;
            return cell;
        }

        private void AddInfoLabel(WrapLayout panel, INameScope nameScope, string name, string path, string format, bool endStyle)
        {
            // FontSize and Margin are set directly, so they take precedence over any matching
            // setters in the LabelEnd style applied next.
            var label = new Label { FontSize = 13, Margin = new Thickness(10, 3, 0, 3) };
            if (endStyle)
                label.Style = (Style)FindStaticResource("LabelEnd");
            label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: format));
            RegisterCellName(nameScope, label, name);
            panel.Children.Add(label);
        }

        private static void RegisterCellName(INameScope nameScope, Element element, string name)
        {
            // Names must be unique within one cell's scope, and every name passed in here differs.
            // StyleId is only filled when empty, so a value already set is kept.
            nameScope.RegisterName(name, element);
            if (element.StyleId == null)
                element.StyleId = name;
        }

        private object FindStaticResource(string key)
        {
            // A page resource wins over an application resource with the same key. The Resources
            // null check lets the lookup fall back to the application.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // If neither dictionary has the key, the application dictionary's indexer throws, so
            // every key used here must exist.
            return Application.Current.Resources[key];
        }
    }
}
