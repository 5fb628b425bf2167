/*
 * Builds, in code, the list cell that shows one goods record. A grid puts a title bar of name and
 * specification across the top, a picture on the lower left and a wrapping panel of detail labels
 * on the lower right. Every element is bound to a property of the cell's binding context and
 * registered by name in a scope owned by that cell. Styles and converters are looked up first in
 * the page's resources, then in the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Stock
{

    public partial class QueryNowLibView : Frame.BaseContentPage
    {

        /// <summary>
        /// Each call returns a new cell with its own name scope, so every cell can register the
        /// same element names without them clashing.
        /// </summary>
        private ViewCell CreateGoodsCell()
        {
            var cell = new ViewCell();
            var nameScope = new NameScope();
            NameScope.SetNameScope(cell, nameScope);

            // Row 0 is a fixed 32 units tall for the title and row 1 takes the rest. Column 0 is
            // 124 wide, which holds the 100-wide image plus its 15-unit left margin (115).
            var grid = new Grid { Padding = new Thickness(5), RowSpacing = 0 };
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(32) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(124) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Title row: goods name and specification
            var titleBar = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
            Grid.SetRow(titleBar, 0);
            // The title bar spans both columns, so the name and specification can use the full
            // width.
            Grid.SetColumnSpan(titleBar, 2);

            var nameLabel = new Label
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            RegisterName(nameScope, "品名", nameLabel);
            nameLabel.SetBinding(Label.TextProperty, "品名");
            nameLabel.Style = (Style)FindStaticResource("TitleStyle");
            nameLabel.Margin = new Thickness(10, 0, 0, 0);
            titleBar.Children.Add(nameLabel);

            var specLabel = new Label
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            RegisterName(nameScope, "规格", specLabel);
            // The specification text passes through a converter from the resources, with the
            // string "规格" as its parameter.
            specLabel.SetBinding(Label.TextProperty, new Binding("规格",
                converter: (IValueConverter)FindStaticResource("converter_规格斜杠"),
                converterParameter: "规格"));
            specLabel.Style = (Style)FindStaticResource("TitleStyle");
            titleBar.Children.Add(specLabel);

            grid.Children.Add(titleBar);

            // Picture
            var imagePanel = new StackLayout();
            Grid.SetColumn(imagePanel, 0);
            Grid.SetRow(imagePanel, 1);

            var image = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 100,
                WidthRequest = 100,
                Margin = new Thickness(15, 0, 0, 0)
            };
            RegisterName(nameScope, "图片", image);
            image.SetBinding(Image.SourceProperty, "图片");
            imagePanel.Children.Add(image);

            grid.Children.Add(imagePanel);

            // Details, visibility driven by the selected columns
            var detailLayout = new Frame.WrapLayout();
            Grid.SetColumn(detailLayout, 1);
            Grid.SetRow(detailLayout, 1);

            var columnSetBehavior = new Frame.GoodsDgvColumnSetBehavior();
            // This sets the view model's selected column names once, when the cell is created; it
            // does not bind to them.
            columnSetBehavior.SetValue(Frame.GoodsDgvColumnSetBehavior.SelectedColumnNamesProperty, QueryNowLibViewModel.SelectedColumnNames);
            detailLayout.Behaviors.Add(columnSetBehavior);

            AddDetailLabel(detailLayout, nameScope, "单位", "单位", "单位:{0}", null, true);
            AddDetailLabel(detailLayout, nameScope, "品牌", "品牌", "品牌:{0}", null, true);
            AddDetailLabel(detailLayout, nameScope, "条码", "条码", "条码:{0}", null, true);
            // The "0.##" format keeps at most two decimals, so 12.5 shows as "数量:12.5" and 3 shows
            // as "数量:3".
            AddDetailLabel(detailLayout, nameScope, "数量", "数量", "数量:{0:0.##}", null, true);
            AddDetailLabel(detailLayout, nameScope, "零售价", "零售价", "零售价:{0:0.##}", null, true);
            AddDetailLabel(detailLayout, nameScope, "金额", "金额", "金额:{0:0.##}", null, true);
            AddDetailLabel(detailLayout, nameScope, "拼音码", "拼音码", "拼音码:{0}", null, false);
            // The registered name "零售额" differs from the binding path "零售金额", so a lookup by name
            // must use "零售额".
            AddDetailLabel(detailLayout, nameScope, "零售额", "零售金额", "零售额:{0:0.##}", null, true);
            AddDetailLabel(detailLayout, nameScope, "商家编码", "商家编码", "商家编码:{0}", "LabelEnd", false);
            AddDetailLabel(detailLayout, nameScope, "商品备注", "商品备注", "商品备注:{0}", "LabelEnd", false);

            grid.Children.Add(detailLayout);

            cell.View = grid;
            return cell;
        }

        /// <summary>
        /// The name registers the label in the cell's scope and the path sets its text binding.
        /// When the style key is null, the label keeps the default style.
        /// </summary>
        private void AddDetailLabel(Layout<View> layout, INameScope nameScope, string name, string path, string stringFormat, string styleKey, bool isVisible)
        {
            var label = new Label();
            RegisterName(nameScope, name, label);
            if (styleKey != null)
            {
                label.Style = (Style)FindStaticResource(styleKey);
            }
            // This sets only the starting visibility. The last three details start hidden.
            label.IsVisible = isVisible;
            label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: stringFormat));
            label.FontSize = 13;
            label.Margin = new Thickness(10, 3, 0, 3);
            layout.Children.Add(label);
        }

        /// <summary>
        /// An existing StyleId is kept. Otherwise the scope name becomes the StyleId.
        /// </summary>
        private static void RegisterName(INameScope nameScope, string name, Element element)
        {
            nameScope.RegisterName(name, element);
            if (element.StyleId == null)
            {
                element.StyleId = name;
            }
        }

        /// <summary>
        /// A key found in neither dictionary returns null. The casts in the callers then yield a
        /// null style or converter.
        /// </summary>
        private object FindStaticResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return value;
            }
            var application = Xamarin.Forms.Application.Current;
            if (application != null && application.Resources != null && application.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }
    }
}
