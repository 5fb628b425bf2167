/*
 * Payment page code-behind that sizes the page to the screen, gives its title button view to the
 * bound PayInLibViewModel when shown, and forwards taps to the payment picker.
 */
using System;
using Business;
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    // 付款视图
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PayInLibView : BaseContentPage
    {
        public PayInLibView()
        {
            InitializeComponent();
            this.HeightRequest = App.ScreenHeight - 60;

        }

        // 当视图显示时执行   
        protected override void OnAppearing()
        {
            ((PayInLibViewModel)this.BindingContext).TitleView = this.TopTitleBtnView;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Focusing a Xamarin.Forms Picker opens its selection list, so the tap acts like a tap
            // on the picker itself.
            this.Picker_付款.Focus();
        }
    }
}
