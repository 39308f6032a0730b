// Stand-in for the product's server: purchase slips (PiaoIn) and their lines (ZhangIn), for purchases (入库方式
// 采购入库) and purchase returns (采购退货, negative quantities). A draft (票状态 草稿) is saved, changed and deleted;
// approval (已入库) moves the stock, pays from the accounts and leaves what is owed on the slip and the supplier.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StockServer
{
    static partial class Api
    {
        static readonly Dictionary<string, Func<Call, object>> 采购方法 = new Dictionary<string, Func<Call, object>>
        {
            ["save_PiaoIn"] = 保存采购票,
            ["delete_PiaoIn"] = c =>
            {
                var piao = 采购票(c, c.Int("piaoID"));
                if ((string)piao["票状态"] != "草稿")
                    throw new Refuse("已审核的票不允许删除");
                foreach (var z in 采购帐(c, (int)piao["入库票ID"]).ToList())
                    z.Remove();
                piao.Remove();
                return true;
            },
            ["shenHe_PiaoIn"] = 审核采购票,
            ["query_PiaoIn_ByID"] = c =>
            {
                var piao = 采购票(c, c.Int("piaoInID"));
                var s = 按ID(c, "Supplier", "供应商ID", (int)piao["供应商ID"], "供应商不存在");
                return new JObject
                {
                    ["piao"] = piao,
                    ["zhang"] = new JArray(采购帐(c, (int)piao["入库票ID"]).Select(z => 帐详情(c, z, piao))),
                    ["supplier"] = new JObject { ["供应商ID"] = s["供应商ID"], ["名称"] = s["名称"], ["采购折扣"] = s["采购折扣"], ["预付款"] = s["预付款"] },
                };
            },
            ["query_PiaoIn"] = c => new JArray(分页(采购票查询(c), c).Select(p => 票详情(c, p))),
            ["query_PiaoIn_HeJi"] = c =>
            {
                var rows = 采购票查询(c).ToList();
                return new JObject
                {
                    ["总品种数"] = rows.Sum(p => (int)p["品种数"]), ["入库总金额"] = rows.Sum(p => (decimal)p["入库金额"]),
                    ["总欠款额"] = rows.Sum(p => (decimal)p["欠款额"]), ["优惠总金额"] = rows.Sum(p => (decimal)p["优惠额"]),
                    ["付款总额"] = rows.Sum(p => (decimal)p["付款额"]),
                };
            },
            ["query_ZhangIn_HuiZong"] = c => new JArray(分页(采购汇总(c), c)),
            ["query_ZhangIn_HuiZong_HeJi"] = c =>
            {
                var rows = 采购汇总(c).ToList();
                return new JObject { ["总数量"] = rows.Sum(r => (decimal)r["数量"]), ["总金额"] = rows.Sum(r => (decimal)r["金额"]) };
            },
            ["query_ZhangIn_HuiZong_MingXi"] = c => new JArray(分页(采购票查询(c).SelectMany(p => 采购帐(c, (int)p["入库票ID"])
                .Where(z => (int)z["商品ID"] == c.Int("goodsID")).Select(z => 合并(帐详情(c, z, p), 票详情(c, p)))), c)),
            // The purchase price the settings' rule gives: 手工输入 none, 最新进价 the last approved purchase's, else the goods' 默认进价.
            ["query_JinJia"] = c =>
            {
                int id = c.Int("goodsID");
                var goods = 按ID(c, "Goods", "商品ID", id, "商品不存在");
                if (c.Str("fangShi") == "手工输入")
                    return 0m;
                var last = c.Str("fangShi") != "最新进价" ? null : c.T("PiaoIn").Where(p => (string)p["票状态"] == "已入库" && (string)p["入库方式"] == "采购入库")
                    .OrderByDescending(p => (DateTime)p["日期"]).ThenByDescending(p => (int)p["入库票ID"])
                    .SelectMany(p => 采购帐(c, (int)p["入库票ID"])).FirstOrDefault(z => (int)z["商品ID"] == id);
                return (decimal?)last?["进价"] ?? (decimal?)goods["默认进价"] ?? 0m;
            },
        };

        /// <summary>采购 / 正常入库 are a purchase (采购入库), 不需要审核入库 a return (采购退货): the names the pages send.</summary>
        static string 入库方式(string 方式) => 方式 switch
        {
            "采购" or "正常入库" => "采购入库",
            "不需要审核入库" => "采购退货",
            "全部" => "",
            _ => 方式,
        };

        static JToken 采购票(Call c, int id) => 按ID(c, "PiaoIn", "入库票ID", id, "采购票不存在");

        static IEnumerable<JToken> 采购帐(Call c, int 入库票ID) => c.T("ZhangIn").Where(z => (int)z["入库票ID"] == 入库票ID);

        /// <summary>Slips by date range (none for a MinValue date), state (未审核 drafts, 已审核/审核 approved), 入库方式,
        /// warehouse (libID 0: all) and supplier name; with isQianKuanPiao true only those still owed on.</summary>
        static IEnumerable<JToken> 采购票查询(Call c)
        {
            DateTime from = (DateTime?)c.A["startTime"] ?? DateTime.MinValue, to = (DateTime?)c.A["endTime"] ?? DateTime.MinValue;
            string state = c.Str("type") switch { "未审核" => "草稿", "已审核" or "审核" => "已入库", var s => s }, way = 入库方式(c.Str("ruKuFangShi"));
            return c.T("PiaoIn").Where(p => (from == DateTime.MinValue || ((DateTime)p["日期"]).Date >= from.Date)
                    && (to == DateTime.MinValue || ((DateTime)p["日期"]).Date <= to.Date)
                    && (state == "" || (string)p["票状态"] == state) && (way == "" || (string)p["入库方式"] == way)
                    && (c.Int("libID") == 0 || (int)p["仓库ID"] == c.Int("libID"))
                    && (c.Str("gongYingShang") == "" || ((string)c.T("Supplier").FirstOrDefault(s => (int)s["供应商ID"] == (int)p["供应商ID"])?["名称"] ?? "").Contains(c.Str("gongYingShang")))
                    && ((bool?)c.A["isQianKuanPiao"] != true || (decimal)p["欠款额"] > 0))
                .OrderByDescending(p => (DateTime)p["日期"]).ThenByDescending(p => (int)p["入库票ID"]);
        }

        /// <summary>A slip with its supplier's name and address and its warehouse's name.</summary>
        static JObject 票详情(Call c, JToken p)
        {
            var r = (JObject)p.DeepClone();
            var s = c.T("Supplier").FirstOrDefault(x => (int)x["供应商ID"] == (int)p["供应商ID"]);
            r["名称"] = r["供应商"] = s?["名称"] ?? "";
            r["地址"] = s?["地址"] ?? "";
            r["仓库名称"] = 仓库名(c, (int)p["仓库ID"]);
            return r;
        }

        static readonly string[] 商品字段 = { "品名", "规格", "单位", "品牌", "条码", "拼音码", "商家编码", "商品备注" };

        /// <summary>A line with its goods' fields and its slip's warehouse name.</summary>
        static JObject 帐详情(Call c, JToken z, JToken piao)
        {
            var r = 加商品(c, z);
            foreach (string f in 商品字段)
                r[f] ??= "";
            r["仓库名称"] = 仓库名(c, (int)piao["仓库ID"]);
            return r;
        }

        /// <summary>The lines of the slips found, summed per goods and warehouse, for the goods the keyword finds.</summary>
        static IEnumerable<JObject> 采购汇总(Call c) =>
            采购票查询(c).SelectMany(p => 采购帐(c, (int)p["入库票ID"]).Select(z => 合并(帐详情(c, z, p), new JObject { ["仓库ID"] = p["仓库ID"] })))
                .Where(z => Match(z, c.Str("searchKeywords"), "品名", "拼音码", "条码", "商家编码"))
                .GroupBy(z => ((int)z["商品ID"], (int)z["仓库ID"])).OrderBy(g => g.Key)
                .Select(g =>
                {
                    var r = new JObject { ["商品ID"] = g.Key.Item1, ["仓库ID"] = g.Key.Item2 };
                    foreach (string f in 商品字段.Append("仓库名称"))
                        r[f] = g.First()[f];
                    r["数量"] = g.Sum(z => (decimal)z["数量"]);
                    r["金额"] = g.Sum(z => (decimal)z["金额"]);
                    return r;
                });

        static JObject 合并(JObject a, JObject b)
        {
            a.Merge(b);
            return a;
        }

        /// <summary>Stores a draft (a new one under a new ID and 票号) with its lines; 品种数 and 入库金额 from the lines.</summary>
        static object 保存采购票(Call c)
        {
            var piao = (JObject)c.A["piao"];
            var zhangs = ((JArray)c.A["zhangs"]).Cast<JObject>().ToList();
            int id = (int?)piao["入库票ID"] ?? 0;
            var old = id == 0 ? null : 采购票(c, id);
            if (old != null && (string)old["票状态"] != "草稿")
                throw new Refuse("只有草稿才允许编辑");
            按ID(c, "Supplier", "供应商ID", (int)piao["供应商ID"], "请选择供应商");
            按ID(c, "Lib", "仓库ID", (int)piao["仓库ID"], "请选择仓库");
            if (zhangs.Count == 0)
                throw new Refuse("没有采购商品");
            string way = 入库方式((string)piao["入库方式"]);
            DateTime day = (DateTime)piao["日期"];
            string prefix = (way == "采购退货" ? "CT" : "CG") + day.ToString("yyyyMMdd");
            int n = c.T("PiaoIn").Select(p => (string)p["票号"]).Where(s => s?.StartsWith(prefix) == true).Select(s => int.Parse(s[prefix.Length..])).DefaultIfEmpty(0).Max() + 1;
            // A new slip takes an ID no loss/overflow slip has either: the busy locks know both by the same kind.
            if (old == null)
                id = Math.Max(新ID(c.T("PiaoIn"), "入库票ID"), 新ID(c.T("LossOverflow_Piao"), "入库票ID"));
            var row = new JObject
            {
                ["入库票ID"] = id, ["供应商ID"] = piao["供应商ID"], ["仓库ID"] = piao["仓库ID"], ["入库方式"] = way, ["日期"] = day,
                ["票号"] = (string)old?["票号"] ?? prefix + n.ToString("D3"), ["时间"] = DateTime.Now, ["操作员"] = piao["操作员"] ?? "",
                ["采购员"] = piao["采购员"] ?? "", ["品种数"] = zhangs.Count, ["入库金额"] = zhangs.Sum(z => (decimal)z["金额"]),
                ["付款方式"] = "", ["付款额"] = 0m, ["欠款额"] = 0m, ["优惠额"] = 0m, ["票状态"] = "草稿", ["备注"] = "", ["单据号"] = "",
                ["新商品标志"] = 0, ["订单票ID"] = 0, ["评价"] = "",
            };
            id = 保存行(c, "PiaoIn", "入库票ID", row);
            foreach (var z in 采购帐(c, id).ToList())
                z.Remove();
            var t = c.T("ZhangIn");
            for (int i = 0; i < zhangs.Count; i++)
            {
                var z = zhangs[i];
                t.Add(new JObject
                {
                    ["入库帐ID"] = 新ID(t, "入库帐ID"), ["入库票ID"] = id, ["商品ID"] = z["商品ID"], ["序号"] = i + 1, ["时间"] = DateTime.Now,
                    ["数量"] = z["数量"], ["进价"] = z["进价"], ["金额"] = z["金额"], ["批号"] = z["批号"] ?? "", ["副数量"] = 0m, ["序列号"] = "",
                    ["有效期"] = (DateTime?)z["有效期"] ?? DateTime.MinValue, ["帐备注"] = z["帐备注"] ?? "", ["帐供应商ID"] = (int?)z["帐供应商ID"] ?? 0,
                });
            }
            return id;
        }

        /// <summary>Approves a draft: the stock moves by each line (a return's lines take it away; a purchase's go to the
        /// slip's supplier, a return's to the stock row they came from), each real account pays its part, −2 takes it
        /// from the supplier's 预付款, and what is neither paid nor discounted is owed: kept on the slip (欠款额) and added
        /// to the supplier's 应付额. Nothing changes when the stock refuses.</summary>
        static object 审核采购票(Call c)
        {
            var piao = 采购票(c, c.Int("piaoID"));
            if ((string)piao["票状态"] != "草稿")
                throw new Refuse("只有草稿才允许审核");
            var pay = c.A["fuKuanCanShu"];
            var lines = ((JArray)pay["收款明细"] ?? new JArray()).ToList();
            if (lines.Count == 0)
                throw new Refuse("付款方式为空");
            foreach (var m in lines.Where(m => (int)m["资产分类ID"] > 0))
                按ID(c, "Finance_ZiChan", "资产分类ID", (int)m["资产分类ID"], "资产分类不存在");
            var supplier = 按ID(c, "Supplier", "供应商ID", (int)piao["供应商ID"], "供应商不存在");
            string way = (string)piao["入库方式"];

            var stock = c.T("NowLib").DeepClone();
            try
            {
                foreach (var z in 采购帐(c, (int)piao["入库票ID"]))
                    库存变动(c, (int)z["商品ID"], (int)piao["仓库ID"], way == "采购入库" ? (int)piao["供应商ID"] : (int)z["帐供应商ID"],
                        (string)z["批号"], (decimal)z["进价"], (DateTime?)z["有效期"], (decimal)z["数量"]);
            }
            catch (Refuse)
            {
                c.B.Data["NowLib"] = stock;
                throw;
            }

            decimal paid = lines.Sum(m => (decimal)m["金额"]), discount = (decimal?)pay["优惠额"] ?? 0m;
            foreach (var m in lines.Where(m => (int)m["资产分类ID"] > 0 && (decimal)m["金额"] != 0))
                资金变动(c, (int)m["资产分类ID"], -(decimal)m["金额"], way, (string)pay["付款人"], way + " " + piao["票号"]);
            supplier["预付款"] = (decimal)supplier["预付款"] - lines.Where(m => (int)m["资产分类ID"] == 供应商预付款ID).Sum(m => (decimal)m["金额"]);
            piao["欠款额"] = (decimal)piao["入库金额"] - paid - discount;
            supplier["应付额"] = (decimal)supplier["应付额"] + (decimal)piao["欠款额"];
            if (way == "采购入库")
                supplier["最近采购日期"] = piao["日期"];
            piao["付款额"] = paid;
            piao["优惠额"] = discount;
            piao["付款方式"] = string.Join(",", lines.Select(m => (string)m["付款方式"]));
            piao["票状态"] = "已入库";
            return true;
        }
    }
}
