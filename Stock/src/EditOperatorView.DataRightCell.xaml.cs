/*
 * Builds the row template for the page's data list: each row lays out a check box two-way bound to
 * the item's IsShowMain beside a small label showing its Title.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Frame;
using CheckBox = Frame.CheckBox;


// Location：编辑操作员

namespace Stock
{
    public partial class EditOperatorView : BaseContentPage
    {
        // ###################################################
        // >>构造

        // >>> 初始化
        private void Init()
        {
            // The factory runs once for each cell created, so every row gets its own check box and
            // label, and their bindings resolve against that row's item.
            ListView_资料.ItemTemplate = new DataTemplate(
                () =>
                {
                    CheckBox cb_all = new CheckBox();

                    // Two-way binding makes ticking the box write back to the item's IsShowMain
                    // instead of only displaying it.
                    cb_all.SetBinding(
                        CheckBox.CheckedProperty,
                        new Binding("IsShowMain", BindingMode.TwoWay));
                    cb_all.Margin = new Thickness(5, 0, 5, 0);
                    cb_all.HeightRequest = 35;
                    cb_all.WidthRequest = 35;
                    cb_all.VerticalOptions = LayoutOptions.CenterAndExpand;

                    Label lab = new Label { FontSize = 12, VerticalOptions = LayoutOptions.CenterAndExpand };
                    lab.SetBinding(Label.TextProperty, new Binding("Title"));

                    var viewCell = new ViewCell
                    {
                        View = new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Children =
                            {
                                cb_all,
                                lab
                            }
                        }
                    };
                    return viewCell;
                });
        }

        // <<<

        // <<<<<<<
    }
}
