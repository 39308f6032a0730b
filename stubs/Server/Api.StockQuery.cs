// Stand-in for the product's server: stock per goods (the stock query, with its comparison of quantity, and totals)
// and the stock warning list, summed from the stock rows (NowLib).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StockServer
{
    static partial class Api
    {
        static readonly Dictionary<string, Func<Call, object>> 库存查询方法 = new Dictionary<string, Func<Call, object>>
        {
            ["query_NowLib_HuiZong"] = c => 分页(库存汇总(c), c),
            ["query_NowLib_HuiZong_HeJi"] = c =>
            {
                var rows = 库存汇总(c).ToList();
                return new JObject
                {
                    ["总数量"] = rows.Sum(r => (decimal)r["数量"]), ["进价总金额"] = rows.Sum(r => (decimal)r["金额"]),
                    ["零售总金额"] = rows.Sum(r => (decimal)r["零售额"]),
                };
            },
            ["query_NowLib_YuJing"] = c => 分页(库存预警(c).Select(x =>
            {
                var r = new JObject { ["库存数量"] = x.数量, ["分类"] = 分类名(c, x.Goods), ["库存总金额"] = 库存行(c, x.Goods, 0).Sum(s => (decimal)s["进价"] * (decimal)s["数量"]) };
                foreach (var f in new[] { "商品ID", "拼音码", "品名", "规格", "单位", "品牌", "条码", "预警下限", "商品备注" })
                    r[f] = x.Goods[f];
                return r;
            }), c),
            ["JinXiaoCunTongJi_query"] = 进销存统计,
        };

        /// <summary>One row over the approved slips dated in the range, in the warehouse (0: all): purchases and purchase
        /// returns, loss (−) and overflow (+), sales and sales returns, their cost and the profit. There are no transfers.</summary>
        static object 进销存统计(Call c)
        {
            DateTime start = ((DateTime?)c.A["startTime"] ?? DateTime.MinValue).Date, end = ((DateTime?)c.A["endTime"] ?? DateTime.MaxValue).Date;
            IEnumerable<JToken> 期间(string table, string state) => c.T(table).Where(p => (string)p["票状态"] == state
                && ((DateTime)p["日期"]).Date >= start && ((DateTime)p["日期"]).Date <= end && (c.Int("libID") == 0 || (int)p["仓库ID"] == c.Int("libID")));
            bool 退货(JToken p, string field) => ((string)p[field] ?? "").Contains("退货") || (string)p[field] == "不需要审核入库";

            var 入库 = 期间("PiaoIn", "已入库").ToList();
            var 销售 = 期间("PiaoOut", "已收款").ToList();
            decimal 销售金额 = 销售.Where(p => !退货(p, "销售方式")).Sum(p => Math.Abs((decimal)p["销售金额"]));
            decimal 销售退货 = 销售.Where(p => 退货(p, "销售方式")).Sum(p => Math.Abs((decimal)p["销售金额"]));
            decimal 成本金额 = 销售.Sum(p => (退货(p, "销售方式") ? -1 : 1)
                * Math.Abs(c.T("ZhangOut").Where(z => (int)z["销售票ID"] == (int)p["销售票ID"]).Sum(z => (decimal?)z["成本金额"] ?? 0)));
            return new JArray(new JObject
            {
                ["采购金额"] = 入库.Where(p => !退货(p, "入库方式")).Sum(p => Math.Abs((decimal)p["入库金额"])),
                ["采购退货"] = 入库.Where(p => 退货(p, "入库方式")).Sum(p => Math.Abs((decimal)p["入库金额"])),
                ["报损报溢"] = 期间("LossOverflow_Piao", "已入库").Sum(p => ((string)p["入库方式"] == "报溢" ? 1 : -1) * (decimal)p["入库金额"]),
                ["调库金额"] = 0m,
                ["销售金额"] = 销售金额, ["销售退货"] = 销售退货, ["成本金额"] = 成本金额, ["利润"] = 销售金额 - 销售退货 - 成本金额,
            });
        }

        /// <summary>The goods' stock rows in the warehouse (0: every warehouse).</summary>
        static IEnumerable<JToken> 库存行(Call c, JToken goods, int libID) =>
            c.T("NowLib").Where(s => (int)s["商品ID"] == (int)goods["商品ID"] && (libID == 0 || (int)s["仓库ID"] == libID));

        /// <summary>Per goods matching the keyword: 数量 = Σ stock, 金额 = Σ 进价 × 数量, 零售额 = 零售价 × 数量; kept when
        /// 数量 compares to shuLiang as yunSuanFu says.</summary>
        static IEnumerable<JObject> 库存汇总(Call c)
        {
            decimal 比较数 = (decimal?)c.A["shuLiang"] ?? 0;
            Func<decimal, bool> 比较 = c.Str("yunSuanFu") switch
            {
                ">" => q => q > 比较数, "=" => q => q == 比较数, "<" => q => q < 比较数,
                ">=" => q => q >= 比较数, "<=" => q => q <= 比较数, _ => q => q != 比较数,
            };
            foreach (var g in c.T("Goods").Where(g => Match(g, c.Str("searchKeywords"), "品名", "拼音码", "条码", "商家编码")))
            {
                var rows = 库存行(c, g, c.Int("libID")).ToList();
                decimal 数量 = rows.Sum(s => (decimal)s["数量"]);
                if (!比较(数量))
                    continue;
                var r = new JObject
                {
                    ["数量"] = 数量, ["金额"] = rows.Sum(s => (decimal)s["进价"] * (decimal)s["数量"]), ["零售额"] = ((decimal?)g["零售价"] ?? 0) * 数量,
                };
                foreach (var f in new[] { "商品ID", "品名", "规格", "单位", "品牌", "条码", "拼音码", "商家编码", "商品备注" })
                    r[f] = g[f];
                yield return r;
            }
        }
    }
}
