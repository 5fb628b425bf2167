/*
 * Chart page that fits its layout to the screen height, gives its title button view to the view
 * model on each appearance, and refreshes data when the picker changes.
 */
using Frame;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CharBarMonthView : BaseContentPage
	{
		public CharBarMonthView()
		{
			InitializeComponent();

            // Layout height is the app-wide screen height less a fixed 60.
            thislayout.HeightRequest = App.ScreenHeight - 60;
		}

        protected override void OnAppearing()
        {
            // The cast assumes the binding context is a CharBarMonthViewModel.
            var VM = (CharBarMonthViewModel)this.BindingContext;

            VM.TitleView = this.TopTitleBtnView;
        }

        void Picker_门店_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Picker changes before a month is set do nothing.
            if (string.IsNullOrEmpty(((CharBarMonthViewModel)this.BindingContext).月份_Now))
            {
                return;
            }
            ((CharBarMonthViewModel)this.BindingContext).RefreshData_Command.Execute(null);
        }
    }
}
