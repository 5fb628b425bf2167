/*
 * Code-behind for a Xamarin.Forms content view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Business;

namespace Stock
{
    /// <summary>
    /// 编辑 帐面报损
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditZhangLossView : ContentView
    {
        public EditZhangLossView()
        {
            // Builds the XAML-declared controls, so they exist only after this call.
            InitializeComponent();
        }
    }
}
