/*
 * Only builds GongZiPersonalConfigView from its XAML; it has no handlers.
 */
using Xamarin.Forms;
namespace Stock
{
    public partial class GongZiPersonalConfigView : ContentView
    {
        public GongZiPersonalConfigView()
        {
            InitializeComponent();
        }
    }
}
