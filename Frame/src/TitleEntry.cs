/*
 * A composite control that puts a fixed-width label and an entry in one horizontal row, each bound
 * back to this control's own bindable properties, so setting Title, Value, TextSize, IsPass or
 * MyPadding on the control reaches the inner views.
 */
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 带标题的输入框：左边标题（宽 90），右边输入 Value；IsPass 时按密码显示。
    /// </summary>
    public class TitleEntry : ContentView
    {
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create("Title", typeof(string), typeof(TitleEntry), string.Empty);

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Binds two-way by default, so a page that binds Value to a view-model property gets the
        /// typed text back without naming a mode.
        /// </summary>
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create("Value", typeof(string), typeof(TitleEntry), string.Empty, defaultBindingMode: BindingMode.TwoWay);

        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// A single size, 12 by default, drives the font of both the label and the entry.
        /// </summary>
        public static readonly BindableProperty TextSizeProperty =
            BindableProperty.Create("TextSize", typeof(int), typeof(TitleEntry), 12);

        public int TextSize
        {
            get { return (int)GetValue(TextSizeProperty); }
            set { SetValue(TextSizeProperty, value); }
        }

        public static readonly BindableProperty IsPassProperty =
            BindableProperty.Create("IsPass", typeof(bool), typeof(TitleEntry), false);

        public bool IsPass
        {
            get { return (bool)GetValue(IsPassProperty); }
            set { SetValue(IsPassProperty, value); }
        }

        /// <summary>
        /// Applied as the padding of the inner row, separate from this ContentView's own Padding.
        /// </summary>
        public static readonly BindableProperty MyPaddingProperty =
            BindableProperty.Create("MyPadding", typeof(Thickness), typeof(TitleEntry), new Thickness(0));

        public Thickness MyPadding
        {
            get { return (Thickness)GetValue(MyPaddingProperty); }
            set { SetValue(MyPaddingProperty, value); }
        }

        /// <summary>
        /// Every binding names source: this, so the inner views read this control's properties
        /// whatever BindingContext the page gives the control.
        /// </summary>
        public TitleEntry()
        {
            Label title = new Label { WidthRequest = 90, VerticalOptions = LayoutOptions.CenterAndExpand, Margin = new Thickness(5, 0, 0, 0) };
            title.SetBinding(Label.TextProperty, new Binding("Title", source: this));
            title.SetBinding(Label.FontSizeProperty, new Binding("TextSize", source: this));
            Entry entry = new Entry { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            // Two-way, so text typed in the entry flows into Value and from there out to any
            // binding on Value.
            entry.SetBinding(Entry.TextProperty, new Binding("Value", BindingMode.TwoWay, source: this));
            entry.SetBinding(Entry.FontSizeProperty, new Binding("TextSize", source: this));
            entry.SetBinding(Entry.IsPasswordProperty, new Binding("IsPass", source: this));
            StackLayout row = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { title, entry } };
            row.SetBinding(Xamarin.Forms.Layout.PaddingProperty, new Binding("MyPadding", source: this));
            Content = row;
        }
    }
}
