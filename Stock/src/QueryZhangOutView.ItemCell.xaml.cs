/*
 * Builds, in code, the list cell for this page: a two-row grid whose top row shows the item name
 * and spec side by side, and whose bottom row wraps a set of bound detail labels. Each named
 * element is registered in a name scope attached to the cell and also gets that name as its
 * StyleId, so other code can find it by name. Styles and the spec converter are looked up in the
 * page resources first, then in the application resources.
 */
using Business;
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Stock
{
    public partial class QueryZhangOutView : BaseContentPage
    {
        /// <summary>
        /// Each call makes a new cell with its own name scope, so every cell can reuse the same
        /// names; within one cell each name must be registered only once.
        /// </summary>
        private ViewCell CreateItemCell()
        {
            var cell = new ViewCell();
            var nameScope = new NameScope();
            NameScope.SetNameScope(cell, nameScope);

            var grid = new Grid
            {
                Padding = new Thickness(6),
                RowSpacing = 0
            };
            // The first row is fixed at 32 units for the title line, and the star row gives the
            // wrapping details all remaining height.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(32) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var titleLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };
            Grid.SetRow(titleLayout, 0);

            var nameLabel = new Label
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = (Style)FindResource("TitleStyle"),
                Margin = new Thickness(10, 0, 0, 0)
            };
            RegisterCellName(nameScope, "品名", nameLabel);
            nameLabel.SetBinding(Label.TextProperty, new Binding("品名"));
            titleLayout.Children.Add(nameLabel);

            var specLabel = new Label
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = (Style)FindResource("TitleStyle")
            };
            RegisterCellName(nameScope, "规格", specLabel);
            // The spec text goes through the "converter_规格斜杠" converter with the parameter "规格";
            // if that resource is missing, the raw value is shown.
            specLabel.SetBinding(Label.TextProperty, new Binding("规格",
                converter: (IValueConverter)FindResource("converter_规格斜杠"),
                converterParameter: "规格"));
            titleLayout.Children.Add(specLabel);

            grid.Children.Add(titleLayout);

            var wrapLayout = new WrapLayout
            {
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(wrapLayout, 1);
            RegisterCellName(nameScope, "wrapLayout", wrapLayout);
            // Every cell's behavior gets the same SelectedColumnNames object, read through the
            // view model type.
            wrapLayout.Behaviors.Add(new DgvColumnSetBehavior
            {
                SelectedColumnNames = QueryZhangOutViewModel.SelectedColumnNames
            });

            // The registered name can differ from the bound path, as with "销售额" bound to "销售金额".
            // Format strings round numbers, e.g. a quantity of 2.5 shows as "数量：2.5" under
            // "0.###".
            wrapLayout.Children.Add(CreateDetailLabel(nameScope, "日期", "日期", "日期：{0:yyyy-MM-dd}", false));
            wrapLayout.Children.Add(CreateDetailLabel(nameScope, "品牌", "品牌", "品牌：{0}", false));
            wrapLayout.Children.Add(CreateDetailLabel(nameScope, "数量", "数量", "数量：{0:0.###}", false));
            wrapLayout.Children.Add(CreateDetailLabel(nameScope, "单位", "单位", "单位：{0}", true));
            wrapLayout.Children.Add(CreateDetailLabel(nameScope, "利润", "利润", "利润：{0:0.##}", false));
            wrapLayout.Children.Add(CreateDetailLabel(nameScope, "条码", "条码", "条码：{0}", false));
            wrapLayout.Children.Add(CreateDetailLabel(nameScope, "拼音码", "拼音码", "拼音码：{0}", false));
            wrapLayout.Children.Add(CreateDetailLabel(nameScope, "销售额", "销售金额", "销售额：{0:0.##}", false));
            wrapLayout.Children.Add(CreateDetailLabel(nameScope, "成本金额", "成本金额", "成本金额：{0:0.##}", false));
            wrapLayout.Children.Add(CreateDetailLabel(nameScope, "商家编码", "商家编码", "商家编码：{0}", false));
            wrapLayout.Children.Add(CreateDetailLabel(nameScope, "商品备注", "商品备注", "商品备注：{0}", true));

            grid.Children.Add(wrapLayout);

            cell.View = grid;
            return cell;
        }

        private Label CreateDetailLabel(INameScope nameScope, string name, string path, string stringFormat, bool alignEnd)
        {
            var label = new Label();
            RegisterCellName(nameScope, name, label);
            if (alignEnd)
            {
                label.Style = (Style)FindResource("LabelEnd");
            }
            label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: stringFormat));
            // Locally set FontSize and Margin take precedence over any setters in the "LabelEnd"
            // style.
            label.FontSize = 13;
            label.Margin = new Thickness(10, 3, 0, 3);
            return label;
        }

        private static void RegisterCellName(INameScope nameScope, string name, Element element)
        {
            nameScope.RegisterName(name, element);
            // An existing StyleId is kept, and only an empty one takes the registered name.
            if (element.StyleId == null)
            {
                element.StyleId = name;
            }
        }

        /// <summary>
        /// Searches the page dictionary first, so a page key hides an application key of the same
        /// name; returns null when neither dictionary has the key.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }
    }
}
