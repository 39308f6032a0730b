/*
 * Drives the App's main window against a StockServerHost started for each test. The first test
 * puts sales slips, a profit line and one goods item into the trial account set, then checks the
 * home figures, the swipe refresh after a purchase, the eye mask and each tab. The second test
 * logs out and then leaves the App with two back presses. The server data is changed before the
 * App first reads it, and the screen text is checked after each step.
 */
using System;
using Newtonsoft.Json.Linq;
using StockServer;
using Xunit;

namespace Stock.Tests
{
    /// <summary>The main window: the home page's figures and the tabs, logging out, leaving with the back key.</summary>
    public class HomeJobsTests : PhoneJob, IDisposable
    {
        readonly StockServerHost server;

        /// <summary>
        /// The host is started first and passed to the private constructor, so its BaseUrl can
        /// reach the PhoneJob base call and the host can still be kept in a field.
        /// </summary>
        public HomeJobsTests() : this(StockServerHost.Start()) { }
        HomeJobsTests(StockServerHost server) : base(server.BaseUrl) { this.server = server; }

        /// <summary>
        /// The explicit IDisposable implementation is what the interface call reaches; it runs
        /// PhoneJob.Dispose for the phone and data folder, then stops the server.
        /// </summary>
        void IDisposable.Dispose()
        {
            Dispose();
            server.Dispose();
        }

        [Fact]
        public void Home_FiguresFromApprovedSales_SwipeRefreshesAfterPurchase_EyeMasks_TabsOpen()
        {
            var data = server.帐套数据("888888", "试用帐套");
            // Slip 1 is paid today at 100.5, slip 2 is a draft and slip 3 was paid a month ago, so
            // today's and this month's sales are both 100.5 and the visitor count is 1. The
            // ZhangOut row for slip 1 gives today's profit of 30.5.
            DateTime now = DateTime.Now;
            ((JArray)data["PiaoOut"]).Add(new JObject { ["销售票ID"] = 1, ["日期"] = now, ["票状态"] = "已收款", ["销售金额"] = 100.5m });
            ((JArray)data["PiaoOut"]).Add(new JObject { ["销售票ID"] = 2, ["日期"] = now, ["票状态"] = "草稿", ["销售金额"] = 50m });
            ((JArray)data["PiaoOut"]).Add(new JObject { ["销售票ID"] = 3, ["日期"] = now.AddMonths(-1), ["票状态"] = "已收款", ["销售金额"] = 70m });
            ((JArray)data["ZhangOut"]).Add(new JObject { ["销售票ID"] = 1, ["利润"] = 30.5m });
            ((JArray)data["Goods"]).Add(new JObject { ["商品ID"] = 1, ["品名"] = "可乐", ["预警下限"] = 5m, ["是否已停用"] = "否" });

            Do("tap 免费试用");
            Assert.Contains("page ShouYeView", Screen);
            Assert.Contains("label \"今日销售额\"\nimage zhengyan.png\nlabel \"100.5元\"\nlabel \"今日利润\"\nlabel \"30.5元\"\n"
                + "label \"今日来客量\"\nlabel \"1单\"\nlabel \"本月销售额\"\nlabel \"100.5元\"\n", Screen);
            Assert.Contains("label \"1种商品低于预警库存\"", Screen);
            // Buying 10 of 可乐 lifts it above its warning floor of 5, yet the home count stays at 1
            // until the page is swiped down.
            Do("tab 开单", "tap 采购入库", "tap 新增", "tap 添加商品", "tap 搜索", "tap 可乐", "type #Entry_数量 10", "type #Entry_进价 2", "tap 保存",
                "tap 选好了", "tap 审核收款", "tap 审核", "answer 确认", "back", "tab 首页");
            Assert.Contains("label \"1种商品低于预警库存\"", Screen);
            Assert.Contains("label \"0种商品低于预警库存\"", Do("swipe 今日销售额 down"));

            Do("tap zhengyan.png");
            Assert.Contains("image biyan.png", Screen);
            Assert.DoesNotContain("元\"", Screen);
            // Splitting on the mask label gives one more piece than the number of matches, so this
            // checks that exactly four figures are masked.
            Assert.Equal(4, Screen.Split("label \"******\"").Length - 1);

            Assert.Contains("label \"顾客类型\"", Do("tab 资料"));
            Do("tab 开单");
            foreach (var tile in new[] { "采购入库", "销售出库", "库存盘点", "资金管理", "积分兑换设置" })
                Assert.Contains("label \"" + tile + "\"", Screen);
            Assert.Contains("label \"库存查询\"", Do("tab 查询"));
            Assert.Contains("label \"系统设置\"", Do("tab 设置"));
        }

        [Fact]
        public void Logout_BackToCardScreen_BackTwiceExits()
        {
            Do("tap 免费试用");
            // With no seeded slips, the trial's figures start at zero.
            Assert.Contains("label \"0.0元\"", Screen);
            Assert.Contains("label \"0单\"", Screen);

            Do("tap liebiao.png", "tap 退出登录");
            Assert.Contains("page RegisterView", Screen);
            Assert.Contains("label \"免费试用\"", Screen);
            Assert.DoesNotContain("tabs", Screen);

            Do("tap 免费试用", "back");
            Assert.Contains("toast \"连续按下两次返回进行退出\"", Screen);
            Assert.False(Phone.HasQuit);

            // Pace is shortened only before the second back press, and only after that press is
            // HasQuit expected to be true.
            Phone.Pace = TimeSpan.FromSeconds(0.2);
            Do("back");
            Assert.True(Phone.HasQuit);
        }
    }
}
