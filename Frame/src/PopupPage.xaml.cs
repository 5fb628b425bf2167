/*
 * Wraps a caller-supplied ContentView in an Rg.Plugins.Popup page by adding it to the
 * XAML-declared MyWindowsContainer.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Frame
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public PopupPage(ContentView contentView)
        {
            InitializeComponent();
            // This must run after InitializeComponent, because MyWindowsContainer is only created
            // when the XAML loads.
            MyWindowsContainer.Children.Add(contentView);
        }
    }
}
