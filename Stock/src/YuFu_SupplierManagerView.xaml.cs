/*
 * Code-behind that loads the compiled XAML and sets the requested height to App.ScreenHeight minus
 * 60.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YuFu_SupplierManagerView : ContentView
    {
        public YuFu_SupplierManagerView()
        {
            InitializeComponent();
            this.HeightRequest = App.ScreenHeight - 60;
        }
    }
}
