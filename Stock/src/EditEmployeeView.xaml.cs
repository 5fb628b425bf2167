/*
 * Code-behind for an employee edit page: it sizes the layout from the screen height and gives its
 * view model the title button view each time the page appears.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditEmployeeView : Frame.BaseContentPage
    {
        public EditEmployeeView()
        {
            InitializeComponent();
            // Sized 60 units below App.ScreenHeight.
            ThisLayout.HeightRequest = App.ScreenHeight - 60;
        }

        protected override void OnAppearing()
        {
            ((EditEmployeeViewModel)this.BindingContext).TitleView = this.TopTitleBtnView;
        }

        void 员工性别选择Picker_Click(object sender, EventArgs e)
        {
            // Focusing the picker opens its selection list.
            this.Picker_员工性别.Focus();
        }
    }
}
