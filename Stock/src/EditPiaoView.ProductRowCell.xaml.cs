/*
 * Builds in code the list cell for one product row of the edit page. The cell holds a two-row grid
 * of bound labels and a context menu with a delete item. Each LoadDataTemplate call returns a new
 * cell, and every binding reads from the cell's BindingContext, so that item must expose Guid, 品名,
 * 规格, 品牌, 进价, 数量, 单位 and 金额. root must be set before loading, since its handler receives each
 * delete click.
 */
using System;
using Business;
using System.Linq.Expressions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Frame;
using Plugin.Media.Abstractions;
using Plugin.Media;
using Acr.UserDialogs;

namespace Stock
{
    public partial class EditPiaoView : BaseContentPage
    {


        private sealed partial class ProductRowTemplate
        {
            internal object[] parentValues;
            internal EditPiaoView root;

            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();
                var nameScope = new NameScope();
                // Each cell gets its own name scope, so every row can register the same menu item
                // name without a duplicate-name clash.
                NameScope.SetNameScope(cell, nameScope);

                var deleteItem = new MenuItem { Text = "删除商品行", StyleId = "MenuItem_删除商品行" };
                ((INameScope)nameScope).RegisterName("MenuItem_删除商品行", deleteItem);
                // The row's Guid becomes the CommandParameter, which lets the shared handler tell
                // which row was chosen.
                deleteItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("Guid"));
                // A null root throws here, before the cell is finished.
                deleteItem.Clicked += root.MenuItem_删除商品行_Clicked;
                cell.ContextActions.Add(deleteItem);

                var grid = new Grid { Padding = new Thickness(5) };
                // Two equal star rows split the cell height evenly between the header and the
                // amounts.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                var headerRow = new StackLayout { Orientation = StackOrientation.Horizontal };
                Grid.SetRow(headerRow, 0);

                var nameLabel = new Label { FontSize = 12, FontAttributes = FontAttributes.Bold };
                nameLabel.SetBinding(Label.TextProperty, new Binding("品名"));
                headerRow.Children.Add(nameLabel);

                var specLabel = new Label { FontSize = 12 };
                specLabel.SetBinding(Label.TextProperty, new Binding("规格", stringFormat: "({0})"));
                headerRow.Children.Add(specLabel);

                var brandLabel = new Label { FontSize = 12 };
                brandLabel.SetBinding(Label.TextProperty, new Binding("品牌", stringFormat: "({0})"));
                headerRow.Children.Add(brandLabel);

                grid.Children.Add(headerRow);

                var amountRow = new StackLayout { Orientation = StackOrientation.Horizontal };
                Grid.SetRow(amountRow, 1);

                var priceLabel = new Label { FontSize = 12 };
                // With the "0.##" format, 12.5 shows as "进价:12.5", 3 as "进价:3" and 3.456 as
                // "进价:3.46".
                priceLabel.SetBinding(Label.TextProperty, new Binding("进价", stringFormat: "进价:{0:0.##}"));
                amountRow.Children.Add(priceLabel);

                var quantityLabel = new Label { FontSize = 12 };
                quantityLabel.SetBinding(Label.TextProperty, new Binding("数量", stringFormat: "*{0:0.##}"));
                amountRow.Children.Add(quantityLabel);

                var unitLabel = new Label { FontSize = 12 };
                unitLabel.SetBinding(Label.TextProperty, new Binding("单位", stringFormat: "({0})"));
                amountRow.Children.Add(unitLabel);

                var totalLabel = new Label { FontSize = 12 };
                // A 金额 of 37.5 shows as "=37.5元".
                totalLabel.SetBinding(Label.TextProperty, new Binding("金额", stringFormat: "={0:0.##}元"));
                amountRow.Children.Add(totalLabel);

                grid.Children.Add(amountRow);

                cell.View = grid;
                return cell;
            }
        }
    }
}
