/*
 * Lists employees filtered by category and opens EditEmployeeView to create or change one.
 * RefreshEmployee_Command replaces the Employees collection and fills it from Query_员工. It runs
 * once in InitializeAsync and again whenever EditEmployeeViewModel sends RefreshEmployee;
 * OnEvent_关闭页 removes that subscription.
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
    /// 员工资料（EmployeeManagerView）：按类别（全部、业务员、采购员、库管员）列出员工；新增，点一行在 EditEmployeeView 中修改。
    /// </summary>
    public class EmployeeManagerViewModel : ListViewModelBase
    {
        public ICommand RefreshEmployee_Command => new Command(() =>
        {
            // A fresh empty collection is bound before the query, so on error the list shows empty
            // rather than the old rows.
            Employees = new ObservableCollection<Employee>();
            // “全部” maps to EmployeeType.员工, and any other text must equal an EmployeeType member
            // name or Enum.Parse throws. The entries of EmployeeTypes and the enum must therefore
            // stay in step. Example: “采购员” parses to EmployeeType.采购员.
            EmployeeType 类型 = EmployeeType_Now == "全部" ? EmployeeType.员工 : (EmployeeType)Enum.Parse(typeof(EmployeeType), EmployeeType_Now);
            var r = Biz_所有业务.doc_员工.Query_员工(类型);
            if (!string.IsNullOrEmpty(r.ErrorMessage))
            {
                Toast(r.ErrorMessage);
                return;
            }
            if (r.Result_Data != null)
                ToolHepler.AddRange(Employees, r.Result_Data);
        });

        public ICommand CreateEmployee_Command => new Command(async () =>
        {
            await Service_界面跳转.ShowWindows(typeof(EditEmployeeViewModel), null, false, "新增员工");
        });

        /// <summary>
        /// 页面清除选中时再以 null 调用一次，不打开页面。
        /// </summary>
        public ICommand QueryEmployeeDetail_Command => new Command<object>(async obj =>
        {
            if (obj == null) return;
            await Service_界面跳转.ShowWindows(typeof(EditEmployeeViewModel), obj, false, "编辑员工");
        });

        private ObservableCollection<Employee> _Employees;
        public ObservableCollection<Employee> Employees
        {
            get { return _Employees; }
            set { _Employees = value; OnPropertyChanged("Employees"); }
        }

        public ObservableCollection<string> EmployeeTypes { get; } = new ObservableCollection<string> { "全部", "业务员", "采购员", "库管员" };

        private string _EmployeeType_Now = "全部";
        public string EmployeeType_Now
        {
            get { return _EmployeeType_Now; }
            set { _EmployeeType_Now = value; OnPropertyChanged("EmployeeType_Now"); }
        }

        /// <summary>
        /// 行中显示的列（标签的 x:Name）；页面的 DgvColumnSetBehavior 读取它。
        /// </summary>
        public static string SelectedColumnNames { get; set; } = "性别,职务,住址,备注,提成比例,联系电话,身份证号,出生日期,是否为采购员,是否为业务员,是否为库管员";

        public override void InitializeAsync(object navigationData)
        {
            // Both column settings are taken from the static SelectedColumnNames, so a change made
            // to it carries over to every later instance of this page in the same process.
            BaseAllColumnNames = BaseSelectedColumnNames = SelectedColumnNames;
            SetListViewRowHeight();
            MessagingCenter.Subscribe<EditEmployeeViewModel>(this, MessageKeys.RefreshEmployee, sender => RefreshEmployee_Command.Execute(null));
            RefreshEmployee_Command.Execute(null);
        }

        public override bool OnEvent_关闭页()
        {
            // Removes the subscription added in InitializeAsync, so this page stops reacting to
            // RefreshEmployee once it closes.
            MessagingCenter.Unsubscribe<EditEmployeeViewModel>(this, MessageKeys.RefreshEmployee);
            return base.OnEvent_关闭页();
        }
    }
}
