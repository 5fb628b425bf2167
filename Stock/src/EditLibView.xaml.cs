/*
 * Code-behind for a content view whose compiled XAML markup loads at construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditLibView : ContentView
    {
        public EditLibView()
        {
            InitializeComponent();
        }
    }
}
