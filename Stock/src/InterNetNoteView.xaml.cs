/*
 * Code-behind for a XAML content view; its constructor only loads the compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Frame;

namespace Stock
{
    /// <summary>
    /// InterNetNoteView.xaml 的交互逻辑
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InterNetNoteView : ContentView
    {
        public InterNetNoteView()
        {
            InitializeComponent();
        }
    }
}
