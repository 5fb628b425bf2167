/*
 * Code-behind for a page that fills the screen height minus 60 and, each time it appears, passes
 * its title button view to its view model.
 */
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YingFu_PiaoManagerView : BaseContentPage
    {
        public YingFu_PiaoManagerView()
        {
            InitializeComponent();
            // Set after InitializeComponent so this height replaces any height the XAML sets.
            this.HeightRequest = App.ScreenHeight - 60;
        }

        protected override void OnAppearing()
        {
            (this.BindingContext as YingFu_PiaoManagerViewModel).TitleView = TopTitleBtnView;
        }
    }
}
