/*
 * Code-behind for a Xamarin.Forms content view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EditGoodsClassView : ContentView
	{
        public EditGoodsClassView ()
		{
			// Builds the XAML-defined controls, so this must run before they are used.
			InitializeComponent ();
        }
	}
}
