/*
 * Page whose custom back button pops it off the navigation stack with animation.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class 客户资质 : ContentPage
    {
        public 客户资质()
        {
            InitializeComponent();
            // The handler is attached after InitializeComponent, because that call creates
            // customBackButton.
            customBackButton.OnClicked += CustomBackButton_OnClicked;
        }

        private void CustomBackButton_OnClicked(object sender, EventArgs e)
        {
            Navigation.PopAsync(true);
        }

    }
}
