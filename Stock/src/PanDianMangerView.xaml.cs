/*
 * Xamarin.Forms page code-behind that hands its title view to the bound view model whenever it
 * appears, and sends each tapped list item to that view model's edit command.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Business;
using Frame;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PanDianMangerView : BaseContentPage

	{
		public PanDianMangerView()
		{
			InitializeComponent();
			HeightRequest = App.ScreenHeight - 60;
		}
		protected override void OnAppearing()
		{
            ((PanDianMangerViewModel)BindingContext).TitleView = TopTitleBtnView;
        }
		private void listViewNew_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			// Clearing the selection below raises this event again with a null item, so this check
			// stops that second call from running the command.
			if (e.SelectedItem == null)
			{
				return;
			}
            ((PanDianMangerViewModel)BindingContext).EditPiao_Command.Execute(e.SelectedItem);
            ((ListView)sender).SelectedItem = null;
		}
	}
}
