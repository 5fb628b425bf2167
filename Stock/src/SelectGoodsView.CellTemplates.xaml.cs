using Xamarin.Forms;

namespace Stock {

    public partial class SelectGoodsView : global::Frame.BaseContentPage {

        private sealed class GoodsCellTemplate {

            internal object[] parentValues;

            internal SelectGoodsView root;

            public GoodsCellTemplate() {
            }

            internal object LoadDataTemplate() {
                var cell = new ViewCell();
                var grid = new Grid();
                grid.Padding = new Thickness(5D);
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                var titleLayout = new StackLayout();
                Grid.SetColumnSpan(titleLayout, 2);
                Grid.SetRow(titleLayout, 0);
                var nameLabel = new Label();
                nameLabel.SetBinding(Label.TextProperty, new Binding("品名"));
                nameLabel.TextColor = Color.Black;
                nameLabel.FontSize = 14D;
                nameLabel.HeightRequest = 20D;
                nameLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                titleLayout.Children.Add(nameLabel);
                grid.Children.Add(titleLayout);

                var specLabel = new Label();
                specLabel.SetBinding(Label.TextProperty, new Binding("规格", stringFormat: "规格:{0}"));
                Grid.SetRow(specLabel, 1);
                specLabel.LineBreakMode = LineBreakMode.MiddleTruncation;
                specLabel.FontSize = 13D;
                Grid.SetColumn(specLabel, 1);
                grid.Children.Add(specLabel);

                var brandLabel = new Label();
                brandLabel.SetBinding(Label.TextProperty, new Binding("品牌", stringFormat: "品牌:{0}"));
                Grid.SetRow(brandLabel, 2);
                brandLabel.LineBreakMode = LineBreakMode.WordWrap;
                brandLabel.FontSize = 13D;
                Grid.SetColumn(brandLabel, 1);
                grid.Children.Add(brandLabel);

                var quantityLabel = new Label();
                quantityLabel.SetBinding(Label.TextProperty, new Binding("总数量", stringFormat: "数量:{0:0.##}"));
                Grid.SetRow(quantityLabel, 3);
                quantityLabel.LineBreakMode = LineBreakMode.WordWrap;
                quantityLabel.FontSize = 13D;
                Grid.SetColumn(quantityLabel, 1);
                grid.Children.Add(quantityLabel);

                var priceLabel = new Label();
                priceLabel.SetBinding(Label.TextProperty, new Binding("默认进价", stringFormat: "默认进价:{0:0.##}"));
                Grid.SetRow(priceLabel, 4);
                priceLabel.LineBreakMode = LineBreakMode.WordWrap;
                priceLabel.FontSize = 13D;
                Grid.SetColumn(priceLabel, 1);
                grid.Children.Add(priceLabel);

                var picture = new Image();
                picture.SetBinding(Image.SourceProperty, new Binding("图片", BindingMode.TwoWay));
                Grid.SetRow(picture, 1);
                Grid.SetRowSpan(picture, 4);
                Grid.SetColumn(picture, 0);
                var pictureTap = new TapGestureRecognizer();
                pictureTap.Tapped += root.Picture_Click;
                picture.GestureRecognizers.Add(pictureTap);
                grid.Children.Add(picture);

                cell.View = grid;
                return cell;
            }
        }

        private sealed partial class SecondCellTemplate {

            internal object[] parentValues;

            internal SelectGoodsView root;

            public SecondCellTemplate() {
            }
        }
    }
}
