// Stand-in for the product's server: sales slips and sales returns (PiaoOut headers, ZhangOut lines), kept per 帐套.
// A slip is saved as a draft (票状态 "草稿"); approval takes the payment (收款额, 优惠额, 欠款额), moves the stock,
// the accounts, the customer's 应收额/预收款 and points, and sets "已收款"; reversal undoes all of it. A return carries
// negative quantities and amounts, so the same moves put its goods back into stock and pay the money out.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StockServer
{
    static partial class Api
    {
        static readonly Dictionary<string, Func<Call, object>> 销售方法 = new Dictionary<string, Func<Call, object>>
        {
            ["query_PiaoOut"] = c => new JArray((c.Int("ps") == 0 ? 销售票(c) : 分页(销售票(c), c)).Select(p => 销售票行(c, p))),
            ["query_PiaoOut_HeJi"] = c =>
            {
                var rows = 销售票(c).ToList();
                decimal 利润 = rows.Sum(p => (decimal)p["利润"]), 优惠 = rows.Sum(p => (decimal)p["优惠额"]);
                return new JObject
                {
                    ["品种数"] = rows.Sum(p => (int)p["品种数"]), ["销售总金额"] = rows.Sum(p => (decimal)p["销售金额"]),
                    ["收款总额"] = rows.Sum(p => (decimal)p["收款额"]), ["总欠款额"] = rows.Sum(p => (decimal)p["欠款额"]), ["利润"] = 利润,
                    ["优惠总金额"] = 优惠, ["成本总金额"] = rows.Sum(p => (decimal)p["成本"]), ["优惠后利润"] = 利润 - 优惠,
                };
            },
            ["query_PiaoOut_ByID"] = c =>
            {
                var p = 一张销售票(c, c.Int("piaoOutID"));
                return new JObject
                {
                    ["piao"] = 销售票行(c, p),
                    ["zhang"] = new JArray(销售帐(c, p).Select(z => 加商品(c, z))),
                    ["customer"] = 顾客行(c, false).FirstOrDefault(r => (int)r["顾客ID"] == (int)p["顾客ID"]),
                };
            },
            ["save_PiaoOut"] = 保存销售票,
            ["delete_PiaoOut"] = c =>
            {
                var p = 一张销售票(c, c.Int("piaoOutID"));
                if ((string)p["票状态"] != "草稿")
                    throw new Refuse("已审核的票不允许删除");
                foreach (var z in 销售帐(c, p).ToList())
                    z.Remove();
                p.Remove();
                return true;
            },
            ["shenHe_PiaoOut"] = c => 整体(c, () => 审核销售票(c)),
            ["fanShenHe_PiaoOut"] = c => 整体(c, () => 反审核销售票(c)),
            ["copy_PiaoOut"] = c =>
            {
                var p = 一张销售票(c, c.Int("piaoOutID"));
                var copy = (JObject)p.DeepClone();
                copy["销售票ID"] = 0;
                copy["日期"] = DateTime.Now.Date;
                copy["时间"] = DateTime.Now;
                copy["操作员"] = 操作员名(c);
                copy.Remove("票号");
                return 存销售票(c, copy, 销售帐(c, p).Select(z => z.DeepClone()).ToList());
            },
            ["query_Zhang_HuiZong"] = c => 分页(销售汇总行(c), c),
            ["query_Zhang_HuiZong_HeJi"] = c =>
            {
                var rows = 销售汇总行(c).ToList();
                return new JObject
                {
                    ["总数量"] = rows.Sum(r => (decimal)r["数量"]), ["销售总金额"] = rows.Sum(r => (decimal)r["销售金额"]),
                    ["成本总金额"] = rows.Sum(r => (decimal)r["成本金额"]), ["总利润"] = rows.Sum(r => (decimal)r["利润"]),
                };
            },
            ["query_Zhang_HuiZong_MingXi"] = c => 分页(已选销售帐(c).Where(x => (int)x.z["商品ID"] == c.Int("goodsID")).Select(x =>
            {
                var r = 加商品(c, x.z);
                r["票号"] = x.p["票号"];
                r["顾客名称"] = 顾客名(c, x.p);
                r["仓库名称"] = 仓库名(c, (int)x.z["仓库ID"]);
                return r;
            }), c),
            ["query_ShouJia"] = 售价,
            ["HistoryPrice_Query"] = c => 历史价(c, c.Int("goodsID"), c.Int("customerID")),
        };

        // The query pages' states: 已审核/已入库/销售单 mean approved (已收款), 未入库 a draft; "" every state.
        static string 销售票状态(string type) => type switch { "已审核" or "已入库" or "销售单" => "已收款", "未入库" => "草稿", _ => type };

        static bool 日期内(Call c, DateTime d)
        {
            DateTime start = (DateTime?)c.A["startTime"] ?? DateTime.MinValue, end = (DateTime?)c.A["endTime"] ?? DateTime.MinValue;
            return (start == DateTime.MinValue || d.Date >= start.Date) && (end == DateTime.MinValue || d.Date <= end.Date);
        }

        /// <summary>The slips the call's filters select, newest first. A slip of "(全部仓库)" (仓库ID 0) is in the warehouses of its lines.</summary>
        static IEnumerable<JToken> 销售票(Call c)
        {
            string state = 销售票状态(c.Str("type")), 方式 = c.Str("xiaoShouFangShi"), name = c.Str("guKeMingCheng");
            int lib = c.Int("libID"), id = c.Int("piaoOutID"), customer = c.Int("customerID");
            return c.T("PiaoOut").Where(p => (state == "" || (string)p["票状态"] == state) && (方式 == "" || (string)p["销售方式"] == 方式)
                    && 日期内(c, (DateTime)p["日期"]) && (lib == 0 || (int)p["仓库ID"] == lib || 销售帐(c, p).Any(z => (int)z["仓库ID"] == lib))
                    && (id == 0 || (int)p["销售票ID"] == id)
                    && (customer == 0 || (int)p["顾客ID"] == customer) && ((bool?)c.A["isQianKuanPiao"] != true || (decimal)p["欠款额"] > 0)
                    && (name == "" || 顾客名(c, p).Contains(name)))
                .OrderByDescending(p => (int)p["销售票ID"]);
        }

        static JToken 一张销售票(Call c, int id) => 按ID(c, "PiaoOut", "销售票ID", id, "销售票不存在");

        static IEnumerable<JToken> 销售帐(Call c, JToken p) => c.T("ZhangOut").Where(z => (int)z["销售票ID"] == (int)p["销售票ID"]);

        static string 顾客名(Call c, JToken p) => (string)c.T("Customer").FirstOrDefault(r => (int)r["顾客ID"] == ((int?)p["顾客ID"] ?? 0))?["顾客名称"] ?? "";

        /// <summary>A slip as the lists show it (PiaoOutQuery): with its customer's, warehouse's and profit columns.</summary>
        static JObject 销售票行(Call c, JToken p)
        {
            var r = (JObject)p.DeepClone();
            r.Remove("收款明细");
            var customer = c.T("Customer").FirstOrDefault(x => (int)x["顾客ID"] == ((int?)p["顾客ID"] ?? 0));
            r["顾客名称"] = customer?["顾客名称"] ?? "";
            r["顾客地址"] = customer?["顾客地址"] ?? "";
            r["顾客分类"] = c.T("CustomerType").FirstOrDefault(t => (int)t["顾客类型ID"] == ((int?)customer?["顾客类型ID"] ?? 0))?["类型名称"] ?? "";
            r["仓库"] = 仓库名(c, (int?)p["仓库ID"] ?? 0);
            r["销售额"] = p["销售金额"];
            r["优惠后利润"] = ((decimal?)p["利润"] ?? 0) - ((decimal?)p["优惠额"] ?? 0);
            return r;
        }

        // ---- saving: the draft's header and lines replace the stored ones; amounts are worked out from price × quantity
        static object 保存销售票(Call c)
        {
            var piao = (JObject)c.A["piao"];
            int id = (int?)piao["销售票ID"] ?? 0;
            if (id != 0 && (string)一张销售票(c, id)["票状态"] != "草稿")
                throw new Refuse("只有草稿才允许编辑");
            if ((string)piao["销售方式"] == "销售退货")
                piao["仓库ID"] = piao["退入仓库ID"];
            return 存销售票(c, piao, ((JArray)c.A["zhangs"]).ToList());
        }

        static int 存销售票(Call c, JObject piao, IList<JToken> zhangs)
        {
            int id = (int?)piao["销售票ID"] ?? 0;
            var old = c.T("PiaoOut").FirstOrDefault(p => (int)p["销售票ID"] == id);
            if (old != null)
                foreach (var z in 销售帐(c, old).ToList())
                    z.Remove();
            var row = (JObject)(old ?? new JObject { ["票状态"] = "草稿", ["时间"] = DateTime.Now }).DeepClone();
            row.Merge(piao);
            row["票状态"] = "草稿";
            清收款(row);
            row["品种数"] = zhangs.Count;
            id = 保存行(c, "PiaoOut", "销售票ID", row);
            row["票号"] ??= 新票号(c.T("PiaoOut"), ((string)row["销售方式"] == "销售退货" ? "XT" : "XS") + ((DateTime)row["日期"]).ToString("yyyyMMdd"));
            var t = c.T("ZhangOut");
            foreach (JObject z in zhangs)
            {
                z["销售帐ID"] = 新ID(t, "销售帐ID");
                z["销售票ID"] = id;
                z["时间"] ??= DateTime.Now;
                算帐(z);
                t.Add(z);
            }
            算票(c, row);
            return id;
        }

        /// <summary>The prefix (kind and day) and the next number of that day's slips.</summary>
        static string 新票号(JArray t, string prefix) => prefix + (t.Select(p => (string)p["票号"]).Where(n => n?.StartsWith(prefix) == true)
            .Select(n => int.Parse(n[prefix.Length..])).DefaultIfEmpty(0).Max() + 1).ToString("D3");

        static void 算帐(JToken z)
        {
            decimal 数量 = (decimal)z["数量"];
            z["销售金额"] = (decimal)z["卖价"] * 数量;
            z["成本金额"] = (decimal)z["进价"] * 数量;
            z["利润"] = (decimal)z["销售金额"] - (decimal)z["成本金额"];
        }

        static void 算票(Call c, JToken p)
        {
            var lines = 销售帐(c, p).ToList();
            p["销售金额"] = lines.Sum(z => (decimal)z["销售金额"]);
            p["成本"] = lines.Sum(z => (decimal)z["成本金额"]);
            p["利润"] = lines.Sum(z => (decimal)z["利润"]);
        }

        static void 清收款(JObject p)
        {
            foreach (var f in new[] { "收款额", "收银", "优惠额", "欠款额", "本次积分" })
                p[f] = 0m;
            p["付款方式"] = "";
            p["收款员"] = "";
            p.Remove("收款明细");
            p.Remove("审核欠款额");
        }

        /// <summary>Runs work; when it fails, the tables an approval touches are put back as they were.</summary>
        static object 整体(Call c, Func<object> work)
        {
            var tables = new[] { "NowLib", "Finance_ZiChan", "ZiJinLiuShui", "Customer", "JiFenBianHua", "PiaoOut", "ZhangOut" };
            var saved = tables.ToDictionary(t => t, t => c.T(t).DeepClone());
            try { return work(); }
            catch
            {
                foreach (var (name, rows) in saved)
                {
                    c.T(name).Clear();
                    foreach (var r in rows)
                        c.T(name).Add(r);
                }
                throw;
            }
        }

        // ---- approval and its reversal
        static object 审核销售票(Call c)
        {
            var p = 一张销售票(c, c.Int("piaoOutID"));
            if ((string)p["票状态"] != "草稿")
                throw new Refuse("只有草稿才允许审核");
            var sk = c.A["shouKuanCanShu"];
            bool 移动平均 = (string)c.B.Data["Global_Set"]["成本核算方式"] == "移动加权平均法";
            foreach (var z in 销售帐(c, p))
            {
                var stock = 销售库存(c, p, z, 1);
                if (stock != null && 移动平均 && (decimal)z["数量"] > 0)
                {
                    z["进价"] = stock["进价"];
                    算帐(z);
                }
            }
            算票(c, p);
            var 明细 = new JArray(((JArray)sk["收款明细"] ?? new JArray()).Where(m => (int)m["资产分类ID"] != 欠款ID));
            p["收款明细"] = 明细;
            p["收款额"] = 明细.Sum(m => (decimal)m["金额"]);
            p["优惠额"] = (decimal?)sk["优惠额"] ?? 0;
            p["欠款额"] = (decimal)p["销售金额"] - (decimal)p["收款额"] - (decimal)p["优惠额"];
            p["收银"] = (decimal?)sk["收银"] ?? 0;
            p["付款方式"] = 明细.Count == 0 ? "(欠款)" : string.Join(",", 明细.Select(m => (string)m["付款方式"]));
            p["收款员"] = string.IsNullOrEmpty((string)sk["收款人"]) ? p["操作员"] : sk["收款人"];
            p["审核欠款额"] = p["欠款额"];
            收款变动(c, p, 1);
            p["本次积分"] = 销售积分(c, p);
            积分变动(c, p, 1, "");
            p["票状态"] = "已收款";
            return true;
        }

        static object 反审核销售票(Call c)
        {
            var p = 一张销售票(c, c.Int("piaoOutID"));
            if ((string)p["票状态"] != "已收款")
                throw new Refuse("只有已审核的票才能反审核");
            if ((decimal)p["欠款额"] != ((decimal?)p["审核欠款额"] ?? 0))
                throw new Refuse("该票已有收款记录，不能反审核");
            foreach (var z in 销售帐(c, p))
                销售库存(c, p, z, -1);
            收款变动(c, p, -1);
            积分变动(c, p, -1, "反审核");
            清收款((JObject)p);
            p["票状态"] = "草稿";
            return true;
        }

        /// <summary>Takes a line's quantity out of stock (方向 1; a return's negative quantity puts it back) or undoes that (方向 −1);
        /// a return goes into its 退入仓库ID. Goods kept out of stock (不计算库存) move nothing.</summary>
        static JToken 销售库存(Call c, JToken p, JToken z, int 方向)
        {
            var goods = 商品(c, (int)z["商品ID"]);
            if (((int?)goods?["不计算库存"] ?? 0) != 0)
                return null;
            int lib = (int?)p["退入仓库ID"] ?? 0;
            if ((string)p["销售方式"] != "销售退货" || lib == 0)
                lib = (int)z["仓库ID"] != 0 ? (int)z["仓库ID"] : (int)p["仓库ID"] != 0 ? (int)p["仓库ID"] : (int)c.T("Lib")[0]["仓库ID"];
            return 库存变动(c, (int)z["商品ID"], lib, (int)z["帐供应商ID"], (string)z["批号"], (decimal)z["进价"], (DateTime?)z["有效期"], -方向 * (decimal)z["数量"]);
        }

        /// <summary>The slip's payment lines into the accounts or out of the customer's 预收款, and its debt onto 应收额 (方向 −1 undoes them).</summary>
        static void 收款变动(Call c, JToken p, int 方向)
        {
            var customer = 按ID(c, "Customer", "顾客ID", (int)p["顾客ID"], "顾客不存在");
            bool 退货 = (string)p["销售方式"] == "销售退货";
            foreach (var m in p["收款明细"] ?? new JArray())
            {
                decimal 金额 = 方向 * (decimal)m["金额"];
                if ((bool?)m["使用预付款"] == true || (int)m["资产分类ID"] == 顾客预收款ID)
                {
                    if (金额 > (decimal)customer["预收款"])
                        throw new Refuse("顾客预收款余额不足");
                    customer["预收款"] = (decimal)customer["预收款"] - 金额;
                }
                else
                    资金变动(c, (int)m["资产分类ID"], 金额, 退货 ? "销售退货" : "销售收款", (string)p["收款员"], (方向 < 0 ? "反审核 " : "") + p["票号"]);
            }
            customer["应收额"] = (decimal)customer["应收额"] + 方向 * (decimal)p["欠款额"];
        }

        /// <summary>本次积分 = the amount that earns points ÷ 消费多少元获得1积分, to 积分小数位数 places; special-price goods earn
        /// points only when the settings say so.</summary>
        static decimal 销售积分(Call c, JToken p)
        {
            var set = c.B.Data["Global_Set"];
            int 元 = (int?)set["消费多少元获得1积分"] ?? 0;
            if (元 <= 0)
                return 0;
            bool 特价计分 = (bool?)set["is特价商品计算会员积分"] ?? false;
            decimal 金额 = 销售帐(c, p).Where(z => 特价计分 || (string)商品(c, (int)z["商品ID"])?["是否特价商品"] != "是").Sum(z => (decimal)z["销售金额"]);
            return Math.Round(金额 / 元, (int?)set["积分小数位数"] ?? 0);
        }

        /// <summary>Moves the customer's 积分, 累计积分 and 累计消费金额 by the slip's (方向 −1 takes them back) and logs the change.</summary>
        static void 积分变动(Call c, JToken p, int 方向, string 说明)
        {
            var customer = 按ID(c, "Customer", "顾客ID", (int)p["顾客ID"], "顾客不存在");
            decimal 积分 = 方向 * (decimal)p["本次积分"];
            customer["积分"] = (decimal)customer["积分"] + 积分;
            customer["累计积分"] = ((decimal?)customer["累计积分"] ?? 0) + 积分;
            customer["累计消费金额"] = ((decimal?)customer["累计消费金额"] ?? 0) + 方向 * (decimal)p["销售金额"];
            if (积分 == 0)
                return;
            var t = c.T("JiFenBianHua");
            t.Add(new JObject
            {
                ["积分变化ID"] = 新ID(t, "积分变化ID"), ["顾客ID"] = p["顾客ID"], ["日期"] = DateTime.Now, ["积分"] = 积分,
                ["备注"] = (说明 + " " + p["销售方式"] + " " + p["票号"]).Trim(),
            });
        }

        // ---- per-goods summary of the lines of the selected slips
        static IEnumerable<(JToken p, JToken z)> 已选销售帐(Call c)
        {
            var slips = 销售票(c).ToDictionary(p => (int)p["销售票ID"]);
            int lib = c.Int("libID");
            return c.T("ZhangOut").Where(z => slips.ContainsKey((int)z["销售票ID"]) && (lib == 0 || (int)z["仓库ID"] == lib)).Select(z => (slips[(int)z["销售票ID"]], z));
        }

        static IEnumerable<JObject> 销售汇总行(Call c) => 已选销售帐(c)
            .Where(x => Match(商品(c, (int)x.z["商品ID"]) ?? new JObject(), c.Str("searchKeywords"), "品名", "拼音码", "条码", "商家编码"))
            .GroupBy(x => ((int)x.z["商品ID"], (int)x.z["仓库ID"]))
            .OrderBy(g => g.Key)
            .Select(g =>
            {
                var r = 加商品(c, new JObject { ["商品ID"] = g.Key.Item1, ["仓库ID"] = g.Key.Item2 });
                r["仓库名称"] = 仓库名(c, g.Key.Item2);
                r["日期"] = g.Max(x => (DateTime)x.p["日期"]);
                foreach (var f in new[] { "数量", "销售金额", "成本金额", "利润" })
                    r[f] = g.Sum(x => (decimal)x.z[f]);
                return r;
            });

        // ---- prices: the last approved sale to the customer, or the price the settings' 售价方案 gives
        static JObject 历史价(Call c, int 商品ID, int 顾客ID)
        {
            var last = c.T("ZhangOut").Where(z => (int)z["商品ID"] == 商品ID && (decimal)z["数量"] > 0)
                .Select(z => (z, p: c.T("PiaoOut").FirstOrDefault(p => (int)p["销售票ID"] == (int)z["销售票ID"])))
                .Where(x => x.p != null && (int)x.p["顾客ID"] == 顾客ID && (string)x.p["票状态"] == "已收款")
                .OrderBy(x => (DateTime)x.z["时间"]).LastOrDefault();
            return last.z == null ? null : new JObject { ["购买价格"] = last.z["卖价"], ["购买时间"] = last.z["时间"] };
        }

        static object 售价(Call c)
        {
            var goods = 商品(c, c.Int("goodsID")) ?? throw new Refuse("商品不存在");
            var customer = 按ID(c, "Customer", "顾客ID", c.Int("customerID"), "顾客不存在");
            if ((bool?)c.A["isliShiJiaYouXian"] == true && 历史价(c, c.Int("goodsID"), c.Int("customerID")) is JObject h)
                return h["购买价格"];
            decimal 零售价 = (decimal?)goods["零售价"] ?? 0;
            if ((string)goods["是否特价商品"] == "是" && ((decimal?)goods["特价"] ?? 0) > 0)
                return goods["特价"];
            var set = c.B.Data["Global_Set"];
            if ((string)set["售价方案"] == "选定价格")
                return (decimal?)goods[(string)customer["选定价格"] ?? "零售价"] ?? 零售价;
            static decimal 折(JToken d) => (decimal?)d is decimal x && x > 0 ? x : 1;
            decimal 商品折扣 = 折(goods["商品折扣"]);
            decimal 会员折扣 = 折(c.T("CustomerType").FirstOrDefault(t => (int)t["顾客类型ID"] == (int)customer["顾客类型ID"])?["折扣"]);
            decimal 折扣 = (string)set["单品折扣与会员折扣"] switch
            {
                "会员折扣优先" => 会员折扣 != 1 ? 会员折扣 : 商品折扣,
                "取两者的低折扣" => Math.Min(商品折扣, 会员折扣),
                _ => 商品折扣 != 1 ? 商品折扣 : 会员折扣,
            };
            return Math.Round(零售价 * 折扣, 2);
        }
    }
}
