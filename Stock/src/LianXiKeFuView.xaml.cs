/*
 * Code-behind for a Xamarin.Forms page that sizes itself to the screen, minus 60 units of height,
 * and passes its title view to its view model when shown.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LianXiKeFuView : Frame.BaseContentPage
    {
        public LianXiKeFuView()
        {
            InitializeComponent();
            this.HeightRequest = App.ScreenHeight - 60;
            this.WidthRequest = App.ScreenWidth;
        }

        /// <summary>
        /// The cast throws unless BindingContext is a LianXiKeFuViewModel, and TopTitleBtnView is
        /// only set once InitializeComponent has run.
        /// </summary>
        protected override void OnAppearing()
        {
            ((LianXiKeFuViewModel)this.BindingContext).TitleView = this.TopTitleBtnView;
        }
    }
}
