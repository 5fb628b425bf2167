/*
 * Sizes the page to the screen height minus 60 and, each time it appears, gives its title button
 * view to the bound view model.
 */
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YingShou_PiaoManagerView : Frame.BaseContentPage
    {
        public YingShou_PiaoManagerView()
        {
            InitializeComponent();
            HeightRequest = App.ScreenHeight - 60;
        }

        /// <summary>
        /// The cast throws unless BindingContext already holds a YingShou_PiaoManagerViewModel.
        /// </summary>
        protected override void OnAppearing()
        {
            
            ((YingShou_PiaoManagerViewModel)BindingContext).TitleView = TopTitleBtnView;
        }

    }
}
