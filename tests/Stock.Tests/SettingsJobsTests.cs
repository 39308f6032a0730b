/*
 * UI tests for the 设置 tab's jobs, the 查询 tab's sales charts and the home page's tile chooser. Each
 * test gets its own StockServerHost, started in the constructor and stopped on dispose, and takes
 * the trial account set's data from it as a JObject. Tests write rows into that object before the
 * first step so the app shows them, and read it back after a save to check what reached the
 * server. Effects that only apply at the next login are checked by logging out and back in through
 * Relogin.
 */
using System;
using System.Collections.Generic;
using Business;
using Newtonsoft.Json.Linq;
using StockServer;
using Xunit;

namespace Stock.Tests
{
    /// <summary>The 设置 tab's jobs (operators and rights, password, system and print settings, buying, support, about),
    /// the sales charts of the 查询 tab and the home page's 更多功能.</summary>
    public class SettingsJobsTests : PhoneJob, IDisposable
    {
        readonly StockServerHost server;
        /// <summary>
        /// The server's account data for the trial set; the tests seed it and assert on it, so both
        /// the app's reads and its saves go through this object.
        /// </summary>
        readonly JObject data;

        /// <summary>
        /// xUnit creates a new instance for each test, so every test runs against a freshly started
        /// server and seeded rows never carry over.
        /// </summary>
        public SettingsJobsTests() : this(StockServerHost.Start()) { }
        /// <summary>
        /// Private overload so the one started host both supplies PhoneJob's base URL and is kept
        /// for disposal.
        /// </summary>
        SettingsJobsTests(StockServerHost server) : base(server.BaseUrl)
        {
            this.server = server;
            data = server.帐套数据("888888", "试用帐套");
        }

        void IDisposable.Dispose()
        {
            // The PhoneJob side is disposed first, then the server it was pointed at.
            Dispose();
            server.Dispose();
        }

