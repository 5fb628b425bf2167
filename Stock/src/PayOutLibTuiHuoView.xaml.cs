/*
 * Code-behind for a page that gives its title view to the bound view model on appearing and
 * forwards 收款金额 edits to the view model's command. It also focuses the 付款 picker on tap and fades
 * the error label in, then out, whenever its text changes.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using Frame;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PayOutLibTuiHuoView : BaseContentPage
	{
		public PayOutLibTuiHuoView()
		{
			InitializeComponent();
			this.HeightRequest = App.ScreenHeight - 60;
		}
        protected override void OnAppearing()
        {
            PayOutLibTuiHuoViewModel ViewModel = this.BindingContext as PayOutLibTuiHuoViewModel;
            ViewModel.TitleView = TopTitleBtnView;
        }

        void Entry_收款金额_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Text set while the entry lacks focus, such as through a binding, does not run the
            // command.
            if (Entry_收款金额.IsFocused)
            {
                (this.BindingContext as PayOutLibTuiHuoViewModel).收款金额_TextChanged_Command.Execute(null);
            }
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Picker_付款.Focus();
        }

        void Error_label_TextChanged(object sender, TextChangedEventArgs e)
        {
            Error_label.Opacity = 1;
            animationAsync();
        }
        //动画
        private async Task animationAsync()
        {
            await Error_label.FadeTo(1.5, 1500);
            await Error_label.FadeTo(0, 1000);
        }
	}
}
