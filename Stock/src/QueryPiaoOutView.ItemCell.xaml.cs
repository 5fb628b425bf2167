/*
 * Builds, in code, the list cell for a query page: a grid with a fixed-height title row holding
 * one bound label, above a wrap layout of bound detail labels. Each call to CreateItemCell gives
 * the new cell its own NameScope, and RegisterName puts every named label and the wrap layout into
 * that scope. FindStyle resolves the styles the labels use, and a label keeps its default look
 * when the style is not found.
 */
using Acr.UserDialogs;
using Business;
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Stock
{
	public partial class QueryPiaoOutView : BaseContentPage
	{
        /// <summary>
        /// Each call returns a fresh ViewCell with its own name scope, so the same names can be
        /// registered again for every cell without clashing.
        /// </summary>
        private object CreateItemCell()
        {
            INameScope nameScope = new NameScope();
            var cell = new ViewCell();
            // The scope is attached before any element is registered, so names found through the
            // cell resolve to this cell's own labels.
            NameScope.SetNameScope(cell, nameScope);

            // Both lookups may return null. The style assignments below are guarded, so a missing
            // key leaves the label's default style in place.
            Style titleStyle = this.FindStyle("TitleStyle");
            Style labelEndStyle = this.FindStyle("LabelEnd");

            // The name registers the label and becomes its StyleId, while the path is the binding
            // source property. The two usually match but can differ.
            Label CreateDetailLabel(string name, string path, string format, Style style, bool isVisible)
            {
                var label = RegisterName(nameScope, name, new Label());
                if (style != null)
                {
                    label.Style = style;
                }
                if (!isVisible)
                {
                    label.IsVisible = false;
                }
                // The format string puts a caption in front of the bound value. For example, a
                // DateTime bound through "{0:yyyy-MM-dd}" shows only the date part, with no time.
                label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: format));
                label.HeightRequest = 26.5;
                label.FontSize = 13;
                label.Margin = new Thickness(10, 3, 0, 3);
                return label;
            }

            var 顾客名称 = RegisterName(nameScope, "顾客名称", new Label());
            顾客名称.VerticalOptions = LayoutOptions.EndAndExpand;
            顾客名称.SetBinding(Label.TextProperty, new Binding("顾客名称"));
            if (titleStyle != null)
            {
                顾客名称.Style = titleStyle;
            }
            顾客名称.Margin = new Thickness(10, 0, 0, 0);

            var titleLayout = new StackLayout();
            // Grid rows are attached properties, so setting them before the layouts are added to
            // the grid at the end is enough.
            Grid.SetRow(titleLayout, 0);
            titleLayout.Children.Add(顾客名称);

            var wrapLayout = RegisterName(nameScope, "wrapLayout", new WrapLayout());//主容器
            wrapLayout.VerticalOptions = LayoutOptions.Start;
            Grid.SetRow(wrapLayout, 1);
            var columnSetBehavior = new DgvColumnSetBehavior();
            // The behavior gets the view model's static SelectedColumnNames collection, so every
            // cell shares that same value.
            columnSetBehavior.SetValue(DgvColumnSetBehavior.SelectedColumnNamesProperty, QueryPiaoOutViewModel.SelectedColumnNames);
            wrapLayout.Behaviors.Add(columnSetBehavior);

            // The last argument sets a label's starting visibility. Labels passed false start
            // hidden.
            wrapLayout.Children.Add(CreateDetailLabel("日期", "日期", "日期：{0:yyyy-MM-dd}", labelEndStyle, true));
            wrapLayout.Children.Add(CreateDetailLabel("票号", "票号", "票号：{0}", labelEndStyle, true));
            // "0.##" keeps at most two decimals and drops trailing zeros: 12.5 shows as "12.5", 3
            // as "3" and 1.006 as "1.01".
            wrapLayout.Children.Add(CreateDetailLabel("利润", "利润", "利润：{0:0.##}", labelEndStyle, true));
            wrapLayout.Children.Add(CreateDetailLabel("仓库", "仓库", "仓库：{0}", labelEndStyle, false));
            wrapLayout.Children.Add(CreateDetailLabel("时间", "时间", "时间：{0:yyyy-MM-dd}", labelEndStyle, false));
            wrapLayout.Children.Add(CreateDetailLabel("品种数", "品种数", "品种数：{0}", labelEndStyle, true));
            wrapLayout.Children.Add(CreateDetailLabel("收款员", "收款员", "收款员：{0}", labelEndStyle, false));
            wrapLayout.Children.Add(CreateDetailLabel("操作员", "操作员", "操作员：{0}", labelEndStyle, false));
            wrapLayout.Children.Add(CreateDetailLabel("业务员", "业务员", "业务员：{0}", labelEndStyle, true));
            wrapLayout.Children.Add(CreateDetailLabel("收款额", "收款额", "收款额：{0:0.##}", labelEndStyle, true));
            wrapLayout.Children.Add(CreateDetailLabel("欠款额", "欠款额", "欠款额：{0:0.##}", labelEndStyle, true));
            wrapLayout.Children.Add(CreateDetailLabel("优惠额", "优惠额", "优惠额：{0:0.##}", labelEndStyle, true));
            // Here the registered name and the binding path differ, as they also do for the phone
            // label below.
            wrapLayout.Children.Add(CreateDetailLabel("销售额", "销售金额", "销售额：{0:0.##}", labelEndStyle, true));
            wrapLayout.Children.Add(CreateDetailLabel("成本金额", "成本金额", "成本金额：{0:0.##}", labelEndStyle, true));
            wrapLayout.Children.Add(CreateDetailLabel("付款方式", "付款方式", "付款方式：{0}", labelEndStyle, false));
            wrapLayout.Children.Add(CreateDetailLabel("销售方式", "销售方式", "销售方式：{0}", labelEndStyle, false));
            wrapLayout.Children.Add(CreateDetailLabel("顾客电话", "联系电话", "顾客电话：{0}", labelEndStyle, false));
            wrapLayout.Children.Add(CreateDetailLabel("顾客地址", "顾客地址", "顾客地址：{0}", labelEndStyle, false));
            wrapLayout.Children.Add(CreateDetailLabel("顾客分类", "顾客分类", "顾客分类：{0}", labelEndStyle, false));
            wrapLayout.Children.Add(CreateDetailLabel("优惠后利润", "优惠后利润", "优惠后利润：{0:0.##}", labelEndStyle, true));
            wrapLayout.Children.Add(CreateDetailLabel("单据号", "单据号", "单据号：{0}", labelEndStyle, true));

            // Passing a null style leaves this label unstyled. With NoWrap it stays on a single
            // line instead of wrapping.
            var 备注 = CreateDetailLabel("备注", "备注", "备注：{0}", null, true);
            备注.LineBreakMode = LineBreakMode.NoWrap;
            wrapLayout.Children.Add(备注);

            // Row 0 has a fixed height of 32 for the title, and the star row gives the wrap layout
            // all the remaining height.
            var grid = new Grid
            {
                Padding = new Thickness(6),
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(32) },
                    new RowDefinition { Height = GridLength.Star },
                },
            };
            grid.Children.Add(titleLayout);
            grid.Children.Add(wrapLayout);

            cell.View = grid;
            return cell;
        }

        /// <summary>
        /// Registers the element under the name and returns it, so creating and registering can be
        /// done in one expression.
        /// </summary>
        private static T RegisterName<T>(INameScope nameScope, string name, T element) where T : Element
        {
            nameScope.RegisterName(name, element);
            // A StyleId that was already set is kept. Only elements without one take the
            // registered name.
            if (element.StyleId == null)
            {
                element.StyleId = name;
            }
            return element;
        }

        /// <summary>
        /// Looks in the page's resources first and then in the application's. Returns null when
        /// neither has the key.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (this.Resources != null && this.Resources.TryGetValue(key, out object value))
            {
                // If the page's entry under this key is not a Style, the method returns null
                // without checking the application resources.
                return value as Style;
            }
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value as Style;
            }
            return null;
        }
	}
}
