/*
 * Exposes four bindable commands for reaching the seller: one places a phone call through
 * Service_硬件访问, and three open fixed web addresses in the system browser through OpenBrowser. The
 * string parameter each command receives from its binding is never used.
 */
using System;
using System.Threading.Tasks;
using Frame;
using Business;
using Xamarin.Essentials;

namespace Stock
{
    /// <summary> 
    /// 购买软件
    /// </summary>
    public class GouMaiRuanJianViewModel : ViewModelBase
    {
        #region Xamarin.Forms事件绑定
        /// <summary>
        /// 打开拨号挂
        /// </summary>
        public System.Windows.Input.ICommand OpenPhone_Command
        {
            // Each read of this property builds a new Command, so nothing is cached and repeated
            // bindings get separate instances.
            get
            {
                return new Xamarin.Forms.Command<string>(async (msg) =>
                {
                    Service_硬件访问.PlacePhoneCall("4001234567");
                });
            }
        }

        /// <summary>
        /// 打开手机QQ
        /// </summary>
        public System.Windows.Input.ICommand SaleQQ_Command
        {
            get
            {
                return new Xamarin.Forms.Command<string>(async (msg) =>
                {

                    // The awaited result of OpenBrowser is discarded, so a failed launch is not
                    // reported to the user.
                    await OpenBrowser(new Uri("http://wpa.qq.com/msgrd?v=3&uin=10000&site=%E5%9C%A8%E7%BA%BF%E5%AE%A2%E6%9C%8D&menu=yes"));
                });
            }
        }
        /// <summary>
        /// 触发淘宝网链接
        /// </summary>
        public System.Windows.Input.ICommand TaoBaoWeb_Command
        {
            get
            {
                return new Xamarin.Forms.Command<string>(async (msg) =>
                {
                    await OpenBrowser(new Uri("https://shop.vendor.example/"));
                });
            }
        }
        /// <summary>
        /// 官方网站
        /// </summary>
        public System.Windows.Input.ICommand GuanFangWeb_Command
        {
            get
            {
                return new Xamarin.Forms.Command<string>(async (msg) =>
                {
                    await OpenBrowser(new Uri("http://www.vendor.example/"));
                });
            }
        }

        /// <summary>
        /// Delegates to Xamarin.Essentials with the SystemPreferred mode, which opens an in-app
        /// browser where the platform supports one, and passes back its bool.
        /// </summary>
        public async Task<bool> OpenBrowser(Uri uri)
        {
            return   await Browser.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
        }
        #endregion
    }

}
