// Stand-in for the product's server: receipts from customers and payments to suppliers against owed slips (PiaoOut /
// PiaoIn 欠款额), prepayments and their records (Customer_YingShou_Query, Supplier_Yingfu_Query). Money goes through
// 资金变动; a method "(顾客预收款)" / "(供应商预付款)" (使用预付款) draws on the customer's 预收款 / supplier's 预付款 instead.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StockServer
{
    static partial class Api
    {
        static readonly Dictionary<string, Func<Call, object>> 应收应付方法 = new Dictionary<string, Func<Call, object>>
        {
            ["customer_YingShou_Shenhe"] = c => 收付款(c, true, c.A["shouKuanCanShu"], "应收款", 0),
            ["supplier_YingFu_Shenhe"] = c => 收付款(c, false, c.A["fuKuanCanShu"], "应付款", 0),
            // The opening debt (期初欠款额) is paid off like a slip.
            ["supplier_QiChu_Shenhe"] = c => 收付款(c, false, c.A["fuKuanCanShu"], "期初应付", c.Int("supplierID")),
            ["customer_YuShou_ShenHe"] = c => 收付款(c, true, c.A["shouKuanCanShu"], "预收款", c.Int("customerID")),
            ["customer_YingShou_Query"] = c => 收付款记录(c, "Customer_YingShou_Query", c.Int("customerID")),
            ["supplier_Yingfu_Query"] = c => 收付款记录(c, "Supplier_Yingfu_Query", c.Int("supplierID")),
            // Voiding puts back what the payment moved: the slips' and supplier's debts, the prepayment and the accounts.
            ["supplier_Yingfu_ZuoFei"] = c =>
            {
                var r = 按ID(c, "Supplier_Yingfu_Query", "付款记录ID", c.Int("yingSFID"), "付款记录不存在");
                if ((string)r["是否已作废"] == "是")
                    throw new Refuse("该记录已作废");
                var s = 按ID(c, "Supplier", "供应商ID", (int)r["单位ID"], "供应商不存在");
                if ((decimal)s["预付款"] < (decimal)r["预款"])
                    throw new Refuse("预付款已使用，不能作废");
                s["预付款"] = (decimal)s["预付款"] - (decimal)r["预款"];
                s["期初欠款额"] = (decimal)s["期初欠款额"] + (decimal)r["期初"];
                s["应付额"] = (decimal)s["应付额"] + (decimal)r["期初"];
                foreach (var p in r["票明细"])
                {
                    var slip = 按ID(c, "PiaoIn", "入库票ID", (int)p["票ID"], "采购票不存在");
                    slip["付款额"] = (decimal)slip["付款额"] - (decimal)p["付款额"];
                    slip["优惠额"] = (decimal)slip["优惠额"] - (decimal)p["优惠额"];
                    slip["欠款额"] = (decimal)slip["欠款额"] + (decimal)p["付款额"] + (decimal)p["优惠额"];
                    s["应付额"] = (decimal)s["应付额"] + (decimal)p["付款额"] + (decimal)p["优惠额"];
                }
                foreach (var m in r["收款明细"])
                    if ((bool)m["使用预付款"])
                        s["预付款"] = (decimal)s["预付款"] + (decimal)m["金额"];
                    else if ((decimal)m["金额"] != 0)
                        资金变动(c, (int)m["资产分类ID"], (decimal)m["金额"], "付款作废", "", (string)r["单据号"]);
                r["是否已作废"] = "是";
                r["作废人员"] = 操作员名(c);
                r["作废时间"] = DateTime.Now;
                return true;
            },
        };

        /// <summary>A receipt (顾客) or payment: each 票明细 row pays off one slip's debt (付款额 + 优惠额 no more than its
        /// 欠款额), and so the customer's 应收额 / supplier's 应付额; a prepayment (来源 预收款/预付款) of 单位ID adds its 总金额
        /// to 预收款/预付款; 期初应付 takes it off the opening debt. Writes the record.</summary>
        static bool 收付款(Call c, bool 顾客, JToken p, string 来源, int 单位ID)
        {
            string table = 顾客 ? "PiaoOut" : "PiaoIn", slipID = 顾客 ? "销售票ID" : "入库票ID", 已付 = 顾客 ? "收款额" : "付款额", 应 = 顾客 ? "应收额" : "应付额";
            var 票明细 = (JArray)p["票明细"] ?? new JArray();
            var slips = 票明细.Select(x => 按ID(c, table, slipID, (int)x["票ID"], "单据不存在")).ToList();
            if (slips.Count > 0)
                单位ID = (int)slips[0][顾客 ? "顾客ID" : "供应商ID"];
            var unit = 顾客 ? 按ID(c, "Customer", "顾客ID", 单位ID, "顾客不存在") : 按ID(c, "Supplier", "供应商ID", 单位ID, "供应商不存在");
            for (int i = 0; i < slips.Count; i++)
            {
                decimal 付 = (decimal)票明细[i]["付款额"] + (decimal)票明细[i]["优惠额"], 欠 = (decimal)slips[i]["欠款额"];
                if (欠 >= 0 ? 付 > 欠 : 付 < 欠)
                    throw new Refuse(slips[i]["票号"] + "的" + (顾客 ? "收款额" : "付款额") + "加优惠额的和超出欠款额");
            }
            string 预款 = 顾客 ? "预收款" : "预付款";
            decimal 用预款 = p["收款明细"].Where(m => (bool)m["使用预付款"]).Sum(m => (decimal)m["金额"]);
            if (用预款 > (decimal)unit[预款])
                throw new Refuse(顾客 ? "顾客预收款金额不足" : "供应商预付款金额不足");
            decimal 期初 = 来源 == "期初应付" ? (decimal)p["总金额"] + (decimal)p["优惠额"] : 0, 预 = 来源 == 预款 ? (decimal)p["总金额"] : 0;
            if (期初 > (decimal)unit["期初欠款额"])
                throw new Refuse("付款额加优惠额的和超出期初欠款额");

            for (int i = 0; i < slips.Count; i++)
            {
                decimal 付款额 = (decimal)票明细[i]["付款额"], 优惠额 = (decimal)票明细[i]["优惠额"];
                slips[i][已付] = (decimal)slips[i][已付] + 付款额;
                slips[i]["优惠额"] = (decimal)slips[i]["优惠额"] + 优惠额;
                slips[i]["欠款额"] = (decimal)slips[i]["欠款额"] - 付款额 - 优惠额;
                unit[应] = (decimal)unit[应] - 付款额 - 优惠额;
            }
            unit[预款] = (decimal)unit[预款] - 用预款 + 预;
            if (期初 != 0)
            {
                unit["期初欠款额"] = (decimal)unit["期初欠款额"] - 期初;
                unit["期初已付额"] = (decimal)unit["期初已付额"] + (decimal)p["总金额"];
                unit["期初优惠额"] = (decimal)unit["期初优惠额"] + (decimal)p["优惠额"];
                unit[应] = (decimal)unit[应] - 期初;
            }
            string 单据号 = string.Join(",", slips.Select(s => (string)s["票号"]));
            foreach (var m in p["收款明细"].Where(m => !(bool)m["使用预付款"] && (decimal)m["金额"] != 0))
                资金变动(c, (int)m["资产分类ID"], 顾客 ? (decimal)m["金额"] : -(decimal)m["金额"], 来源, (string)p[顾客 ? "收款人" : "付款人"], 单据号);

            var records = c.T(顾客 ? "Customer_YingShou_Query" : "Supplier_Yingfu_Query");
            records.Add(new JObject
            {
                [顾客 ? "顾客" : "供应商"] = 顾客 ? unit["顾客名称"] : unit["供应商ID"], ["付款记录ID"] = 新ID(records, "付款记录ID"), ["单位ID"] = 单位ID,
                ["收款或付款"] = 顾客 ? "收款" : "付款", ["来源"] = 来源, ["单据号"] = 单据号, ["日期"] = p["日期"], ["金额"] = p["总金额"],
                ["优惠额"] = p["优惠额"], ["付款方式"] = string.Join(",", p["收款明细"].Select(m => (string)m["付款方式"])), ["付款人"] = p["付款人"],
                ["收款人"] = p["收款人"], ["操作员"] = 操作员名(c), ["已红冲"] = 0, ["备注"] = p["备注"], ["作废人员"] = "", ["作废时间"] = DateTime.MinValue,
                ["记录来源"] = 来源, ["是否已作废"] = "否", ["票明细"] = 票明细, ["收款明细"] = p["收款明细"], ["预款"] = 预, ["期初"] = 期初,
            });
            return true;
        }

        /// <summary>The records of the days startTime..endTime of one customer or supplier (0: all), newest first.</summary>
        static JArray 收付款记录(Call c, string table, int 单位ID) => new JArray(c.T(table)
            .Where(r => (单位ID == 0 || (int)r["单位ID"] == 单位ID) && ((DateTime)r["日期"]).Date >= ((DateTime)c.A["startTime"]).Date
                && ((DateTime)r["日期"]).Date <= ((DateTime)c.A["endTime"]).Date)
            .OrderByDescending(r => (int)r["付款记录ID"]));
    }
}
