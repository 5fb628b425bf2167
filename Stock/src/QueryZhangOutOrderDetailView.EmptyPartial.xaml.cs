using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    public partial class QueryZhangOutOrderDetailView : Frame.BaseContentPage
    {
    }
}
