/*
 * Builds in code a list cell with two rows. The top row holds the item name and its converted
 * spec. The bottom row is a wrap layout holding eight detail labels, each with a caption format.
 * Every label binds by property name to the cell's binding context and is registered under that
 * name in a name scope that belongs to the cell. Styles and the converter are looked up in the
 * page's resources first, then in the application's.
 */
using Xamarin.Forms;
using Business;
using Frame;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Stock
{
    public partial class QueryZhangInView : BaseContentPage
    {
        private ViewCell CreateItemCell()
        {
            var cell = new ViewCell();
            // A new scope for each cell keeps the same names registered in many cells from
            // clashing.
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(cell, nameScope);

            void Register(string name, Element element)
            {
                nameScope.RegisterName(name, element);
                // StyleId is filled in only when it is unset, so an id that already exists is
                // kept.
                if (element.StyleId == null)
                    element.StyleId = name;
            }

            // A missing key, or a value of another type, leaves the variable null.
            var titleStyle = FindStaticResource("TitleStyle") as Style;
            var labelEnd = FindStaticResource("LabelEnd") as Style;
            var specConverter = FindStaticResource("converter_规格斜杠") as IValueConverter;

            var grid = new Grid { Padding = new Thickness(6), RowSpacing = 0 };
            // The header row is fixed at 32 units, and the details row takes the rest of the
            // height.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(32) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var header = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
            Grid.SetRow(header, 0);

            var nameLabel = new Label
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                Style = titleStyle,
                LineBreakMode = LineBreakMode.TailTruncation,
                Margin = new Thickness(10, 0, 0, 0)
            };
            nameLabel.SetBinding(Label.TextProperty, "品名");
            Register("品名", nameLabel);
            header.Children.Add(nameLabel);

            var specLabel = new Label
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = titleStyle
            };
            // The converter is passed "规格" as its parameter along with the bound value.
            specLabel.SetBinding(Label.TextProperty, new Binding("规格", converter: specConverter, converterParameter: "规格"));
            Register("规格", specLabel);
            header.Children.Add(specLabel);

            grid.Children.Add(header);

            var wrapLayout = new WrapLayout { VerticalOptions = LayoutOptions.Start };
            Grid.SetRow(wrapLayout, 1);
            Register("wrapLayout", wrapLayout);

            var columnBehavior = new DgvColumnSetBehavior();
            // The behavior gets the view model's static SelectedColumnNames.
            columnBehavior.SetValue(DgvColumnSetBehavior.SelectedColumnNamesProperty, QueryZhangInViewModel.SelectedColumnNames);
            wrapLayout.Behaviors.Add(columnBehavior);

            Label CreateDetailLabel(string name, string format, Style style)
            {
                var label = new Label
                {
                    FontSize = 13,
                    Margin = new Thickness(10, 3, 0, 3)
                };
                // With a null style, as passed for 条码, the label keeps only its local font size
                // and margin.
                if (style != null)
                    label.Style = style;
                // With "0.##", a quantity of 3 shows "数量：3" and 1.234 shows "数量：1.23".
                label.SetBinding(Label.TextProperty, name, stringFormat: format);
                Register(name, label);
                wrapLayout.Children.Add(label);
                return label;
            }

            CreateDetailLabel("单位", "单位：{0}", labelEnd);
            CreateDetailLabel("品牌", "品牌：{0}", labelEnd);
            CreateDetailLabel("条码", "条码：{0}", null);
            CreateDetailLabel("数量", "数量：{0:0.##}", labelEnd);
            CreateDetailLabel("金额", "金额：{0:0.##}", labelEnd);
            CreateDetailLabel("拼音码", "拼音码：{0}", labelEnd);
            CreateDetailLabel("商家编码", "商家编码：{0}", labelEnd);
            CreateDetailLabel("商品备注", "商品备注：{0}", labelEnd);

            grid.Children.Add(wrapLayout);

            cell.View = grid;
            return cell;
        }

        private object FindStaticResource(string key)
        {
            // Page-level entries take precedence over application entries with the same key. If
            // neither has the key, the method returns null.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
	}
}
