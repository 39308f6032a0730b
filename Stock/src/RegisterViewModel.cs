/*
 * Drives a login and registration page, with a partial of the page class that binds its named XAML
 * elements. InitializeAsync prepares state from the navigation data: either it prefills
 * credentials, or it reads the hardware serial, waits for the network, loads the app settings,
 * fills global_Set with the server address and trial credentials, and may log in automatically.
 * Bound commands route to Register, Login or SendCode depending on enum登录注册状态. Login writes the
 * operator list and credentials to global_Set before navigating to LoginViewModel. The send-code
 * countdown works through the str多久能发送验证码 setter, which updates both the button text and
 * IsCanSendCode.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Stock
{
    #region XirtamFieEnd
    public partial class RegisterView : ContentPage, INavigationModal
    {
        /// <summary>
        /// Loads the XAML for RegisterView first, because FindByName can only find elements after
        /// the markup has been built.
        /// </summary>
        private void __InitComponentRuntime()
        {
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(RegisterView));
            thislayout = this.FindByName<ContentPage>("thislayout");
            RegisterLayout = this.FindByName<StackLayout>("RegisterLayout");
            Entry_密码 = this.FindByName<Entry>("Entry_密码");
            image_eye = this.FindByName<Image>("image_eye");
            label_RegisterOrLogin = this.FindByName<Label>("label_RegisterOrLogin");
            label_RegisterOrLogin1 = this.FindByName<Label>("label_RegisterOrLogin1");
            label_试用 = this.FindByName<Label>("label_试用");
            Dialog = this.FindByName<Grid>("Dialog");
        }
    }
    #endregion

    /// <summary>
    /// Page state for logging in, registering and requesting a verification code. Every bindable
    /// property raises OnPropertyChanged in its setter so the view refreshes.
    /// </summary>
    public class RegisterViewModel : ViewModelBase
    {
        #region 初始化
        /// <summary>
        /// The path depends on the navigation data. Null or a bool selects login mode and runs the
        /// full setup. An InitParameter prefills the card and password and returns at once, leaving
        /// appInitSetting and ServiceUrl unset. Any other type runs the full setup with the mode
        /// unchanged.
        /// </summary>
        public override async void InitializeAsync(object navigationData)
        {
            str归属地 = "86";
            IsCanSendCode = true;
            str多久能发送验证码 = 0;
            var str = Frame.global_Set.Instance.LastLoginTime;
            if (navigationData == null || navigationData.GetType() == typeof(bool))
            {
                enum登录注册状态 = LoginOrRegister.登录;
            }
            else if (navigationData.GetType() == typeof(InitParameter))
            {
                str登录卡号 = ((InitParameter)navigationData).卡号;
                str登录密码 = ((InitParameter)navigationData).密码;
                enum登录注册状态 = LoginOrRegister.登录;
                return;
            }

            global_Set instance = Frame.global_Set.Instance;
            // The hardware serial must be stored before init_安卓服务器 and get_帐套缓存 run, because both
            // calls read it from global_Set.
            instance.HardwareNumber = await Service_硬件访问.Get_设备硬件序列号();
            instance = null;
            // Keeps asking until the network is reachable. Each pass awaits the dialog, so the
            // loop only advances when the user dismisses it.
            while (!Service_硬件访问.is可以网络通信())
            {
                await ShowMessageAsync("请确认网络打开及允许软件访问网络", "提示", "确定");
            }
            BizResult<AppInitSetting> rB = Biz_所有业务.sys_初始化.get_APP实始化参数("sg", "3.63");
            if (!string.IsNullOrEmpty(rB.ErrorMessage))
            {
                Toast(rB.ErrorMessage);
                return;
            }

            appInitSetting = rB.Result_Data;
            // A non-empty 严重错误 stops setup with a toast. A non-empty 通知信息 below is only shown, and
            // setup continues.
            if (!string.IsNullOrEmpty(appInitSetting.严重错误))
            {
                Toast(appInitSetting.严重错误 + ",请联系客服");
                return;
            }
            if (!string.IsNullOrEmpty(appInitSetting.通知信息))
            {
                Toast(appInitSetting.通知信息);
            }

            // A forced upgrade shows the update panel and stops here. Update_Command then opens
            // 强制升级下载路径 and closes the app.
            if (appInitSetting.强制升级)
            {
                IsShow更新 = true;
                return;
            }
            // app软件升级 returns true in the shown code, so setup continues past this check.
            if (!app软件升级(appInitSetting))
            {
                Toast("APP升级失败");
                return;
            }

            Frame.global_Set.Instance.ServiceUrl = rB.Result_Data.服务端地址;
            // Saved credentials win, and the trial card is used only when nothing is saved. For
            // example, an empty NowUserCardID becomes 试用卡号.
            Frame.global_Set.Instance.NowUserCardID = string.IsNullOrEmpty(Frame.global_Set.Instance.NowUserCardID) ? appInitSetting.试用卡号 : Frame.global_Set.Instance.NowUserCardID;
            Frame.global_Set.Instance.NowUserPassWord = string.IsNullOrEmpty(Frame.global_Set.Instance.NowUserPassWord) ? appInitSetting.试用卡号密码 : Frame.global_Set.Instance.NowUserPassWord;
            Frame.global_Set.Instance.TestCardName = appInitSetting.试用卡号;
            Frame.global_Set.Instance.TestPassWord = appInitSetting.试用操作员密码;
            Biz_所有业务.sys_登录验证.init_安卓服务器(Frame.global_Set.Instance.ServiceUrl, Frame.global_Set.Instance.NowUserCardID, Frame.global_Set.Instance.HardwareNumber, "", "");
            // Auto-login needs both a saved card and a saved password. It goes through the same
            // expiry checks as a manual login.
            if (!string.IsNullOrEmpty(Frame.global_Set.Instance.LastCardName) && !string.IsNullOrEmpty(Frame.global_Set.Instance.LastCardPass))
            {
                str登录卡号 = Frame.global_Set.Instance.LastCardName;
                str登录密码 = Frame.global_Set.Instance.LastCardPass;
                Login(false);
            }
        }
        #endregion
        #region private Methods

        /// <summary>
        /// Checks only lengths, not the characters: the phone must have exactly 11 characters, the
        /// code exactly 4, and the password at least 4. A 10-character phone number is rejected
        /// before any service call.
        /// </summary>
        private async void Register()
        {
            if (str手机号 == null || str手机号.Equals("") || str手机号.Length != 11)
            {
                Toast("请输入正确格式的手机号码");
                return;
            }
            if (str验证码 == null || str验证码.Equals("") || str验证码.Length != 4)
            {
                Toast("请输入正确格式的验证码");
                return;
            }
            if (str密码 == null || str密码.Equals("") || str密码.Length < 4)
            {
                Toast("密码长度不能少于四位");
                return;
            }
            BizResult<bool> rB = Biz_所有业务.sys_登录验证.注册卡号(str验证码, str密码, str手机号);
            if (!string.IsNullOrEmpty(rB.ErrorMessage))
            {
                Toast(rB.ErrorMessage);
                return;
            }
            // If the call succeeds, the form switches to login mode with the phone number as the
            // card number. If Result_Data is false with no error, nothing is shown.
            if (rB.Result_Data)
            {
                Toast("注册成功");
                enum登录注册状态 = LoginOrRegister.登录;
                str登录卡号 = str手机号;
                str手机号 = "";
                str验证码 = "";
                str密码 = "";
            }
        }

        /// <summary>
        /// Trial mode navigates straight to LoginViewModel with no server call. Otherwise it points
        /// the server at the entered card, loads the account cache and checks the remaining days
        /// before saving anything.
        /// </summary>
        private async void Login(bool Is试用)
        {
            
            if (Is试用)
            {
                await Service_导航.ShowWindows(typeof(LoginViewModel), true, true, "");
                return;
            }
            Biz_所有业务.sys_登录验证.init_安卓服务器(Frame.global_Set.Instance.ServiceUrl, str登录卡号, Frame.global_Set.Instance.HardwareNumber, "", "");
            var rb = Biz_所有业务.sys_登录验证.get_帐套缓存(str登录卡号, str登录密码, "", "3.63", Frame.global_Set.Instance.HardwareNumber);
            if (!string.IsNullOrEmpty(rb.ErrorMessage))
            {
                Toast(rb.ErrorMessage);
                return;
            }
            // At zero days the expiry dialog is shown and the credentials are not stored.
            // CloseDialog_Command recognises this case by its text.
            if (rb.Result_Data.DaoQiTianShu == 0)
            {
                显示文字 = "您的软件已到期，请联系客服购买或续费。";
                IsShow到期提醒 = true;
                return;
            }
            // With fewer than 7 days left (for example 3), the reminder appears on the first login
            // of a calendar day. Storing LastLoginTime lets a later login that day go straight
            // through. After the reminder, CloseDialog_Command finishes saving the credentials and
            // navigating.
            if (rb.Result_Data.DaoQiTianShu < 7)
            {
                if (DateTime.Now.Day != Frame.global_Set.Instance.LastLoginTime.Day)
                {
                    显示文字 = "您的软件即将到期，请尽快联系客服购买。";
                    IsShow到期提醒 = true;
                    Frame.global_Set.Instance.LastLoginTime = DateTime.Now;
                    return;
                }
            }

            // The Last* values stored here are what InitializeAsync reads on the next start for
            // automatic login.
            Frame.global_Set.Instance.operators = rb.Result_Data.operatorList;
            Frame.global_Set.Instance.NowUserCardID = str登录卡号;
            Frame.global_Set.Instance.NowUserPassWord = str登录密码;
            Frame.global_Set.Instance.LastCardName = str登录卡号;
            Frame.global_Set.Instance.LastCardPass = str登录密码;
            await Service_导航.ShowWindows(typeof(LoginViewModel), false, true, "");
        }

        /// <summary>
        /// Returns true only when the service reports success with no error message. It disables
        /// sending at once; the caller then starts the countdown.
        /// </summary>
        private bool SendCode()
        {
            BizResult<bool> rB = Biz_所有业务.sys_登录验证.获取验证码(str手机号);
            if (!string.IsNullOrEmpty(rB.ErrorMessage))
            {
                Toast(rB.ErrorMessage);
                return false;
            }
            if (rB.Result_Data)
            {
                Toast("发送成功");
                IsCanSendCode = false;
                return rB.Result_Data;
            }
            return false;
        }

        /// <summary>
        /// Opens an external help page in the system browser instead of resetting the password in
        /// the app.
        /// </summary>
        private async Task ForgetPassWordAsync()
        {
            await OpenBrowser(new Uri("https://wpa.b.qq.com/cgi/wpa.php?ln=1&key=YOUR_WPA_KEY"));
        }
        private bool app软件升级(AppInitSetting aPPUpgrades)
        {
            return true;
        }

        #endregion
        #region  初始化参数类

        /// <summary>
        /// Navigation data that prefills the login fields. It makes InitializeAsync skip the setup
        /// sequence.
        /// </summary>
        public class InitParameter
        {
            public string 卡号;
            public string 密码;
        }
        #endregion

        #region get set

        public ObservableCollection<string> DataBaseNames
        {
            get => _dataBaseNames;
            set
            {
                _dataBaseNames = value;
                OnPropertyChanged();
            }
        }
        public enum LoginOrRegister
        {
            登录,
            注册,
        }


        public LoginOrRegister enum登录注册状态
        {
            get { return _enum登录注册状态; }
            set { _enum登录注册状态 = value; OnPropertyChanged(); }
        }
        public string str归属地
        {
            get { return _str归属地; }
            set { _str归属地 = value; OnPropertyChanged(); }
        }
        public string str手机号
        {
            get { return _str手机号; }
            set { _str手机号 = value; OnPropertyChanged(); }
        }
        public string 显示文字
        {
            get { return _显示文字; }
            set { _显示文字 = value; OnPropertyChanged(); }
        }
        public string str验证码
        {
            get { return _str验证码; }
            set { _str验证码 = value; OnPropertyChanged(); }
        }
        public string str登录卡号
        {
            get { return _str登录卡号; }
            set { _str登录卡号 = value; OnPropertyChanged(); }
        }
        public string str登录密码
        {
            get { return _str登录密码; }
            set { _str登录密码 = value; OnPropertyChanged(); }
        }

        public string str密码
        {
            get => _str密码;
            set
            {
                _str密码 = value; OnPropertyChanged();
            }

        }
        public string str发送验证码文字
        {
            get { return _str发送验证码文字; }
            set { _str发送验证码文字 = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Setting 0 restores the default button text and enables sending. Any other value, such as
        /// 45, shows that number followed by the wait suffix and keeps sending disabled.
        /// </summary>
        public int str多久能发送验证码
        {
            get { return _str多久能发送验证码; }
            set
            {

                _str多久能发送验证码 = value;
                OnPropertyChanged();
                if (_str多久能发送验证码 == 0)
                {
                    str发送验证码文字 = "发送验证码";
                    IsCanSendCode = true;
                }
                else
                {
                    str发送验证码文字 = str多久能发送验证码 + "秒后再发送";
                    IsCanSendCode = false;
                }
            }
        }
        public bool IsCanSendCode
        {
            get { return _IsCanSendCode; }
            set { _IsCanSendCode = value; OnPropertyChanged(); }
        }
        public bool IsShow到期提醒
        {
            get => _IsShow到期提醒;
            set { _IsShow到期提醒 = value; OnPropertyChanged(); }
        }
        public bool IsShow更新
        {
            get => _IsShow更新;
            set { _IsShow更新 = value; OnPropertyChanged(); }
        }
        public AppInitSetting appInitSetting
        {
            get => _appInitSetting;
            set { _appInitSetting = value; OnPropertyChanged(); }
        }
        private ObservableCollection<string> _dataBaseNames;
        private LoginOrRegister _enum登录注册状态;
        private string _str归属地;
        private string _str手机号;
        private string _显示文字;
        private string _str验证码;
        private string _str登录卡号;
        private string _str登录密码;
        private string _str密码;
        private string _str发送验证码文字;
        private int _str多久能发送验证码;
        private bool _IsCanSendCode;
        private bool _IsShow到期提醒;
        private bool _IsShow更新;
        private AppInitSetting _appInitSetting;

        #endregion

        #region  命令
        /// <summary>
        /// Each of these expression-bodied properties builds a new Command every time it is read.
        /// </summary>
        public ICommand OpenPhone_Command => new Command(async () =>
        {
            Service_硬件访问.PlacePhoneCall("4000000000");
        });

        /// <summary>
        /// The near-expiry reminder completes the login that Login paused: it saves the credentials
        /// and navigates. The expired case only closes, detected by matching the text that Login
        /// set.
        /// </summary>
        public ICommand CloseDialog_Command => new Command(async () =>
        {
            IsShow到期提醒 = false;
            if (!string.IsNullOrEmpty(显示文字) && 显示文字.Contains("已到期"))
            {
                return;
            }
            Frame.global_Set.Instance.NowUserCardID = str登录卡号;
            Frame.global_Set.Instance.NowUserPassWord = str登录密码;
            Frame.global_Set.Instance.LastCardName = str登录卡号;
            Frame.global_Set.Instance.LastCardPass = str登录密码;
            await Service_导航.ShowWindows(typeof(LoginViewModel), false, true, "");
        });
        public ICommand LianXiKeFu_Command => new Command(async () =>
        {
            await OpenBrowser(new Uri("http://wpa.qq.com/msgrd?v=1&uin=10000&site=qq&menu=yes"));
        });
        /// <summary>
        /// Opens the upgrade download link, then closes the app, so the old version cannot keep
        /// running.
        /// </summary>
        public ICommand Update_Command => new Command(async () =>
        {
            await Xamarin.Essentials.Browser.OpenAsync(new Uri(appInitSetting.强制升级下载路径), BrowserLaunchMode.SystemPreferred);
            ToolHepler.Get_接口对应的实例<IDevice>().CloseApp();
        });
        /// <summary>
        /// Toggles between the two modes; any other state is set to register mode.
        /// </summary>
        public ICommand SwitchLoginOrRegister_Command => new Command<object>(async (obj) =>
        {
            if (enum登录注册状态 == LoginOrRegister.注册)
            {
                enum登录注册状态 = LoginOrRegister.登录;
                return;
            }
            enum登录注册状态 = LoginOrRegister.注册;
        });
        /// <summary>
        /// 注册或登录
        /// </summary>
        public ICommand LoginOrRegister_Command => new Command<object>(async (obj) =>
        {
            // In register mode the login fields are ignored and Register does its own validation.
            if (enum登录注册状态 == LoginOrRegister.注册)
            {
                Register();
                return;
            }
            if (string.IsNullOrEmpty(str登录卡号))
            {
                Toast("请输入卡号");
                return;
            }
            if (string.IsNullOrEmpty(str登录密码))
            {
                Toast("请输入密码");
                return;
            }

            // Entering exactly the trial card and trial password goes down the trial path with no
            // server check. appInitSetting is null when setup stopped early or an InitParameter
            // was passed, so then every login goes to the server.
            if (appInitSetting != null && str登录卡号.Equals(appInitSetting.试用卡号) && str登录密码.Equals(appInitSetting.试用卡号密码))
            {
                Login(true);
            }
            else
            {
                Login(false);
            }
        });
        /// <summary>
        /// Enters trial mode directly, with no credential or expiry checks.
        /// </summary>
        public ICommand Test_Command => new Command<object>(async (obj) =>
        {
            Login(true);
        });

        public ICommand ForgetPassWord_Command => new Command<object>(async (obj) =>
        {
            await ForgetPassWordAsync();
        });

        /// <summary>
        /// Opens the in-app web view on a fixed agreement page with its own title.
        /// </summary>
        public ICommand Command_服务隐私协议 => new Command<object>(async (obj) =>
        {
            await Service_导航.ShowWindows(typeof(ShowWebViewModel), "https://service.vendor.example/apple/agreement.html", false, "隐私政策");
        });
        public ICommand SendCode_Command => new Command<object>(async (obj) =>
        {

            // Uses the same 11-character rule as Register, so no code is requested for a number
            // that could not register.
            if (str手机号 == null || str手机号.Equals("") || str手机号.Length != 11)
            {
                Toast("请输入正确格式的手机号码");
                return;
            }
            if (!SendCode())
            {
                Toast("发送失败");
                return;
            }
            //开始计数，控制在60秒内不能复发验证码
            str多久能发送验证码 = 60;
            // The countdown runs on a pool thread, sleeping one second per step: 60 down to 0
            // takes about 60 seconds. Each value is set through the property setter on the main
            // thread, which refreshes the button text and keeps sending disabled until it reaches 0.
            Task task = new Task(new Action(() =>
            {

                int left = str多久能发送验证码;
                do
                {
                    System.Threading.Thread.Sleep(1000);
                    left -= 1;
                    // Copies the counter, so each queued main-thread update sets its own number
                    // and not the later, already decremented value of left.
                    int value = left;
                    Device.BeginInvokeOnMainThread(() => str多久能发送验证码 = value);
                    Console.Write(value);
                } while (left != 0);
                Device.BeginInvokeOnMainThread(() => IsCanSendCode = true);
            }));
            task.Start();
        });


        #endregion

        #region  软件接口不相关的方法
        /// <summary>
        /// Returns the result of Browser.OpenAsync, with the link opened by the platform's
        /// preferred browser mode.
        /// </summary>
        public async Task<bool> OpenBrowser(Uri uri)
        {
            return await Xamarin.Essentials.Browser.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
        }
        #endregion
    }
}
