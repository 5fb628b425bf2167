/*
 * Only builds GoodsVIPMgrView from its XAML; it has no handlers.
 */
using Xamarin.Forms;

namespace Stock
{
    public partial class GoodsVIPMgrView : ContentView
    {
        public GoodsVIPMgrView()
        {
            InitializeComponent();
        }
    }
}
