// Stand-in for the Rg.Plugins.Popup package, which is not served here: a popup page is a
// plain ContentPage shown modally.
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage { }
}

namespace Rg.Plugins.Popup.Services { }
