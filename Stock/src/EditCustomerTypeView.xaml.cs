/*
 * Xamarin.Forms view code-behind that forwards entry text edits to its bound view model's command.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EditCustomerTypeView : ContentView
	{
		public EditCustomerTypeView()
		{
			InitializeComponent();
		}

		private void Entry_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Null text skips the command; otherwise BindingContext must be an
			// EditCustomerTypeViewModel, or the cast fails.
			if (Entry_折扣.Text == null)
				return;
			((EditCustomerTypeViewModel)BindingContext).TextChanged_Command.Execute(null);
		}
	}
}
