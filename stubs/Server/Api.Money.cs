// Stand-in for the product's server: money moved on an account (Finance_ZiChan.金额 is its balance) with its ledger
// row (ZiJinLiuShui), as the approvals of slips, receipts, payments and the finance records do.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StockServer
{
    static partial class Api
    {
        /// <summary>Adds 金额 (income +, expense −) to the account and writes the ledger row; returns the row.</summary>
        static JObject 资金变动(Call c, int 资产分类ID, decimal 金额, string 经营分类, string 经办人, string 备注, bool 自动记录 = true)
        {
            var account = c.T("Finance_ZiChan").FirstOrDefault(a => (int)a["资产分类ID"] == 资产分类ID) ?? throw new Refuse("资产分类不存在");
            account["金额"] = (decimal)account["金额"] + 金额;
            var category = c.T("JingYingFenLei").FirstOrDefault(j => (string)j["名称"] == 经营分类);
            var t = c.T("ZiJinLiuShui");
            var row = new JObject
            {
                ["费用记录ID"] = 新ID(t, "费用记录ID"), ["经营分类ID"] = category?["经营分类ID"] ?? 0, ["经营分类"] = 经营分类,
                ["资产分类ID"] = 资产分类ID, ["资产分类"] = account["名称"], ["日期"] = DateTime.Now, ["金额"] = 金额,
                ["余额"] = account["金额"], ["收入或支出"] = 金额 >= 0 ? "收入" : "支出", ["经办人"] = 经办人 ?? "",
                ["自动记录"] = 自动记录 ? 1 : 0, ["是否自动记录"] = 自动记录 ? "是" : "否", ["操作员"] = 操作员名(c),
                ["备注"] = 备注 ?? "", ["已作废"] = "否", ["是否统计为费用"] = (string)category?["是否统计为费用"] ?? "否",
            };
            t.Add(row);
            return row;
        }

        /// <summary>The operator the call names (operatorID), else the first one.</summary>
        static string 操作员名(Call c) =>
            (string)(c.T("Operator").FirstOrDefault(o => (int)o["操作员ID"] == c.Int("operatorID")) ?? c.T("Operator").FirstOrDefault())?["姓名"] ?? "";
    }
}
