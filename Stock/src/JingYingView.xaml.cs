/*
 * Each time the page appears, pages are removed from just above the root until two remain; for
 * example, [root, A, B, this] becomes [root, this].
 */
using Xamarin.Forms;

namespace Stock
{
    //销售账目单
    public partial class JingYingView : ContentPage
    {
        protected override void OnAppearing()
        {
            while (this.Navigation.NavigationStack.Count >= 3)
            {
                this.Navigation.RemovePage(this.Navigation.NavigationStack[1]);
            }
        }
    }
}
