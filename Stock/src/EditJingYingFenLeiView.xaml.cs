/*
 * A Xamarin.Forms content view whose layout comes from XAML compiled at build time.
 */
using Business;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditJingYingFenLeiView : ContentView
    {
        public EditJingYingFenLeiView()
        {
            // Builds the children declared in XAML; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
