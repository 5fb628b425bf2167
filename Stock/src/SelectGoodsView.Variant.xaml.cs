/*
 * Builds the row template for ListView商品明细 in code and handles saving and deleting selected goods.
 * Each row binds to its item's 品名, 规格, 品牌, 进价, 数量, 单位, 金额 and Guid. Editing a row's quantity
 * recalculates on the MsgBoxData behind PriceStackStack. Both delete paths, the context menu and
 * ListViewDeleteBtn, find the cell whose registered delete button carries the matching Guid, then
 * ask for confirmation through MessageBox with DeleteItemCallBk. Save_Clicked records SelectedBox
 * at the front of 最近选择, trims that list, raises 确认 and disables Save.
 */
using Frame;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using static Business.BLL.APP.Goods;
using static Stock.StockGoodsMgrView;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SelectGoodsView : BaseContentPage
	{
        public SelectGoodsView()
		{
			InitializeComponent ();
            // Rows are built in code by CreateGoodsLineCell; the page binds to SelectedBox, while
            // each row binds to its own list item.
            ListView商品明细.ItemTemplate = new DataTemplate(CreateGoodsLineCell);
            BindingContext = SelectedBox;
		}

        public event ConfirmHandle 确认;
        public delegate void ConfirmHandle();

        void 确认_Confirmed() => NeedUpdate = true;

        /// <summary> 数量文本框 </summary>
        void Entry_TextChanged(object sender, TextChangedEventArgs e) => (PriceStackStack.BindingContext as MsgBoxData).CalculateFormula();

        public void UpdateHistoryList(int gid) 
        { 
            
        }

        //  商品明细列表的行模板
        private ViewCell CreateGoodsLineCell()
        {
            ViewCell cell = new ViewCell();
            // Each cell gets its own NameScope so names registered below resolve per row; both
            // delete handlers rely on FindByName against this scope to match a row by Guid.
            NameScope nameScope = new NameScope();
            NameScope.SetNameScope(cell, nameScope);

            MenuItem deleteMenuItem = new MenuItem { Text = "删除商品行" };
            ((INameScope)nameScope).RegisterName("MenuItem_删除商品行", deleteMenuItem);
            // The menu item carries the row's Guid as CommandParameter; MenuItem_删除商品行_Clicked
            // reads it back as a string and converts it with ToGuid.
            deleteMenuItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("Guid"));
            deleteMenuItem.Clicked += MenuItem_删除商品行_Clicked;
            cell.ContextActions.Add(deleteMenuItem);

            Grid grid = new Grid { Padding = new Thickness(10), RowSpacing = 0 };
            // Row 0 (20 high) holds the name line and row 1 (37 high) the price line; column 0
            // stretches, and column 1 is a fixed 30 wide for the delete button.
            grid.RowDefinitions.Add(new RowDefinition { Height = 20 });
            grid.RowDefinitions.Add(new RowDefinition { Height = 37 });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 30 });

            //  品名 / 规格 / 品牌
            StackLayout nameStack = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetRow(nameStack, 0);
            Grid.SetColumn(nameStack, 0);

            Label nameLabel = new Label { FontSize = 12, LineBreakMode = LineBreakMode.TailTruncation, FontAttributes = FontAttributes.Bold };
            nameLabel.SetBinding(Label.TextProperty, new Binding("品名"));
            nameStack.Children.Add(nameLabel);

            Label specLabel = new Label { LineBreakMode = LineBreakMode.TailTruncation, FontSize = 12 };
            specLabel.SetBinding(Label.TextProperty, new Binding("规格", stringFormat: "({0})"));
            nameStack.Children.Add(specLabel);

            Label brandLabel = new Label { LineBreakMode = LineBreakMode.TailTruncation, FontSize = 12 };
            brandLabel.SetBinding(Label.TextProperty, new Binding("品牌", stringFormat: "({0})"));
            nameStack.Children.Add(brandLabel);

            grid.Children.Add(nameStack);

            //  进价 * 数量 (单位) = 金额
            StackLayout priceStack = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
            Grid.SetRow(priceStack, 1);
            Grid.SetColumn(priceStack, 0);

            Label priceLabel = new Label { FontSize = 12, VerticalOptions = LayoutOptions.CenterAndExpand };
            // Shows up to four decimals, e.g. 进价 12.5 renders as "进价: 12.5  *".
            priceLabel.SetBinding(Label.TextProperty, new Binding("进价", stringFormat: "进价: {0:0.####}  *"));
            priceStack.Children.Add(priceLabel);

            object decimalConverter;
            // Page resources are tried first, then application resources; if neither has
            // converter_Decimal, the binding gets a null converter and the raw value is bound.
            if (!Resources.TryGetValue("converter_Decimal", out decimalConverter))
                Application.Current.Resources.TryGetValue("converter_Decimal", out decimalConverter);

            Entry quantityEntry = new Entry
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Keyboard = Keyboard.Numeric,
                WidthRequest = 60,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 12
            };
            quantityEntry.TextChanged += Entry_TextChanged;
            // Two-way, so typed quantities flow back to the item's 数量, with "4" passed as the
            // converter parameter. Each text change also runs Entry_TextChanged, which
            // recalculates on PriceStackStack's binding context rather than on this row's item.
            quantityEntry.SetBinding(Entry.TextProperty, new Binding("数量", BindingMode.TwoWay, decimalConverter as IValueConverter, "4"));
            priceStack.Children.Add(quantityEntry);

            Label unitLabel = new Label { FontSize = 12, VerticalOptions = LayoutOptions.CenterAndExpand };
            unitLabel.SetBinding(Label.TextProperty, new Binding("单位", stringFormat: "({0})"));
            priceStack.Children.Add(unitLabel);

            Label amountLabel = new Label { FontSize = 12, VerticalOptions = LayoutOptions.CenterAndExpand };
            // Rounds to two decimals, e.g. 金额 3.456 displays as " = 3.46元".
            amountLabel.SetBinding(Label.TextProperty, new Binding("金额", stringFormat: " = {0:0.##}元"));
            priceStack.Children.Add(amountLabel);

            grid.Children.Add(priceStack);

            //  删除按钮
            StackLayout deleteStack = new StackLayout();
            Grid.SetColumn(deleteStack, 1);
            // Spans both grid rows, so the button sits beside both the name line and the price
            // line.
            Grid.SetRowSpan(deleteStack, 2);

            ListViewDeleteBtn deleteBtn = new ListViewDeleteBtn
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HeightRequest = 25,
                WidthRequest = 25,
                Margin = new Thickness(0, 10, 0, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            deleteBtn.click += ListViewDeleteBtn_click;
            // The bound Guid is how both delete handlers identify which row was acted on.
            deleteBtn.SetBinding(ListViewDeleteBtn.GuidProperty, new Binding("Guid"));
            ((INameScope)nameScope).RegisterName(ListViewDeleteBtn.UINames.DeleteBtn, deleteBtn);
            deleteStack.Children.Add(deleteBtn);

            grid.Children.Add(deleteStack);

            cell.View = grid;
            return cell;
        }

        //  将当前选择商品添加到已选列表中
        private void Save_Clicked(object sender, EventArgs e)
        {
            // The newest entry goes to index 0 and is built from the current document type,
            // 当前单据GUID, Phrase.外卖 and SelectedBox.
            最近选择.Insert(0, new Goods.RecentGoods(MsgBoxData.当前单据类型, 当前单据GUID, Phrase.外卖, SelectedBox));
            // Trimming happens after the insert: with 9 entries, the insert makes 10, then the
            // last entry is removed, leaving 9.
            if (最近选择.Count >= 10)
            {
                最近选择.RemoveAt(最近选择.Count - 1);
            }
            确认?.Invoke();
            // Disabled only after the 确认 handlers have run.
            Save.IsEnabled = false;
        }

        //  删除已选项
        private void MenuItem_删除商品行_Clicked(object sender, EventArgs e)
        {
            Guid guid = (sender as MenuItem).CommandParameter.ToString().ToGuid();
            // First throws if no realised cell has a delete button with this Guid. ToAllBindStr
            // turns the matched cell's bound values into the confirmation text.
            var selectLine = ListView商品明细.TemplatedItems.First(line => (line as ViewCell).FindByName<ListViewDeleteBtn>(ListViewDeleteBtn.UINames.DeleteBtn).Guid == guid) as ViewCell;
            MessageBox.Instance.Show("警告", "确认删除商品行 : " + selectLine.ToAllBindStr(),DeleteItemCallBk);
        }

        //  列表捕获到 删除 按钮点击事件
        public void ListViewDeleteBtn_click(object sender, EventArgs e)
        {
            // This path clears 是否已确认修改输入等操作 before confirming; the context-menu path does not.
            是否已确认修改输入等操作 = false;
            ListViewDeleteBtn record = sender as ListViewDeleteBtn;
            Guid deleteguid = record.Guid;
            var selectLine = ListView商品明细.TemplatedItems.First(line => (line as ViewCell).FindByName<ListViewDeleteBtn>(ListViewDeleteBtn.UINames.DeleteBtn).Guid == deleteguid) as ViewCell;
            // Both delete paths end at the same confirmation and hand the outcome to
            // DeleteItemCallBk.
            MessageBox.Instance.Show("警告", "确认删除商品行 : " + selectLine.ToAllBindStr(), DeleteItemCallBk);
        }
    }
}
