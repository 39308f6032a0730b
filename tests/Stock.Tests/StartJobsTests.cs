/*
 * UI tests for the app's start: the login screen it opens on, registering a card with a code read
 * off the screen, a card login that meets an expired licence and then a wrong password, and the
 * login screen's two links. The outer class uses PhoneJob's parameterless constructor and starts
 * no server of its own. The nested NoServer class points PhoneJob at a loopback port with no
 * listener to check how start-up reports missing settings.
 */
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Xunit;

namespace Stock.Tests
{
    /// <summary>The start: settings from the init address, registering a card, card login with its licence check, the login screen's links.</summary>
    public class StartJobsTests : PhoneJob
    {
        [Fact]
        public void Start_OpensLoginScreen()
        {
            // With no step taken, the screen is already RegisterView with an empty card entry and
            // no toast.
            Assert.Contains("page RegisterView", Screen);
            Assert.Contains("entry \"\" (请输入卡号)", Screen);
            Assert.Contains("label \"免费试用\"", Screen);
            Assert.DoesNotContain("toast", Screen);
        }

        [Fact]
        public void Register_CodeFromServer_CardFilledIn()
        {
            // A ten-digit number is refused and no code line appears; the eleven-digit number gets
            // a code.
            Do("tap 注册新卡号", "type 请输入手机号 1380013800", "tap 发送验证码");
            Assert.Contains("toast \"请输入正确格式的手机号码\"", Screen);
            Assert.DoesNotContain("短信验证码", Screen);

            Do("type 请输入手机号 13800138000", "tap 发送验证码");
            // The code shows as a 短信验证码 line with the phone number and four digits; the regex
            // captures those digits to type back.
            string code = Regex.Match(Screen, @"短信验证码 13800138000 (\d{4})").Groups[1].Value;
            Do("type 请输入验证码 " + code, "type 请设置密码 abcd", "tap 注册");
            Assert.Contains("toast \"注册成功\"", Screen);
            // After registering, the phone number fills the card entry and the registration form
            // is gone.
            Assert.Contains("entry \"13800138000\" (请输入卡号)", Screen);
            Assert.DoesNotContain("(请输入手机号)", Screen);
        }

        [Fact]
        public void CardLogin_Expired_StaysOnLoginScreen_WrongPasswordRefused()
        {
            // The right password reaches the expiry notice; closing it returns to RegisterView,
            // where a wrong password is refused with a toast.
            Do("type 请输入卡号 13900000000", "type 请输入密码 1234", "tap 登录");
            Assert.Contains("label \"您的软件已到期，请联系客服购买或续费。\"", Screen);

            Do("tap 关闭");
            Assert.Contains("page RegisterView", Screen);
            Assert.DoesNotContain("已到期", Screen);

            Do("type 请输入密码 12345", "tap 登录");
            Assert.Contains("page RegisterView", Screen);
            Assert.Contains("toast \"卡号密码错误\"", Screen);
        }

        [Fact]
        public void LoginLinks_ForgotPasswordInBrowser_PrivacyInWebView()
        {
            // 忘记密码 goes to the browser, while the privacy link opens an in-app ShowWebView page.
            Do("tap 忘记密码");
            Assert.Contains("打开网址 https://wpa.b.qq.com/cgi/wpa.php?ln=1&key=YOUR_WPA_KEY", Screen);

            Do("tap 《隐私政策》");
            Assert.Contains("page ModalPage/ShowWebView", Screen);
            Assert.Contains("label \"隐私政策\"", Screen);
            Assert.Contains("web https://service.vendor.example/apple/agreement.html", Screen);
        }

        /// <summary>Start-up with nothing listening at the init address.</summary>
        public class NoServer : PhoneJob
        {
            /// <summary>
            /// Points the app at a port nothing listens on, so fetching the init settings fails.
            /// </summary>
            public NoServer() : base("http://127.0.0.1:" + ClosedPort()) { }

            /// <summary>
            /// Binding to port 0 lets the OS pick a free loopback port; stopping the listener
            /// leaves that port with no one answering.
            /// </summary>
            static int ClosedPort()
            {
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                return port;
            }

            [Fact]
            public void Start_SaysNoSettings()
            {
                // Start-up still reaches the login page and reports the empty init settings in a
                // toast.
                Assert.Contains("page RegisterView", Screen);
                Assert.Contains("toast \"获取实始化参数为空\"", Screen);
            }
        }
    }
}
