/*
 * Code-behind for a page whose constructor sizes its layout, attaches a RegisterViewModel and
 * hides the navigation bar on iOS. The switch and trial-label handlers both run the view model's
 * Test_Command with true, and the four navigation methods pass straight through to the page's
 * Navigation.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Stock
{
    public partial class RegisterView : ContentPage, Frame.INavigationModal
    {
        public RegisterView()
        {
            this.InitializeComponent();
            //解决底部按钮会被状态栏会挡住的问题
            this.thislayout.HeightRequest = App.ScreenHeight - 60;
            this.BindingContext = new RegisterViewModel();
            if (Device.RuntimePlatform == "iOS")//解决滑动会顶开弹出框的BUG
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
        }
        void Switch_RegisterOrLogin(object sender, EventArgs e)
        {
            ((RegisterViewModel)BindingContext).Test_Command.Execute(true);
        }
        async void label_试用_Tapped(object sender, EventArgs e)
        {
            Color color1 = new Xamarin.Forms.Color(62, 122, 255);
            Color color2 = new Xamarin.Forms.Color(41, 29, 230);
            // WhenAny over one task just waits for the 100 ms grow to 1.35x, so the label then
            // shrinks back before the command runs.
            await Task.WhenAny(
            label_试用.ScaleTo(1.35, 100)
            );
            await label_试用.ScaleTo(1, 100);
            ((RegisterViewModel)BindingContext).Test_Command.Execute(true);

        }
        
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

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The icon is picked from the state before the toggle, so a masked entry gets the
            // open-eye image as it becomes unmasked.
            if (Entry_密码.IsPassword)
            {
                image_eye.Source = "zhengyanblue.png";
            }
            else
            {
                image_eye.Source = "biyanblue.png";
            }
            Entry_密码.IsPassword = !Entry_密码.IsPassword;
        }
    }
}
