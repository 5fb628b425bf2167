using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Business;
using Business.WarehouseDomain.Tran_T_E_Formal;
using Business.Repository;
using Acr.UserDialogs;
using Frame;
using Stock.Helper;
using Stock.C采购入库;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Stock.ViewModel.销售出库;
using Frame.Widget;
using Stock.H扫码生产;
using Stock.H扫码生产.Helper;
using Business.Models.Enum;
using Business.WarehouseDomain.Helper_Enum_AutoCode_Code;
using Business.WarehouseDomain;
using Business.Enum;
using Business.Models.Tran_T_E_Formal;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectGoodsByXLHView : ContentView
    {
        /// <summary>
        /// Code-behind for the serial-number picker; the search text, the results list and the
        /// commands all come from the BindingContext, which the handlers below expect to be a
        /// SelectGoodsByXLHViewModel.
        /// </summary>
        public SelectGoodsByXLHView()
        {
            InitializeComponent();
        }

        private void lv_Goods_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            
        }

        /// <summary>
        /// Fires again when the selection is cleared, so SelectGoods_Command can receive null.
        /// </summary>
        private void lv_Goods_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            (BindingContext as SelectGoodsByXLHViewModel).SelectGoods_Command.Execute(e.SelectedItem);
            
        }

        /// <summary>
        /// Opens the scanning menu through the view model.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            (BindingContext as SelectGoodsByXLHViewModel).ScanMenu_Command.Execute(null);
        }
    }
}
