/*
 * Code-behind for a XAML page derived from BaseContentPage, whose constructor loads the compiled
 * layout through InitializeComponent.
 */
using Business;
using Frame;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Acr.UserDialogs;
using Xamarin.Forms.Xaml;
using System.Diagnostics.Contracts;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyWebViewPageView : BaseContentPage
    {
        public MyWebViewPageView()
        {
            InitializeComponent();
        }
    }
}
