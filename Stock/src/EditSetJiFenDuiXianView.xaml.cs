/*
 * Code-behind for a Xamarin.Forms content view whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditSetJiFenDuiXianView : ContentView
    {
        public EditSetJiFenDuiXianView()
        {
            // Builds the children declared in XAML; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
