// Stand-in for the product's server: stock rows (NowLib) per goods, warehouse, supplier and batch; the approvals of
// purchases, sales, loss/overflow and stock-takes move them through 库存变动.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StockServer
{
    static partial class Api
    {
        static readonly Dictionary<string, Func<Call, object>> 库存方法 = new Dictionary<string, Func<Call, object>>
        {
            ["query_NowLib_Choose"] = c => new JArray(c.T("NowLib")
                .Where(s => (int)s["商品ID"] == c.Int("goodsID") && (c.Int("libID") == 0 || (int)s["仓库ID"] == c.Int("libID")))
                .Where(s => !(bool)c.A["isYouShuLiang"] || (decimal)s["数量"] > 0)
                .Select(s => 库存详情(c, s))),
        };

        static bool 区分供应商(Call c) => (bool?)c.B.Data["Global_Set"]["is启用库存区分供应商"] ?? false;

        /// <summary>Adds 数量 (negative: takes it away) to the stock row of (goods, warehouse, supplier when the settings
        /// tell suppliers apart, batch); a new row when there is none. Stock added at a price moves the row's 进价 to the
        /// weighted average. Stock below zero is refused unless the settings allow negative stock.</summary>
        static JToken 库存变动(Call c, int 商品ID, int 仓库ID, int 供应商ID, string 批号, decimal 进价, DateTime? 有效期, decimal 数量)
        {
            var t = c.T("NowLib");
            供应商ID = 区分供应商(c) ? 供应商ID : 0;
            批号 ??= "";
            var row = t.FirstOrDefault(s => (int)s["商品ID"] == 商品ID && (int)s["仓库ID"] == 仓库ID && (int)s["供应商ID"] == 供应商ID && (string)s["批号"] == 批号);
            if (row == null)
            {
                row = new JObject
                {
                    ["库存ID"] = 新ID(t, "库存ID"), ["商品ID"] = 商品ID, ["仓库ID"] = 仓库ID, ["供应商ID"] = 供应商ID, ["批号"] = 批号,
                    ["进价"] = 进价, ["数量"] = 0m, ["入库日期"] = DateTime.Now, ["销完日期"] = DateTime.MinValue,
                    ["有效期"] = 有效期 ?? DateTime.MinValue, ["序列号"] = "", ["备注"] = "",
                };
                t.Add(row);
            }
            decimal old = (decimal)row["数量"], now = old + 数量;
            if (now < 0 && now < old && !((bool?)c.B.Data["Global_Set"]["is允许销售产生负库存"] ?? false))
            {
                throw new Refuse($"{商品(c, 商品ID)?["品名"]}库存不足");
            }
            if (数量 > 0 && old >= 0 && now > 0)
                row["进价"] = Math.Round((old * (decimal)row["进价"] + 数量 * 进价) / now, 4);
            if (数量 > 0)
                row["入库日期"] = DateTime.Now;
            if (now <= 0 && old > 0)
                row["销完日期"] = DateTime.Now;
            row["数量"] = now;
            return row;
        }

        /// <summary>A stock row with its goods' fields, its warehouse's and supplier's names and its values.</summary>
        static JObject 库存详情(Call c, JToken s)
        {
            var r = 加商品(c, s);
            r["仓库名称"] = 仓库名(c, (int)s["仓库ID"]);
            r["供应商名称"] = c.T("Supplier").FirstOrDefault(l => (int)l["供应商ID"] == (int)s["供应商ID"])?["名称"] ?? "";
            r["金额"] = (decimal)s["进价"] * (decimal)s["数量"];
            r["零售金额"] = ((decimal?)r["零售价"] ?? 0) * (decimal)s["数量"];
            return r;
        }
    }
}
