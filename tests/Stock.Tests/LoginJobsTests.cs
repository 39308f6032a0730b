/*
 * Covers the card trial, the operator login, switching account sets and switching cards, all
 * against a StockServerHost started for each test. Most tests first change the trial operator's
 * password on the server through TrialStopsAtOperatorLogin, so the trial stops at the operator
 * login screen and the test goes on from there. The chain-mode account set 试用帐套2 asks for this
 * phone's warehouse at login, and 系统设置 then shows and changes that choice.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;
using StockServer;
using Xunit;

namespace Stock.Tests
{
    /// <summary>The trial, the operator login, switching 帐套 (a chain-mode one: the warehouse choice) and card on the operator login screen.</summary>
    public class LoginJobsTests : PhoneJob, IDisposable
    {
        /// <summary>
        /// Field initialisers run before the base constructor and the base call needs the URL, so
        /// this static field carries the started host from the base-call argument into the
        /// constructor body.
        /// </summary>
        static StockServerHost starting;
        readonly StockServerHost server;
        readonly JObject 试用帐套;

        public LoginJobsTests() : base((starting = StockServerHost.Start()).BaseUrl)
        {
            server = starting;
            // Keeps the trial account set's JSON so the password can be changed on it before the
            // App logs in.
            试用帐套 = server.帐套数据("888888", "试用帐套");
        }

        void IDisposable.Dispose()
        {
            Dispose();
            server.Dispose();
        }

        /// <summary>With the trial operator's password changed on the server, the trial's own operator login is refused
        /// and the operator login screen stays.</summary>
        void TrialStopsAtOperatorLogin()
        {
            // Stores the uppercase hex MD5 of "1234" as operator 1's password; the later login
            // that types 1234 is expected to succeed against it.
            试用帐套["操作员密码"]["1"] = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes("1234")));
            Do("tap 免费试用");
            Assert.Contains("page LoginView", Screen);
            Assert.Contains("toast \"操作员密码错误\"", Screen);
        }

        [Fact]
        public void Trial_LogsInTrialOperator_MainWindow()
        {
            Do("tap 免费试用");
            Assert.Contains("page ShouYeView", Screen);
            Assert.Contains("tabs \"首页\"", Screen);
        }

        [Fact]
        public void OperatorLogin_WrongPasswordRefused_RightOneLogsIn()
        {
            TrialStopsAtOperatorLogin();
            Assert.Contains("label \"卡号：888888\"", Screen);
            Assert.Contains("picker #Picker_操作员 \"管理员\" [管理员]", Screen);

            // Turns on 记住密码 before logging in with the right password.
            Do("type #Entry_密码 1234", "toggle #Switch_记住密码", "tap 登录");
            Assert.Contains("page ShouYeView", Screen);
        }

        /// <summary>试用帐套2 is in chain mode: the login asks for this phone's warehouse, and 系统设置 shows and changes it.</summary>
        [Fact]
        public void SwitchZhangTao_ChainModeChoosesWarehouse_SystemSettingsChangesIt()
        {
            TrialStopsAtOperatorLogin();
            Do("tap 切换帐套");
            // Only the start of the sheet's list is checked, so any further account sets after
            // 试用帐套2 do not matter.
            Assert.Contains("sheet \"帐套列表\" [试用帐套|试用帐套2", Screen);

            Do("answer 试用帐套2");
            Assert.Contains("label \"帐套：试用帐套2\"", Screen);

            Do("tap 登录");
            // Logging in to the chain-mode set opens a modal warehouse choice before the main
            // window.
            Assert.Contains("page ModalPage/SelectLibView", Screen);
            Assert.Contains("label \"连锁模式选择仓库\"", Screen);

            Do("row 1 分店");
            Assert.Contains("page ShouYeView", Screen);
            Do("tab 设置", "tap 系统设置");
            Assert.Contains("picker #Picker_本机使用仓库 \"分店\" [总仓库|分店]", Screen);
            Assert.Contains("switch #Switch_连锁模式 on", Do("tap 高级设置"));

            // After saving 总仓库 and reopening 系统设置, the save toast and the new picker value are
            // both expected.
            Do("tap 基本设置", "pick #Picker_本机使用仓库 总仓库", "tap 保存", "tap 系统设置");
            Assert.Contains("toast \"保存成功!\"", Screen);
            Assert.Contains("picker #Picker_本机使用仓库 \"总仓库\"", Screen);
        }

        [Fact]
        public void SwitchCard_BackToCardScreenFilledIn()
        {
            TrialStopsAtOperatorLogin();
            Do("tap 切换卡号");
            Assert.Contains("page RegisterView", Screen);
            // The card screen comes back with both the card number and the password filled in with
            // 888888.
            Assert.Contains("entry \"888888\" (请输入卡号)", Screen);
            Assert.Contains("entry #Entry_密码 \"888888\" (请输入密码)", Screen);
        }
    }
}
