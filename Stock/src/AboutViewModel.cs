/*
 * View model for an about page that exposes bindable text properties, filled from the global_Set
 * singleton when the page initializes, and commands that dial fixed numbers or open a web page.
 * Each setter raises a change notification through the base class, so bound views refresh once
 * InitializeAsync has assigned the values.
 */
using System;
using Frame;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;
using System.Threading.Tasks;

namespace Stock
{
    public class AboutViewModel : ViewModelBase
    {
        #region 命令
        /// <summary>
        /// 拨服务热线
        /// </summary>
        public ICommand OpenPhone售后热线1_Command => new Command<string>(async (msg) =>
        {
            Service_硬件访问.PlacePhoneCall("0000-0000001");
        });
        /// <summary>
        /// 拨服务热线
        /// </summary>
        public ICommand OpenPhone售后热线2_Command => new Command<string>(async (msg) =>
        {
            Service_硬件访问.PlacePhoneCall("0000-0000002");
        });
        public ICommand OpenWebView_Command => new Command<string>(async (msg) =>
        {
            await OpenBrowser(new Uri("http://m.vendor.example"));
        });
        #endregion

        #region 属性
        private string _本机号;

        /// <summary>
        /// The name passed to OnPropertyChanged is a literal string, so it must be kept in step if
        /// the property is renamed, or the bindings stop updating.
        /// </summary>
        public string 本机号
        {
            get { return _本机号; }
            set { _本机号 = value; OnPropertyChanged("本机号"); }
        }
        private string _客户端编号;

        public string 客户端编号
        {
            get { return _客户端编号; }
            set { _客户端编号 = value; OnPropertyChanged("客户端编号"); }
        }
        private string _账套;

        public string 账套
        {
            get { return _账套; }
            set { _账套 = value; OnPropertyChanged("账套"); }
        }
        private string _软件版本号;

        public string 软件版本号
        {
            get { return _软件版本号; }
            set { _软件版本号 = value; OnPropertyChanged("软件版本号"); }
        }
        #endregion

        #region 页面加载
        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="navigationData"></param>
        public override void InitializeAsync(Object navigationData)
        {
            // The base initialization runs before the fields are set from the shared settings.
            base.InitializeAsync(navigationData);

            本机号 = global_Set.Instance.benJiHao.ToString();
            账套 = global_Set.Instance.NowDatabaseName.ToString();
            客户端编号 = global_Set.Instance.HardwareNumber.ToString();
            // The version is a fixed literal here, not read from the app package.
            软件版本号 = "3.63";
        }
        #endregion

        #region 方法
        /// <summary>
        /// 打开浏览器
        /// </summary>
        public async Task<bool> OpenBrowser(Uri uri)
        {

            // SystemPreferred lets the platform choose its preferred in-app browser, and the
            // awaited bool from Browser.OpenAsync is passed back to the caller.
            return await Xamarin.Essentials.Browser.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);



        }
        #endregion
    }
}
