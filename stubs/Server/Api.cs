// Stand-in for the product's server: its methods, by the names and parameter names the app's Biz classes send.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StockServer
{
    static partial class Api
    {
        static readonly Dictionary<string, Func<Call, object>> Methods = new Dictionary<string, Func<Call, object>>
        {
            ["get_identifying_code"] = 获取验证码,
            ["user_registration"] = 注册卡号,
            ["get_init_cache_by_cardName"] = 帐套缓存,
            ["get_OperatorCache"] = 操作员缓存,
            ["clear_all_by_BenJiHao"] = c => 清忙(c, k => true),
            ["set_piao"] = c => 设忙(c, 票类(c), c.Int("piaoID")),
            ["see_Piao_Busy"] = c => !c.B.Locks.TryGetValue((票类(c), c.Int("piaoID")), out int h) || h == c.Int("bjh"),
            ["clear_piao"] = c => 清忙(c, k => k.Kind.StartsWith("票") && k.Id == c.Int("piaoID")),
            ["set_Customer"] = c => 设忙(c, "顾客", c.Int("CustomerID")),
            ["clear_Customer"] = c => 清忙(c, k => k.Kind == "顾客"),
            ["set_Supplier"] = c => 设忙(c, "供应商", c.Int("supplierID")),
            ["clear_Supplier"] = c => 清忙(c, k => k.Kind == "供应商"),
            ["Query_SysSetting"] = c => c.B.Data["Global_Set"],
            ["Save_SysSetting"] = 保存系统设置,
            ["query_JieMianGaiShu"] = 界面概述,
            ["query_NowLib_YuJing_HeJi"] = 库存预警合计,
            ["query_Lib"] = 查询仓库,
        };

        /// <summary>Every table of methods of this class: this one and those of the other files, one per domain.</summary>
        static Dictionary<string, Func<Call, object>>[] tables;

        static readonly HashSet<string> Open = new HashSet<string> { "get_identifying_code", "user_registration", "get_init_cache_by_cardName" };

        public static object Run(Call c)
        {
            tables ??= typeof(Api).GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .Where(f => f.FieldType == typeof(Dictionary<string, Func<Call, object>>)).Select(f => (Dictionary<string, Func<Call, object>>)f.GetValue(null)).ToArray();
            var handler = tables.Select(t => t.GetValueOrDefault(c.Method)).FirstOrDefault(h => h != null);
            if (handler == null)
                throw new Refuse("服务端没有这个方法：" + c.Method);
            if (!Open.Contains(c.Method))
                c.S.Check(c);
            return handler(c);
        }

        /// <summary>Keyword match over the code/name columns a row has (empty keyword: every row).</summary>
        static bool Match(JToken row, string keyword, params string[] columns) =>
            keyword == "" || columns.Any(n => ((string)row[n] ?? "").Contains(keyword, StringComparison.OrdinalIgnoreCase));

        /// <summary>Page pn (from 1) of ps rows.</summary>
        static JArray 分页(IEnumerable<JToken> rows, Call c) => new JArray(rows.Skip(Math.Max(c.Int("pn") - 1, 0) * c.Int("ps")).Take(c.Int("ps")));

        /// <summary>The next free ID of a table's ID column.</summary>
        static int 新ID(JArray table, string idColumn) => table.Select(r => (int?)r[idColumn] ?? 0).DefaultIfEmpty(0).Max() + 1;

        /// <summary>Stores a row: ID 0 adds it under a new ID, else it replaces the row with that ID. Returns the ID.</summary>
        static int 保存行(Call c, string table, string idColumn, JObject row)
        {
            var t = c.T(table);
            int id = (int?)row[idColumn] ?? 0;
            var old = t.FirstOrDefault(r => (int)r[idColumn] == id);
            if (id == 0 || old == null)
            {
                row[idColumn] = id = id == 0 ? 新ID(t, idColumn) : id;
                t.Add(row);
            }
            else
                old.Replace(row);
            return id;
        }

        static JToken 商品(Call c, int id) => c.T("Goods").FirstOrDefault(g => (int)g["商品ID"] == id);

        static string 仓库名(Call c, int id) => (string)c.T("Lib").FirstOrDefault(l => (int)l["仓库ID"] == id)?["仓库名称"] ?? "";

        /// <summary>A row with its goods' columns (the goods' own fields never replace the row's).</summary>
        static JObject 加商品(Call c, JToken z)
        {
            var r = (JObject)z.DeepClone();
            foreach (var f in ((JObject)商品(c, (int)z["商品ID"]))?.Properties() ?? Enumerable.Empty<JProperty>())
                r[f.Name] ??= f.Value;
            return r;
        }

        // ---- sign-in / registration
        static object 获取验证码(Call c)
        {
            string phone = c.Str("shouJiHao"), code = Random.Shared.Next(10000).ToString("D4");
            c.S.Codes[phone] = code;
            Console.WriteLine($"短信验证码 {phone} {code}");
            return true;
        }

        static object 注册卡号(Call c)
        {
            string phone = c.Str("shouJiHao");
            if (!c.S.Codes.TryGetValue(phone, out string code) || code != c.Str("yanZhengMa"))
                throw new Refuse("验证码错误");
            if (c.S.Cards.ContainsKey(phone))
                throw new Refuse("该手机号已注册");
            c.S.Codes.Remove(phone);
            c.S.AddCard(phone, c.Str("password"));
            return true;
        }

        /// <summary>The licence answer: no card has days left (DaoQiTianShu 0).</summary>
        static object 帐套缓存(Call c)
        {
            if (!c.S.Cards.TryGetValue(c.Str("cardName"), out var card))
                throw new Refuse("卡号不存在");
            if (card.密码 != c.Str("cardPwd"))
                throw new Refuse("卡号密码错误");
            string name = c.Str("zhangTao");
            var book = name == "" ? card.Books[0] : card.Books.FirstOrDefault(b => b.Name == name) ?? throw new Refuse("帐套不存在");
            return new JObject
            {
                ["zhangTao"] = book.Name,
                ["safetyPassword"] = card.Token,
                ["operatorList"] = new JArray(book.T("Operator").Where(o => (string)o["是否停用"] != "是")),
                ["zhangTaoList"] = new JArray(card.Books.Select(b => b.Name)),
                ["DaoQiTianShu"] = 0,
            };
        }

        static object 操作员缓存(Call c)
        {
            int id = c.Int("operatorID");
            if (!c.T("Operator").Any(o => (int)o["操作员ID"] == id))
                throw new Refuse("操作员不存在");
            if (!string.Equals((string)c.B.Data["操作员密码"][id.ToString()], c.Str("pwd"), StringComparison.OrdinalIgnoreCase))
                return new JObject { ["isPWDRight"] = false };
            return new JObject
            {
                ["isPWDRight"] = true,
                ["benJiHao"] = c.B.Get本机号(c.Hw),
                ["operatorRightList"] = new JArray((c.B.Data["OperatorRight"][id.ToString()] ?? new JArray()).Select(r => new JObject { ["权限ID"] = r })),
                ["shouJiaXuanXiang"] = c.B.Data["shouJiaXuanXiang"],
                ["customerTypeList"] = c.T("CustomerType"),
                ["globalSet"] = c.B.Data["Global_Set"],
                ["libList"] = c.T("Lib"),
            };
        }

        // ---- busy locks: (kind, id) -> 本机号; set succeeds when free or held by the same 本机号
        static string 票类(Call c)
        {
            string t = c.Str("piaoleixing");
            return "票" + (t.Contains("订单") ? "订单" : t.Contains("销售") || t.Contains("票帐") ? "销售" : "入库");
        }

        static object 设忙(Call c, string kind, int id)
        {
            int bjh = c.Int("bjh");
            if (c.B.Locks.TryGetValue((kind, id), out int holder) && holder != bjh)
                return false;
            c.B.Locks[(kind, id)] = bjh;
            return true;
        }

        static object 清忙(Call c, Func<(string Kind, int Id), bool> which)
        {
            int bjh = c.Int("bjh");
            foreach (var k in c.B.Locks.Where(p => p.Value == bjh && which(p.Key)).Select(p => p.Key).ToList())
                c.B.Locks.Remove(k);
            return true;
        }

        // ---- settings
        static object 保存系统设置(Call c)
        {
            var g = (JObject)c.B.Data["Global_Set"];
            bool chain = (bool)g["is连锁模式"];
            g.Merge(c.A["globalSet"]);
            g["is连锁模式"] = chain;
            return true;
        }

        // ---- home-page figures, from approved sales slips
        static object 界面概述(Call c)
        {
            DateTime day = ((DateTime?)c.A["time"] ?? DateTime.MinValue).Date;
            var sold = c.T("PiaoOut").Where(p => (string)p["票状态"] == "已收款").ToList();
            var today = sold.Where(p => ((DateTime)p["日期"]).Date == day).ToList();
            var ids = today.Select(p => (int)p["销售票ID"]).ToHashSet();
            return new JObject
            {
                ["今日销售额"] = today.Sum(p => (decimal)p["销售金额"]),
                ["本月销售额"] = sold.Where(p => ((DateTime)p["日期"]).Year == day.Year && ((DateTime)p["日期"]).Month == day.Month).Sum(p => (decimal)p["销售金额"]),
                ["今日利润"] = c.T("ZhangOut").Where(z => ids.Contains((int)z["销售票ID"])).Sum(z => (decimal)z["利润"]),
                ["今日来客量"] = today.Count,
            };
        }

        // ---- stock warning: goods with 预警下限 > 0 whose stock is below it
        static IEnumerable<(JToken Goods, decimal 数量)> 库存预警(Call c) =>
            c.T("Goods").Where(g => Match(g, c.Str("searchKeywords"), "品名", "拼音码", "条码", "商家编码"))
                .Select(g => (g, c.T("NowLib").Where(s => (int)s["商品ID"] == (int)g["商品ID"]).Sum(s => (decimal)s["数量"])))
                .Where(x => ((decimal?)x.g["预警下限"] ?? 0) > 0 && x.Item2 < (decimal)x.g["预警下限"]);

        static object 库存预警合计(Call c)
        {
            var rows = 库存预警(c).ToList();
            return new JObject { ["总条数"] = rows.Count, ["库存数量"] = rows.Sum(x => x.数量) };
        }

        // ---- warehouses; state names: 所有/全部 every row, 已停用/报废/出店中 stopped ones, the rest those in use
        static object 查询仓库(Call c)
        {
            string state = c.Str("state");
            bool? stopped = state is "所有" or "全部" or "" ? null : state is "已停用" or "报废" or "出店中";
            return new JArray(c.T("Lib").Where(l => (stopped == null || (bool)l["已停用"] == stopped) && Match(l, c.Str("name"), "仓库名称")));
        }
    }
}
