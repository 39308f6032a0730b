// Stand-in for the product's server: the funds overview, the ledger (ZiJinLiuShui) with its totals and voiding, and
// the income/expense and transfer records, which move the accounts' balances through 资金变动.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StockServer
{
    static partial class Api
    {
        static readonly Dictionary<string, Func<Call, object>> 流水方法 = new Dictionary<string, Func<Call, object>>
        {
            ["query_ZiJinGaiShu"] = c => new JObject { ["现金"] = 资产合计(c, "现金"), ["银行"] = 资产合计(c, "银行"), ["固定资产"] = 资产合计(c, "固定资产") },
            // 总资产: the accounts, the stock at cost, what customers owe and what was paid to suppliers in advance.
            ["query_ZiJinMingXi"] = c =>
            {
                var r = new JObject
                {
                    ["库存商品"] = c.T("NowLib").Sum(s => (decimal)s["进价"] * (decimal)s["数量"]),
                    ["总应收款"] = c.T("Customer").Sum(k => (decimal)k["应收额"]), ["总应付款"] = c.T("Supplier").Sum(s => (decimal)s["应付额"]),
                    ["总预收款"] = c.T("Customer").Sum(k => (decimal)k["预收款"]), ["总预付款"] = c.T("Supplier").Sum(s => (decimal)s["预付款"]),
                };
                r["总资产"] = c.T("Finance_ZiChan").Sum(z => (decimal)z["金额"]) + (decimal)r["库存商品"] + (decimal)r["总应收款"] + (decimal)r["总预付款"];
                return r;
            },
            ["query_FinanceRecord"] = c => 分页(流水(c), c),
            ["query_FinanceRecord_HeJi"] = c =>
            {
                var rows = 流水(c).ToList();
                return new JObject { ["记录数"] = rows.Count, ["不含作废的总金额"] = rows.Where(r => (string)r["已作废"] != "是").Sum(r => (decimal)r["金额"]) };
            },
            // Voiding takes the amount back off the account; both rows of a transfer go together.
            ["financeRecord_ZuoFei"] = c =>
            {
                var row = 按ID(c, "ZiJinLiuShui", "费用记录ID", c.Int("feiYongID"), "记录不存在");
                if ((string)row["已作废"] == "是")
                    throw new Refuse("该记录已作废");
                if ((int)row["自动记录"] == 1)
                    throw new Refuse("单据自动生成的记录不能作废");
                foreach (var r in c.T("ZiJinLiuShui").Where(r => r == row || (row["流转ID"] != null && (int?)r["流转ID"] == (int)row["流转ID"])).ToList())
                {
                    var account = 按ID(c, "Finance_ZiChan", "资产分类ID", (int)r["资产分类ID"], "资产分类不存在");
                    account["金额"] = (decimal)account["金额"] - (decimal)r["金额"];
                    r["已作废"] = "是";
                }
                return true;
            },
            ["save_JiShouRuZhiChu"] = c =>
            {
                var j = c.A["JiShouRuZhiChu"];
                var category = 按ID(c, "JingYingFenLei", "经营分类ID", (int)j["经营分类ID"], "经营分类不存在");
                记录(j, 资金变动(c, (int)j["资产分类ID"], (decimal)j["金额"], (string)category["名称"], (string)j["经办人"], (string)j["备注"], false))["经营分类ID"] = category["经营分类ID"];
                return true;
            },
            ["save_JiLiuZhuan"] = c =>
            {
                var j = c.A["JiLiuZhuan"];
                int from = (int)j["从资产分类ID"], to = (int)j["到资产分类ID"];
                if (from == to)
                    throw new Refuse("转出和转入不能是同一个账户");
                var out_ = 记录(j, 资金变动(c, from, -(decimal)j["金额"], "资金流转", (string)j["经办人"], (string)j["备注"], false));
                记录(j, 资金变动(c, to, (decimal)j["金额"], "资金流转", (string)j["经办人"], (string)j["备注"], false))["流转ID"] = out_["流转ID"] = out_["费用记录ID"];
                return true;
            },
        };

        static decimal 资产合计(Call c, string 类别) => c.T("Finance_ZiChan").Where(z => (string)z["资产类别"] == 类别).Sum(z => (decimal)z["金额"]);

        /// <summary>The ledger rows of the days startTime..endTime, of account ZiChanID (0: all); voided rows only when isZuoFei is "是".</summary>
        static IEnumerable<JToken> 流水(Call c) => c.T("ZiJinLiuShui").Where(r =>
            ((DateTime)r["日期"]).Date >= ((DateTime)c.A["startTime"]).Date && ((DateTime)r["日期"]).Date <= ((DateTime)c.A["endTime"]).Date
            && (c.Int("ZiChanID") == 0 || (int)r["资产分类ID"] == c.Int("ZiChanID")) && (c.Str("isZuoFei") == "是" || (string)r["已作废"] != "是"));

        /// <summary>A record entered by hand keeps the date and operator the client sent.</summary>
        static JObject 记录(JToken sent, JObject row)
        {
            row["日期"] = sent["日期"];
            row["操作员"] = sent["操作员"];
            return row;
        }
    }
}
