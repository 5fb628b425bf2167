/*
 * Code-behind for a page that fills the screen height minus 60, gives its title button view to the
 * view model when it appears, and calls refreshHeJi whenever either amount entry changes.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YingShou_ShouKuanView : Frame.BaseContentPage
    {
        public YingShou_ShouKuanView()
        {
            InitializeComponent();
            // Screen height is read only once, here in the constructor.
            this.HeightRequest = App.ScreenHeight - 60;
        }
        /// <summary>
        /// BindingContext must already be a YingShou_ShouKuanViewModel, or this cast throws; the
        /// TextChanged handlers rely on the same.
        /// </summary>
        protected override void OnAppearing()
        {
            ((YingShou_ShouKuanViewModel)BindingContext).TitleView = this.TopTitleBtnView;
        }
        private void Entry_收款额_TextChanged(object sender, TextChangedEventArgs e)
         {
            ((YingShou_ShouKuanViewModel)BindingContext).refreshHeJi();
         }

         private void Entry_优惠额_TextChanged(object sender, TextChangedEventArgs e)
         {
            ((YingShou_ShouKuanViewModel)BindingContext).refreshHeJi();
         }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Gives the picker focus so a tap on the area opens it.
            Picker_付款方式.Focus();
        }
    }
}
