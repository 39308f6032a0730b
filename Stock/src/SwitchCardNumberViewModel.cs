/*
 * A page model that checks a typed 卡号 and 密码 and, when they pass, hands them on to the rest of the
 * app. If the page is opened with an InitParameter, the fields start filled and that parameter is
 * kept in init. SwitchCard_Command calls init_安卓服务器 and then get_帐套缓存 with the typed values. On
 * success it sends the pair under "SwitchCard" through MessagingCenter and closes the window. When
 * the page closes, init_安卓服务器 runs again with init's 卡号, if init was set.
 */
using System;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    public class SwitchCardNumberViewModel : ViewModelBase
    {
        public class InitParameter
        {
            public string 卡号;
            public string 密码;
        }

        public ICommand SwitchCard_Command
        {
            get
            {
                // The getter builds a new Command on every read, and that Command has no
                // CanExecute check, so the empty-field checks run inside the handler.
                return new Command(async () =>
                {
                    if(string.IsNullOrEmpty(this.卡号))
                    {
                        this.Toast("请输入卡号");
                        return;
                    }
                    if (string.IsNullOrEmpty(this.密码))
                    {
                        this.Toast("请输入密码");
                        return;
                    }
                    // Server setup runs with the typed 卡号 before get_帐套缓存 is called. Any non-empty
                    // ErrorMessage shows a toast and stops, so the page stays open and nothing is
                    // sent.
                    Business.Biz_所有业务.sys_登录验证.init_安卓服务器(global_Set.Instance.ServiceUrl, 卡号, global_Set.Instance.HardwareNumber, "", "");
                    BizResult<AccountCache> bResult = Business.Biz_所有业务.sys_登录验证.get_帐套缓存(卡号, 密码, "", "3.63", global_Set.Instance.HardwareNumber);
                    if (!string.IsNullOrEmpty(bResult.ErrorMessage))
                    {
                        this.Toast(bResult.ErrorMessage);
                        return;
                    }
                    InitParameter parameter = new InitParameter()
                    {
                        卡号 = this.卡号,
                        密码 = this.密码
                    };
                    // Subscribers get the typed pair before the window closes.
                    MessagingCenter.Send(this, "SwitchCard", parameter);
                    await Service_导航.CloseWindows();
                });
            }
        }

        private string _卡号;
        public string 卡号
        {
            set
            {
                _卡号 = value;
                this.OnPropertyChanged("卡号");
            }
            get
            {
                return _卡号;
            }
        }

        private string _密码;
        public string 密码
        {
            set
            {
                _密码 = value;
                this.OnPropertyChanged("密码");
            }
            get
            {
                return _密码;
            }
        }

        private InitParameter _init;
        public InitParameter init
        {
            set
            {
                _init = value;
                this.OnPropertyChanged("init");
            }
            get
            {
                return _init;
            }
        }

        public override void InitializeAsync(object navigationData)
        {
            // The exact type comparison skips subclasses of InitParameter. Null or any other data
            // leaves both fields empty and init null.
            if (navigationData != null && navigationData.GetType() == typeof(InitParameter))
            {
                this.init = (InitParameter)navigationData;
                this.卡号 = this.init.卡号;
                this.密码 = this.init.密码;
            }
        }
        public override bool OnEvent_关闭页()
        {
            // Runs only when the page was opened with an InitParameter. It passes that first 卡号,
            // not the typed one, whether or not a switch succeeded.
            if (init != null)
            {
                Business.Biz_所有业务.sys_登录验证.init_安卓服务器(global_Set.Instance.ServiceUrl, init.卡号, global_Set.Instance.HardwareNumber);
            }
            return true;
        }
    }
}
