/*
 * Hosts the password page and implements INavigationModal by handing each push and pop straight to
 * the page's own Navigation. The animation flag is forwarded, and it defaults to true.
 */
using Frame;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetPassView : ContentPage, INavigationModal
    {
        public SetPassView()
        {
            // Loads the compiled XAML layout, which must happen before any named element is used.
            InitializeComponent();
        }

        public async Task PushModalAsync(ContentPage page, bool is_执行页面动画 = true)
        {
            await Navigation.PushModalAsync(page, is_执行页面动画);
        }

        public async Task PushAsync(ContentPage page, bool is_执行页面动画 = true)
        {
            await Navigation.PushAsync(page, is_执行页面动画);
        }

        public async Task PopModalAsync(bool is_执行页面动画 = true)
        {
            await Navigation.PopModalAsync(is_执行页面动画);
        }

        public async Task PopAsync(bool is_执行页面动画 = true)
        {
            await Navigation.PopAsync(is_执行页面动画);
        }
    }
}
