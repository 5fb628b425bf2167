using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 单据的商品行：品名（规格）（品牌），售价*数量（单位）=金额。
    /// </summary>
    public class ZhangListViewCell : ViewCell
    {
        public ZhangListViewCell()
        {
            Label 品名 = Part("品名", "{0}");
            品名.FontAttributes = FontAttributes.Bold;
            StackLayout line1 = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { 品名, Part("规格", "({0})"), Part("品牌", "({0})") } };
            StackLayout line2 = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { Part("售价", "售价:{0:0.##}"), Part("数量", "*{0:0.##}"), Part("单位", "({0})"), Part("金额", "={0:0.##}元") } };
            Grid.SetRow(line2, 1);
            View = new Grid
            {
                Padding = 5,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                },
                Children = { line1, line2 },
            };
        }

        static Label Part(string path, string format)
        {
            Label label = new Label { FontSize = 12 };
            label.SetBinding(Label.TextProperty, path, stringFormat: format);
            return label;
        }
    }
}
