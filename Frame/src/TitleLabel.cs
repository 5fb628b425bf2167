/*
 * TitleLabel is a XAML-compiled content view that pairs a title with a value, using a text size
 * that defaults to 12. All three bindable properties bind two-way by default, so a binding without
 * a stated mode also writes changes from the view back to its source.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Frame
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TitleLabel : ContentView
    {
        /// <summary>
        /// Title and Value default to string.Empty, so they never start out as null.
        /// </summary>
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create("Title", typeof(string), typeof(TitleLabel), string.Empty, defaultBindingMode: BindingMode.TwoWay);

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create("Value", typeof(string), typeof(TitleLabel), string.Empty, defaultBindingMode: BindingMode.TwoWay);

        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// TextSize is stored as an int and falls back to 12 when it is not set.
        /// </summary>
        public static readonly BindableProperty TextSizeProperty =
            BindableProperty.Create("TextSize", typeof(int), typeof(TitleLabel), 12, defaultBindingMode: BindingMode.TwoWay);

        public int TextSize
        {
            get { return (int)GetValue(TextSizeProperty); }
            set { SetValue(TextSizeProperty, value); }
        }

        public TitleLabel()
        {
            // This loads the compiled XAML layout, which then uses the bindable properties
            // declared above.
            InitializeComponent();
        }
    }
}
