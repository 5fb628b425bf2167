/*
 * Code-behind for a page that sizes itself from the screen height, gives its title button view to
 * the bound view model when shown, and calls refreshHeJi on that view model whenever either of two
 * entries changes.
 */
namespace Stock {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class YingFu_ShouKuanView : global::Frame.BaseContentPage {
        public YingFu_ShouKuanView() {
            this.InitializeComponent();
            // Leaves 60 units below the screen height; for example, 800 gives 740.
            base.HeightRequest = App.ScreenHeight - 60;
        }
        /// <summary>
        /// Casts BindingContext, so any other context type throws InvalidCastException.
        /// </summary>
        protected override void OnAppearing() {
            ((YingFu_ShouKuanViewModel)(this.BindingContext)).TitleView = TopTitleBtnView;
        }
        private void Entry_付款额_TextChanged(object sender, global::Xamarin.Forms.TextChangedEventArgs e) {
            ((YingFu_ShouKuanViewModel)(this.BindingContext)).refreshHeJi();
        }
        private void Entry_优惠额_TextChanged(object sender, global::Xamarin.Forms.TextChangedEventArgs e) {
            ((YingFu_ShouKuanViewModel)(this.BindingContext)).refreshHeJi();
        }
        private void TapGestureRecognizer_Tapped(object sender, global::System.EventArgs e) {
            // Focusing the picker lets a tap open its choices.
            Picker_付款方式.Focus();
        }
    }
}
