/*
 * Only loads PrintView's XAML layout; it has no handlers.
 */
using Xamarin.Forms;

namespace Stock
{
    public partial class PrintView : ContentView
    {
        public PrintView()
        {
            InitializeComponent();
        }
    }
}
