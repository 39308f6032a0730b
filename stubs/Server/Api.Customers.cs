// Stand-in for the product's server: customers and customer types, kept per 帐套.
// 应收额/预收款 start from the opening amounts (期初应收额/期初预收额); later business moves them in the stored row.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StockServer
{
    static partial class Api
    {
        static readonly Dictionary<string, Func<Call, object>> 顾客方法 = new Dictionary<string, Func<Call, object>>
        {
            ["query_CustomerType"] = c => new JArray(c.T("CustomerType").Where(t => Match(t, c.Str("name"), "类型名称"))),
            ["query_CustomerType_ByID"] = c => 按ID(c, "CustomerType", "顾客类型ID", c.Int("customerTypeID"), "顾客类型不存在"),
            ["save_CustomerType"] = c => 保存名称唯一(c, "customerType", "CustomerType", "顾客类型ID", "类型名称", "类型名称已存在"),
            ["delete_CustomerType"] = c =>
            {
                int id = c.Int("customerTypeID");
                if (c.T("Customer").Any(r => (int)r["顾客类型ID"] == id))
                    throw new Refuse("该类型下还有顾客，不能删除");
                return 删除行(c, "CustomerType", "顾客类型ID", id);
            },
            ["query_Customer"] = c => 分页(顾客行(c, true).Where(r => c.Str("tiaoJian") switch
            {
                "显示有预收额" => (decimal)r["预收款"] > 0,
                "显示有应收额" => (decimal)r["应收额"] != 0,
                _ => true,
            }), c),
            ["query_Customer_GuanLi"] = c => 分页(顾客行(c, true).Where(r =>
                (c.Str("customerType") == "" || (string)r["顾客类型"] == c.Str("customerType")) && (c.Str("area") == "" || (string)r["所属区域"] == c.Str("area"))), c),
            ["query_Customer_Choose"] = c => new JArray(顾客行(c, false, c.Str("pinYiMa")).Where(r => (int)r["已停用"] == 0)),
            ["query_Customer_MoRen"] = c => 顾客行(c, false).FirstOrDefault(r => (int)r["是否默认顾客"] == 1),
            ["query_Customer_ByID"] = c => new JObject { ["customer"] = 按ID(c, "Customer", "顾客ID", c.Int("customerID"), "顾客不存在") },
            ["save_Customer"] = 保存顾客,
            ["delete_Customer"] = c =>
            {
                int id = c.Int("customerID");
                var row = 按ID(c, "Customer", "顾客ID", id, "顾客不存在");
                if ((int)row["是否默认顾客"] == 1)
                    throw new Refuse("默认顾客不能删除");
                if (c.T("PiaoOut").Concat(c.T("PiaoOutOrder")).Any(p => (int?)p["顾客ID"] == id))
                    throw new Refuse("该顾客已有单据，不能删除");
                return 删除行(c, "Customer", "顾客ID", id);
            },
        };

        /// <summary>Customers as the lists show them (CustomerQuery): with the names of their type, salesman and payment method.</summary>
        static IEnumerable<JObject> 顾客行(Call c, bool 关键字, string keyword = null)
        {
            keyword ??= 关键字 ? c.Str("searchKeywords") : "";
            foreach (JObject r in c.T("Customer").Where(r => Match(r, keyword, "顾客名称", "拼音码", "条码", "联系电话")))
            {
                var q = (JObject)r.DeepClone();
                q.Remove("上次积分兑现");
                q.Remove("上次兑现内容");
                q["顾客类型"] = (string)c.T("CustomerType").FirstOrDefault(t => (int)t["顾客类型ID"] == (int)r["顾客类型ID"])?["类型名称"] ?? "";
                q["默认业务员"] = (string)c.T("Employee").FirstOrDefault(e => (int)e["员工ID"] == ((int?)r["默认业务员ID"] ?? 0))?["姓名"] ?? "";
                q["默认付款方式"] = 付款方式名(c, (int?)r["默认资产分类ID"] ?? 0, true);
                yield return q;
            }
        }

        /// <summary>Customer_Save laid over the stored row (a new one starts with nothing owed); a changed opening amount moves 应收额/预收款 by the difference.</summary>
        static object 保存顾客(Call c)
        {
            var saved = (JObject)c.A["customer"];
            int id = (int?)saved["顾客ID"] ?? 0;
            重名(c, "Customer", "顾客ID", "顾客名称", saved, "顾客名称已存在");
            var old = c.T("Customer").FirstOrDefault(r => (int)r["顾客ID"] == id);
            var row = (JObject)(old ?? new JObject
            {
                ["积分"] = 0, ["期初应收额"] = 0, ["期初已收额"] = 0, ["期初欠款额"] = 0, ["期初优惠额"] = 0, ["应收额"] = 0, ["储值金额"] = 0,
                ["上次积分兑现"] = "", ["上次兑现内容"] = "", ["是否默认顾客"] = 0, ["预收款"] = 0, ["期初预收额"] = 0, ["分类编号"] = "",
                ["累计积分"] = 0, ["累计消费金额"] = 0,
            }).DeepClone();
            decimal 应收差 = ((decimal?)saved["期初应收额"] ?? 0) - (decimal)row["期初应收额"], 预收差 = ((decimal?)saved["期初预收额"] ?? 0) - (decimal)row["期初预收额"];
            row.Merge(saved);
            row["应收额"] = (decimal)row["应收额"] + 应收差;
            row["期初欠款额"] = (decimal)row["期初欠款额"] + 应收差;
            row["预收款"] = (decimal)row["预收款"] + 预收差;
            保存行(c, "Customer", "顾客ID", row);
            return true;
        }

        static JToken 按ID(Call c, string table, string idColumn, int id, string missing) =>
            c.T(table).FirstOrDefault(r => (int)r[idColumn] == id) ?? throw new Refuse(missing);

        static bool 删除行(Call c, string table, string idColumn, int id)
        {
            按ID(c, table, idColumn, id, "要删除的资料不存在").Remove();
            return true;
        }

        /// <summary>Stores the row sent under arg as it is, unless another row of the table has its name.</summary>
        static bool 保存名称唯一(Call c, string arg, string table, string idColumn, string nameColumn, string message)
        {
            var row = (JObject)c.A[arg];
            重名(c, table, idColumn, nameColumn, row, message);
            保存行(c, table, idColumn, row);
            return true;
        }

        /// <summary>Refuses a row whose name another row of the table already has.</summary>
        static void 重名(Call c, string table, string idColumn, string nameColumn, JObject row, string message)
        {
            int id = (int?)row[idColumn] ?? 0;
            if (c.T(table).Any(r => (string)r[nameColumn] == (string)row[nameColumn] && (int)r[idColumn] != id))
                throw new Refuse(message);
        }
    }
}
