/*
 * A Xamarin.Forms view whose content comes entirely from its compiled XAML.
 */
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditBankView : ContentView
	{
		public EditBankView ()
		{
			// Builds the XAML-declared elements; named elements stay null until this runs.
			InitializeComponent ();
		}
    }
}
