// Stand-in for the product's server: employees, kept per 帐套.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StockServer
{
    static partial class Api
    {
        static readonly Dictionary<string, Func<Call, object>> 员工方法 = new Dictionary<string, Func<Call, object>>
        {
            ["query_Employee"] = 查询员工,
            ["save_Employee"] = c => 保存名称唯一(c, "employee", "Employee", "员工ID", "姓名", "员工姓名已存在"),
            ["delete_Employee"] = c => 删除行(c, "Employee", "员工ID", c.Int("employeeID")),
        };

        /// <summary>
        /// 全部员工: every employee. 采购员, 业务员/销售员, 库管员: those holding 采购管理权, 销售管理权, 库存管理权.
        /// 所有操作员: the operators in use, as employees (员工ID = 操作员ID).
        /// </summary>
        static object 查询员工(Call c)
        {
            string type = c.Str("type");
            if (type == "所有操作员")
                return new JArray(c.T("Operator").Where(o => (string)o["是否停用"] != "是").Select(o => new JObject
                {
                    ["员工ID"] = o["操作员ID"], ["姓名"] = o["姓名"], ["性别"] = o["性别"], ["联系电话"] = o["联系方式"], ["备注"] = o["备注"],
                }));
            string flag = type switch { "采购员" => "采购管理权", "库管员" => "库存管理权", "业务员" or "销售员" => "销售管理权", _ => null };
            return new JArray(c.T("Employee").Where(e => flag == null || (bool?)e[flag] == true));
        }
    }
}
