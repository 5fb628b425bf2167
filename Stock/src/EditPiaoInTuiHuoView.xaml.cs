/*
 * Code-behind for a Xamarin.Forms page that forwards row taps, row deletes and the title view to
 * its EditPiaoInTuiHuoViewModel binding context, and opens the two pickers when their images are
 * tapped.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Business;
using Frame;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditPiaoInTuiHuoView : BaseContentPage
    {
        public EditPiaoInTuiHuoView()
        {
            InitializeComponent();
            listview_Zhang.ItemTemplate = new DataTemplate(LoadDataTemplate);
            HeightRequest = App.ScreenHeight - 60;
        }

        private void listview_Zhang_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)//没有选择任何东西，返回了空
            {
                return;
            }
            (BindingContext as EditPiaoInTuiHuoViewModel).EditZhangIn_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same row be tapped again; it re-raises this handler
            // with null, which the check above ignores.
            listview_Zhang.SelectedItem = null;
        }
        /// <summary>
        /// Runs on every appearance, so the view model gets the title button view before it is
        /// used.
        /// </summary>
        protected override void OnAppearing()
        {
            (BindingContext as EditPiaoInTuiHuoViewModel).TitleView = TopTitleBtnView;
        }


        private void Onclick_BuyerImage(object sender, EventArgs args)
        {
            BuyerPicker.Focus();
        }
        private void Onclick_LibImage(object sender, EventArgs args)
        {
            LibPicker.Focus();
        }

        private void MenuItem_删除商品行_Clicked(object sender, EventArgs e)
        {
            // The menu item's CommandParameter is matched by getByGuid against a snapshot of
            // InZhangInfos; no match means no deletion.
            string info = (sender as MenuItem).CommandParameter.ToString();
            var vm = this.BindingContext as EditPiaoInTuiHuoViewModel;
            var deleteZhang = Biz_所有业务.libIn_查询.getByGuid(vm.InZhangInfos.ToList(), info);
            if (deleteZhang != null)
            {
                vm.DeleteZhangIn_Command.Execute(deleteZhang);
            }
        }
    }
}
