/*
 * Only loads GoodsPinPaiMgrView's XAML layout; it has no other behavior.
 */
using Xamarin.Forms;

namespace Stock
{
    public partial class GoodsPinPaiMgrView : ContentView
    {
        public GoodsPinPaiMgrView()
        {
            InitializeComponent();
        }

    }
}
