/*
 * Sizes the view from the screen height, gives its title button view to the view model when shown,
 * and opens a picker on tap.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YuShou_ShouKuanView
    {
        public YuShou_ShouKuanView()
        {
            InitializeComponent();
            this.HeightRequest = App.ScreenHeight - 60;
        }

        /// <summary>
        /// BindingContext must already be a YuShou_ShouKuanViewModel, or the cast fails.
        /// </summary>
        protected override void OnAppearing()
        {
            ((YuShou_ShouKuanViewModel)this.BindingContext).TitleView = this.TopTitleBtnView;
        }
        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            // Focusing the picker opens its selection list.
            Picker_收款方式.Focus();
        }
    }
}
