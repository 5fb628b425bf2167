using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Frame.XamarinUI.Buttons;
using Frame.XamarinUI;
using Frame.ValueConverter;
using AccountProductLib;
using Frame.XamarinUI.ContentViews;
using Acr.UserDialogs;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;
using SkiaSharp;
using Frame.XamarinUI.ViewModels;
using Business.资料;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class JiFenTiaoZhengView : ContentView
    {

        /// <summary>
        /// The host supplies the BindingContext; none is set here.
        /// </summary>
        public JiFenTiaoZhengView()
        {
            // converter_Decimal and BlackFontColorBtn must come from ancestor or application
            // resources.
            InitializeComponent();
        }
    }
}
