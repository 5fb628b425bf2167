/*
 * Only loads GoodsFenLeiMgrView's XAML layout, with no code-behind logic.
 */
using Xamarin.Forms;

namespace Stock
{
    public partial class GoodsFenLeiMgrView : ContentView
    {
        public GoodsFenLeiMgrView()
        {
            InitializeComponent();
        }

    }
}
