// Stand-in for the product's server: the day and month sales reports, from approved sales slips (票状态 "已收款").
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StockServer
{
    static partial class Api
    {
        static readonly Dictionary<string, Func<Call, object>> 报表方法 = new Dictionary<string, Func<Call, object>>
        {
            // one row per day of the month of tongJiDate
            ["day_sale_report"] = c =>
            {
                DateTime day = (DateTime)c.A["tongJiDate"], first = new DateTime(day.Year, day.Month, 1);
                return new JArray(Enumerable.Range(0, DateTime.DaysInMonth(day.Year, day.Month)).Select(i => first.AddDays(i))
                    .Select(d => 销售汇总(c, p => p.Date == d, new JObject { ["日期"] = d })));
            },
            // the 12 months up to tongJiYear-tongJiMonth
            ["month_sale_report"] = c =>
            {
                var last = new DateTime(c.Int("tongJiYear"), c.Int("tongJiMonth"), 1);
                return new JArray(Enumerable.Range(-11, 12).Select(i => last.AddMonths(i))
                    .Select(m => 销售汇总(c, p => p.Year == m.Year && p.Month == m.Month, new JObject { ["年月"] = m.ToString("yyyy-MM") })));
            },
        };

        /// <summary>销售额, 利润 and 客单 (slip count) of the approved sales slips whose date passes the test, in warehouse libID (0: all).</summary>
        static JObject 销售汇总(Call c, Func<DateTime, bool> 日期, JObject row)
        {
            var slips = c.T("PiaoOut").Where(p => (string)p["票状态"] == "已收款" && 日期((DateTime)p["日期"])
                && (c.Int("libID") == 0 || (int?)p["仓库ID"] == c.Int("libID"))).ToList();
            var ids = slips.Select(p => (int)p["销售票ID"]).ToHashSet();
            row["销售额"] = slips.Sum(p => (decimal)p["销售金额"]);
            row["利润"] = c.T("ZhangOut").Where(z => ids.Contains((int)z["销售票ID"])).Sum(z => (decimal)z["利润"]);
            row["客单"] = slips.Count;
            return row;
        }
    }
}
