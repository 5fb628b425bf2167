using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Frame;

namespace Stock {
    [XamlFilePath("C采购面板_查询\\QueryZhangInMingXiView.xaml")]
    public partial class QueryZhangInMingXiView : BaseContentPage {
    }
}
