/*
 * Code-behind for a list view whose tapped item is handed to the bound view model's command.
 */
using Business;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class ChooseNowLibView : ContentView
	{
		public ChooseNowLibView ()
		{
			InitializeComponent ();
		}

		private void lv_nowLib_ItemSelected (object sender, SelectedItemChangedEventArgs e)
		{
			NowLib_Query model = (NowLib_Query)lv_nowLib.SelectedItem;
			if (this.BindingContext != null) {
				((ChooseNowLibViewModel)this.BindingContext).SelectedNowLib_Command.Execute (model);
			}

			// Clearing the selection lets the same row be tapped again and raise this handler
			// anew.
			lv_nowLib.SelectedItem = null;
		}
	}
}
