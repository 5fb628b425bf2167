/*
 * Code-behind for a supplier edit page: it sizes the layout from the screen height and focuses the
 * name entry when an EditSupplierViewModel sends "focusSupplierName". It gives the view model the
 * top title view on appearing, and routes taps to pickers, the supplier-type command or the
 * extra-info panel; the casts assume BindingContext is an EditSupplierViewModel.
 */
using Business;
using System;
using Xamarin.Forms;

namespace Stock
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class EditSupplierView : Frame.BaseContentPage
    {
        public EditSupplierView()
        {
            InitializeComponent();
            thislayout.HeightRequest = App.ScreenHeight - 60;


            MessagingCenter.Subscribe<EditSupplierViewModel>(this, "focusSupplierName", async sender => {
                entry_名称.Focus();
            });
        }
        protected override void OnAppearing()
        {
            (BindingContext as EditSupplierViewModel).TitleView = TopTitleBtnView; //顶部导航条更新
        }

        private void 供应商分类Picker_Click(object sender, EventArgs e)
        {
            // Focusing the picker opens its selection list, so a tap on the surrounding row acts
            // like a tap on the picker itself.
            Pikcer_供应商分类.Focus();
        }

        private void 默认付款方式Picker_Click(object sender, EventArgs e)
        {
            Pikcer_默认付款方式.Focus();
        }

        private void EditGoods供应商分类_Clicked(object sender, EventArgs e)
        {
            (BindingContext as EditSupplierViewModel).EditSupplierType_Command.Execute(null);
        }

        private void 显示更多_Click(object sender, EventArgs e)
        {
            // Each tap flips the panel's visibility and relabels the toggle to offer the opposite
            // action.
            if (layout_更多信息.IsVisible == false)
            {
                layout_更多信息.IsVisible = true;
                txt_显示更多.Text = "收起更多信息";
            }
            else
            {
                layout_更多信息.IsVisible = false;
                txt_显示更多.Text = "显示更多信息";
            }
        }
    }
}
