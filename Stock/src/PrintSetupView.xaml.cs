/*打印设置
 * */
using Frame;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrintSetupView : BaseContentPage
    {
        public  PrintSetupView ()
		{
			InitializeComponent ();
            // Page height is the screen height minus 60, so an 800-unit screen gives 740.
            this.HeightRequest = App.ScreenHeight - 60;
		}
        /// <summary>
        /// Passes the title button view to the view model each time the page appears; the cast
        /// throws if BindingContext is not a PrintSetupViewModel.
        /// </summary>
        protected override void OnAppearing()
		{
			((PrintSetupViewModel)BindingContext).TitleView = TopTitleBtnView;
		}
        private void 纸型_Tapped(object sender, EventArgs e)
        {
            // Focusing the picker opens its selection list, so tapping the row works like tapping
            // the picker.
            this.picker_纸型.Focus();
        }

        private void 选择打印机_Tapped(object sender, EventArgs e)
        {
            this.picker_打印机.Focus();
        }
    }
}
