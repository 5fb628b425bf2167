/*
 * Xamarin.Forms content view whose layout is defined in its XAML, which is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PanDianDetailQueryListView : ContentView
    {
        public PanDianDetailQueryListView()
        {
            // Builds the XAML-defined children, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
