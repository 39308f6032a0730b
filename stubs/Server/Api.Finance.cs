// Stand-in for the product's server: accounts (Finance_ZiChan), income/expense categories (JingYingFenLei) and the
// payment-method lists of the purchase and sales payment pages, kept per 帐套.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StockServer
{
    static partial class Api
    {
        // The payment-method lists add entries that are no account; the app knows them by name (and 全额欠款 by ID -1).
        const int 欠款ID = -1, 供应商预付款ID = -2, 顾客预收款ID = -3;

        static readonly Dictionary<string, Func<Call, object>> 资金方法 = new Dictionary<string, Func<Call, object>>
        {
            ["query_Finance_ZiChan"] = c =>
            {
                var types = c.Str("types").Split(',', StringSplitOptions.RemoveEmptyEntries);
                return new JArray(c.T("Finance_ZiChan").Where(z => (types.Length == 0 || types.Contains((string)z["资产类别"])) && Match(z, c.Str("name"), "名称")));
            },
            ["query_Finance_ZiChan_ByID"] = c => 按ID(c, "Finance_ZiChan", "资产分类ID", c.Int("ZiChanID"), "资产不存在"),
            // The client sends no 资产类别: the accounts it adds are the bank page's, and an edit keeps the stored kind and balance.
            ["save_Finance_ZiChan"] = c =>
            {
                var saved = (JObject)c.A["ziChan"];
                重名(c, "Finance_ZiChan", "资产分类ID", "名称", saved, "名称已存在");
                var old = c.T("Finance_ZiChan").FirstOrDefault(z => (int)z["资产分类ID"] == ((int?)saved["资产分类ID"] ?? 0));
                var row = (JObject)(old ?? new JObject { ["资产类别"] = "银行", ["金额"] = 0, ["图片编号"] = "" }).DeepClone();
                row.Merge(saved);
                保存行(c, "Finance_ZiChan", "资产分类ID", row);
                return true;
            },
            ["delete_Finance_ZiChan_ByID"] = c =>
            {
                int id = c.Int("ZiChanID");
                if ((decimal)按ID(c, "Finance_ZiChan", "资产分类ID", id, "资产不存在")["金额"] != 0 || c.T("ZiJinLiuShui").Any(r => (int?)r["资产分类ID"] == id))
                    throw new Refuse("该账户已有资金往来，不能删除");
                return 删除行(c, "Finance_ZiChan", "资产分类ID", id);
            },
            // 现金流入/现金流出 are the home page's names for 收入/支出; 全部 and 所有经营 list both.
            ["query_Finance_JingYing"] = c =>
            {
                string kind = c.Str("type") switch { "现金流入" => "收入", "现金流出" => "支出", "全部" or "所有经营" => "", var t => t };
                return new JArray(c.T("JingYingFenLei").Where(j => (kind == "" || (string)j["收入或支出"] == kind)
                    && ((bool?)c.A["isShowXiTongZiDuan"] == true || (string)j["系统字段"] != "是") && Match(j, c.Str("name"), "名称")));
            },
            ["query_Finance_JingYing_ByID"] = c => 按ID(c, "JingYingFenLei", "经营分类ID", c.Int("JingYingID"), "经营分类不存在"),
            ["save_Finance_JingYing"] = c =>
            {
                var j = (JObject)c.A["jingYing"];
                if (string.IsNullOrEmpty((string)j["名称"]))
                    throw new Refuse("名称不能为空");
                if (c.T("JingYingFenLei").Any(r => (string)r["收入或支出"] == (string)j["收入或支出"] && (string)r["名称"] == (string)j["名称"] && (int)r["经营分类ID"] != ((int?)j["经营分类ID"] ?? 0)))
                    throw new Refuse("名称已存在");
                if ((string)j["系统字段"] == null)
                    j["系统字段"] = "否";
                保存行(c, "JingYingFenLei", "经营分类ID", j);
                return true;
            },
            ["delete_Finance_JingYing_ByID"] = c =>
            {
                int id = c.Int("JingYingID");
                if (c.T("ZiJinLiuShui").Any(r => (int?)r["经营分类ID"] == id))
                    throw new Refuse("该经营分类已有资金记录，不能删除");
                return 删除行(c, "JingYingFenLei", "经营分类ID", id);
            },
            // Paying a supplier: 供应商 (a prepayment) only from an account; 供应商应付 may also use the prepayment;
            // the rest (the supplier's default, a purchase) may also leave it all owed.
            ["query_FinanceZiChan_FuKuan"] = c => 付款方式(c, false, c.Str("type") switch
            {
                "供应商" => new int[0],
                "供应商应付" => new[] { 供应商预付款ID },
                _ => new[] { 供应商预付款ID, 欠款ID },
            }),
            // Taking a customer's money: 顾客预收 only into an account; 顾客应收 may also use the prepayment; a sale may also leave it owed.
            ["query_FinanceZiChan_ShouKuan"] = c => 付款方式(c, true, c.Str("type") switch
            {
                "顾客预收" => new int[0],
                "顾客应收" => new[] { 顾客预收款ID },
                _ => new[] { 顾客预收款ID, 欠款ID },
            }),
        };

        /// <summary>The cash and bank accounts in use, then the listed entries that are no account.</summary>
        static JArray 付款方式(Call c, bool 顾客, int[] extra) => new JArray(c.T("Finance_ZiChan")
            .Where(z => (string)z["资产类别"] is "现金" or "银行" && (int)z["停用"] == 0)
            .Select(z => new JObject { ["资产分类ID"] = z["资产分类ID"], ["名称"] = z["名称"] })
            .Concat(extra.Select(id => new JObject { ["资产分类ID"] = id, ["名称"] = 付款方式名(c, id, 顾客) })));

        /// <summary>The name a payment method's ID stands for ("" when none); owing is "(欠款)" to a customer's list.</summary>
        static string 付款方式名(Call c, int id, bool 顾客 = false) => id switch
        {
            欠款ID => 顾客 ? "(欠款)" : "(全额欠款)",
            供应商预付款ID => "(供应商预付款)",
            顾客预收款ID => "(顾客预收款)",
            _ => (string)c.T("Finance_ZiChan").FirstOrDefault(z => (int)z["资产分类ID"] == id)?["名称"] ?? "",
        };
    }
}
