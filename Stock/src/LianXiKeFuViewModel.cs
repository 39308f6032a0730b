/*
 * Exposes bindable commands for reaching support: one places a phone call through a
 * hardware-access service, and three open fixed web addresses through OpenBrowser.
 */
using Frame;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class LianXiKeFuViewModel : ViewModelBase
    {
        /// <summary>
        /// Each property read builds a new Command, and the string parameter passed by the binding
        /// is ignored.
        /// </summary>
        public ICommand OpenPhone_Command { get => new Command<string>(async (msg) => {
            Service_硬件访问.PlacePhoneCall("010-55550100");
        }); }

        public ICommand SaleQQ_Command { get => new Command<string>(async (msg) => {
            await OpenBrowser(new Uri("http://wpa.qq.com/msgrd?v=3&uin=123456789&site=%E5%9C%A8%E7%BA%BF%E5%AE%A2%E6%9C%8D&menu=yes"));
        }); }

        public ICommand ShouHouQQ_Command { get => new Command<string>(async (msg) => {
            await OpenBrowser(new Uri("https://wpa.b.qq.com/cgi/wpa.php?ln=1&key=YOUR_WPA_KEY"));
        }); }
        public ICommand GuanFangWeb_Command { get => new Command<string>(async (msg) => {
            await OpenBrowser(new Uri("http://www.company.example/"));
        }); }


        /// <summary>
        /// Opens the address with SystemPreferred launch mode; the commands await it but discard
        /// the returned bool.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> OpenBrowser(Uri uri)
        {
            return await Xamarin.Essentials.Browser.OpenAsync(uri, Xamarin.Essentials.BrowserLaunchMode.SystemPreferred);
        }

    }
}
