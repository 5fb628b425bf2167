/*
 * Code-behind for a build-time compiled XAML view with no added logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditZhangSpilloverView : ContentView
    {
        public EditZhangSpilloverView()
        {
            // Creates the XAML-declared controls; without it the view stays empty.
            InitializeComponent();
        }
    }
}
