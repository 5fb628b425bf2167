/*
 * Builds the list cell used for each goods line: a two-row grid with name, spec and brand on top
 * and price, quantity, unit and amount below. It also adds a context menu action for deleting the
 * line, and each label is produced by CreateCellLabel.
 */
using Frame;
using System;
using Xamarin.Forms;

namespace Stock {
	public partial class EditPiaoInTuiHuoView : BaseContentPage {

		private object LoadDataTemplate() {
			ViewCell viewCell = new ViewCell();

			MenuItem MenuItem_删除商品行 = new MenuItem();
			MenuItem_删除商品行.StyleId = "MenuItem_删除商品行";
			MenuItem_删除商品行.Text = "删除商品行";
			// The item's Guid becomes the command parameter, so the Clicked handler can tell which
			// line was chosen.
			MenuItem_删除商品行.SetBinding(MenuItem.CommandParameterProperty, new Binding("Guid"));
			MenuItem_删除商品行.Clicked += new EventHandler(this.MenuItem_删除商品行_Clicked);
			viewCell.ContextActions.Add(MenuItem_删除商品行);

			Grid grid = new Grid();
			grid.Padding = new Thickness(5.0);
			// Both rows use a 1-star height, so they split the cell height equally.
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

			StackLayout stackLayout = new StackLayout();
			stackLayout.Orientation = StackOrientation.Horizontal;
			Grid.SetRow(stackLayout, 0);
			Label label = CreateCellLabel("品名", null);
			label.FontAttributes = FontAttributes.Bold;
			stackLayout.Children.Add(label);
			stackLayout.Children.Add(CreateCellLabel("规格", "({0})"));
			stackLayout.Children.Add(CreateCellLabel("品牌", "({0})"));
			grid.Children.Add(stackLayout);

			StackLayout stackLayout2 = new StackLayout();
			stackLayout2.Orientation = StackOrientation.Horizontal;
			Grid.SetRow(stackLayout2, 1);
			// The "0.##" format keeps at most two decimals, so 12.5 shows as 12.5 and 3.456 as
			// 3.46.
			stackLayout2.Children.Add(CreateCellLabel("进价", "进价:{0:0.##}"));
			stackLayout2.Children.Add(CreateCellLabel("数量", "*{0:0.##}"));
			stackLayout2.Children.Add(CreateCellLabel("单位", "({0})"));
			stackLayout2.Children.Add(CreateCellLabel("金额", "={0:0.##}元"));
			grid.Children.Add(stackLayout2);

			viewCell.View = grid;
			return viewCell;
		}

		private static Label CreateCellLabel(string path, string stringFormat) {
			Label label = new Label();
			// When stringFormat is null the bound value is shown as it is.
			label.SetBinding(Label.TextProperty, new Binding(path, BindingMode.Default, null, null, stringFormat));
			label.FontSize = 12;
			return label;
		}
	}
}
