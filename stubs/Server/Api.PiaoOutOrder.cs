// Stand-in for the product's server: sales orders (PiaoOutOrder headers, ZhangOutOrder lines), kept per 帐套.
// An order moves no stock: 状态 goes 草稿 → 已审核 (approval) and back (reversal); each line keeps 已销售 and
// 未出库 = 数量 − 已销售. Orders name no warehouse, so the warehouse filter of the order queries selects them all.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StockServer
{
    static partial class Api
    {
        static readonly Dictionary<string, Func<Call, object>> 订单方法 = new Dictionary<string, Func<Call, object>>
        {
            ["query_PiaoOutOrder"] = c => new JArray(分页(订单(c), c).Select(p => 订单行(c, p))),
            ["query_PiaoOutOrder_ByID"] = c =>
            {
                var p = 按ID(c, "PiaoOutOrder", "订单票ID", c.Int("orderID"), "订单不存在");
                return new JObject
                {
                    ["piaoOutOrder"] = 订单行(c, p),
                    ["zhangOutOrder"] = new JArray(订单帐(c, p).Select(z => 加商品(c, z))),
                    ["customer"] = 顾客行(c, false).FirstOrDefault(r => (int)r["顾客ID"] == (int)p["顾客ID"]),
                };
            },
            ["save_PiaoOutOrder"] = 保存订单,
            ["delete_PiaoOutOrder"] = c =>
            {
                var p = 草稿订单(c, "已审核的票不允许删除");
                foreach (var z in 订单帐(c, p).ToList())
                    z.Remove();
                p.Remove();
                return true;
            },
            ["shenHe_PiaoOutOrder"] = c =>
            {
                草稿订单(c, "只有草稿才允许审核")["状态"] = "已审核";
                return true;
            },
            ["fanShenHe_PiaoOutOrder"] = c =>
            {
                var p = 按ID(c, "PiaoOutOrder", "订单票ID", c.Int("orderID"), "订单不存在");
                if ((string)p["状态"] != "已审核" || 订单帐(c, p).Any(z => (decimal)z["已销售"] != 0))
                    throw new Refuse("只有未出库的已审核订单才能反审核");
                p["状态"] = "草稿";
                return true;
            },
            ["query_ZhangOutOrder_HuiZong"] = c => 分页(已选订单帐(c)
                .Where(x => Match(商品(c, (int)x.z["商品ID"]) ?? new JObject(), c.Str("searchKeywords"), "品名", "拼音码", "条码", "商家编码"))
                .GroupBy(x => (int)x.z["商品ID"]).OrderBy(g => g.Key).Select(g =>
                {
                    var r = 加商品(c, new JObject { ["商品ID"] = g.Key, ["仓库ID"] = 0 });
                    r["数量"] = g.Sum(x => (decimal)x.z["数量"]);
                    r["订单金额"] = g.Sum(x => (decimal)x.z["订单金额"]);
                    return r;
                }), c),
            ["query_ZhangOutOrder_MingXi"] = c => 分页(订单明细(c).Select(x =>
            {
                var r = 加商品(c, x.z);
                var customer = 顾客行(c, false).FirstOrDefault(k => (int)k["顾客ID"] == (int)x.p["顾客ID"]) ?? new JObject();
                foreach (var f in new[] { "录入日期", "交货日期", "票号", "经办人", "操作员", "备注" })
                    r[f] = x.p[f];
                r["单据号"] = x.p["票号"];
                r["顾客名称"] = customer["顾客名称"];
                r["顾客分类"] = customer["顾客类型"];
                r["顾客所属区域"] = customer["所属区域"];
                r["顾客地址"] = customer["顾客地址"];
                r["联系电话"] = customer["联系电话"];
                r["联系方式2"] = customer["联系方式2"];
                return r;
            }), c),
            ["query_ZhangOutOrder_MingXi_HeJi"] = c =>
            {
                var rows = 订单明细(c).ToList();
                return new JObject { ["总数量"] = rows.Sum(x => (decimal)x.z["数量"]), ["记录数"] = rows.Count, ["订单金额"] = rows.Sum(x => (decimal)x.z["订单金额"]) };
            },
        };

        /// <summary>Orders of the state type ("" all) entered within the dates (none given: all), newest first.</summary>
        static IEnumerable<JToken> 订单(Call c) => c.T("PiaoOutOrder")
            .Where(p => (c.Str("type") == "" || (string)p["状态"] == c.Str("type")) && 日期内(c, (DateTime)p["录入日期"]))
            .OrderByDescending(p => (int)p["订单票ID"]);

        static IEnumerable<JToken> 订单帐(Call c, JToken p) => c.T("ZhangOutOrder").Where(z => (int)z["订单票ID"] == (int)p["订单票ID"]);

        static IEnumerable<(JToken p, JToken z)> 已选订单帐(Call c)
        {
            var orders = 订单(c).ToDictionary(p => (int)p["订单票ID"]);
            return c.T("ZhangOutOrder").Where(z => orders.ContainsKey((int)z["订单票ID"])).Select(z => (orders[(int)z["订单票ID"]], z));
        }

        static IEnumerable<(JToken p, JToken z)> 订单明细(Call c) => 已选订单帐(c).Where(x => c.Int("goodsID") == 0 || (int)x.z["商品ID"] == c.Int("goodsID"));

        static JObject 订单行(Call c, JToken p)
        {
            var r = (JObject)p.DeepClone();
            r["顾客名称"] = 顾客名(c, p);
            return r;
        }

        static JToken 草稿订单(Call c, string message)
        {
            var p = 按ID(c, "PiaoOutOrder", "订单票ID", c.Int("orderID"), "订单不存在");
            if ((string)p["状态"] != "草稿")
                throw new Refuse(message);
            return p;
        }

        static object 保存订单(Call c)
        {
            var piao = (JObject)c.A["piao"];
            int id = (int?)piao["订单票ID"] ?? 0;
            var old = c.T("PiaoOutOrder").FirstOrDefault(p => (int)p["订单票ID"] == id);
            if (old != null && (string)old["状态"] != "草稿")
                throw new Refuse("只有草稿才允许编辑");
            if (old != null)
                foreach (var z in 订单帐(c, old).ToList())
                    z.Remove();
            var row = (JObject)(old ?? new JObject { ["状态"] = "草稿" }).DeepClone();
            row.Merge(piao);
            var zhangs = ((JArray)c.A["zhangs"]).ToList();
            row["品种数"] = zhangs.Count;
            id = 保存行(c, "PiaoOutOrder", "订单票ID", row);
            row["票号"] ??= 新票号(c.T("PiaoOutOrder"), "DD" + ((DateTime)row["录入日期"]).ToString("yyyyMMdd"));
            var t = c.T("ZhangOutOrder");
            foreach (JObject z in zhangs)
            {
                z["订单帐ID"] = 新ID(t, "订单帐ID");
                z["订单票ID"] = id;
                z["订单金额"] = (decimal)z["售价"] * (decimal)z["数量"];
                z["已销售"] = 0m;
                z["未出库"] = z["数量"];
                t.Add(z);
            }
            row["订单金额"] = zhangs.Sum(z => (decimal)z["订单金额"]);
            return id;
        }
    }
}
