/*
 * Hosts the main tabs and passes push and pop requests straight to Xamarin.Forms navigation. It
 * turns the hardware back button into a two-press exit that first clears the busy state through
 * the bound MainViewModel. The navigation bar is hidden on iOS.
 */
using Frame;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Stock
{
    public partial class MainView : TabbedPage, INavigationModal
    {
        /// <summary>
        /// Millisecond timestamps since 1970 of the previous and current back press; LastTime
        /// starts at 0, so the first press always lands in the toast branch.
        /// </summary>
        public long LastTime;
        public long NowTime;

        public MainView()
        {

            InitializeComponent();
            if (Device.RuntimePlatform == "iOS")
                NavigationPage.SetHasNavigationBar(this, false);
        }
       
        #region IModal成员

        public async Task PushModalAsync(ContentPage page, bool is_执行页面动画 = true)
        {
            await Navigation.PushModalAsync(page, is_执行页面动画);
        }

        public async Task PushAsync(ContentPage page, bool is_执行页面动画 = true)
        {
            await Navigation.PushAsync(page, is_执行页面动画);
        }

        public async Task PopModalAsync(bool is_执行页面动画 = true)
        {
            await Navigation.PopModalAsync(is_执行页面动画);
        }

        public async Task PopAsync(bool is_执行页面动画 = true)
        {
            await Navigation.PopAsync(is_执行页面动画);
        }

        #endregion


        protected override bool OnBackButtonPressed()
        {
            long time = System.DateTime.Now.Ticks;
            DateTime time2 = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            // Ticks are 100 ns, so dividing by 10000 gives milliseconds; presses at 10000 and
            // 11200 ms differ by 1200, under 1500, so the second one tries to exit.
            NowTime = (time - time2.Ticks) / 10000;
            if (NowTime - LastTime < 1500)
            {
                // Blocks until the clear finishes; returning false lets the platform handle back
                // and leave, while true swallows the press.
                Task<bool> Result = (BindingContext as MainViewModel).Clear_忙状态();
                Result.Wait();
                if (!Result.Result) //如果清空失败了（包含网络问题了），就不退出了， 方便用户再次测试
                    return true;
                else
                    return false;
            }
            else
            {
                LastTime = (time - time2.Ticks) / 10000;
                Service_对话框.Toast("连续按下两次返回进行退出");
            }
            return true;
        }

    }
}