        /// <summary>
        /// Convert.ToHexString returns upper-case hex, which is why the password assertion compares
        /// ignoring case.
        /// </summary>
        static string MD5(string s) => Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(s)));

        /// <summary>
        /// Leaves through the home tab's menu and taps 免费试用 again, so settings marked as applying
        /// at next login are loaded anew.
        /// </summary>
        void Relogin() => Do("tab 首页", "tap liebiao.png", "tap 退出登录", "tap 免费试用");

        [Fact]
        public void Operators_AddOne_EmptyPassword_TakenRightHidesMenuAtNextLogin()
        {
            // Both saving with no name and opening rights before the operator exists must be
            // refused with toasts.
            Do("tap 免费试用", "tab 设置", "tap 操作员管理", "tap 新增操作员", "tap 保存");
            Assert.Contains("toast \"请填写操作员姓名！\"", Screen);
            Do("tap 操作员权限");
            Assert.Contains("toast \"操作员新增完毕后才可设置权限\"", Screen);

            Do("type #Layout_data 张三", "tap 保存");
            Assert.Contains("toast \"保存成功!\"", Screen);
            Assert.Contains("label \"张三\"", Screen);
            // Seeds a known password under the new operator's key "2", so blanking it below
            // visibly changes the stored value.
            data["操作员密码"]["2"] = MD5("1234");
            Do("tap 张三", "tap liebiao.png", "tap 密码置空");
            Assert.Contains("toast \"置空成功\"", Screen);
            // A blanked password is stored as the MD5 of the empty string, not as an empty value.
            Assert.Equal(MD5(""), (string)data["操作员密码"]["2"], ignoreCase: true);

            Do("tap 管理员", "tap 操作员权限");
            // The admin's rights list shows 系统设置 ticked on row 4; tapping that row unticks it
            // before saving.
            Assert.Contains("row 4: ☑ 系统设置", Screen);
            Do("row #ListView_其他 系统设置", "tap 保存");
            Assert.Contains("toast \"保存成功!修改的权限下次登录后生效\"", Screen);
            // The menu still shows 系统设置 right after saving; only after Relogin does it disappear
            // while 操作员管理 stays.
            Assert.Contains("label \"系统设置\"", Do("back", "tab 设置"));

            Relogin();
            Assert.DoesNotContain("label \"系统设置\"", Do("tab 设置"));
            Assert.Contains("label \"操作员管理\"", Screen);
        }

        [Fact]
        public void ChangePassword_NewOneAtNextLogin()
        {
            // A mismatched confirmation is refused with a toast, and only the matching retry
            // saves.
            Do("tap 免费试用", "tab 设置", "tap 修改操作员密码", "type 原密码 888888", "type 新密码 1234", "type 确认新密码 4321", "tap 保存");
            Assert.Contains("toast \"两次输入的新密码不一致\"", Screen);
            Do("type 确认新密码 1234", "tap 保存");
            Assert.Contains("toast \"修改成功\"", Screen);

            Relogin();
            // The old password is refused after the change, and typing the new one reaches
            // ShouYeView.
            Assert.Contains("toast \"操作员密码错误\"", Screen);
            Do("type #Entry_密码 1234", "tap 登录");
            Assert.Contains("page ShouYeView", Screen);
        }

        [Fact]
        public void SystemSettings_SavedToServer_ShownAgain()
        {
            // The 积分设置 amount is first typed as "-" and then raised with +, which the next assert
            // expects to show as 10.
            Do("tap 免费试用", "tab 设置", "tap 系统设置", "type #Layout_基本设置 小店", "tap 销售设置", "toggle #Switch_允许负库存",
                "pick #Picker_售价方案 选定价格", "tap 积分设置", "type #entry_消费金额 -", "tap +");
            Assert.Contains("entry #entry_消费金额 \"10\"", Screen);
            Do("type #entry_消费金额 10", "tap 高级设置", "pick #Picker_成本核算方式 个别计价法", "tap 保存");
            Assert.Contains("toast \"保存成功!\"", Screen);
            // Reads the saved settings straight from the server's Global_Set and compares five of
            // its fields in one tuple.
            var g = data["Global_Set"];
            Assert.Equal(("小店", true, "选定价格", 10, "个别计价法"),
                ((string)g["企业名称"], (bool)g["is允许销售产生负库存"], (string)g["售价方案"], (int)g["消费多少元获得1积分"], (string)g["成本核算方式"]));

            // Reopening the page must show the saved switch and picker again, so the values are
            // loaded back rather than left on screen.
            Do("tap 系统设置", "tap 销售设置");
            Assert.Contains("switch #Switch_允许负库存 on", Screen);
            Assert.Contains("picker #Picker_售价方案 \"选定价格\"", Screen);
        }

        [Fact]
        public void PrintSetup_PrinterPaperHeaderFooterKept()
        {
            Do("tap 免费试用", "tab 设置", "tap 打印设置");
            // The printer picker shows 蓝牙打印机 both as its value and as its option.
            Assert.Contains("picker #Picker_打印机 \"蓝牙打印机\" [蓝牙打印机]", Screen);
            Do("pick #Picker_纸型 POS机纸宽80MM", "type 表头 欢迎光临", "type 表尾 谢谢惠顾", "tap 保存");
            Assert.Contains("toast \"保存成功\"", Screen);

            // Reopening the page checks that paper type, header and footer were kept.
            Do("tap 打印设置");
            Assert.Contains("picker #Picker_纸型 \"POS机纸宽80MM\"", Screen);
            Assert.Contains("entry #Entry_表头 \"欢迎光临\"", Screen);
            Assert.Contains("entry #Entry_表尾 \"谢谢惠顾\"", Screen);
        }

        /// <summary>
        /// Seeds a paid sale: a PiaoOut slip with its amount and a ZhangOut row with its profit,
        /// linked by the same 销售票ID.
        /// </summary>
        void 已收款(int id, DateTime day, decimal 金额, decimal 利润)
        {
            ((JArray)data["PiaoOut"]).Add(new JObject { ["销售票ID"] = id, ["仓库ID"] = 1, ["日期"] = day, ["票状态"] = "已收款", ["销售金额"] = 金额 });
            ((JArray)data["ZhangOut"]).Add(new JObject { ["销售票ID"] = id, ["利润"] = 利润 });
        }

        [Fact]
        public void DaySales_ChartOfTheMonthsDays()
        {
            DateTime now = DateTime.Now;
            // Two paid sales today give 100.5 + 20 = 120.5 sales, 30.5 + 5 = 35.5 profit and 2
            // slips; the 草稿 slip of 50 must not count.
            已收款(1, now, 100.5m, 30.5m);
            已收款(2, now, 20m, 5m);
            ((JArray)data["PiaoOut"]).Add(new JObject { ["销售票ID"] = 3, ["日期"] = now, ["票状态"] = "草稿", ["销售金额"] = 50m });

            Do("tap 免费试用", "tab 查询", "tap 日销售统计");
            string day = $"label \"{now.Day}日\"";
            Assert.Contains($"label \"日销售额\"", Screen);
            // Each value label is followed by its day label, so these checks place sales, profit
            // and slip count on today.
            Assert.Contains($"label \"120.5\"\n{day}", Screen);
            Assert.Contains($"label \"35.5\"\n{day}", Screen);
            Assert.Contains($"label \"2\"\n{day}", Screen);
            // Three series with one day label each per day of the month: a 30-day month gives 90
            // lines ending in 日".
            Assert.Equal(3 * DateTime.DaysInMonth(now.Year, now.Month), Screen.Split("日\"\n").Length - 1);
        }

        [Fact]
        public void MonthSales_ChartOfTwelveMonths_OpensWithoutToast_OtherMonthPicked()
        {
            DateTime now = DateTime.Now, before = now.AddMonths(-1);
            已收款(1, now, 100m, 40m);
            已收款(2, before, 70m, 20m);

            Do("tap 免费试用", "tab 查询", "tap 月销售统计");
            Assert.Contains("label \"月销售额\"", Screen);
            // This month's sale shows 100; last month shows 70 sales and 20 profit under its own
            // month label.
            Assert.Contains($"label \"100\"\nlabel \"{now:MM}月\"", Screen);
            Assert.Contains($"label \"70\"\nlabel \"{before:MM}月\"", Screen);
            Assert.Contains($"label \"20\"\nlabel \"{before:MM}月\"", Screen);
            // Twelve months in three series give 3 × 12 = 36 two-digit month labels.
            Assert.Equal(3 * 12, System.Text.RegularExpressions.Regex.Matches(Screen, "\"\\d\\d月\"").Count);
            Assert.DoesNotContain("toast", Screen);

            // After picking last month's year and month, last month's 70 is still shown and this
            // month's 100 is gone.
            Do("pick 请选择年份 " + before.Year, "pick 请选择月份 " + before.Month);
            Assert.Contains($"label \"70\"\nlabel \"{before:MM}月\"", Screen);
            Assert.DoesNotContain($"label \"100\"\nlabel \"{now:MM}月\"", Screen);
        }

        [Fact]
        public void BuySupportAbout_CallsAndLinksGoToDialerAndBrowser()
        {
            // Phone and web links are not followed; the screen records 拨打电话 or 打开网址 lines with
            // their targets, which the asserts read.
            Do("tap 免费试用", "tab 设置", "tap 购买软件", "tap 购买热线：4001234567");
            Assert.Contains("拨打电话 4001234567", Screen);
            Do("back", "tap 联系客服", "tap 售后QQ");
            Assert.Contains("打开网址 https://wpa.b.qq.com/", Screen);
            Do("back", "tap 关于");
            // 关于 shows the account set name the server was started with and the app's version
            // number.
            Assert.Contains("label \"账套：试用帐套\"", Screen);
            Assert.Contains("label \"软件版本号：3.63\"", Screen);
            Assert.Contains("拨打电话 0000-0000001", Do("tap 售后热线：0000-0000001"));
        }

        [Fact]
        public void MoreFunctions_ChosenTilesOnTheHomePage()
        {
            Do("tap 免费试用", "tap 更多功能");
            // 更多功能 is ticked on row 7 of the chooser, and 库存查询 starts unticked.
            Assert.Contains("row 7: ☑ 更多功能", Screen);
            Assert.Contains("☐ 库存查询", Screen);

            // Unticks 商品管理, ticks 库存查询 and moves it up; the home page then shows 库存查询 right after
            // 更多功能 and no 商品管理 tile.
            Do("row #list 商品管理", "row #list 库存查询", "hold #list 库存查询", "tap 上移", "tap 保存");
            Assert.Contains("toast \"保存成功\"", Screen);
            Assert.Contains("label \"更多功能\"\nimage kucunchaxun.png\nlabel \"库存查询\"", Screen);
            Assert.DoesNotContain("label \"商品管理\"", Screen);
            // Ticking one more entry and saving adds its tile to the home page.
            Assert.Contains("label \"销售订单明细查询\"", Do("tap 更多功能", "row #list 销售订单明细查询", "tap 保存"));
        }
    }

    /// <summary>The checks Biz_操作员 makes before it calls the server.</summary>
    public class OperatorRulesTests
    {
        /// <summary>
        /// Each case pairs the expected message with a call made with an empty argument (null
        /// operator, ID 0, empty rights list); the calls are wrapped in Func so they run inside the
        /// test, not while xUnit enumerates the data.
        /// </summary>
        public static IEnumerable<object[]> 操作员参数 => new[]
        {
            new object[] { "操作员为空", (Func<string>)(() => Biz_所有业务.sys_操作员.Save_操作员(null).ErrorMessage) },
            new object[] { "操作员ID为空", (Func<string>)(() => Biz_所有业务.sys_操作员.Set_操作员密码为空(0).ErrorMessage) },
            new object[] { "操作员ID为空", (Func<string>)(() => Biz_所有业务.sys_操作员.Set_操作员密码(0, "", "").ErrorMessage) },
            new object[] { "操作员ID为空", (Func<string>)(() => Biz_所有业务.sys_操作员.Query_操作员权限(0).ErrorMessage) },
            new object[] { "权限为空", (Func<string>)(() => Biz_所有业务.sys_操作员.Save_操作员权限(1, new List<Save_OperatorRight>()).ErrorMessage) },
        };

        [Theory]
        [MemberData(nameof(操作员参数))]
        public void OperatorCalls_BadArgumentsRefusedBeforeTheServer(string expected, Func<string> call)
        {
            // The refusal comes back as ErrorMessage rather than an exception, and these tests
            // start no server.
            Assert.Equal(expected, call());
        }
    }
}
