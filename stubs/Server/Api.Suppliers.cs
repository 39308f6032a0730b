// Stand-in for the product's server: suppliers, kept per 帐套. 应付额/预付款 start from the opening amounts;
// later business moves them in the stored row.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StockServer
{
    static partial class Api
    {
        static readonly Dictionary<string, Func<Call, object>> 供应商方法 = new Dictionary<string, Func<Call, object>>
        {
            ["query_Supplier"] = c => 分页(供应商行(c, c.Str("searchKeywords")).Where(s => c.Str("tiaoJian") switch
            {
                "显示有应付款的供应商" => (decimal)s["应付额"] > 0,
                "显示有预付款的供应商" => (decimal)s["预付款"] > 0,
                _ => true,
            }), c),
            ["query_Supplier_Choose"] = c => new JArray(供应商行(c, c.Str("pinYiMa")).Where(s => (int)s["已停用"] == 0)),
            ["query_Supplier_MoRen"] = c => 供应商行(c, "").FirstOrDefault(s => (int)s["默认供应商"] == 1 && (int)s["已停用"] == 0),
            ["query_Supplier_ByID"] = c =>
            {
                var s = 按ID(c, "Supplier", "供应商ID", c.Int("supplierID"), "供应商不存在");
                return new JObject { ["supplier"] = s, ["supplierType"] = new JObject { ["名称"] = s["供应商分类"] } };
            },
            ["save_Supplier"] = 保存供应商,
            ["delete_Supplier"] = c =>
            {
                int id = c.Int("supplierID");
                if (c.T("PiaoIn").Any(p => (int?)p["供应商ID"] == id))
                    throw new Refuse("该供应商已有单据，不能删除");
                return 删除行(c, "Supplier", "供应商ID", id);
            },
        };

        static IEnumerable<JToken> 供应商行(Call c, string keyword) =>
            c.T("Supplier").Where(s => Match(s, keyword, "名称", "拼音码", "联系人", "联系电话"));

        /// <summary>SupplierSave laid over the stored row (a new one starts with nothing owed); 默认付款方式 is the chosen method's name.</summary>
        static object 保存供应商(Call c)
        {
            var saved = (JObject)c.A["supplier"];
            重名(c, "Supplier", "供应商ID", "名称", saved, "供应商名称已存在");
            var old = c.T("Supplier").FirstOrDefault(s => (int)s["供应商ID"] == ((int?)saved["供应商ID"] ?? 0));
            var row = (JObject)(old ?? new JObject
            {
                ["供应商备注"] = "", ["地址"] = "", ["已停用"] = 0, ["应付额"] = 0, ["预付款"] = 0, ["最近采购日期"] = DateTime.MinValue,
                ["期初应付额"] = 0, ["期初已付额"] = 0, ["期初欠款额"] = 0, ["期初优惠额"] = 0, ["期初预付额"] = 0, ["税号"] = "", ["联系人"] = "",
                ["联系电话"] = "", ["联系电话2"] = "", ["账号"] = "", ["默认供应商"] = 0,
            }).DeepClone();
            row.Merge(saved);
            row["默认付款方式"] = 付款方式名(c, (int)row["默认资产分类ID"]);
            保存行(c, "Supplier", "供应商ID", row);
            return true;
        }
    }
}
