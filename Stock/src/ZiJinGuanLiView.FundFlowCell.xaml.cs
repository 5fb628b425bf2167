/*
 * Builds, in code, the list cell for one fund-flow record and resolves named styles for it. Each
 * label binds to a property of the cell's binding context and sits in a two-column grid: a title
 * row, two rows of detail fields, and a thin bottom separator. A context action passes the
 * record's 费用记录ID to MenuItem_作废_Clicked. FindStyle supplies the title style from page resources
 * first, then application resources.
 */
using Business;

using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;


namespace Stock
{
    public partial class ZiJinGuanLiView : BaseContentPage
    {
        private object CreateFundFlowCell()
        {
            var cell = new ViewCell();

            var menuItem作废 = new MenuItem { Text = "作废" };
            // The CommandParameter carries 费用记录ID so the click handler can tell which record the
            // action came from.
            menuItem作废.SetBinding(MenuItem.CommandParameterProperty, "费用记录ID");
            menuItem作废.Clicked += MenuItem_作废_Clicked;
            cell.ContextActions.Add(menuItem作废);

            var grid = new Grid { Margin = new Thickness(8, 3, 8, 3) };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // Row 0 is a fixed 30 units for the title, rows 1 and 2 split the remaining height
            // equally, and row 3 is 0.5 units tall to draw the separator line.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.5) });

            var label经营分类 = new Label { Style = FindStyle("TitleStyle") };
            label经营分类.SetBinding(Label.TextProperty, "经营分类");
            Grid.SetRow(label经营分类, 0);
            Grid.SetColumnSpan(label经营分类, 2);
            grid.Children.Add(label经营分类);

            var label金额 = new Label { FontSize = 14 };
            // The "0.##" format shows at most two decimals and drops trailing zeros, so 3.456
            // gives "金额:3.46" and 7 gives "金额:7".
            label金额.SetBinding(Label.TextProperty, "金额", stringFormat: "金额:{0:0.##}");
            Grid.SetRow(label金额, 1);
            Grid.SetColumn(label金额, 0);
            grid.Children.Add(label金额);

            var label资产分类 = new Label { FontSize = 14 };
            label资产分类.SetBinding(Label.TextProperty, "资产分类", stringFormat: "资产分类:{0}");
            Grid.SetRow(label资产分类, 1);
            Grid.SetColumn(label资产分类, 1);
            grid.Children.Add(label资产分类);

            var label收入或支出 = new Label { FontSize = 14 };
            label收入或支出.SetBinding(Label.TextProperty, "收入或支出", stringFormat: "收入或支出:{0}");
            Grid.SetRow(label收入或支出, 2);
            Grid.SetColumn(label收入或支出, 0);
            grid.Children.Add(label收入或支出);

            // Tail truncation stops a long 备注 from spilling out of its half-width column.
            var label备注 = new Label { FontSize = 14, LineBreakMode = LineBreakMode.TailTruncation };
            label备注.SetBinding(Label.TextProperty, "备注", stringFormat: "备注:{0}");
            Grid.SetRow(label备注, 2);
            Grid.SetColumn(label备注, 1);
            grid.Children.Add(label备注);

            var separator = new BoxView { Color = Color.LightGray };
            Grid.SetRow(separator, 3);
            Grid.SetColumnSpan(separator, 2);
            grid.Children.Add(separator);

            cell.View = grid;
            return cell;
        }

        private Style FindStyle(string key)
        {
            object value;
            // Page resources are checked first so that they take precedence over application
            // resources with the same key. If the key holds something other than a Style, "as"
            // yields null, and the label keeps its default look.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value as Style;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            return null;
        }
    }
}
