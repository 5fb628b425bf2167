/*
 * Edit page for one employee. It works on a copy of the passed employee and keeps the gender in a
 * separate property. On save or delete it calls the employee business layer, sends the refresh
 * message and closes the page.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 员工（EditEmployeeView）：新增或修改一个员工（采购员、业务员、库管员是 1/0 标志）；修改时标题栏可删除。
    /// 保存或删除后关闭页面，员工列表经 MessageKeys.RefreshEmployee 刷新。
    /// </summary>
    public class EditEmployeeViewModel : ViewModelBase
    {
        public ICommand SaveEmployee_Command => new Command(async () =>
        {
            // Gender is held in EmployeeGender_Now, so it reaches the employee only here, just
            // before saving.
            employee.性别 = EmployeeGender_Now;
            var r = Biz_所有业务.doc_员工.Save_员工(employee);
            if (!string.IsNullOrEmpty(r.ErrorMessage))
            {
                Toast(r.ErrorMessage);
                // On failure the page stays open, and the gender already copied stays on the
                // employee.
                return;
            }
            MessagingCenter.Send(this, MessageKeys.RefreshEmployee);
            await Service_界面跳转.CloseWindows();
        });

        public ICommand DeleteEmployee_Command => new Command(async () =>
        {
            if (!await ShowConfirmAsync("确认删除吗?", "提示", "确认", "取消")) return;
            var r = Biz_所有业务.doc_员工.Delete_员工(employee.员工ID);
            if (!string.IsNullOrEmpty(r.ErrorMessage))
            {
                Toast(r.ErrorMessage);
                return;
            }
            MessagingCenter.Send(this, MessageKeys.RefreshEmployee);
            await Service_界面跳转.CloseWindows();
        });

        private Employee _employee;
        public Employee employee
        {
            get { return _employee; }
            set { _employee = value; OnPropertyChanged("employee"); }
        }

        public ObservableCollection<string> EmployeeGenders { get; } = new ObservableCollection<string> { "男", "女" };

        private string _EmployeeGender_Now;
        public string EmployeeGender_Now
        {
            get { return _EmployeeGender_Now; }
            set { _EmployeeGender_Now = value; OnPropertyChanged("EmployeeGender_Now"); }
        }

        /// <summary>
        /// 传入列表中的员工时编辑它的副本，null 时新增（出生日期空着：DateTime.MinValue）。
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            var e = navigationData as Employee;
            // Field-by-field copy, so edits do not reach the passed list item unless they are
            // saved and the list reloaded.
            employee = e == null ? new Employee() : new Employee
            {
                员工ID = e.员工ID, 姓名 = e.姓名, 性别 = e.性别, 职务 = e.职务, 出生日期 = e.出生日期, 身份证号 = e.身份证号, 提成比例 = e.提成比例,
                联系电话 = e.联系电话, 住址 = e.住址, 备注 = e.备注, 采购管理权 = e.采购管理权, 销售管理权 = e.销售管理权, 库存管理权 = e.库存管理权,
            };
            // A blank gender, as on a new employee, defaults to the first option, "男".
            EmployeeGender_Now = string.IsNullOrEmpty(employee.性别) ? "男" : employee.性别;
            // The delete button is added only for an existing employee.
            if (e != null)
                MenubtnLists.Add(new Menubtn("dele1.png", true, DeleteEmployee_Command));
        }
    }
}
