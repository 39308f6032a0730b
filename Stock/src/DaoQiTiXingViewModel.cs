using Frame;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;

namespace Stock
{
    /// <summary>
    /// Exposes a display string filled from navigation data, plus two bindable commands: one places
    /// a phone call, the other opens a web page.
    /// </summary>
    public class DaoQiTiXingViewModel : ViewModelBase
    {
        public System.Windows.Input.ICommand OpenPhone_Command
        {
            get
            {
                // Each read of the property builds a new Command, so every binding gets a fresh
                // object.
                return new Xamarin.Forms.Command(async () =>
                {
                    Service_硬件访问.PlacePhoneCall("4001234567");
                });
            }
        }

        public System.Windows.Input.ICommand LianXiKeFu_Command
        {
            get
            {
                return new Xamarin.Forms.Command(async () =>
                {
                    await OpenBrowser(new Uri("http://wpa.qq.com/msgrd?v=1&uin=10000&site=qq&menu=yes"));
                });
            }
        }

        private string _显示文字;
        public string 显示文字
        {
            get { return _显示文字; }
            set
            {
                _显示文字 = value;
                // The literal name must match the property, or bound views won't refresh after a
                // rename.
                OnPropertyChanged("显示文字");
            }
        }

        public override void InitializeAsync(object navigationData)
        {
            // ToString is called directly, so a null navigationData throws NullReferenceException.
            显示文字 = navigationData.ToString();
        }


        public async Task<bool> OpenBrowser(Uri uri)
        {
            // SystemPreferred lets the platform pick an in-app browser where one exists; the
            // result passes straight back to callers.
            return await Browser.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
        }
    }
}
