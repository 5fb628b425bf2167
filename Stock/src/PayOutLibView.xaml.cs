/*
 * Page sized to screen height minus 60 that hands its title control to the bound
 * PayOutLibViewModel, runs the view model's amount command on focused edits, opens the payment
 * picker on tap, and flashes changed error text.
 */
using System.Threading.Tasks;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PayOutLibView : Frame.BaseContentPage
    {
        public PayOutLibView()
        {
            InitializeComponent();
            this.HeightRequest = App.ScreenHeight - 60;
        }
        protected override void OnAppearing()
        {
            ((PayOutLibViewModel)this.BindingContext).TitleView = TopTitleBtnView;
        }
        void Entry_收款金额_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            // Only edits made while the entry has focus run the command; text changes while
            // unfocused are ignored.
            if (Entry_收款金额.IsFocused)
            {
                ((PayOutLibViewModel)this.BindingContext).收款金额_TextChanged_Command.Execute(null);
            }
        }

        void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            this.Picker_付款.Focus();
        }

        void Error_label_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            Error_label.Opacity = 1;
            // Not awaited, so the handler returns while the fade runs.
            animationAsync();
        }

        async Task animationAsync()
        {
            // Opacity is already 1, so this keeps the label shown for 1500 ms before fading it
            // out.
            await Error_label.FadeTo(1.5, 1500);
            await Error_label.FadeTo(0, 1000);
        }
    }
}
