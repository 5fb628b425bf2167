/*
 * Code-behind for a Xamarin.Forms view whose layout is declared in XAML and compiled at build
 * time.
 */
using Acr.UserDialogs;
using Business;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditZhangOutOrderView : ContentView
    {
        public EditZhangOutOrderView()
        {
            // Builds the XAML-declared controls, which must exist before any named element is
            // used.
            InitializeComponent();
        }

        private void chk_赠品_CheckedChanged(object sender, bool e)
        {
        }
    }
}
