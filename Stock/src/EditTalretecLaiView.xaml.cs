/*
 * Builds this view's controls from its compiled XAML; the mode handling is in the partial class
 * extension.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditTalretecLaiView : ContentView
    {
        #region 构造函数 
        public EditTalretecLaiView()
        {
            InitializeComponent();
        }

        #endregion

    }
}
