// Stand-in for the product's server: the points-redemption settings (JiFenDuiXian: what is handed out for how many
// points) and a customer's points (Customer.积分) with their changes (JiFenBianHua), adjusted and redeemed here.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StockServer
{
    static partial class Api
    {
        static readonly Dictionary<string, Func<Call, object>> 积分方法 = new Dictionary<string, Func<Call, object>>
        {
            ["query_SetJiFen"] = c => new JArray(c.T("JiFenDuiXian").Where(j => Match(j, c.Str("goods"), "兑现商品"))),
            ["save_SetJiFen"] = c => 保存名称唯一(c, "setJiFen", "JiFenDuiXian", "积分兑现ID", "兑现商品", "该兑现商品已设置"),
            ["delete_SetJiFen"] = c => 删除行(c, "JiFenDuiXian", "积分兑现ID", c.Int("setJiFenID")),
            ["query_JiFenBianHua"] = c => 分页(c.T("JiFenBianHua").Where(r => (int)r["顾客ID"] == c.Int("customerID")
                && (DateTime)r["日期"] >= (DateTime)c.A["startTime"] && (DateTime)r["日期"] <= (DateTime)c.A["endTime"]).OrderByDescending(r => (DateTime)r["日期"]), c),
            ["shenHe_JiFenTiaoZheng"] = c =>
            {
                var k = 按ID(c, "Customer", "顾客ID", c.Int("customerID"), "顾客不存在");
                积分变化(c, k, (decimal)c.A["jiFen"] - (decimal)k["积分"], "积分调整 " + c.Str("beiZhu"));
                return true;
            },
            ["shenHe_JiFenDuiXian"] = c =>
            {
                var k = 按ID(c, "Customer", "顾客ID", c.Int("customerID"), "顾客不存在");
                var set = 按ID(c, "JiFenDuiXian", "积分兑现ID", c.Int("setJiFenID"), "积分兑现设置不存在");
                decimal used = (decimal)c.A["jiFen"];
                if (used > (decimal)k["积分"])
                    throw new Refuse("顾客积分不足");
                string what = $"{set["兑现商品"]}×{(decimal)c.A["count"]:0.##}";
                积分变化(c, k, -used, "积分兑现 " + what + " " + c.Str("beiZhu"));
                k["上次积分兑现"] = DateTime.Now.ToString("yyyy-MM-dd");
                k["上次兑现内容"] = what;
                return true;
            },
        };

        /// <summary>Moves the customer's 积分 by the change and logs it.</summary>
        static void 积分变化(Call c, JToken customer, decimal 变化, string 备注)
        {
            customer["积分"] = (decimal)customer["积分"] + 变化;
            var t = c.T("JiFenBianHua");
            t.Add(new JObject { ["积分变化ID"] = 新ID(t, "积分变化ID"), ["顾客ID"] = customer["顾客ID"], ["日期"] = DateTime.Now, ["积分"] = 变化, ["备注"] = 备注.Trim(), ["操作员"] = c.Str("operator") });
        }
    }
}
