/*
 * Forwards the image button's ClassId as the parameter of the bound Member卡ViewModel's
 * ShowCommand_WZSV.
 */
using System;

using Xamarin.Forms;

namespace Stock
{
    public partial class Member卡View : ContentView
    {
        public Member卡View()
        {
            this.InitializeComponent();
        }

        private void Btn_ViewImage_Clicked(object sender, EventArgs e)
        {
            ((Member卡ViewModel)this.BindingContext).ShowCommand_WZSV.Execute(((VisualElement)sender).ClassId);
        }
    }
}
