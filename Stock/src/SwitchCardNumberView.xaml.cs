/*
 * Code-behind for a XAML page: when it appears, it passes its title button view to its view model,
 * and pressing search only shows a toast.
 */
using System;
using Business;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Frame;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SwitchCardNumberView : BaseContentPage
    {
        public SwitchCardNumberView()
        {
            // This builds the XAML-named elements, including TopTitleBtnView, which OnAppearing
            // reads.
            InitializeComponent();
        }


        /// <summary>
        /// The BindingContext must already be a SwitchCardNumberViewModel; otherwise the as-cast
        /// gives null and the assignment throws.
        /// </summary>
        protected override void OnAppearing()
        {
            (this.BindingContext as SwitchCardNumberViewModel).TitleView = this.TopTitleBtnView;
        }
       
        //搜索栏
        private void Search_Supplier_SearchButtonPressed(object sender, EventArgs e)
        {
            // No search runs here.
            Service_对话框.Toast("模拟 触发了搜索事件");
        }
    }
}
