/*
 * Drives the phone app through its finance screens against a test stock server and checks both the
 * screen text and the server's stored rows. Each test starts its own server, seeds rows into the
 * trial account set's data, opens one tile on the 开单 tab, then scripts taps and typing through the
 * PhoneJob base. The data object is shared with the server: seeded rows are what the app sees, and
 * server writes show up in the same objects the asserts read. Balances are checked through 余额,
 * which reads an account's 金额 straight from that data.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using StockServer;
using Xunit;

namespace Stock.Tests
{
    /// <summary>Funds, income and expense, transfers, receivables, payables, prepayments and points, each from its 开单 tile.</summary>
    public class FinanceJobsTests : PhoneJob, IDisposable
    {
        readonly StockServerHost server;
        readonly JObject data;

        /// <summary>
        /// The server has to exist before the base constructor runs, because the base needs its
        /// BaseUrl, so the public constructor starts it and passes it to this private one, which
        /// also keeps it for Dispose.
        /// </summary>
        public FinanceJobsTests() : this(StockServerHost.Start()) { }
        FinanceJobsTests(StockServerHost server) : base(server.BaseUrl)
        {
            this.server = server;
            // Seeded rows go into this object, not into copies, so the server sees them when the
            // app loads.
            data = server.帐套数据("888888", "试用帐套");
            // Adds a second account, the bank at 50, next to the existing cash account 1, which
            // the tests treat as starting at 0 unless they set it. Several worked numbers below
            // start from this 50.
            T("Finance_ZiChan").Add(new JObject { ["资产分类ID"] = 2, ["资产类别"] = "银行", ["名称"] = "工商银行", ["金额"] = 50m, ["图片编号"] = "", ["备注"] = "", ["停用"] = 0 });
            // Category 1 is the income category and category 2 the expense category; only the
            // expense one is counted as a cost.
            T("JingYingFenLei").Add(new JObject { ["经营分类ID"] = 1, ["收入或支出"] = "收入", ["名称"] = "房租收入", ["系统字段"] = "否", ["是否统计为费用"] = "否" });
            T("JingYingFenLei").Add(new JObject { ["经营分类ID"] = 2, ["收入或支出"] = "支出", ["名称"] = "水电费", ["系统字段"] = "否", ["是否统计为费用"] = "是" });
        }

        void IDisposable.Dispose()
        {
            // Shuts down the app session in the base class first, then stops the server it talks
            // to.
            Dispose();
            server.Dispose();
        }

        /// <summary>
        /// Creates the table as an empty array on first use, so seeding a table the account set
        /// lacks does not fail.
        /// </summary>
        JArray T(string table) => (JArray)(data[table] ??= new JArray());
        /// <summary>
        /// First throws if no row has that id, so a wrong seed fails at the lookup rather than in a
        /// later assert.
        /// </summary>
        JToken Row(string table, string id, int value) => T(table).First(r => (int)r[id] == value);
        decimal 余额(int account) => (decimal)Row("Finance_ZiChan", "资产分类ID", account)["金额"];

        /// <summary>
        /// Every test enters through the free-trial button, so it runs on the trial account set
        /// seeded above.
        /// </summary>
        void Open(string tile) => Do("tap 免费试用", "tab 开单", "tap " + tile);

        [Fact]
        public void Funds_BalancesMore_LedgerDetail_VoidReversesBalance()
        {
            // Cash 100, bank 50 and 30 receivable from customer 1 give the 180 total-assets figure
            // checked after expanding the extra info.
            Row("Finance_ZiChan", "资产分类ID", 1)["金额"] = 100m;
            Row("Customer", "顾客ID", 1)["应收额"] = 30m;
            // A single income entry of 20 into cash lets voiding it be checked as 100 − 20 = 80.
            T("ZiJinLiuShui").Add(new JObject
            {
                ["费用记录ID"] = 1, ["经营分类ID"] = 1, ["经营分类"] = "房租收入", ["资产分类ID"] = 1, ["资产分类"] = "现金", ["日期"] = DateTime.Now,
                ["金额"] = 20m, ["余额"] = 100m, ["收入或支出"] = "收入", ["经办人"] = "张三", ["自动记录"] = 0, ["是否自动记录"] = "否",
                ["操作员"] = "管理员", ["备注"] = "", ["已作废"] = "否", ["是否统计为费用"] = "否",
            });

            Open("资金管理");
            Assert.Contains("label \"现金\"\nlabel \"100\"\nlabel \"银行\"\nlabel \"50\"\n", Screen);
            Do("tap 显示更多信息");
            Assert.Contains("label \"总应收款\"\nlabel \"30\"\n", Screen);
            Assert.Contains("label \"总资产\"\nlabel \"180\"\n", Screen);

            Do("tap 流水");
            Assert.Contains("row 1: 房租收入 金额:20 资产分类:现金 收入或支出:收入", Screen);
            Do("row 1 1");
            Assert.Contains("label \"经办人：张三\"", Screen);
            // A long press on the first cell opens the row menu; voiding asks for confirmation
            // before it acts.
            Do("tap 关闭", "hold 1 1", "tap 作废", "answer 确定");
            Assert.DoesNotContain("row 1", Screen);
            // Voiding income takes its amount back out of the account: 100 − 20 = 80.
            Assert.Equal(80m, 余额(1));
            // Ticking the checkbox brings voided entries back into the list.
            Do("tap ☐");
            Assert.Contains("row 1: 房租收入", Screen);
        }

        [Fact]
        public void IncomeAndExpense_SavedToAccount_ExpenseSignForced()
        {
            Open("记收入");
            Do("row 1 房租收入");
            Assert.Contains("entry \"房租收入\" ()\n  label \"收入\"", Screen);
            // A negative amount typed for income is stored as positive: −120 becomes 120, so the
            // bank goes from 50 to 170.
            Do("pick #namepicker 工商银行", "type #Entry_金额 -120", "tap 确定");
            Assert.Contains("toast \"保存成功！\"", Screen);
            Assert.Equal(170m, 余额(2));

            Do("tap 记支出", "row 1 水电费", "tap 确定");
            // Saving the expense with no amount typed is refused with this toast.
            Assert.Contains("toast \"收入金额必须小于0\"", Screen);
            Do("type #Entry_金额 30", "tap 确定");
            Assert.Contains("toast \"保存成功！\"", Screen);
            // An expense is stored with a negative sign: typing 30 records −30, and cash goes from
            // 0 to −30.
            Assert.Equal(-30m, 余额(1));
            var ledger = T("ZiJinLiuShui").Select(r => (string)r["经营分类"] + (decimal)r["金额"] + (string)r["资产分类"]);
            // The ledger rows appear in save order, each with its signed amount and the account it
            // hit.
            Assert.Equal(new[] { "房租收入120工商银行", "水电费-30现金" }, ledger);
        }

        [Fact]
        public void Transfer_SameAccountRefused_MovesBetweenAccounts()
        {
            Open("资金管理");
            // From and to both default to cash, so the first save is refused.
            Do("tap 记流转", "type #Entry_金额 20", "tap 保存");
            Assert.Contains("toast \"不能够从现金到现金\"", Screen);
            Do("pick #Pikcer_从 工商银行", "tap 保存");
            Assert.Contains("toast \"保存成功！\"", Screen);
            // Moving 20 from the bank to cash: bank 50 − 20 = 30, cash 0 + 20 = 20. The funds
            // screen shows the same figures.
            Assert.Equal(30m, 余额(2));
            Assert.Equal(20m, 余额(1));
            Assert.Contains("label \"现金\"\nlabel \"20\"\nlabel \"银行\"\nlabel \"30\"\n", Screen);
        }

        /// <summary>
        /// Adds customer 2 by copying customer 1's row, so it has every field the server expects.
        /// It returns the stored row itself, so callers can change its fields afterward and read
        /// back what the server writes.
        /// </summary>
        JToken 张三()
        {
            var k = (JObject)Row("Customer", "顾客ID", 1).DeepClone();
            k["顾客ID"] = 2;
            k["顾客名称"] = "张三";
            // Marked as not the default customer, so lists that skip the default customer still
            // show it.
            k["是否默认顾客"] = 0;
            T("Customer").Add(k);
            return k;
        }

        [Fact]
        public void Prepayment_ReceivedIntoAccount_CustomerPrepaymentRises()
        {
            张三();
            Open("预收管理");
            // The default filter finds nothing to show until the condition is changed to all
            // customers.
            Assert.Contains("toast \"没有更多数据\"", Screen);
            Do("pick #Picker_条件 显示所有的顾客", "row 1 张三");
            // The payment picker lists each account, with cash preselected.
            Assert.Contains("picker #Picker_收款方式 \"现金\" [现金|工商银行]", Screen);
            // 100 paid into the bank raises the bank from 50 to 150 and the customer's prepayment
            // from 0 to 100. It also writes one receipt record with source 预收款.
            Do("pick #Picker_收款方式 工商银行", "type #Entry_收款金额 100", "type 收款人 李四", "tap 收款", "answer 确定");
            Assert.Contains("row 2: 张三 预收款：100", Screen);
            Assert.Equal(100m, (decimal)Row("Customer", "顾客ID", 2)["预收款"]);
            Assert.Equal(150m, 余额(2));
            Assert.Equal(("预收款", "李四", 100m), ((string)T("Customer_YingShou_Query")[0]["来源"], (string)T("Customer_YingShou_Query")[0]["收款人"], (decimal)T("Customer_YingShou_Query")[0]["金额"]));
        }

        [Fact]
        public void RedemptionSettings_AddAndEdit()
        {
            Open("积分兑换设置");
            // The first redemption item gets id 1, which the later lookup relies on.
            Do("tap 新增", "type 兑现商品 毛巾", "type 兑现积分 30", "tap 保存");
            Assert.Contains("row 1: 毛巾 兑现积分：30", Screen);
            Do("row 1 毛巾", "type 兑现积分 40", "type 备注 夏季", "tap 保存");
            Assert.Contains("row 1: 毛巾 兑现积分：40 夏季", Screen);
            Assert.Equal(40m, (decimal)Row("JiFenDuiXian", "积分兑现ID", 1)["兑现积分"]);
        }

        [Fact]
        public void Points_CustomerRequired_AdjustAndRedeem()
        {
            // Starts customer 2 with 100 points, with one 30-point item to redeem.
            张三()["积分"] = 100m;
            T("JiFenDuiXian").Add(new JObject { ["积分兑现ID"] = 1, ["兑现商品"] = "毛巾", ["兑现积分"] = 30m, ["备注"] = "" });
            Open("积分兑换管理");
            Do("tap 积分兑现");
            // Redeeming before a customer is chosen is refused.
            Assert.Contains("toast \"请选择顾客!\"", Screen);

            Do("tap 选择顾客", "tap 搜索", "row 2 张三");
            Assert.Contains("label \"积分：100\"", Screen);
            // Setting the new total to 120 records the difference, +20, dated today with the note.
            Do("tap 积分调整", "type 新积分 120", "type 备注 奖励", "tap 确定");
            Assert.Contains("label \"积分：120\"", Screen);
            Assert.Contains("row 1: " + DateTime.Today.ToString("yyyy-MM-dd") + " +20 积分调整 奖励", Screen);

            Do("tap 积分兑现", "pick #Picker_SelectGoods 毛巾", "type #entry_兑现数量 2", "tap 确认");
            // Redeeming 2 of the 30-point item takes 60 points: 120 − 60 = 60, both on screen and
            // in the stored customer row.
            Assert.Contains("label \"积分：60\"", Screen);
            Assert.Contains("-60 积分兑现 毛巾×2", Screen);
            Assert.Equal(60m, (decimal)Row("Customer", "顾客ID", 2)["积分"]);
        }

        [Fact]
        public void Receivables_CollectSlips_CustomerDebtFalls_Records()
        {
            var 顾客 = 张三();
            (顾客["应收额"], 顾客["预收款"]) = (300m, 100m);
            foreach (var (id, 金额) in new[] { (1, 200m), (2, 100m) })
                T("PiaoOut").Add(new JObject
                {
                    ["销售票ID"] = id, ["票号"] = "XS00" + id, ["日期"] = DateTime.Today, ["时间"] = DateTime.Now, ["顾客ID"] = 2, ["仓库ID"] = 1,
                    ["销售方式"] = "销售出库", ["票状态"] = "已收款", ["品种数"] = 1, ["销售金额"] = 金额, ["成本"] = 0m, ["利润"] = 金额,
                    ["收款额"] = 0m, ["收银"] = 0m, ["优惠额"] = 0m, ["欠款额"] = 金额, ["审核欠款额"] = 金额, ["付款方式"] = "(欠款)",
                    ["收款员"] = "管理员", ["操作员"] = "管理员", ["本次积分"] = 0m,
                });
            Open("应收管理");
            Assert.Contains("row 1: 张三 应收额：300", Screen);
            Do("row 1 张三", "row 1 XS001", "tap 收款", "type 优惠额 10", "tap 收款");
            // A discount of 10 on the 200 slip is refused while the amount collected is still at
            // its default, so the sum exceeds 200.
            Assert.Contains("toast \"总收款金额+总优惠金额 不能大于总应收金额\"", Screen);
            // 190 collected plus 10 discount clears the 200 slip, so the amount owed falls from
            // 300 to 100.
            Do("type 收款额 190", "type 收款人 李四", "tap 收款", "answer 确认");
            Assert.Contains("row 1: 张三 应收额：100", Screen);
            var slip = Row("PiaoOut", "销售票ID", 1);
            // The slip now shows 190 collected, 10 discount and 0 owed. The 190 lands in cash, the
            // default payment account.
            Assert.Equal((190m, 10m, 0m, 190m), ((decimal)slip["收款额"], (decimal)slip["优惠额"], (decimal)slip["欠款额"], 余额(1)));

            Do("row 1 张三", "tap 收款纪录");
            Assert.Contains("应收款 金额：190 优惠：10 现金 XS001 收款人：李四", Screen);
            // Paying the 100 slip from prepayment clears both the debt and the prepayment to 0.
            // Cash stays at 190.
            Do("back", "row 1 XS002", "tap 收款", "pick #Picker_付款方式 (顾客预收款)", "tap 收款", "answer 确认");
            Assert.Equal((0m, 0m, 0m, 190m), ((decimal)顾客["应收额"], (decimal)顾客["预收款"], (decimal)Row("PiaoOut", "销售票ID", 2)["欠款额"], 余额(1)));
        }

        [Fact]
        public void Payables_PaySlips_SupplierDebtFalls_VoidPutsItBack()
        {
            // Cash 500 and 300 owed to the default supplier, made up of two unpaid receipts of 200
            // and 100.
            Row("Finance_ZiChan", "资产分类ID", 1)["金额"] = 500m;
            Row("Supplier", "供应商ID", 1)["应付额"] = 300m;
            foreach (var (id, 金额) in new[] { (1, 200m), (2, 100m) })
                T("PiaoIn").Add(new JObject
                {
                    ["入库票ID"] = id, ["供应商ID"] = 1, ["仓库ID"] = 1, ["入库方式"] = "采购入库", ["日期"] = DateTime.Today, ["票号"] = "CG00" + id,
                    ["时间"] = DateTime.Now, ["品种数"] = 1, ["入库金额"] = 金额, ["付款方式"] = "(全额欠款)", ["付款额"] = 0m, ["欠款额"] = 金额, ["优惠额"] = 0m, ["票状态"] = "已入库",
                });
            Open("应付管理");
            Assert.Contains("row 1: 默认供应商 应付额：300", Screen);
            Do("row 1 默认供应商", "row 1 CG001", "tap 付款", "type 优惠额 10", "tap 付款");
            Assert.Contains("toast \"总付款金额+总优惠金额 不能大于总应付金额\"", Screen);
            // 190 paid plus 10 discount settles the 200 receipt, so the amount owed falls from 300
            // to 100 and cash from 500 to 310.
            Do("type 付款额 190", "tap 付款", "answer 确认");
            Assert.Contains("row 1: 默认供应商 应付额：100", Screen);
            var slip = Row("PiaoIn", "入库票ID", 1);
            Assert.Equal((190m, 10m, 0m, 310m), ((decimal)slip["付款额"], (decimal)slip["优惠额"], (decimal)slip["欠款额"], 余额(1)));

            Do("row 1 默认供应商", "tap 付款纪录");
            Assert.Contains("金额：190 优惠：10", Screen);
            // Voiding that payment record marks it voided and puts everything back: the receipt
            // owes 200 again, the supplier 300, and cash returns to 500.
            Do("hold 1 1", "tap 作废", "answer 确定");
            Assert.Contains("作废：是", Screen);
            Assert.Equal((200m, 300m, 500m), ((decimal)slip["欠款额"], (decimal)Row("Supplier", "供应商ID", 1)["应付额"], 余额(1)));
        }
    }
}
