/*
 * Code-behind for a goods-editing page. It sizes the layout to the screen and forwards button
 * clicks to commands on the EditGoodsViewModel used as BindingContext. It focuses pickers so they
 * open, and toggles an extra-info section. The view model gets the title view on each appearance
 * and can ask for focus on the 品名 entry through MessagingCenter.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditGoodsView : Frame.BaseContentPage
    {
        public EditGoodsView()
        {
            InitializeComponent();
            // Leaves 60 units of screen height outside the layout.
            thislayout.HeightRequest = App.ScreenHeight - 60;
            // The view model requests focus by sending "focusGoodsName" with itself as sender.
            MessagingCenter.Subscribe<EditGoodsViewModel>(this, "focusGoodsName", async (sender) =>
            {
                entry_品名.Focus();
            });
        }
        /// <summary>
        /// Runs on every appearance, so the view model always holds this page's title view. If
        /// BindingContext is not an EditGoodsViewModel, `as` yields null and the assignment throws.
        /// </summary>
        protected override void OnAppearing()
        {
            (BindingContext as EditGoodsViewModel).TitleView = TopTitleBtnView;
        }
        void 单位Picker_Click(object sender, EventArgs e)
        {
            // Focusing a picker opens its selection list, so tapping the surrounding control acts
            // like tapping the picker.
            Pikcer_单位.Focus();
        }
        void 品牌Picker_Click(object sender, EventArgs e)
        {
            Pikcer_品牌.Focus();
        }

        void EditGoods品牌_Clicked(object sender, EventArgs e)
        {
            (BindingContext as EditGoodsViewModel).EditGoods品牌_Command.Execute(null);
        }
        void EditGoods单位_Clicked(object sender, EventArgs e)
        {
            (BindingContext as EditGoodsViewModel).EditGoods单位_Command.Execute(null);
        }
        void 显示更多_Click(object sender, EventArgs e)
        {
            // Each click flips the section's visibility and sets the label text to match the new
            // state.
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
        void InputScan_Clicked(object sender, EventArgs e)
        {
            (BindingContext as EditGoodsViewModel).InputScan_Command.Execute(null);
        }
    }
}
