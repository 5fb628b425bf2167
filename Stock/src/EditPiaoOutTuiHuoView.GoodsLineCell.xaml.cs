/*
 * Builds the list-row template for goods lines of an outgoing or return slip, bound to Stock_出库表
 * rows. Each row shows the product and its price arithmetic. A context action deletes the line,
 * passing that row's Guid to MenuItem_删除商品行_Clicked.
 */
using System;
using Acr.UserDialogs;
using Frame;
using Frame.Revit;
using Stock_出库表 = Business.ZhangOutQuery;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    public partial class EditPiaoOutTuiHuoView : BaseContentPage
    {
        private DataTemplate LoadDataTemplate()
        {
            // The factory runs once per cell, so every cell gets its own grid, labels and menu
            // item.
            return new DataTemplate(() =>
            {
                ViewCell viewCell = new ViewCell();
                // Two star rows split the height equally: name, spec and brand on top, and the
                // price line below. With price 12.5, quantity 3, unit 箱 and amount 37.5, the
                // second row reads "售价:12.5*3(箱)=37.5元". The 0.## format drops trailing zeros and
                // rounds to two decimals.
                var grid = new Grid
                {
                    Padding = new Thickness(5),
                    RowDefinitions =
                    {
                        new RowDefinition{ Height = new GridLength(1, GridUnitType.Star) },
                        new RowDefinition{ Height = new GridLength(1, GridUnitType.Star) },
                    },
                    Children =
                    {
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Children=
                            {
                                new Label{ FontSize=12, FontAttributes=FontAttributes.Bold }.Binding(Label.TextProperty,nameof(Stock_出库表.品名)),
                                new Label{ FontSize=12 }.Binding(Label.TextProperty,nameof(Stock_出库表.规格),stringFormat:"({0})"),
                                new Label{ FontSize=12 }.Binding(Label.TextProperty,nameof(Stock_出库表.品牌),stringFormat:"({0})"),
                            }
                        }.Row(0),
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Children=
                            {
                                new Label{ FontSize=12 }.Binding(Label.TextProperty,nameof(Stock_出库表.卖价),stringFormat:"售价:{0:0.##}"),
                                new Label{ FontSize=12 }.Binding(Label.TextProperty,nameof(Stock_出库表.数量),stringFormat:"*{0:0.##}"),
                                new Label{ FontSize=12 }.Binding(Label.TextProperty,nameof(Stock_出库表.单位),stringFormat:"({0})"),
                                new Label{ FontSize=12 }.Binding(Label.TextProperty,nameof(Stock_出库表.销售金额),stringFormat:"={0:0.##}元"),
                            }
                        }.Row(1),
                    },
                };
                viewCell.View = grid;

                // The command parameter is bound to the row's Guid, so the click handler can tell
                // which goods line to remove.
                MenuItem menuItem_删除商品行 = new MenuItem { Text = "删除商品行", StyleId = "MenuItem_删除商品行" }.Bind(MenuItem.CommandParameterProperty, nameof(Stock_出库表.Guid));
                menuItem_删除商品行.Clicked += MenuItem_删除商品行_Clicked;
                // ContextActions appear on long press or swipe, depending on platform.
                viewCell.ContextActions.Add(menuItem_删除商品行);
            
                return viewCell;
            });
        }
    }
}
