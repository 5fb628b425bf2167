/*
 * Page code-behind that sizes itself to the screen, passes its title view to the view model, and
 * opens a picker when tapped.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Frame;
using Business;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YuFu_ShouKuanView : BaseContentPage
    {
        bool isShow;
        public YuFu_ShouKuanView()
        {
            InitializeComponent();
            HeightRequest = App.ScreenHeight - 60;
        }

        /// <summary>
        /// BindingContext must already be a YuFu_ShouKuanViewModel each time the page appears.
        /// </summary>
        protected override void OnAppearing()
        {
            (BindingContext as YuFu_ShouKuanViewModel).TitleView = TopTitleBtnView;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Focusing the picker opens its selection list.
            Picker_收款方式.Focus();
        }
    }
}
