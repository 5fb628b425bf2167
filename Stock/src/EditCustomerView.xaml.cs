/*
 * Code-behind for a customer-editing page whose state sits in an EditCustomerViewModel used as the
 * BindingContext. Each time the page appears, it hands its title view to that view model. It
 * focuses the name entry when the view model sends "focusCustomerName", opens pickers by focusing
 * them on tap, forwards two clicks to view model commands, and toggles an extra-information
 * section.
 */
using Acr.UserDialogs;
using Business;
using Frame;
using SkiaSharp.Views.Forms;
using Stock;
using System;
using System.Dynamic;
using System.Net.Http;
using System.Runtime.Serialization.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditCustomerView : BaseContentPage
    {
        public EditCustomerView()
        {
            InitializeComponent();

            // Only messages published by an EditCustomerViewModel under this key reach the
            // handler.
            MessagingCenter.Subscribe<EditCustomerViewModel>(this, "focusCustomerName", async (sender) =>
            {
                entry_顾客名称.Focus();
            });
        }

        /// <summary>
        /// BindingContext must already be an EditCustomerViewModel here, or the cast yields null
        /// and the assignment throws.
        /// </summary>
        protected override void OnAppearing()
        {
            (BindingContext as EditCustomerViewModel).TitleView = this.TopTitleBtnView;

        }
        



        #region 事件


        /// <summary>
        /// Focusing a Picker opens its selection list, so tapping the surrounding element acts as
        /// opening the picker.
        /// </summary>
        private void CustomerTypePicker_Onclick(object sender, EventArgs e)
        {
            this.CustomerType_Picker.Focus();
        }

        private void Picker_默认业务员_Onclick(object sender, EventArgs e)
        {
            Picker_默认业务员.Focus();
        }

        private void Picker_默认付款方式_Onclick(object sender, EventArgs e)
        {
            Picker_默认付款方式.Focus();
        }
         
        private void Picker_所属区域_Onclick(object sender, EventArgs e)
        {
            Picker_所属区域.Focus();
        }

        /// <summary>
        /// Passes null as the command parameter.
        /// </summary>
        private void EditCustomerType_Clicked(object sender, EventArgs e)
        {
            (BindingContext as EditCustomerViewModel).EditCustomerType_Command.Execute(null);
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            this.选定价格_Picker.Focus();
        }

        private void EditGoods所属区域_Clicked(object sender, EventArgs e)
        {
            (BindingContext as EditCustomerViewModel).EditGoods所属区域_Command.Execute(null);
        }

        private void 显示更多_Click(object sender, EventArgs e)
        {
            // The panel's visibility and the toggle label's text are switched together, so the
            // label always names the opposite action.
            if (this.layout_更多信息.IsVisible==false)
            {
                this.layout_更多信息.IsVisible = true;
                this.txt_显示更多.Text = "收起更多信息";
            }
            else
            {
                this.layout_更多信息.IsVisible = false;
                this.txt_显示更多.Text = "显示更多信息";
            }
        }
        #endregion
    }
}
