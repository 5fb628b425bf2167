/*
 * A Xamarin.Forms content view whose layout is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;
using SkiaSharp;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class JiFenTiaoZhengView : ContentView
    {

        public JiFenTiaoZhengView()
        {
            // Builds the XAML layout; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
