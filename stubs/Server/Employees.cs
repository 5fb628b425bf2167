// Stands in for the server's employee file.
using System.Linq;
using Business;

namespace Server
{
    static class Employees
    {
        /// <summary>
        /// query_Employee(type): 员工 gives everyone, 业务员 those with 销售管理权, 采购员 those with
        /// 采购管理权, 业务员和采购员 those with either (1 = held).
        /// </summary>
        public static object QueryEmployee(Store s, Req r)
        {
            var 类型 = r.E<EmployeeType>("type") ?? EmployeeType.员工;
            return s.员工.Where(e => 类型 == EmployeeType.员工
                || (类型 == EmployeeType.业务员 && e.销售管理权 == 1)
                || (类型 == EmployeeType.采购员 && e.采购管理权 == 1)
                || (类型 == EmployeeType.业务员和采购员 && (e.销售管理权 == 1 || e.采购管理权 == 1)))
                .OrderBy(e => e.员工ID).ToList();
        }
    }
}
