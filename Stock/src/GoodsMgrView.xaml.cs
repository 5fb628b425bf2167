/*
 * GoodsMgrView is built entirely from its XAML through InitializeComponent.
 */
using Xamarin.Forms;

namespace Stock
{
    public partial class GoodsMgrView : ContentView
    {
        public GoodsMgrView()
        {
            InitializeComponent();
        }
    }
}
