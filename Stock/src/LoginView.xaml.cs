/*
 * Login page code-behind: it hides the navigation bar on iOS and runs the view model's operator
 * switch when a real operator is picked. It meets INavigationModal by handing each push and pop
 * straight to the page's own Navigation.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginView : ContentPage, Frame.INavigationModal
    {
        public LoginView()
        {
            InitializeComponent();
            // Compares the runtime platform name, so every other platform keeps the bar.
            if (Device.RuntimePlatform == "iOS")
                NavigationPage.SetHasNavigationBar(this, false);
        }

        /// <summary>
        /// A chosen operator fills the remembered password; clearing the list (index -1) does not.
        /// </summary>
        void Picker_操作员_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Picker_操作员.SelectedIndex < 0) return;
            ((LoginViewModel)BindingContext)?.SwitchOperator_Command.Execute(null);
        }

        /// <summary>
        /// Each of these four methods passes its animation flag on unchanged.
        /// </summary>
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
    }
}
