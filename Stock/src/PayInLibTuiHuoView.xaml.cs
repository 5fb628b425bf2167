/*
 * Code-behind for a XAML page that sizes itself to the screen, gives its title view to its view
 * model and focuses a picker when tapped.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Frame;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PayInLibTuiHuoView : BaseContentPage
    {
        public PayInLibTuiHuoView()
        {
            InitializeComponent();
            this.HeightRequest = App.ScreenHeight - 60;
        }
        /// <summary>
        /// The binding context must be a PayInLibTuiHuoViewModel by now, or the cast gives null and
        /// the assignment throws.
        /// </summary>
        protected override void OnAppearing()
        {
            (this.BindingContext as PayInLibTuiHuoViewModel).TitleView = TopTitleBtnView;
        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Moves focus to Picker_付款, so a tap on the gesture's element acts on the picker.
            Picker_付款.Focus();
        }
    }
}
