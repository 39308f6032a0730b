/*
 * Queries, saves and deletes employees through the server, and finds one employee by name in a
 * loaded list. Save rejects a null employee or an empty 姓名, and delete rejects a zero ID, before
 * any request.
 */
using System.Collections.Generic;
using System.Linq;

namespace Business
{
    /// <summary>
    /// 员工资料
    /// </summary>
    public class Biz_资料_员工
    {
        public BizResult<IList<Employee>> Query_员工(EmployeeType 类型)
        {
            return myNetwork.request_BizResult<IList<Employee>>("query_Employee", "type", 类型);
        }

        public Employee Query_员工(IList<Employee> employees, string 姓名)
        {
            return get_员工_By_姓名(employees, 姓名);
        }

        public Employee get_员工_By_姓名(IList<Employee> employees, string 姓名)
        {
            // Exact, case-sensitive == match on 姓名 that returns the first hit, so with duplicate
            // names the later ones are never found. A null list gives null.
            return employees == null ? null : employees.FirstOrDefault(e => e.姓名 == 姓名);
        }

        /// <summary>
        /// 员工ID为0时新增
        /// </summary>
        public BizResult<bool> Save_员工(Employee 员工)
        {
            if (员工 == null)
            {
                return new BizResult<bool>("员工为空");
            }
            if (string.IsNullOrEmpty(员工.姓名))
            {
                return new BizResult<bool>("姓名为空");
            }

            return myNetwork.request_BizResult<bool>("save_Employee", "employee", 员工);
        }

        public BizResult<bool> Delete_员工(int 员工ID)
        {
            if (员工ID == 0)
            {
                return new BizResult<bool>("员工ID为空");
            }

            return myNetwork.request_BizResult<bool>("delete_Employee", "employeeID", 员工ID);
        }
    }
}
