// Stand-in for the product's server: stock-taking. A sheet (PanDian) covers one warehouse or every warehouse in use;
// counted quantities are kept per (sheet, warehouse, goods, supplier, batch) and add up over saves; approving a
// warehouse sets the counted stock to the counted quantity and marks the warehouse done.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StockServer
{
    static partial class Api
    {
        static readonly Dictionary<string, Func<Call, object>> 盘点方法 = new Dictionary<string, Func<Call, object>>
        {
            ["query_PanDian_WeiWanCheng"] = c => new JArray(c.T("PanDian").Where(p => (int)p["盘点结束"] == 0)),
            ["create_PanDian"] = c =>
            {
                int lib = c.Int("libID");
                var t = c.T("PanDian");
                var sheet = new JObject
                {
                    ["盘点ID"] = 新ID(t, "盘点ID"), ["开始日期"] = DateTime.Now, ["完成日期"] = DateTime.MinValue, ["差异数量"] = 0m,
                    ["差异金额"] = 0m, ["盘点结束"] = 0, ["备注"] = "", ["区分批号"] = (bool)c.A["isQuFenPiHao"] ? 1 : 0,
                    ["区分供应商"] = (bool)c.A["isQuFenSupplier"] ? 1 : 0,
                    ["仓库"] = new JArray(c.T("Lib").Where(l => lib == 0 ? !(bool)l["已停用"] : (int)l["仓库ID"] == lib).Select(l => l["仓库ID"])),
                    ["已盘仓库"] = new JArray(),
                };
                t.Add(sheet);
                return sheet["盘点ID"];
            },
            ["query_PanDian_Lib"] = c =>
            {
                var sheet = 盘点单(c);
                return new JArray(c.T("Lib").Where(l => 在(sheet["仓库"], (int)l["仓库ID"]) && !在(sheet["已盘仓库"], (int)l["仓库ID"])));
            },
            ["query_PanDian_Detail"] = c => new JArray(盘点明细(c, 盘点单(c)).Select(d => d.行)),
            ["save_PanDian"] = c =>
            {
                var sheet = 未盘仓库(c);
                var counted = c.T("PanDianCount");
                foreach (var d in c.A["details"])
                {
                    var key = 盘点键(sheet, (int)d["商品ID"], (int)d["供应商ID"], (string)d["批号"]);
                    var row = counted.FirstOrDefault(r => (int)r["盘点ID"] == (int)sheet["盘点ID"] && (int)r["仓库ID"] == c.Int("libID")
                        && (int)r["商品ID"] == key.商品ID && (int)r["供应商ID"] == key.供应商ID && (string)r["批号"] == key.批号);
                    if (row == null)
                        counted.Add(row = new JObject
                        {
                            ["盘点ID"] = sheet["盘点ID"], ["仓库ID"] = c.Int("libID"), ["商品ID"] = key.商品ID, ["供应商ID"] = key.供应商ID,
                            ["批号"] = key.批号, ["盘点数量"] = 0m,
                        });
                    row["盘点数量"] = (decimal)row["盘点数量"] + (decimal)d["盘点数量"];
                    row["操作员"] = c.Str("operator");
                }
                return true;
            },
            ["shenHe_PanDian"] = c =>
            {
                var sheet = 未盘仓库(c);
                int lib = c.Int("libID");
                foreach (var d in 盘点明细(c, sheet).Where(d => d.已盘))
                {
                    // The group's stock becomes the counted quantity: its first row takes it, the others go to zero.
                    decimal left = (decimal)d.行["盘点数量"];
                    foreach (var s in d.库存)
                    {
                        库存变动(c, (int)s["商品ID"], lib, (int)s["供应商ID"], (string)s["批号"], (decimal)s["进价"], null, left - (decimal)s["数量"]);
                        left = 0;
                    }
                    sheet["差异数量"] = (decimal)sheet["差异数量"] + (decimal)d.行["差异数量"];
                    sheet["差异金额"] = (decimal)sheet["差异金额"] + (decimal)d.行["差异数量"] * (decimal)d.库存[0]["进价"];
                }
                ((JArray)sheet["已盘仓库"]).Add(lib);
                if (sheet["仓库"].All(l => 在(sheet["已盘仓库"], (int)l)))
                {
                    sheet["盘点结束"] = 1;
                    sheet["完成日期"] = DateTime.Now;
                }
                return true;
            },
        };

        static JToken 盘点单(Call c) =>
            c.T("PanDian").FirstOrDefault(p => (int)p["盘点ID"] == c.Int("panDianID")) ?? throw new Refuse("盘点单不存在");

        /// <summary>The sheet, refused when the warehouse is not on it or is done already.</summary>
        static JToken 未盘仓库(Call c)
        {
            var sheet = 盘点单(c);
            if (!在(sheet["仓库"], c.Int("libID")) || 在(sheet["已盘仓库"], c.Int("libID")))
                throw new Refuse("该仓库已盘点或不在盘点单上");
            return sheet;
        }

        static bool 在(JToken ids, int id) => ids.Values<int>().Contains(id);

        /// <summary>A stock row's key on the sheet: supplier and batch only when the sheet tells them apart.</summary>
        static (int 商品ID, int 供应商ID, string 批号) 盘点键(JToken sheet, int 商品ID, int 供应商ID, string 批号) =>
            (商品ID, (int)sheet["区分供应商"] == 1 ? 供应商ID : 0, (int)sheet["区分批号"] == 1 ? 批号 ?? "" : "");

        /// <summary>The warehouse's stock rows grouped by the sheet's key, each with the quantity counted so far and
        /// 差异 = stock − counted (0 where nothing is counted).</summary>
        static IEnumerable<(JObject 行, List<JToken> 库存, bool 已盘)> 盘点明细(Call c, JToken sheet)
        {
            int lib = c.Int("libID");
            var counted = c.T("PanDianCount").Where(r => (int)r["盘点ID"] == (int)sheet["盘点ID"] && (int)r["仓库ID"] == lib).ToList();
            foreach (var g in c.T("NowLib").Where(s => (int)s["仓库ID"] == lib)
                .GroupBy(s => 盘点键(sheet, (int)s["商品ID"], (int)s["供应商ID"], (string)s["批号"])))
            {
                var goods = c.T("Goods").FirstOrDefault(x => (int)x["商品ID"] == g.Key.商品ID) ?? new JObject();
                var count = counted.FirstOrDefault(r => (int)r["商品ID"] == g.Key.商品ID && (int)r["供应商ID"] == g.Key.供应商ID && (string)r["批号"] == g.Key.批号);
                decimal 库存 = g.Sum(s => (decimal)s["数量"]), 盘点 = (decimal?)count?["盘点数量"] ?? 0;
                var row = new JObject
                {
                    ["商品ID"] = g.Key.商品ID, ["供应商ID"] = g.Key.供应商ID, ["批号"] = g.Key.批号,
                    ["供应商名称"] = c.T("Supplier").FirstOrDefault(s => (int)s["供应商ID"] == g.Key.供应商ID)?["名称"] ?? "",
                    ["分类"] = 分类名(c, goods), ["库存数量"] = 库存, ["盘点数量"] = 盘点, ["差异数量"] = count == null ? 0 : 库存 - 盘点,
                };
                foreach (var f in new[] { "品名", "规格", "品牌", "条码", "商家编码", "零售价" })
                    row[f] = goods[f];
                yield return (row, g.ToList(), count != null);
            }
        }

        /// <summary>The name of the goods' category (GoodsType by 分类编号).</summary>
        static string 分类名(Call c, JToken goods) =>
            (string)c.T("GoodsType").FirstOrDefault(t => (string)t["分类编号"] == (string)goods["分类编号"])?["名称"] ?? "";
    }
}
