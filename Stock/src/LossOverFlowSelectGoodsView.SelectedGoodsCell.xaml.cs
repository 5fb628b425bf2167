/*
 * Builds, in code, the list cell that shows one selected goods row on this page, with everything
 * bound to the row item's properties (Guid, 品名, 规格, 品牌, 进价, 数量, 单位, 金额). A row can be removed from
 * the context menu or from the delete button. Both carry the row's Guid, to MenuItem_删除商品行_Clicked
 * and ListViewDeleteBtn_click. The quantity Entry is the only two-way binding. It converts through
 * a decimal converter that GetDecimalConverter looks up at bind time.
 */
using Business;
using Frame;
using System;
using Xamarin.Forms;

namespace Stock
{
    public partial class LossOverFlowSelectGoodsView : BaseContentPage
    {
        public delegate void InvocationEventHandler();

        private ViewCell CreateSelectedGoodsCell()
        {
            var cell = new ViewCell();

            var deleteMenuItem = new MenuItem
            {
                StyleId = "MenuItem_删除商品行",
                Text = "删除商品行"
            };
            // The menu item's CommandParameter is bound to the row's Guid, so the Clicked handler
            // can tell which row it was raised for.
            deleteMenuItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("Guid"));
            deleteMenuItem.Clicked += MenuItem_删除商品行_Clicked;
            cell.ContextActions.Add(deleteMenuItem);

            var grid = new Grid
            {
                Padding = new Thickness(10),
                RowSpacing = 0
            };
            // Two rows of fixed height, 20 and 37. Column 0 takes all the width left over; column
            // 1 is a fixed 30 for the delete button.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(37) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });

            // 品名 / 规格 / 品牌
            var titleLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetRow(titleLayout, 0);
            Grid.SetColumn(titleLayout, 0);

            var nameLabel = new Label
            {
                FontSize = 12,
                LineBreakMode = LineBreakMode.TailTruncation,
                FontAttributes = FontAttributes.Bold
            };
            nameLabel.SetBinding(Label.TextProperty, new Binding("品名"));
            titleLayout.Children.Add(nameLabel);

            var specLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = 12
            };
            // The format wraps the value in parentheses; a spec of 500g shows as "(500g)".
            specLabel.SetBinding(Label.TextProperty, new Binding("规格", stringFormat: "({0})"));
            titleLayout.Children.Add(specLabel);

            var brandLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = 12
            };
            brandLabel.SetBinding(Label.TextProperty, new Binding("品牌", stringFormat: "({0})"));
            titleLayout.Children.Add(brandLabel);

            grid.Children.Add(titleLayout);

            // 进价 * 数量 (单位) = 金额
            var amountLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };
            Grid.SetRow(amountLayout, 1);
            Grid.SetColumn(amountLayout, 0);

            var priceLabel = new Label
            {
                FontSize = 12,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // The format "0.####" shows at most four decimals and drops trailing zeros, so 12.50
            // shows as "进价: 12.5  *".
            priceLabel.SetBinding(Label.TextProperty, new Binding("进价", stringFormat: "进价: {0:0.####}  *"));
            amountLayout.Children.Add(priceLabel);

            var quantityEntry = new Entry();
            // TextChanged fires on any change to Text, including changes pushed by the binding,
            // not only typing.
            quantityEntry.TextChanged += Entry_TextChanged;
            // TwoWay writes edited text back to 数量 through the converter, with "2" as the
            // converter parameter. The converter is looked up each time a cell is created.
            quantityEntry.SetBinding(Entry.TextProperty, new Binding("数量", BindingMode.TwoWay, GetDecimalConverter(), "2"));
            quantityEntry.VerticalOptions = LayoutOptions.CenterAndExpand;
            quantityEntry.Keyboard = Keyboard.Numeric;
            quantityEntry.WidthRequest = 60;
            quantityEntry.HorizontalTextAlignment = TextAlignment.Center;
            quantityEntry.FontSize = 12;
            amountLayout.Children.Add(quantityEntry);

            var unitLabel = new Label
            {
                FontSize = 12,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            unitLabel.SetBinding(Label.TextProperty, new Binding("单位", stringFormat: "({0})"));
            amountLayout.Children.Add(unitLabel);

            var sumLabel = new Label
            {
                FontSize = 12,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // "0.##" rounds to at most two decimals, so 3.456 shows as " = 3.46元" and 3 as " =
            // 3元".
            sumLabel.SetBinding(Label.TextProperty, new Binding("金额", stringFormat: " = {0:0.##}元"));
            amountLayout.Children.Add(sumLabel);

            grid.Children.Add(amountLayout);

            // 删除按钮
            var deleteLayout = new StackLayout();
            Grid.SetColumn(deleteLayout, 1);
            // Column 1 and spanning both rows, so the button sits beside the title and the amount
            // line.
            Grid.SetRowSpan(deleteLayout, 2);

            var deleteButton = new ListViewDeleteBtn
            {
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            deleteButton.click += ListViewDeleteBtn_click;
            // The button's GuidProperty carries the row's Guid to ListViewDeleteBtn_click, in the
            // same way as the menu item's parameter.
            deleteButton.SetBinding(ListViewDeleteBtn.GuidProperty, new Binding("Guid"));
            deleteButton.HeightRequest = 25;
            deleteButton.WidthRequest = 25;
            deleteButton.Margin = new Thickness(0, 10, 0, 0);
            deleteButton.VerticalOptions = LayoutOptions.CenterAndExpand;
            deleteLayout.Children.Add(deleteButton);

            grid.Children.Add(deleteLayout);

            cell.View = grid;
            return cell;
        }

        private IValueConverter GetDecimalConverter()
        {
            // Page resources are checked first, so a page-level converter_Decimal overrides the
            // application one. If neither has the key, the application indexer throws
            // KeyNotFoundException. A value that is not an IValueConverter makes either cast
            // throw.
            if (Resources != null && Resources.TryGetValue("converter_Decimal", out var converter))
                return (IValueConverter)converter;
            return (IValueConverter)Application.Current.Resources["converter_Decimal"];
        }
    }
}
