/*
 * Builds the row view for the page's goods list. CreateGoodsCell lays out a grid whose labels and
 * picture bind by property name to whatever item the list sets as each cell's binding context, so
 * the item must expose 品名, 规格, 品牌, 总数量, 零售价 and 图片. The layout code registers CreateGoodsCell as
 * the Goods_ListTemplate resource for lv_Goods, and every cell's picture taps go to the one
 * Picture_Click handler.
 */
using Business;
using Frame;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    public partial class PiaoOutSelectGoodsView : BaseContentPage
    {
        #region 构造函数时加载的数据

        /// <summary>
        /// Starts as 全部 until a caller assigns another value.
        /// </summary>
        public string GoodsType { get; set; } = "全部";

        /// <summary>
        /// Starts as an empty string rather than null, so reading it before it is assigned gives ""
        /// and not a null reference.
        /// </summary>
        public string ShopId { get; set; } = "";
        #endregion

        /// <summary>
        /// Each read builds a new template. CreateGoodsCell runs once for every cell the list
        /// creates, so handlers are wired per cell.
        /// </summary>
        private DataTemplate GoodsItemTemplate => new DataTemplate(CreateGoodsCell);

        /// <summary>
        /// Runs once per created cell and returns a new grid each time, so no view or handler is
        /// shared between rows.
        /// </summary>
        private ViewCell CreateGoodsCell()
        {
            // Fixed 120-wide picture column plus a text column, over five equal rows. Row 0 holds
            // the name, and rows 1 to 4 pair the picture with the four detail labels.
            Grid grid = new Grid { Padding = new Thickness(5) };
            // Fixed at 120 so the picture column keeps the same width on every row while the text
            // column takes the rest.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // Star rows split the row's height equally, so every row is as tall as the row height
            // the list gives the cell allows.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            StackLayout nameLayout = new StackLayout();
            // Spans both columns so the name sits above the picture rather than beside it.
            Grid.SetColumnSpan(nameLayout, 2);
            Grid.SetRow(nameLayout, 0);
            Label nameLabel = new Label
            {
                TextColor = Color.Black,
                FontSize = 14,
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            nameLabel.SetBinding(Label.TextProperty, new Binding("品名"));
            nameLayout.Children.Add(nameLabel);
            grid.Children.Add(nameLayout);

            Label specLabel = new Label
            {
                LineBreakMode = LineBreakMode.MiddleTruncation,
                FontSize = 13
            };
            specLabel.SetBinding(Label.TextProperty, new Binding("规格", stringFormat: "规格:{0}"));
            Grid.SetRow(specLabel, 1);
            Grid.SetColumn(specLabel, 1);
            grid.Children.Add(specLabel);

            Label brandLabel = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = 13
            };
            brandLabel.SetBinding(Label.TextProperty, new Binding("品牌", stringFormat: "品牌:{0}"));
            Grid.SetRow(brandLabel, 2);
            Grid.SetColumn(brandLabel, 1);
            grid.Children.Add(brandLabel);

            Label quantityLabel = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = 13
            };
            // "0.##" keeps at most two decimals, so 12 shows as "12", 3.50 as "3.5" and 2.456 as
            // "2.46".
            quantityLabel.SetBinding(Label.TextProperty, new Binding("总数量", stringFormat: "数量:{0:0.##}"));
            Grid.SetRow(quantityLabel, 3);
            Grid.SetColumn(quantityLabel, 1);
            grid.Children.Add(quantityLabel);

            Label priceLabel = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = 13
            };
            // Same two-decimal format as the quantity, so 19.999 shows as "售价:20".
            priceLabel.SetBinding(Label.TextProperty, new Binding("零售价", stringFormat: "售价:{0:0.##}"));
            Grid.SetRow(priceLabel, 4);
            Grid.SetColumn(priceLabel, 1);
            grid.Children.Add(priceLabel);

            Image picture = new Image();
            // TwoWay means a change to this image's Source is also written back to the item's 图片
            // property.
            picture.SetBinding(Image.SourceProperty, new Binding("图片", BindingMode.TwoWay));
            Grid.SetRow(picture, 1);
            // Spanning rows 1 to 4 makes the picture as tall as the four detail labels beside it,
            // under the name row.
            Grid.SetRowSpan(picture, 4);
            Grid.SetColumn(picture, 0);
            TapGestureRecognizer pictureTap = new TapGestureRecognizer();
            // Every cell adds its own recognizer here, but all of them call the same Picture_Click
            // handler.
            pictureTap.Tapped += Picture_Click;
            picture.GestureRecognizers.Add(pictureTap);
            grid.Children.Add(picture);

            return new ViewCell { View = grid };
        }



    }
}
