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
            return employees == null ? null : employees.FirstOrDefault(e => e.姓名 == 姓名);
        }
    }
}
