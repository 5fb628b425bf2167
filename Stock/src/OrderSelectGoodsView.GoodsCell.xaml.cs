/*
 * Builds the row layout for a goods list and returns it as a ViewCell typed as object. A padded
 * grid puts the bound name across the top row, a tappable picture in the left column and four
 * formatted detail labels in the right column. Every binding is a path only, so values come from
 * whatever item is the cell's BindingContext.
 */
using Acr.UserDialogs;
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    public partial class OrderSelectGoodsView : BaseContentPage
    {
        private object LoadGoodsTemplate()
        {
            var grid = new Grid { Padding = new Thickness(5) };
            // The fixed 120-unit first column holds the picture, the star column takes the
            // remaining width, and the five star rows split the cell height evenly.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            var nameLayout = new StackLayout();
            // Spanning both columns lets the name use the full width, so the picture and the
            // detail labels start at row 1.
            Grid.SetColumnSpan(nameLayout, 2);
            Grid.SetRow(nameLayout, 0);
            var nameLabel = new Label
            {
                TextColor = Color.Black,
                FontSize = 14,
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            nameLabel.SetBinding(Label.TextProperty, new Binding("品名"));
            nameLayout.Children.Add(nameLabel);
            grid.Children.Add(nameLayout);

            var specLabel = new Label
            {
                LineBreakMode = LineBreakMode.MiddleTruncation,
                FontSize = 13
            };
            // Middle truncation keeps the start and end of a long spec visible on one line instead
            // of wrapping it.
            specLabel.SetBinding(Label.TextProperty, new Binding("规格", stringFormat: "规格:{0}"));
            Grid.SetRow(specLabel, 1);
            Grid.SetColumn(specLabel, 1);
            grid.Children.Add(specLabel);

            var brandLabel = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = 13
            };
            brandLabel.SetBinding(Label.TextProperty, new Binding("品牌", stringFormat: "品牌:{0}"));
            Grid.SetRow(brandLabel, 2);
            Grid.SetColumn(brandLabel, 1);
            grid.Children.Add(brandLabel);

            var quantityLabel = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = 13
            };
            // The "0.##" format drops trailing zeros and rounds to at most two decimals: 12.50
            // shows as "数量:12.5", 3 as "数量:3" and 1.236 as "数量:1.24".
            quantityLabel.SetBinding(Label.TextProperty, new Binding("总数量", stringFormat: "数量:{0:0.##}"));
            Grid.SetRow(quantityLabel, 3);
            Grid.SetColumn(quantityLabel, 1);
            grid.Children.Add(quantityLabel);

            var priceLabel = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = 13
            };
            priceLabel.SetBinding(Label.TextProperty, new Binding("零售价", stringFormat: "售价:{0:0.##}"));
            Grid.SetRow(priceLabel, 4);
            Grid.SetColumn(priceLabel, 1);
            grid.Children.Add(priceLabel);

            var picture = new Image();
            picture.SetBinding(Image.SourceProperty, new Binding("图片", BindingMode.TwoWay));
            Grid.SetRow(picture, 1);
            // Spanning rows 1 to 4 keeps the picture beside all four detail labels.
            Grid.SetRowSpan(picture, 4);
            Grid.SetColumn(picture, 0);
            var pictureTap = new TapGestureRecognizer();
            // Each built cell gets its own recognizer, and all of them call the page's
            // Picture_Click handler.
            pictureTap.Tapped += Picture_Click;
            picture.GestureRecognizers.Add(pictureTap);
            grid.Children.Add(picture);

            return new ViewCell { View = grid };
        }
    }
}
