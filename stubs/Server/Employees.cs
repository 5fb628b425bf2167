// Stands in for the server's employee file: the list by role, adding, changing and deleting one.
using System.Linq;
using Business;

namespace Server
{
    static class Employees
    {
        /// <summary>
        /// query_Employee(type): 员工 gives everyone, 业务员 those with 销售管理权, 采购员 those with
        /// 采购管理权, 业务员和采购员 those with either, 库管员 those with 库存管理权 (1 = held).
        /// </summary>
        public static object QueryEmployee(Store s, Req r)
        {
            var 类型 = r.E<EmployeeType>("type") ?? EmployeeType.员工;
            return s.员工.Where(e => 类型 == EmployeeType.员工
                || (类型 == EmployeeType.业务员 && e.销售管理权 == 1)
                || (类型 == EmployeeType.采购员 && e.采购管理权 == 1)
                || (类型 == EmployeeType.业务员和采购员 && (e.销售管理权 == 1 || e.采购管理权 == 1))
                || (类型 == EmployeeType.库管员 && e.库存管理权 == 1))
                .OrderBy(e => e.员工ID).ToList();
        }

        static Employee 找(Store s, int id) => s.员工.FirstOrDefault(e => e.员工ID == id) ?? throw new Refuse("员工不存在");

        /// <summary>save_Employee(employee): 员工ID 0 adds (new id), otherwise updates; slips name employees, so names are unique.</summary>
        public static object SaveEmployee(Store s, Req r)
        {
            var e = r.O<Employee>("employee") ?? throw new Refuse("员工为空");
            if (string.IsNullOrEmpty(e.姓名)) throw new Refuse("姓名为空");
            if (s.员工.Any(x => x.姓名 == e.姓名 && x.员工ID != e.员工ID)) throw new Refuse("姓名已存在");
            if (e.员工ID == 0)
            {
                e.员工ID = Store.新ID(s.员工, x => x.员工ID);
                s.员工.Add(e);
            }
            else
            {
                s.员工[s.员工.IndexOf(找(s, e.员工ID))] = e;
            }
            return true;
        }

        /// <summary>delete_Employee(employeeID): removes the employee.</summary>
        public static object DeleteEmployee(Store s, Req r)
        {
            s.员工.Remove(找(s, r.I("employeeID")));
            return true;
        }
    }
}
