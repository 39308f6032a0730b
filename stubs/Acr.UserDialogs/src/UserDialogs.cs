// Stand-in for the Acr.UserDialogs library (loading, toast, alert, confirm and action sheet dialogs),
// written from its callers; dialogs go through Xamarin.Forms' own page dialogs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    public enum MaskType { }

    public interface IProgressDialog : IDisposable { }

    public class ActionSheetOption
    {
        /// <summary>
        /// The icon argument is dropped in this stub, while the library keeps it on the option.
        /// </summary>
        public ActionSheetOption(string text, Action action = null, string icon = null)
        {
            Text = text;
            Action = action;
        }
        public string Text { get; set; }
        public Action Action { get; set; }
    }

    public interface IUserDialogs
    {
        IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null);
        void Toast(string message, TimeSpan duration);
        Task AlertAsync(string message, string title = null, string okText = null);
        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null);
        Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons);
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; } = new FormsUserDialogs();

        static readonly List<string> loadings = new List<string>();
        static string toast;
        static DateTime toastUntil;

        /// <summary>Titles of the loading dialogs not yet disposed.</summary>
        public static IReadOnlyList<string> OpenLoadings { get { lock (loadings) return loadings.ToList(); } }

        /// <summary>The toast on screen, until its duration runs out.</summary>
        public static string CurrentToast => DateTime.UtcNow < toastUntil ? toast : null;

        class ProgressDialog : IProgressDialog
        {
            readonly string title;
            bool open;
            public ProgressDialog(string title) { this.title = title ?? ""; lock (loadings) loadings.Add(this.title); open = true; }
            public void Dispose()
            {
                lock (loadings) if (open) { loadings.Remove(title); open = false; }
            }
        }

        class FormsUserDialogs : IUserDialogs
        {
            static Page TopPage()
            {
                var main = Application.Current.MainPage;
                var page = main.Navigation.ModalStack.LastOrDefault() ?? main;
                while (page is IPageContainer<Page> c && c.CurrentPage != null) page = c.CurrentPage;
                return page;
            }

            /// <summary>
            /// Only the title is recorded: onCancel, cancelText, show and maskType are ignored, so
            /// even with show false the loading counts as open here, while the library shows
            /// nothing until Show is called.
            /// </summary>
            public IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null)
                => new ProgressDialog(title);

            public void Toast(string message, TimeSpan duration)
            {
                toast = message;
                toastUntil = DateTime.UtcNow + duration;
            }

            public Task AlertAsync(string message, string title = null, string okText = null)
                => Device.InvokeOnMainThreadAsync(() => TopPage().DisplayAlert(title, message, okText ?? "确定"));

            public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null)
                => Device.InvokeOnMainThreadAsync(() => TopPage().DisplayAlert(title, message, okText ?? "确定", cancelText ?? "取消"));

            /// <summary>
            /// The cancel token is ignored here; in the library, cancelling it closes the sheet.
            /// </summary>
            public Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons)
                => Device.InvokeOnMainThreadAsync(() => TopPage().DisplayActionSheet(title, cancel, destructive, buttons));
        }
    }
}
