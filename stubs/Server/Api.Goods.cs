// Stand-in for the product's server: goods (Goods), goods categories (GoodsType: 3-character codes are top-level,
// 6-character codes their children), the goods picker of the slips and the keyword search over goods, customers and suppliers.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StockServer
{
    static partial class Api
    {
        static readonly Dictionary<string, Func<Call, object>> 商品方法 = new Dictionary<string, Func<Call, object>>
        {
            ["query_Goods_GuanLi"] = 商品管理,
            ["query_Goods_ByID"] = c => new JObject { ["goods"] = 商品行(c, c.T("Goods").FirstOrDefault(g => (int)g["商品ID"] == c.Int("goodsID")) ?? throw new Refuse("商品不存在")) },
            ["save_Goods"] = 保存商品,
            ["delete_Goods"] = 删除商品,
            ["query_GoodsType"] = c => new JArray(c.T("GoodsType").Where(t => Match(t, c.Str("name"), "名称")).OrderBy(t => (string)t["分类编号"], StringComparer.Ordinal)),
            ["save_GoodsType"] = 保存商品分类,
            ["delete_GoodsType"] = 删除商品分类,
            ["query_Goods_Choose"] = 开票选择商品,
            ["GoodsCustomerSupplier_Query"] = 综合查询,
        };

        static bool 已停用(JToken g) => (string)g["是否已停用"] == "是";

        /// <summary>Σ 数量 of the goods' stock rows, in one warehouse (libID 0: in all).</summary>
        static decimal 库存数量(Call c, int 商品ID, int libID = 0) =>
            c.T("NowLib").Where(s => (int)s["商品ID"] == 商品ID && (libID == 0 || (int)s["仓库ID"] == libID)).Sum(s => (decimal?)s["数量"] ?? 0);

        /// <summary>A goods row as the client reads it: its category's current name and its stock.</summary>
        static JObject 商品行(Call c, JToken g)
        {
            var row = (JObject)g.DeepClone();
            string code = (string)g["分类编号"] ?? "";
            var type = c.T("GoodsType").FirstOrDefault(t => (string)t["分类编号"] == code);
            if (type != null || code == "")
                row["分类"] = type?["名称"] ?? "";
            row["数量"] = 库存数量(c, (int)g["商品ID"]);
            return row;
        }

        static bool 商品匹配(JToken g, string keyword) => Match(g, keyword, "品名", "拼音码", "条码", "商家编码");

        // ---- goods management: keyword, 下架状态 (未下架 / 已下架, "" all) and 品牌 ("" all)
        static object 商品管理(Call c)
        {
            string state = c.Str("xiaJiaZhuangTai"), brand = c.Str("pinPai");
            var rows = c.T("Goods").Where(g => 商品匹配(g, c.Str("searchKeywords"))
                && (state == "" || 已停用(g) == (state == "已下架"))
                && (brand == "" || (string)g["品牌"] == brand));
            return new JArray(分页(rows.OrderBy(g => (int)g["商品ID"]), c).Select(g => 商品行(c, g)));
        }

        static object 保存商品(Call c)
        {
            var goods = (JObject)c.A["goods"];
            goods.Remove("分类");
            goods.Remove("数量");
            保存行(c, "Goods", "商品ID", goods);
            return true;
        }

        static object 删除商品(Call c)
        {
            int id = c.Int("goodsID");
            if (new[] { "NowLib", "ZhangIn", "ZhangOut" }.Any(t => c.T(t).Any(r => (int?)r["商品ID"] == id)))
                throw new Refuse("该商品已有库存或单据，不能删除");
            foreach (var g in c.T("Goods").Where(g => (int)g["商品ID"] == id).ToList())
                g.Remove();
            return true;
        }

        // ---- categories: a new one gets the next code of its level; an edit changes its name only
        static object 保存商品分类(Call c)
        {
            var t = c.T("GoodsType");
            var type = (JObject)c.A["goodsType"];
            int id = (int?)type["分类ID"] ?? 0, parentID = c.Int("parentID");
            string 名称 = (string)type["名称"];
            var old = t.FirstOrDefault(r => (int)r["分类ID"] == id);
            string prefix;
            if (old != null)
                prefix = ((string)old["分类编号"])[..^3];
            else if (parentID == 0)
                prefix = "";
            else
                prefix = (string)(t.FirstOrDefault(r => (int)r["分类ID"] == parentID) ?? throw new Refuse("上级分类不存在"))["分类编号"];
            var level = t.Where(r => ((string)r["分类编号"]).Length == prefix.Length + 3 && ((string)r["分类编号"]).StartsWith(prefix)).ToList();
            if (level.Any(r => (string)r["名称"] == 名称 && (int)r["分类ID"] != id))
                throw new Refuse("分类名称已存在");
            if (old != null)
            {
                old["名称"] = 名称;
                return true;
            }
            int next = level.Select(r => int.Parse(((string)r["分类编号"])[^3..])).DefaultIfEmpty(0).Max() + 1;
            t.Add(new JObject { ["分类ID"] = 新ID(t, "分类ID"), ["分类编号"] = prefix + next.ToString("D3"), ["名称"] = 名称 });
            return true;
        }

        static object 删除商品分类(Call c)
        {
            var type = c.T("GoodsType").FirstOrDefault(r => (int)r["分类ID"] == c.Int("goodsTypeID"));
            if (type == null)
                return true;
            string code = (string)type["分类编号"];
            if (c.T("GoodsType").Any(r => ((string)r["分类编号"]).Length > code.Length && ((string)r["分类编号"]).StartsWith(code)))
                throw new Refuse("该分类下有子分类，不能删除");
            if (c.T("Goods").Any(g => ((string)g["分类编号"] ?? "").StartsWith(code)))
                throw new Refuse("该分类下有商品，不能删除");
            type.Remove();
            return true;
        }

        // ---- the goods picker of the slips: goods in use, by keyword and category code prefix; 总数量 = stock in the warehouse
        static object 开票选择商品(Call c)
        {
            string code = c.Str("fenLeiBianHao");
            int libID = c.Int("libID");
            var rows = c.T("Goods").Where(g => !已停用(g) && 商品匹配(g, c.Str("pinYiMa")) && ((string)g["分类编号"] ?? "").StartsWith(code))
                .OrderBy(g => (int)g["商品ID"]);
            return new JArray(分页(rows, c).Select(g =>
            {
                var row = (JObject)g.DeepClone();
                row["总数量"] = 库存数量(c, (int)g["商品ID"], libID);
                row["不计算库存"] = (int?)g["不计算库存"] ?? 0;
                return row;
            }));
        }

        // ---- 综合查询: one master by type (商品 / 顾客 / 供应商), by name, phone or code
        static object 综合查询(Call c)
        {
            string kw = c.Str("searchKeywords");
            IEnumerable<JObject> rows = c.Str("type") switch
            {
                "商品" => c.T("Goods").Where(g => 商品匹配(g, kw)).Select(g => 查询结果(g["商品ID"], g["品名"], "商品", g["规格"], g["条码"])),
                "顾客" => c.T("Customer").Where(r => Match(r, kw, "顾客名称", "联系电话", "拼音码"))
                    .Select(r => 查询结果(r["顾客ID"], r["顾客名称"], "顾客", r["联系电话"], r["顾客地址"])),
                "供应商" => c.T("Supplier").Where(r => Match(r, kw, "名称", "联系电话", "拼音码"))
                    .Select(r => 查询结果(r["供应商ID"], r["名称"], "供应商", r["联系电话"], r["地址"])),
                _ => throw new Refuse("查询类型错误"),
            };
            return 分页(rows, c);
        }

        static JObject 查询结果(JToken id, JToken 名称, string 类型, JToken 说明1, JToken 说明2) =>
            new JObject { ["ID"] = id, ["名称"] = 名称, ["类型"] = 类型, ["说明1"] = 说明1, ["说明2"] = 说明2 };
    }
}
