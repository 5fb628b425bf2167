using Acr.UserDialogs;
using Business;
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    public partial class SystemSetupView : BaseContentPage
    {

    }
}
