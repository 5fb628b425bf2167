/*
 * Builds the row template for this page's goods-line list: each row is a two-row grid with name,
 * spec and brand on top and price, quantity, unit and amount below, every label bound by property
 * name to the row's item. A context-menu action hands that item's Guid to the delete handler.
 */
using Frame;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    public partial class EditPiaoOutView : BaseContentPage
    {
        private DataTemplate CreateGoodsLineTemplate()
        {
            // The factory runs once per created cell, so each row gets its own labels and menu
            // item and shares no control state with other rows.
            return new DataTemplate(() =>
            {
                var deleteItem = new MenuItem { Text = "删除商品行", StyleId = "MenuItem_删除商品行" };
                // The parameter is bound to the row item's Guid, which lets the shared click
                // handler tell which line was chosen.
                deleteItem.SetBinding(MenuItem.CommandParameterProperty, "Guid");
                deleteItem.Clicked += MenuItem_删除商品行_Clicked;

                var grid = new Grid { Padding = new Thickness(5) };
                // Two equal star rows split the cell height evenly between the top and bottom
                // lines.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                var topRow = new StackLayout { Orientation = StackOrientation.Horizontal };
                Grid.SetRow(topRow, 0);

                var nameLabel = new Label { FontSize = 12, FontAttributes = FontAttributes.Bold };
                nameLabel.SetBinding(Label.TextProperty, "品名");
                topRow.Children.Add(nameLabel);

                var specLabel = new Label { FontSize = 12 };
                // The format wraps the value in parentheses, so a spec of 500g shows as (500g).
                specLabel.SetBinding(Label.TextProperty, "规格", stringFormat: "({0})");
                topRow.Children.Add(specLabel);

                var brandLabel = new Label { FontSize = 12 };
                brandLabel.SetBinding(Label.TextProperty, "品牌", stringFormat: "({0})");
                topRow.Children.Add(brandLabel);

                grid.Children.Add(topRow);

                var bottomRow = new StackLayout { Orientation = StackOrientation.Horizontal };
                Grid.SetRow(bottomRow, 1);

                var priceLabel = new Label { FontSize = 12 };
                // "0.##" drops trailing zeros: 12.50 shows 售价:12.5 and 3 shows 售价:3.
                priceLabel.SetBinding(Label.TextProperty, "卖价", stringFormat: "售价:{0:0.##}");
                bottomRow.Children.Add(priceLabel);

                var quantityLabel = new Label { FontSize = 12 };
                // Together the bottom labels read like a formula, e.g. 售价:12.5*2(箱)=25元. The total
                // comes from 销售金额 and is not computed from price and quantity here.
                quantityLabel.SetBinding(Label.TextProperty, "数量", stringFormat: "*{0:0.##}");
                bottomRow.Children.Add(quantityLabel);

                var unitLabel = new Label { FontSize = 12 };
                unitLabel.SetBinding(Label.TextProperty, "单位", stringFormat: "({0})");
                bottomRow.Children.Add(unitLabel);

                var amountLabel = new Label { FontSize = 12 };
                amountLabel.SetBinding(Label.TextProperty, "销售金额", stringFormat: "={0:0.##}元");
                bottomRow.Children.Add(amountLabel);

                grid.Children.Add(bottomRow);

                var cell = new ViewCell { View = grid };
                // The delete action appears as the cell's context action, not as a visible button.
                cell.ContextActions.Add(deleteItem);
                return cell;
            });
        }
    }
}
