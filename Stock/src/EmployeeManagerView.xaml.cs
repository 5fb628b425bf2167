/*
 * Code-behind for an employee list page that forwards taps and picker changes to its
 * EmployeeManagerViewModel. Every handler casts BindingContext to that type, so it must be set
 * before events fire.
 */
using Frame;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmployeeManagerView : BaseContentPage
    {
        public EmployeeManagerView()
        {
            InitializeComponent();
            HeightRequest = App.ScreenHeight - 60;
            // Removing any earlier subscription for this page before subscribing keeps one
            // ScrollTop handler per page instance.
            MessagingCenter.Unsubscribe<EmployeeManagerViewModel>(this, "ScrollTop");
            MessagingCenter.Subscribe<EmployeeManagerViewModel>(this, "ScrollTop", (sender) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    var vm = (EmployeeManagerViewModel)BindingContext;
                    if (vm.Employees == null || vm.Employees.Count == 0) return;
                });
            });
        }


        /// <summary>
        /// Runs on each appearance, so the view model always holds this page's title view.
        /// </summary>
        protected override void OnAppearing()
        {
            ((EmployeeManagerViewModel)BindingContext).TitleView = TopTitleBtnView;
        }

        #region 响应界面值改变事件
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((EmployeeManagerViewModel)BindingContext).QueryEmployeeDetail_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same row be tapped again, since ItemSelected fires
            // only when the selection changes.
            ListView_Employee.SelectedItem = null;
        }

        #endregion

        private void 员工类别选择Picker_Click(object sender, EventArgs e)
        {
            // Focusing the picker opens its choice list from another control.
            Picker_员工类别.Focus();
        }

        /// <summary>
        /// Any change of selection reloads the employee list.
        /// </summary>
        private void Picker_员工类别_SelectedIndexChanged(object sender, EventArgs e)
        {
            ((EmployeeManagerViewModel)BindingContext).RefreshEmployee_Command.Execute(null);
        }
    }
}
