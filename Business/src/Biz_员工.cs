using System.Collections.Generic;
using System.Linq;

namespace Business
{
    /// <summary>
    /// Employees (sales people, buyers, ...): the server list by kind, and look-ups in a list the
    /// caller holds.
    /// </summary>
    public class Biz_员工
    {
        public BizResult<IList<Employee>> Query_员工(EmployeeType 员工类型)
        {
            return myNetwork.request_BizResult<IList<Employee>>("query_Employee", "type", new object[] { 员工类型.ToString() });
        }
        /// <summary>
        /// 员工ID 0 adds an employee, otherwise updates it.
        /// </summary>
        public BizResult<bool> Save_员工(Employee employee)
        {
            if (employee == null) { return new BizResult<bool>("员工为空"); }
            if (string.IsNullOrEmpty(employee.姓名)) { return new BizResult<bool>("姓名为空"); }
            return myNetwork.request_BizResult<bool>("save_Employee", "employee", new object[] { employee });
        }
        public BizResult<bool> Delete_员工(int 员工ID)
        {
            if (员工ID == 0) { return new BizResult<bool>("员工ID错误"); }
            return myNetwork.request_BizResult<bool>("delete_Employee", "employeeID", new object[] { 员工ID });
        }
        /// <summary>
        /// The employee with this ID in the list, or null.
        /// </summary>
        public Employee Query_员工(IList<Employee> list, int 员工ID)
        {
            if (list == null || list.Count == 0) return null;
            return list.Where(item => item.员工ID == 员工ID).FirstOrDefault();
        }
        /// <summary>
        /// Slips keep the employee by name (经办人, 业务员), so those callers look up by name.
        /// </summary>
        public Employee Query_员工(IList<Employee> list, string 姓名)
        {
            return get_员工_By_姓名(list, 姓名);
        }
        /// <summary>
        /// The first employee with this name in the list, or null.
        /// </summary>
        public Employee get_员工_By_姓名(IList<Employee> list, string 姓名)
        {
            if (list == null || list.Count == 0) return null;
            return list.Where(item => item.姓名 == 姓名).FirstOrDefault();
        }
    }
}
