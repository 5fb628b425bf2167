/*
 * Code-behind for a page that passes list taps and context-menu deletions to its bound
 * EditPiaoOutTuiHuoViewModel, and lets image taps open the buyer and library pickers.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Business;
using Frame;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditPiaoOutTuiHuoView : BaseContentPage
    {
        public EditPiaoOutTuiHuoView()
        {
            InitializeComponent();

            // The page height is the screen height less 60.
            this.HeightRequest = App.ScreenHeight - 60;
        }

        private void listview_Zhang_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            (this.BindingContext as EditPiaoOutTuiHuoViewModel).EditGoods_Command.Execute(e.SelectedItem);//编辑商品

            // Clearing the selection lets the same row be tapped again to edit it.
            this.listview_Zhang.SelectedItem = null;
        }

        protected override void OnAppearing()
        {
            (this.BindingContext as EditPiaoOutTuiHuoViewModel).TitleView = this.TopTitleBtnView;
        }
        private void MenuItem_删除商品行_Clicked(object sender, EventArgs e)
        {
            var str = ((sender as MenuItem).CommandParameter).ToString();

            EditPiaoOutTuiHuoViewModel vm = this.BindingContext as EditPiaoOutTuiHuoViewModel;

            // The menu item's CommandParameter is turned into a string and matched by GUID against
            // a copy of the view model's OutZhangInfos.
            var item = Biz_所有业务.libOut_查询.get_By_GUID(new List<ZhangOutQuery>(vm.OutZhangInfos), str);//提取引用前的单据数据，为空白的则是新加的数据

            // If no row matches, nothing is deleted.
            if (item != null)
            {
                vm.DeleteGoods_Command.Execute(item); //删除商品行 
            }
        }

        private void Onclick_BuyerImage(object sender, EventArgs e)
        {
            // Focusing the picker opens its selection list.
            this.BuyerPicker.Focus();
        }

        private void Onclick_LibImage(object sender, EventArgs e)
        {
            this.LibPicker.Focus();
        }
    }
}
