/*
 * Code-behind for a XAML page built on BaseContentPage; its constructor does nothing but load the
 * compiled markup.
 */
using Acr.UserDialogs;
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;


namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DaoQiTiXingView : BaseContentPage
    {
        public DaoQiTiXingView()
        {
            // Creates the controls declared in the XAML, so named elements are only usable after
            // this call.
            InitializeComponent();
        }
    }
}
