/*
 * Code-behind that hands the page's title view to its view model on appearing and triggers a data
 * refresh whenever a date is picked.
 */
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CharBarDayView : BaseContentPage
    {
        public CharBarDayView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// BindingContext must already be a CharBarDayViewModel here, or the cast throws.
        /// </summary>
        protected override void OnAppearing()
        {
            ((CharBarDayViewModel)this.BindingContext).TitleView = this.TopTitleBtnView;
        }

        /// <summary>
        /// Runs on each date change and executes the refresh command with a null parameter.
        /// </summary>
        private void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            ((CharBarDayViewModel)this.BindingContext).RefreshData_Command.Execute(null);
        }
    }
}
