// Stand-in for the product's server: loss and overflow slips (LossOverflow_Piao, lines LossOverflow_Zhang). Saving keeps
// a draft; approving takes the lines' quantities out of stock (报损) or puts them in (报溢).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StockServer
{
    static partial class Api
    {
        static readonly Dictionary<string, Func<Call, object>> 报损报溢方法 = new Dictionary<string, Func<Call, object>>
        {
            ["save_LossOverflow"] = c =>
            {
                var piao = (JObject)c.A["piao"];
                int id = (int?)piao["入库票ID"] ?? 0;
                var old = 报损报溢单(c, id, id != 0);
                if (old != null && (string)old["票状态"] != "草稿")
                    throw new Refuse("只有草稿才允许编辑");
                var zhangs = ((JArray)c.A["zhangs"]).Cast<JObject>().ToList();
                if (zhangs.Count == 0)
                    throw new Refuse("明细为空");
                // Slips share their ID numbers with purchase slips, as the app's busy locks do.
                if (id == 0)
                    id = Math.Max(新ID(c.T("PiaoIn"), "入库票ID"), 新ID(c.T("LossOverflow_Piao"), "入库票ID"));
                DateTime 日期 = (DateTime?)piao["日期"] ?? DateTime.Today;
                var lines = c.T("LossOverflow_Zhang");
                foreach (var z in lines.Where(z => (int)z["入库票ID"] == id).ToList())
                    z.Remove();
                int n = 0;
                foreach (var z in zhangs)
                {
                    z["入库帐ID"] = 新ID(lines, "入库帐ID");
                    z["入库票ID"] = id;
                    z["序号"] = ++n;
                    z["时间"] = DateTime.Now;
                    z["金额"] = (decimal)z["进价"] * (decimal)z["数量"];
                    lines.Add(z);
                }
                var row = new JObject
                {
                    ["入库票ID"] = id, ["仓库ID"] = piao["仓库ID"], ["入库方式"] = 报损或报溢((string)piao["入库方式"]), ["日期"] = 日期,
                    ["票号"] = (string)old?["票号"] ?? 日期.ToString("yyyyMMdd") + id.ToString("D4"), ["时间"] = DateTime.Now,
                    ["操作员"] = piao["操作员"], ["品种数"] = zhangs.Count, ["入库金额"] = zhangs.Sum(z => (decimal)z["金额"]),
                    ["付款方式"] = "", ["票状态"] = "草稿", ["备注"] = (string)old?["备注"] ?? "",
                };
                if (old == null)
                    c.T("LossOverflow_Piao").Add(row);
                else
                    old.Replace(row);
                return id;
            },
            ["delete_LossOverflow"] = c =>
            {
                var piao = 报损报溢单(c, c.Int("piaoInID"));
                if ((string)piao["票状态"] != "草稿")
                    throw new Refuse("已审核的票不允许删除");
                piao.Remove();
                foreach (var z in 报损报溢明细(c, c.Int("piaoInID")).ToList())
                    z.Remove();
                return true;
            },
            ["shenHe_lossOverflow"] = c =>
            {
                var piao = 报损报溢单(c, c.Int("piaoInID"));
                if ((string)piao["票状态"] != "草稿")
                    throw new Refuse("该票已审核");
                int sign = (string)piao["入库方式"] == "报溢" ? 1 : -1;
                // A slip moves all its stock or none: a refused line puts the stock rows back as they were.
                var before = c.T("NowLib").DeepClone();
                try
                {
                    foreach (var z in 报损报溢明细(c, (int)piao["入库票ID"]))
                        库存变动(c, (int)z["商品ID"], (int)piao["仓库ID"], (int?)z["帐供应商ID"] ?? 0, (string)z["批号"], (decimal)z["进价"],
                            (DateTime?)z["有效期"], sign * (decimal)z["数量"]);
                }
                catch (Refuse)
                {
                    c.B.Data["NowLib"] = before;
                    throw;
                }
                piao["票状态"] = "已入库";
                return true;
            },
            ["query_lossOverflow"] = c =>
            {
                DateTime start = (DateTime?)c.A["startTime"] ?? DateTime.MinValue, end = (DateTime?)c.A["endTime"] ?? DateTime.MinValue;
                return 分页(c.T("LossOverflow_Piao")
                    .Where(p => c.Str("type") == "" || (string)p["票状态"] == c.Str("type"))
                    .Where(p => c.Str("ruKuFangShi") == "" || (string)p["入库方式"] == 报损或报溢(c.Str("ruKuFangShi")))
                    .Where(p => c.Int("libID") == 0 || (int)p["仓库ID"] == c.Int("libID"))
                    .Where(p => start == DateTime.MinValue || ((DateTime)p["日期"]).Date >= start.Date)
                    .Where(p => end == DateTime.MinValue || ((DateTime)p["日期"]).Date <= end.Date)
                    .OrderByDescending(p => (int)p["入库票ID"]).Select(p => 带仓库名(c, p)), c);
            },
            ["query_lossOverflow_ByID"] = c =>
            {
                var piao = 带仓库名(c, 报损报溢单(c, c.Int("piaoInID")));
                return new JObject
                {
                    ["piao"] = piao,
                    ["zhang"] = new JArray(报损报溢明细(c, c.Int("piaoInID")).Select(z =>
                    {
                        var r = 加商品(c, z);
                        r["仓库名称"] = piao["仓库名称"];
                        return r;
                    })),
                };
            },
        };

        /// <summary>The app sends 报损报溢 (loss) or 库存_新增 (overflow) as the slip's 入库方式; lists ask for 报损 or 报溢.</summary>
        static string 报损或报溢(string 入库方式) => 入库方式 is "报溢" or "库存_新增" ? "报溢" : "报损";

        static JToken 报损报溢单(Call c, int id, bool must = true) =>
            c.T("LossOverflow_Piao").FirstOrDefault(p => (int)p["入库票ID"] == id) ?? (must ? throw new Refuse("单据不存在") : null);

        static IEnumerable<JToken> 报损报溢明细(Call c, int id) => c.T("LossOverflow_Zhang").Where(z => (int)z["入库票ID"] == id);

        static JObject 带仓库名(Call c, JToken piao)
        {
            var r = (JObject)piao.DeepClone();
            r["仓库名称"] = 仓库名(c, (int)piao["仓库ID"]);
            return r;
        }
    }
}
