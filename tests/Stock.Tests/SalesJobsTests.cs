/*
 * Drives sales, sales returns, sales orders and the four sales queries through the App against a
 * StockServerHost. The trial account set gains 可乐 (cost 2, price 3, 10 in stock) and a second
 * customer 张三. The job tests build and approve slips on screen, then read stock, customer debt and
 * points, cash, and slip state back from the server's JSON as tuples; they also reverse and delete
 * what they made. The query tests put approved and draft slips or orders straight into the JSON
 * and check which ones each screen lists and totals.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using StockServer;
using Xunit;

namespace Stock.Tests
{
    /// <summary>Sales, sales returns, sales orders and the sales queries. Goods, stock and slips to query are put straight
    /// into the server's data; what an approval moves is read back from there.</summary>
    public class SalesJobsTests : PhoneJob, IDisposable
    {
        readonly StockServerHost server;
        readonly JObject data;

        public SalesJobsTests() : this(StockServerHost.Start()) { }
        SalesJobsTests(StockServerHost server) : base(server.BaseUrl)
        {
            this.server = server;
            data = server.帐套数据("888888", "试用帐套");
            商品(1, "可乐", 2m);
            // 张三 is a copy of the first customer with ID 2 and 是否默认顾客 set to 0, so sales on credit
            // to him are allowed where the default customer's are refused.
            var customer = (JObject)data["Customer"][0].DeepClone();
            customer["顾客ID"] = 2;
            customer["顾客名称"] = "张三";
            customer["是否默认顾客"] = 0;
            ((JArray)data["Customer"]).Add(customer);
        }

        void IDisposable.Dispose()
        {
            Dispose();
            server.Dispose();
        }

        /// <summary>Goods sold at 3, with 10 in stock in the warehouse at the given cost.</summary>
        void 商品(int id, string 品名, decimal 进价)
        {
            ((JArray)data["Goods"]).Add(new JObject { ["商品ID"] = id, ["品名"] = 品名, ["单位"] = "瓶", ["零售价"] = 3m, ["是否已停用"] = "否" });
            ((JArray)data["NowLib"]).Add(new JObject
            {
                ["库存ID"] = id, ["商品ID"] = id, ["仓库ID"] = 1, ["供应商ID"] = 0, ["批号"] = "", ["进价"] = 进价, ["数量"] = 10m,
                ["入库日期"] = DateTime.Now, ["销完日期"] = DateTime.MinValue, ["有效期"] = DateTime.MinValue, ["序列号"] = "", ["备注"] = "",
            });
        }

        JToken 张三 => data["Customer"][1];
        /// <summary>
        /// The stock of the first NowLib row, which is 可乐's original batch.
        /// </summary>
        decimal 库存 => (decimal)data["NowLib"][0]["数量"];
        /// <summary>
        /// The first Finance_ZiChan row, which the tests read as cash.
        /// </summary>
        decimal 现金 => (decimal)data["Finance_ZiChan"][0]["金额"];

        /// <summary>
        /// Starts from the trial login, so it is only called once per test.
        /// </summary>
        string 新单(string tile) => Do("tap 免费试用", "tab 开单", "tap " + tile, "tap 新增");
        string 选张三() => Do("tap 零售顾客", "tap 搜索", "row #lv_Customer 张三");
        /// <summary>
        /// Searches by name, takes the first matching row and saves without typing a quantity,
        /// which gives one unit.
        /// </summary>
        string 加商品(string 品名) => Do("tap 添加商品", "type 名称/拼音码/条码 " + 品名, "tap 搜索", "row 1 " + 品名, "tap 保存", "tap 选好了");

        [Fact]
        public void SalesOut_FromChosenBatch_PartlyOnCredit_StockDebtPointsHomeFigures_PrintCopyReverseDelete()
        {
            // Adds a second batch B2 of 可乐 with ID 9 and 10 units, copied from the first batch.
            var batch = (JObject)data["NowLib"][0].DeepClone();
            batch["库存ID"] = 9;
            batch["批号"] = "B2";
            ((JArray)data["NowLib"]).Add(batch);
            Do("tap 免费试用", "tab 设置", "tap 打印设置", "tap 保存");
            Do("tab 开单", "tap 销售出库", "tap 新增");
            选张三();
            Do("tap 添加商品", "type 名称/拼音码/条码 可", "tap 搜索", "row 1 可乐");
            Assert.Contains("row 2: 总仓库 批号:B2 数量:10 进价:2", Screen);
            Do("row #lv_库存 B2", "tap 保存", "tap 选好了");
            Assert.Contains("row 1: 可乐 数量:1 售价:3 金额:3", Screen);
            Do("tap 审核收款");
            Assert.Contains("picker #Picker_收款方式 \"现金\" [现金|(顾客预收款)|(欠款)]", Screen);
            Do("type #entry_收款金额 1");
            // A total of 3 with 1 paid leaves 2 owed.
            Assert.Contains("label \"欠款：\"\nlabel \"2\"", Screen);
            Do("tap 确认收款", "answer 确认");
            Assert.Contains("toast \"审核销售票成功\"", Screen);
            // Only B2 falls, to 9, while the first batch stays at 10. 张三 owes 2 and has 3 points,
            // and cash rises by 1.
            Assert.Equal((10m, 9m, 2m, 3m, 1m), (库存, (decimal)batch["数量"], (decimal)张三["应收额"], (decimal)张三["积分"], 现金));
            Assert.Equal(3m, (decimal)data["JiFenBianHua"].Single()["积分"]);
            // The home page shows sales of 3 and a profit of 3 − 2 = 1.
            Assert.Contains("label \"今日销售额\"\nimage zhengyan.png\nlabel \"3.0元\"\nlabel \"今日利润\"\nlabel \"1.0元\"", Do("back", "tab 首页"));

            // Setting 预收款 to 5 before printing makes the receipt show a prepayment balance of 5.
            张三["预收款"] = 5m;
            Do("tab 开单", "tap 销售出库", "tap 审核单", "row #listViewOld 1", "tap liebiao.png", "tap 打印");
            Assert.Contains("打印 蓝牙打印机", Screen);
            Assert.Contains("3元*1瓶=3元", Screen);
            Assert.Contains("预收款余额 5元", Screen);
            Do("tap liebiao.png", "tap 复制票", "answer 确定", "tap 草稿单");
            Assert.Contains("row 1: 张三 票号:XS", Screen);

            // Reversing the approval puts B2 back to 10 and clears 张三's debt and points as well as
            // the cash.
            Do("tap 审核单", "row #listViewOld 1", "tap liebiao.png", "tap 反审核", "answer 确定");
            Assert.Equal((10m, 0m, 0m, 0m), ((decimal)batch["数量"], (decimal)张三["应收额"], (decimal)张三["积分"], 现金));
            Do("tap 草稿单");
            Assert.Contains("row 2: 张三", Screen);
            // Deleting the second draft leaves a single PiaoOut slip on the server.
            Do("row #listViewNew 2", "tap liebiao.png", "tap 删除草稿", "answer 确认");
            Assert.DoesNotContain("row 2:", Screen);
            Assert.Single(data["PiaoOut"]);
        }

        [Fact]
        public void SalesOut_Refusals_BelowCostWithoutRight_ChangeOnNonCashMethod_DebtOfDefaultCustomer()
        {
            // 雪碧 costs 5 but sells at 3. Right 261 is removed from operator 1, and a bank asset
            // 银行卡 is added as a second payment method.
            商品(2, "雪碧", 5m);
            ((JArray)data["OperatorRight"]["1"]).First(r => (int)r == 261).Remove();
            ((JArray)data["Finance_ZiChan"]).Add(new JObject { ["资产分类ID"] = 2, ["资产类别"] = "银行", ["名称"] = "银行卡", ["金额"] = 0m, ["图片编号"] = "", ["备注"] = "", ["停用"] = 0 });

            Do("tap 免费试用", "tab 开单", "tap kaidanjiahao.png");
            加商品("雪碧");
            Do("tap 审核收款");
            // Without right 261, selling below cost is refused at 审核收款.
            Assert.Contains("toast \"没有低于进价销售权,雪碧的进价低于售价,不允许审核收款!\"", Screen);
            Do("row #lv_明细 1", "tap 删除帐", "answer 确定");
            加商品("可乐");
            // Paying 5 against 3 by card would need change, which a non-cash method refuses.
            Do("tap 审核收款", "pick #Picker_收款方式 银行卡", "type #entry_收款金额 5", "tap 确认收款");
            Assert.Contains("toast \"非现金付款方式不允许找零\"", Screen);
            // Paying 1 in cash leaves 2 owed, which is refused for the default customer.
            Do("pick #Picker_收款方式 现金", "type #entry_收款金额 1", "tap 确认收款");
            Assert.Contains("toast \"默认顾客不允许欠款\"", Screen);
            // None of the refusals approve anything, so the slip stays a draft and stock stays at
            // 10.
            Assert.Equal("草稿", (string)data["PiaoOut"].Single()["票状态"]);
            Assert.Equal(10m, 库存);
        }

        [Fact]
        public void SalesReturn_RefundNotPositive_PartRefundLeavesDebt_GoodsBackIntoStock_ApprovedReturnReopensAndReverses()
        {
            新单("销售退货");
            选张三();
            Do("pick #Picker_仓库 总仓库");
            Do("tap 添加商品", "type 名称/拼音码/条码 可", "tap 搜索", "row 1 可乐", "type #entry_数量 2", "tap 保存", "tap 选好了");
            // The return line is stored with quantity -2, so its amount is -6.
            Assert.Contains("row 1: 可乐 数量:-2 售价:3 金额:-6", Screen);
            Do("tap 审核收款", "type #entry_收款金额 5", "tap 确认收款");
            Assert.Contains("toast \"收款金额不允许为正数\"", Screen);
            // Refunding 4 of the 6 leaves a debt of -2.
            Do("type #entry_收款金额 -4");
            Assert.Contains("label \"欠款：\"\nlabel \"-2\"", Screen);
            Do("tap 确认收款", "answer 确认");
            Assert.Contains("toast \"审核销售票成功\"", Screen);
            // Stock rises to 10 + 2 = 12, cash falls to -4, and 张三 has -2 owed and -6 points.
            Assert.Equal((12m, -4m, -2m, -6m), (库存, 现金, (decimal)张三["应收额"], (decimal)张三["积分"]));

            Do("tap 审核单", "row #listViewOld 1");
            Assert.Contains("page ModalPage/EditPiaoOutTuiHuoView", Screen);
            // An approved return opens without the 审核收款 button.
            Assert.DoesNotContain("button \"审核收款\"", Screen);
            Do("tap liebiao.png", "tap 反审核", "answer 确定");
            Assert.Equal((10m, 0m, 0m, 0m), (库存, 现金, (decimal)张三["应收额"], (decimal)张三["积分"]));
            Assert.Contains("row 1: 张三 票号:XT", Do("tap 草稿单"));
            // The reversed return is deleted, and a new one is made for the default customer.
            Do("row #listViewNew 1", "tap liebiao.png", "tap 删除草稿", "answer 确认", "tap 新增", "pick #Picker_仓库 总仓库");
            加商品("可乐");
            // Confirming without typing an amount approves the return.
            Do("tap 审核收款", "tap 确认收款", "answer 确认");
            Assert.Contains("toast \"审核销售票成功\"", Screen);
            Assert.DoesNotContain("只有草稿才允许审核", Screen);
            Assert.Contains("row 1: 零售顾客 票号:XT", Do("tap 审核单"));
        }

        [Fact]
        public void SalesOrder_ApprovedWithoutPayment_Reversed_Deleted_NoStockMoves()
        {
            新单("销售订单");
            选张三();
            加商品("可乐");
            // One unit at 3 gives an order amount of 3.
            Assert.Contains("label \"订单金额:3\"", Screen);
            Do("tap 审核", "answer 确定", "tap 审核单");
            Assert.Contains("row 1: 张三 票号:DD", Screen);
            var line = data["ZhangOutOrder"].Single();
            // Approval only changes the order's state: its line has 已销售 0 and 未出库 1.
            Assert.Equal(("已审核", 0m, 1m), ((string)data["PiaoOutOrder"][0]["状态"], (decimal)line["已销售"], (decimal)line["未出库"]));

            Do("row #listViewOld 1", "tap liebiao.png", "tap 反审核", "answer 确定", "tap 草稿单", "row 1 张三", "tap liebiao.png", "tap 删除", "answer 确认");
            Assert.Empty(data["PiaoOutOrder"]);
            // Approving, reversing and deleting the order never moved stock.
            Assert.Equal(10m, 库存);
        }

        /// <summary>An approved sales slip of one line of 可乐 (cost 2, price 3).</summary>
        void 销售票(int id, int 顾客ID, decimal 数量, decimal 收款额, string 状态 = "已收款")
        {
            ((JArray)data["PiaoOut"]).Add(new JObject
            {
                ["销售票ID"] = id, ["票号"] = "XS" + id, ["顾客ID"] = 顾客ID, ["仓库ID"] = 1, ["销售方式"] = "销售出库", ["日期"] = DateTime.Now.Date,
                ["票状态"] = 状态, ["品种数"] = 1, ["销售金额"] = 3 * 数量, ["成本"] = 2 * 数量, ["利润"] = 数量, ["收款额"] = 收款额,
                ["优惠额"] = 0m, ["欠款额"] = 3 * 数量 - 收款额, ["业务员"] = "管理员", ["付款方式"] = "现金",
            });
            ((JArray)data["ZhangOut"]).Add(new JObject
            {
                ["销售帐ID"] = id, ["销售票ID"] = id, ["商品ID"] = 1, ["仓库ID"] = 1, ["帐供应商ID"] = 0, ["进价"] = 2m, ["卖价"] = 3m,
                ["数量"] = 数量, ["销售金额"] = 3 * 数量, ["成本金额"] = 2 * 数量, ["利润"] = 数量, ["时间"] = DateTime.Now,
            });
        }

        /// <summary>
        /// Seeds three slips. XS1 sells 2 to 张三 with 4 paid and 2 owed, XS2 sells 1 to the default
        /// customer with 3 paid, and XS3 is a draft of 5 for 张三.
        /// </summary>
        string 查询(string tile)
        {
            销售票(1, 2, 2m, 4m);
            销售票(2, 1, 1m, 3m);
            销售票(3, 2, 5m, 0m, "草稿");
            return Do("tap 免费试用", "tab 查询", "tap " + tile);
        }

        [Fact]
        public void SalesSlipQuery_ApprovedSlips_Totals_StateFilter_Lines()
        {
            查询("销售单查询");
            Assert.Contains("row 1: 零售顾客 日期：" + DateTime.Now.ToString("yyyy-MM-dd") + " 票号：XS2 销售额：3", Screen);
            Assert.Contains("row 2: 张三", Screen);
            Assert.DoesNotContain("XS3", Screen);
            Do("tap liebiao.png", "tap 合计信息");
            // Approved totals are 6 + 3 = 9 sold and 4 + 3 = 7 received, with 2 owed; the draft
            // XS3 is left out.
            Assert.Contains("button \"销售总金额：9\"\n  button \"收款总额：7\"\n  button \"总欠款额：2\"", Screen);

            // The draft filter lists only XS3, at 5 × 3 = 15.
            Do("back", "pick #Picker_票状态选择 草稿", "tap 查询");
            Assert.Contains("row 1: 张三 日期：", Screen);
            Assert.Contains("票号：XS3 销售额：15", Screen);
            Assert.DoesNotContain("row 2:", Screen);
            Do("row 1 张三");
            Assert.Contains("row 1: 可乐 单位：瓶 数量：5 卖价：3 销售金额：15", Screen);
        }

        [Fact]
        public void SalesDetailQuery_PerGoodsSum_Totals_SlipLinesOfTheGoods()
        {
            查询("销售明细查询");
            // The 3 units are XS1's 2 plus XS2's 1, while the draft's 5 is not counted.
            Assert.Contains("row 1: 可乐 日期：" + DateTime.Now.ToString("yyyy-MM-dd") + " 数量：3", Screen);
            Do("tap liebiao.png", "tap 合计信息");
            Assert.Contains("button \"总数量：3\"\n  button \"销售总金额：9\"", Screen);
            Do("back", "row 1 可乐");
            Assert.Contains("row 1: 张三 票号：XS1 日期：" + DateTime.Now.ToString("yyyy-MM-dd") + " 数量：2 单位：瓶 售价：3 销售额：6", Screen);
            Assert.Contains("row 2: 零售顾客 票号：XS2", Screen);
            Assert.DoesNotContain("XS3", Screen);
        }

        /// <summary>
        /// Creates the order tables if they are missing, then adds one order for 张三 and one line of
        /// 可乐 at 3, with nothing yet sold or sent out.
        /// </summary>
        void 订单(int id, string 状态, decimal 数量)
        {
            ((JArray)(data["PiaoOutOrder"] ??= new JArray())).Add(new JObject
            {
                ["订单票ID"] = id, ["票号"] = "DD" + id, ["顾客ID"] = 2, ["品种数"] = 1, ["交货日期"] = DateTime.Now.Date, ["录入日期"] = DateTime.Now.Date,
                ["备注"] = "", ["操作员"] = "管理员", ["经办人"] = "默认员工", ["状态"] = 状态, ["订单金额"] = 3 * 数量,
            });
            ((JArray)(data["ZhangOutOrder"] ??= new JArray())).Add(new JObject
            {
                ["订单帐ID"] = id, ["订单票ID"] = id, ["商品ID"] = 1, ["售价"] = 3m, ["数量"] = 数量, ["折扣"] = 0m, ["订单金额"] = 3 * 数量,
                ["帐备注"] = "", ["已销售"] = 0m, ["未出库"] = 数量,
            });
        }

        [Fact]
        public void SalesOrderQuery_ApprovedOrders_StateFilter_Lines()
        {
            订单(1, "已审核", 2m);
            订单(2, "草稿", 4m);
            Do("tap 免费试用", "tab 查询", "tap 销售订单查询");
            Assert.Contains("row 1: 张三 票号：DD1 交货日期：" + DateTime.Now.ToString("yyyy-MM-dd") + " 品种数：1 订单金额：6", Screen);
            // The approved list hides the draft DD2 until the state filter selects 草稿.
            Assert.DoesNotContain("DD2", Screen);
            Do("pick #Picker_票状态选择 草稿", "tap 查询");
            Assert.Contains("row 1: 张三 票号：DD2", Screen);
            Do("row 1 张三");
            Assert.Contains("row 1: 可乐 单位：瓶 数量：4 售价：3 订单总额：12", Screen);
        }

        [Fact]
        public void SalesOrderDetailQuery_PerGoodsSum_OrderLines_Totals()
        {
            订单(1, "已审核", 2m);
            订单(2, "已审核", 4m);
            订单(3, "草稿", 8m);
            Do("tap 免费试用", "tab 查询", "tap 销售订单明细查询");
            // Orders 1 and 2 are approved, giving 2 + 4 = 6 units and 18; the draft order 3 is
            // left out.
            Assert.Contains("row 1: 可乐 单位：瓶 数量：6 订单总额：18", Screen);
            Do("row 1 可乐");
            Assert.Contains("row 1: 张三 票号：DD1", Screen);
            Assert.Contains("row 2: 张三 票号：DD2", Screen);
            Do("tap liebiao.png", "tap 合计信息");
            // The two approved order lines give a record count of 2.
            Assert.Contains("button \"总数量：6\"\n  button \"记录数：2\"\n  button \"订单金额：18\"", Screen);
        }
    }
}
