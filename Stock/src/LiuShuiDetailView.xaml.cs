/*
 * Code-behind for a Xamarin.Forms content view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LiuShuiDetailView : ContentView
    {
        public LiuShuiDetailView()
        {
            // Builds the XAML-defined content and its named elements.
            InitializeComponent();
        }
    }
}
