/*
 * Builds the list row for goods selected on an order page: a two-row grid with name, spec and
 * brand on top, then price, an editable quantity, unit and order amount, plus a delete button on
 * the right spanning both rows. Every control binds to the row's data item. Both delete paths, a
 * context-menu item and the button, carry the item's Guid to the page's handlers. Quantity edits
 * flow back to the item through a two-way binding and also raise Entry_TextChanged.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
	public partial class OrderSelectGoodsView : Frame.BaseContentPage
	{
		ViewCell 创建商品行()
		{
			var viewCell = new ViewCell();

			var menuItem_删除商品行 = new MenuItem { Text = "删除商品行" };
			// The command parameter carries the row item's Guid, so the clicked handler can tell
			// which row to remove.
			menuItem_删除商品行.SetBinding(MenuItem.CommandParameterProperty, new Binding("Guid"));
			menuItem_删除商品行.Clicked += MenuItem_删除商品行_Clicked;
			viewCell.ContextActions.Add(menuItem_删除商品行);

			// Rows are fixed at 20 and 37 units. The star column takes the remaining width for
			// text, and the 30-unit column holds the delete button.
			var grid = new Grid
			{
				Padding = 10,
				RowDefinitions = {
					new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("20") },
					new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("37") }
				},
				ColumnDefinitions = {
					new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") },
					new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("30") }
				}
			};

			var 名称行 = new StackLayout { Orientation = StackOrientation.Horizontal };
			Grid.SetRow(名称行, 0);
			Grid.SetColumn(名称行, 0);

			var 品名Label = new Label { FontSize = 12, LineBreakMode = LineBreakMode.TailTruncation, FontAttributes = FontAttributes.Bold };
			品名Label.SetBinding(Label.TextProperty, new Binding("品名"));
			名称行.Children.Add(品名Label);

			var 规格Label = new Label { LineBreakMode = LineBreakMode.TailTruncation, FontSize = 12 };
			规格Label.SetBinding(Label.TextProperty, new Binding("规格", stringFormat: "({0})"));
			名称行.Children.Add(规格Label);

			var 品牌Label = new Label { LineBreakMode = LineBreakMode.TailTruncation, FontSize = 12 };
			品牌Label.SetBinding(Label.TextProperty, new Binding("品牌", stringFormat: "({0})"));
			名称行.Children.Add(品牌Label);

			grid.Children.Add(名称行);

			var 金额行 = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
			Grid.SetRow(金额行, 1);
			Grid.SetColumn(金额行, 0);

			var 售价Label = new Label { FontSize = 12, VerticalOptions = LayoutOptions.CenterAndExpand };
			// "0.####" shows up to four decimals without trailing zeros, so 12.5 reads "售价: 12.5
			// *". The quantity entry follows, reading as price times quantity.
			售价Label.SetBinding(Label.TextProperty, new Binding("售价", stringFormat: "售价: {0:0.####}  *"));
			金额行.Children.Add(售价Label);

			var 数量Entry = new Entry();
			数量Entry.TextChanged += Entry_TextChanged;
			// Page resources are tried first, then application resources, so the page can override
			// the shared converter.
			var converter_Decimal = (IValueConverter)(Resources.TryGetValue("converter_Decimal", out var 本页转换器)
				? 本页转换器
				: Application.Current.Resources["converter_Decimal"]);
			// TwoWay writes typed text back to 数量 through converter_Decimal, with "4" as the
			// converter parameter.
			数量Entry.SetBinding(Entry.TextProperty, new Binding("数量", BindingMode.TwoWay, converter_Decimal, "4"));
			数量Entry.VerticalOptions = LayoutOptions.CenterAndExpand;
			数量Entry.Keyboard = Keyboard.Numeric;
			数量Entry.WidthRequest = 60;
			数量Entry.HorizontalTextAlignment = TextAlignment.Center;
			数量Entry.FontSize = 12;
			金额行.Children.Add(数量Entry);

			var 单位Label = new Label { FontSize = 12, VerticalOptions = LayoutOptions.CenterAndExpand };
			单位Label.SetBinding(Label.TextProperty, new Binding("单位", stringFormat: "({0})"));
			金额行.Children.Add(单位Label);

			var 订单金额Label = new Label { FontSize = 12, VerticalOptions = LayoutOptions.CenterAndExpand };
			// Rounds to two decimals, so 37.456 shows " = 37.46元".
			订单金额Label.SetBinding(Label.TextProperty, new Binding("订单金额", stringFormat: " = {0:0.##}元"));
			金额行.Children.Add(订单金额Label);

			grid.Children.Add(金额行);

			var 删除栏 = new StackLayout();
			Grid.SetColumn(删除栏, 1);
			// Spanning both rows keeps the delete button in its own column beside the name and
			// amount lines.
			Grid.SetRowSpan(删除栏, 2);

			var deleteBtn = new Frame.ListViewDeleteBtn { HorizontalOptions = LayoutOptions.EndAndExpand };
			deleteBtn.click += ListViewDeleteBtn_click;
			deleteBtn.SetBinding(Frame.ListViewDeleteBtn.GuidProperty, new Binding("Guid"));
			deleteBtn.HeightRequest = 25;
			deleteBtn.WidthRequest = 25;
			deleteBtn.Margin = new Thickness(0, 10, 0, 0);
			deleteBtn.VerticalOptions = LayoutOptions.CenterAndExpand;
			删除栏.Children.Add(deleteBtn);

			grid.Children.Add(删除栏);

			viewCell.View = grid;
			return viewCell;
		}
	}
}
