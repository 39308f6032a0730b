using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 对话框：提示、确认、选择菜单
    /// </summary>
    public static class Service_对话框
    {
        public static void Toast(string message)
        {
            Toast(message, 2 * 1000, Color.Default);
        }

        /// <summary>
        /// The dialog library shows toasts in its own colours, so the colour is not applied.
        /// </summary>
        public static void Toast(string message, int millis, Color color)
        {
            UserDialogs.Instance.Toast(message, TimeSpan.FromMilliseconds(millis));
        }

        /// <summary>
        /// Shows the options as a small dialog (MenuDialog) in the current page; caller is the
        /// view model type that asked for it.
        /// </summary>
        public static async void ActionSheet(Type caller, string title, params ActionSheetOption[] options)
        {
            var parameter = new MenuDialog.MenuDialogParameter { title = title, actionSheetOptions = options };
            await Service_导航.ShowDialog(new MenuDialog(parameter, caller));
        }

        public static Task<string> ActionSheetAsync(string title, string cancel, string destructive, params string[] buttons)
        {
            return UserDialogs.Instance.ActionSheetAsync(title, cancel, destructive, null, buttons);
        }

        public static Task ShowAlertAsync(string message, string title, string okText)
        {
            return UserDialogs.Instance.AlertAsync(message, title, okText);
        }

        public static Task<bool> ShowConfirmAsync(string message, string title, string okText, string cancelText)
        {
            return UserDialogs.Instance.ConfirmAsync(message, title, okText, cancelText);
        }
    }
}
