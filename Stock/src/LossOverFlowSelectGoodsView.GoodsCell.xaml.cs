/*
 * Builds the list cell that shows one goods item as a grid of labels and an image, each bound by
 * property name to the cell's binding context. The name runs across the top, and below it the
 * image sits in a fixed-width left column beside four text lines.
 */
using Xamarin.Forms;

namespace Stock
{
	public partial class LossOverFlowSelectGoodsView : Frame.BaseContentPage
	{
		private static ViewCell CreateGoodsCell ()
		{
			var grid = new Grid { Padding = new Thickness (5) };
			// Column 0 is fixed at 120 units for the image, and column 1 takes all remaining
			// width.
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (120) });
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
			// There are five equal-height rows: row 0 holds the name and rows 1–4 hold spec,
			// brand, quantity and price.
			grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1, GridUnitType.Star) });
			grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1, GridUnitType.Star) });
			grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1, GridUnitType.Star) });
			grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1, GridUnitType.Star) });
			grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1, GridUnitType.Star) });

			var nameLayout = new StackLayout ();
			// The name spans both columns so it can use the full cell width above the image.
			Grid.SetColumnSpan (nameLayout, 2);
			Grid.SetRow (nameLayout, 0);
			var nameLabel = new Label {
				TextColor = Color.Black,
				FontSize = 14,
				HeightRequest = 20,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			nameLabel.SetBinding (Label.TextProperty, new Binding ("品名"));
			nameLayout.Children.Add (nameLabel);
			grid.Children.Add (nameLayout);

			var specLabel = new Label {
				LineBreakMode = LineBreakMode.MiddleTruncation,
				FontSize = 13
			};
			// MiddleTruncation keeps both ends of a long spec visible on one line, and
			// stringFormat adds a fixed prefix to the value.
			specLabel.SetBinding (Label.TextProperty, new Binding ("规格", stringFormat: "规格:{0}"));
			Grid.SetRow (specLabel, 1);
			Grid.SetColumn (specLabel, 1);
			grid.Children.Add (specLabel);

			var brandLabel = new Label {
				LineBreakMode = LineBreakMode.WordWrap,
				FontSize = 13
			};
			brandLabel.SetBinding (Label.TextProperty, new Binding ("品牌", stringFormat: "品牌:{0}"));
			Grid.SetRow (brandLabel, 2);
			Grid.SetColumn (brandLabel, 1);
			grid.Children.Add (brandLabel);

			var quantityLabel = new Label {
				LineBreakMode = LineBreakMode.WordWrap,
				FontSize = 13
			};
			// The 0.## format rounds to two decimals and drops trailing zeros, so 3.50 shows as
			// 3.5, 2 as 2 and 1.234 as 1.23.
			quantityLabel.SetBinding (Label.TextProperty, new Binding ("总数量", stringFormat: "数量:{0:0.##}"));
			Grid.SetRow (quantityLabel, 3);
			Grid.SetColumn (quantityLabel, 1);
			grid.Children.Add (quantityLabel);

			var priceLabel = new Label {
				LineBreakMode = LineBreakMode.WordWrap,
				FontSize = 13
			};
			priceLabel.SetBinding (Label.TextProperty, new Binding ("零售价", stringFormat: "售价:{0:0.##}"));
			Grid.SetRow (priceLabel, 4);
			Grid.SetColumn (priceLabel, 1);
			grid.Children.Add (priceLabel);

			var image = new Image ();
			image.SetBinding (Image.SourceProperty, new Binding ("图片", BindingMode.TwoWay));
			Grid.SetRow (image, 1);
			// The image spans rows 1 through 4 so it sits beside all four detail labels.
			Grid.SetRowSpan (image, 4);
			Grid.SetColumn (image, 0);
			grid.Children.Add (image);

			return new ViewCell { View = grid };
		}
	}
}
