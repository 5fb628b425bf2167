/*
 * Hands each tapped customer in the list to the view model's selection command, then clears the
 * selection.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Business;

namespace Stock{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SelectCustomerView : ContentView{
		public SelectCustomerView(){
			InitializeComponent();
		}
		void lv_Customer_ItemSelected(object sender, SelectedItemChangedEventArgs e){
			if (e.SelectedItem == null){
				return;
			}
			var model = lv_Customer.SelectedItem as CustomerQuery;
			( this.BindingContext as SelectCustomerViewModel ).SelectedCustomer_Command.Execute( model );
			// Clearing lets the same row fire again; the resulting null event returns early.
			lv_Customer.SelectedItem = null;
		}
	}
}
