using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryZhangOutOrderDetailView : Frame.BaseContentPage
    {
    }
}
