/*
 * Code-behind that forwards list selections and a tap gesture to commands on its binding context,
 * which must be a SelectGoodsByXLHViewModel.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Business;
using Acr.UserDialogs;
using Frame;
using Plugin.Media;
using Plugin.Media.Abstractions;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectGoodsByXLHView : ContentView
    {
        public SelectGoodsByXLHView()
        {
            InitializeComponent();
        }

        private void lv_Goods_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            
        }

        /// <summary>
        /// Passes the selected item as the command parameter; the `as` cast yields null when no
        /// such view model is bound, so Execute then throws.
        /// </summary>
        private void lv_Goods_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            (BindingContext as SelectGoodsByXLHViewModel).SelectGoods_Command.Execute(e.SelectedItem);
            
        }

        /// <summary>
        /// Runs the scan menu command with no parameter.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            (BindingContext as SelectGoodsByXLHViewModel).ScanMenu_Command.Execute(null);
        }
    }
}
