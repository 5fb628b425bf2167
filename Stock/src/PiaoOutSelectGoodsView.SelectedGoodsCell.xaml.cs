/*
 * Builds the row template for the selected-goods list. Each ViewCell holds a grid: name, spec and
 * brand on the top row; price × editable quantity (unit) = amount below; a delete button in a
 * narrow right column spanning both rows. The context menu and the button both carry the row's
 * Guid, so the page's handlers know which item to act on. Quantity edits go back to the bound item
 * through a two-way converted binding and also reach Entry_TextChanged.
 */
using Frame;
using System;
using Xamarin.Forms;

namespace Stock
{
    public partial class PiaoOutSelectGoodsView : BaseContentPage
    {
        //每个列表条目数据模板
        public object LoadDataTemplate()
        {
            MenuItem menu_删除商品行 = new MenuItem();
            menu_删除商品行.Text = "删除商品行";
            // The CommandParameter is bound to the item's Guid so the Clicked handler can tell
            // which row to remove.
            menu_删除商品行.SetBinding(MenuItem.CommandParameterProperty, new Binding("Guid"));
            menu_删除商品行.Clicked += this.MenuItem_删除商品行_Clicked;

            Grid gridview = new Grid() { Padding = new Thickness(10) };
            //每个列表条目的菜单
            ViewCell viewCell = new ViewCell() { ContextActions = { menu_删除商品行 }, View = gridview };

            // The fixed heights of 20 and 37 plus 10 padding on each side give every cell the same
            // height, whatever the text length.
            gridview.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(20, GridUnitType.Absolute) });//名称，规格，品牌
            gridview.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(37, GridUnitType.Absolute) });//输入数量，删除按钮
            gridview.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            // The star column takes whatever width is left after the 30-unit delete column.
            gridview.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(30, GridUnitType.Absolute) });//删除按钮

            Label label_品名 = new Label() { FontSize = 12, LineBreakMode = LineBreakMode.TailTruncation, FontAttributes = FontAttributes.Bold };
            label_品名.SetBinding(Label.TextProperty, new Binding("品名"));
            Label label_规格 = new Label() { FontSize = 12, LineBreakMode = LineBreakMode.TailTruncation };
            // The format wraps the value in parentheses, so 500g shows as (500g).
            label_规格.SetBinding(Label.TextProperty, new Binding("规格", stringFormat: "({0})"));
            Label label_品牌 = new Label() { FontSize = 12, LineBreakMode = LineBreakMode.TailTruncation };
            label_品牌.SetBinding(Label.TextProperty, new Binding("品牌", stringFormat: "({0})"));
            StackLayout stack_index_name = new StackLayout() { Orientation = StackOrientation.Horizontal, Children = { label_品名, label_规格, label_品牌 } };
            gridview.Children.Add(stack_index_name, 0, 0);

            StackLayout stack并排0 = new StackLayout() { Orientation = StackOrientation.Horizontal, Spacing = 0 };
            Label label_卖价 = new Label() { FontSize = 12, VerticalOptions = LayoutOptions.CenterAndExpand };
            // The format keeps up to four decimals and drops trailing zeros, so 12.5000 shows as
            // "卖价: 12.5  *", which reads as price times quantity.
            label_卖价.SetBinding(Label.TextProperty, new Binding("卖价", stringFormat: "卖价: {0:0.####}  *"));
            stack并排0.Children.Add(label_卖价);

            Entry entry_数量 = new Entry
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Keyboard = Keyboard.Numeric,
                WidthRequest = 60,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 12
            };
            // This handler is subscribed separately from the binding, so it sees the raw typed
            // text rather than the converted value.
            entry_数量.TextChanged += this.Entry_TextChanged;
            // The converter is looked up by key in the application resources and given "4" as its
            // parameter. TwoWay mode writes edits back to 数量.
            entry_数量.SetBinding(Entry.TextProperty, new Binding("数量", BindingMode.TwoWay, converter: Application.Current.Resources["converter_Decimal"] as IValueConverter, converterParameter: "4"));
            stack并排0.Children.Add(entry_数量);

            Label label_单位 = new Label() { FontSize = 12, VerticalOptions = LayoutOptions.CenterAndExpand };
            label_单位.SetBinding(Label.TextProperty, new Binding("单位", stringFormat: "({0})"));
            stack并排0.Children.Add(label_单位);
            Label label_销售金额 = new Label() { FontSize = 12, VerticalOptions = LayoutOptions.CenterAndExpand };
            // The amount is rounded to two decimals, so 25.126 shows as " = 25.13元".
            label_销售金额.SetBinding(Label.TextProperty, new Binding("销售金额", stringFormat: " = {0:0.##}元"));
            stack并排0.Children.Add(label_销售金额);
            gridview.Children.Add(stack并排0, 0, 1);

            StackLayout stack并排1 = new StackLayout();
            ListViewDeleteBtn btn = new ListViewDeleteBtn() { HorizontalOptions = LayoutOptions.EndAndExpand };
            btn.click += this.ListViewDeleteBtn_click;
            btn.SetBinding(ListViewDeleteBtn.GuidProperty, new Binding("Guid"));
            btn.HeightRequest = 25;
            btn.WidthRequest = 25;
            btn.Margin = new Thickness(0, 10, 0, 0);
            btn.VerticalOptions = LayoutOptions.CenterAndExpand;
            stack并排1.Children.Add(btn);
            // Add(view, left, right, top, bottom) places the stack in column 1 only, across rows 0
            // to 1.
            gridview.Children.Add(stack并排1, 1, 2, 0, 2);
            return viewCell;
        }
    }
}
