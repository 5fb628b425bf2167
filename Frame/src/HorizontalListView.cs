/*
 * A horizontal StackLayout whose ItemsSource and ItemTemplate properties forward to
 * BindableLayout. BindableLayout then creates one child view per item from the template. The two
 * properties exist so XAML can bind them directly on this control. Setting either one replaces the
 * generated children according to BindableLayout's rules.
 */
using System.Collections;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 横排的列表：ItemsSource 的每一项按 ItemTemplate 生成一个视图（标题栏右侧的按钮）。
    /// </summary>
    public class HorizontalListView : StackLayout
    {
        /// <summary>
        /// Each change is forwarded to BindableLayout.SetItemsSource, so collection-change handling
        /// comes from BindableLayout. Setting null passes null on.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create("ItemsSource", typeof(IEnumerable), typeof(HorizontalListView), null,
                propertyChanged: (bindable, oldvalue, newvalue) => BindableLayout.SetItemsSource(bindable, (IEnumerable)newvalue));

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Forwarded in the same way. The template must produce a View, since BindableLayout adds
        /// each result as a child of this layout.
        /// </summary>
        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create("ItemTemplate", typeof(DataTemplate), typeof(HorizontalListView), null,
                propertyChanged: (bindable, oldvalue, newvalue) => BindableLayout.SetItemTemplate(bindable, (DataTemplate)newvalue));

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public HorizontalListView()
        {
            // Makes the generated item views line up side by side instead of stacking vertically.
            Orientation = StackOrientation.Horizontal;
        }
    }
}
