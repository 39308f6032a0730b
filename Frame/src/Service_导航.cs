/*
 * Static navigation for a Xamarin.Forms app: it creates a view model by reflection, derives the
 * matching view type from the view model's type name, binds the two, and shows the result as a
 * root page, a pushed full-screen page, or a small dialog. A private list of pages acts as the
 * route stack, and its last entry hosts every show and close call. Root navigation replaces that
 * entry, full-screen opens append to it, and CloseWindows removes it. Pages must therefore be
 * added in the order they are shown and removed as they close. Each public method catches its own
 * exceptions and reports them with a red toast instead of throwing.
 */
using Business;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;



namespace Frame
{

    /// <summary>
    /// 页面导航：全屏窗体、小型弹出窗口及页面路由管理
    /// </summary>
    public class Service_导航
    {
        /// <summary>
        /// Timestamp for a one-second debounce shared by both ShowWindows overloads. An open within
        /// 1000 ms of the last accepted open returns silently, and root navigation neither checks
        /// nor updates this value.
        /// </summary>
        static DateTime dt_Window = DateTime.Now; //上次快速打开窗体计时

        /// <summary>
        /// Route stack whose last element is the current host page. The host is cast to
        /// INavigationSmallDialog or INavigationModal to show or close things on top of it.
        /// </summary>
        private static List<Page> _pages = new List<Page>();

        /// <summary>
        /// 小型弹出窗口
        /// </summary>
        public async static Task ShowDialog(Type viewModelType, object parameter = null, string title = "")
        {
            try
            {
                // The view model and the view are built from the same view-model type. The view
                // type comes from GetViewType_ByViewModel, so a view-model type with no matching
                // view makes contentView null.
                var viewModel = Create_ViewModel(viewModelType);
                var contentView = Crete_ContentView(viewModelType);
                contentView.BindingContext = viewModel;   //创造新的viewModelBase实例，和datacontext绑定

                // The dialog is hosted by the top page and is never added to _pages, so
                // CloseDialog later finds the same host again.
                var page = lastPage_get() as INavigationSmallDialog;
                if (page != null)
                    page.ShowSmallDialog(contentView);
                else
                {
                    AppLog.Write("弹出模式页出错了,怎么会没有实现模式页函数?");
                    Service_对话框.Toast("弹出模式页出错了,怎么会没有实现模式页函数?", 3000, Xamarin.Forms.Color.Red);
                    return;
                }

                ViewModelBase viewModelBase = contentView.BindingContext as ViewModelBase;

                // The call is not awaited, so the dialog is already visible when initialization
                // starts and ShowDialog does not wait for it to finish.
                viewModelBase.InitializeAsync(parameter);
            }
            catch (Exception ex)
            {
                Service_对话框.Toast("导航到新窗口出错:" + viewModelType.ToString(), 3000, Xamarin.Forms.Color.Red);
                // After the toast, the returned task waits another 3 seconds, so an awaiting
                // caller resumes only once the toast's duration has passed.
                await Task.Delay(3000);
            }
        }


        /// <summary>
        /// 小型自定义弹出窗口
        /// </summary>
        public async static Task ShowDialog(ContentView contentView)
        {
            try
            {
                var page = lastPage_get() as INavigationSmallDialog;
                if (page != null)
                    page.ShowSmallDialog(contentView);
                else
                {
                    AppLog.Write("弹出模式页出错了,怎么会没有实现模式页函数?");
                    Service_对话框.Toast("弹出模式页出错了,怎么会没有实现模式页函数?", 3000, Xamarin.Forms.Color.Red);
                    return;
                }
                
                // Only views that implement IContentView_Funcation get an initialization call.
                // Null is passed because this overload takes no navigation parameter.
                var iC = contentView as IContentView_Funcation;
                if (iC != null)                    
                        iC.View_InitializeAsync(null);

            }
            catch (Exception ex)
            {
                Service_对话框.Toast("弹出小型自定义输入框失败", 3000, Xamarin.Forms.Color.Red);
                await Task.Delay(3000);
            }
        }








        /// <summary>
        ///  关闭对话框
        /// </summary>
        public async static Task CloseDialog()
        {
            try
            {                
                // Closes the dialog on the current top page and leaves _pages unchanged, since
                // dialogs are never pushed onto it.
                var page = lastPage_get() as INavigationSmallDialog;
                if (page != null)
                    page.CloseSmallDialog();
                else
                {
                    AppLog.Write("没找到待关闭的小窗口？");
                    Service_对话框.Toast("没找到待关闭的小窗口？", 3000, Xamarin.Forms.Color.Red);
                }


                // The Android soft keyboard is dismissed after every close attempt, including when
                // no host page was found.
                Service_硬件访问.do_安卓关闭软键盘();

            }
            catch (Exception ex)
            {
                Service_对话框.Toast("弹出小型自定义输入框失败", 3000, Xamarin.Forms.Color.Red);
                await Task.Delay(3000);
            }
        }






        /// <summary>
        /// 显示全屏窗体：页 页面 窗口
        /// </summary>
        public async static Task ShowWindows(Type viewModelType, object parameter = null, bool is_App根页面 = false, string title = "")
        {
            try
            {
                // The debounce applies only to non-root opens, so replacing the root page is never
                // dropped.
                if(!is_App根页面)
                {

                    TimeSpan ts = DateTime.Now - dt_Window;
                    if (ts.TotalMilliseconds < 1000)
                        return;
                    dt_Window = DateTime.Now;
                }
                // Created before the branch so both the root and the modal path bind the same
                // instance.
                var viewModel = Create_ViewModel(viewModelType);

                if (is_App根页面)
                {
                    // Null means the view type was not found or was not a Page. The method then
                    // returns before MainPage or _pages change.
                    var page = Create_Page(viewModelType, parameter);
                    if (page == null)
                        return;
                    //主页时才有导航栏
                    page.Title = global_Set.Instance.PageTitle;

                    page.BindingContext = viewModel;   //创造新的viewModelBase实例，和datacontext绑定


                    // Android uses the page directly as MainPage. iOS wraps it in a NavigationPage
                    // so later PushAsync calls have a navigation stack. On other platforms
                    // MainPage is left unchanged, but the route stack is still updated below.
                    if (Device.RuntimePlatform == Device.Android)
                        Xamarin.Forms.Application.Current.MainPage = page;
                    else if (Device.RuntimePlatform == Device.iOS)
                    {
                        var navPage = new NavigationPage(page);
                        Xamarin.Forms.Application.Current.MainPage = navPage;
                    }
                    // Replaces only the top entry rather than clearing the stack. For example, [A]
                    // becomes [root], and [A, B] becomes [A, root].
                    lastPage_remove();
                    lastPage_add(page);

                    //------------------------------------

                    ViewModelBase viewModelBase = (page.BindingContext as ViewModelBase);
                    //导航到新窗口后的初始化调用
                    viewModelBase.InitializeAsync(parameter);
                }
                else
                {
                    AppLog.Write("开始导航函数", true);
                    ContentView newContentView = Service_导航.Crete_ContentView(viewModelType);
                    AppLog.Write("完成 newContentView");

                    // The ContentView is wrapped in a ModalPage, and the view model is bound to
                    // the wrapper page.
                    ModalPage newPage = new ModalPage(newContentView);
                    AppLog.Write("完成 newPage");

                    newPage.BindingContext = viewModel;
                    // The title goes to the view model, not to the page's Title property.
                    viewModel.Title = title;
                    AppLog.Write("完成 Binding");

                    // Android pushes a modal page. iOS pushes onto the NavigationPage created
                    // during root navigation.
                    var page = lastPage_get() as INavigationModal;
                    if (page != null)
                    {
                        if (Device.RuntimePlatform == Device.Android)
                            await page.PushModalAsync(newPage, false);
                        else if (Device.RuntimePlatform == Device.iOS)
                            await page.PushAsync(newPage, false);

                        AppLog.Write("完成 PushModalAsync");
                    }
                    else
                    {
                        AppLog.Write("弹出模式页出错了,怎么会没有实现模式页函数?");
                        Service_对话框.Toast("弹出模式页出错了,怎么会没有实现模式页函数?", 3000, Xamarin.Forms.Color.Red);
                        return;
                    }
                    // Added only after the push completes, so an exception from the push skips
                    // this line and leaves the stack as it was.
                    lastPage_add(newPage);                    
                    AppLog.Write("完成lastPage_add, 开始InitializeAsync函数");

                    //------------------------------------

                    ViewModelBase viewModelBase = (newPage.BindingContext as ViewModelBase);
                    //导航到新窗口后的初始化调用
                    viewModelBase.InitializeAsync(parameter);
                }

            }
            catch (Exception ex)
            {
                Service_对话框.Toast("导航到新窗口出错:" + viewModelType.ToString(), 3000, Xamarin.Forms.Color.Red);
                await Task.Delay(3000);
            }
        }

        /// <summary>
        /// 显示全屏窗体：页 页面 窗口
        /// </summary>
        public async static Task ShowWindows(ContentPage page)
        {
            try
            {
                // Same one-second debounce as the view-model overload, sharing the same timestamp.
                TimeSpan ts = DateTime.Now - dt_Window;
                if (ts.TotalMilliseconds < 1000)
                    return;
                dt_Window = DateTime.Now;

                var page_last = lastPage_get() as INavigationModal;
                if (page_last != null)
                {
                    if (Device.RuntimePlatform == Device.Android)
                        await page_last.PushModalAsync(page, false);
                    else if (Device.RuntimePlatform == Device.iOS)
                        await page_last.PushAsync(page, false);
                }
                else
                {
                    AppLog.Write("弹出模式页出错了,怎么会没有实现模式页函数?");
                    Service_对话框.Toast("弹出模式页出错了,怎么会没有实现模式页函数?", 3000, Xamarin.Forms.Color.Red);
                    return;
                }

                // The caller's page becomes the new top entry, so later dialogs and closes are
                // routed through it.
                lastPage_add(page);

            }
            catch (Exception ex)
            {
                Service_对话框.Toast("导航到新page:", 3000, Xamarin.Forms.Color.Red);
                await Task.Delay(3000);
            }

        }


        /// <summary>
        /// 关闭全屏窗体：页 页面 窗口
        /// </summary>
        [Obsolete("调用时：请使用ViewModelBase基类中的方法")]
        public async static Task CloseWindows()
        {
            try
            {
                // Pops whatever page the current host reports on top, using the same platform
                // split as the push in ShowWindows.
                var page_last = lastPage_get() as INavigationModal;
                if (page_last != null)
                {
                    try
                    {
                        // This inner catch swallows pop failures so that the stack entry is still
                        // removed and the keyboard is still closed.
                        if (Device.RuntimePlatform == Device.Android)
                            await page_last.PopModalAsync(false);
                        else if (Device.RuntimePlatform == Device.iOS)
                            await page_last.PopAsync(false);
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    AppLog.Write("没找到待关闭的模式页？");
                    Service_对话框.Toast("没找到待关闭的模式页？", 3000, Xamarin.Forms.Color.Red);
                }


                // This runs even when no host was found. In that case it removes a top entry that
                // does not implement INavigationModal, or does nothing if the stack is empty.
                lastPage_remove();
                Service_硬件访问.do_安卓关闭软键盘();

            }
            catch (Exception ex)
            {
                Service_对话框.Toast("关闭模式页出错", 3000, Xamarin.Forms.Color.Red);
                await Task.Delay(3000);
            }

        }


        #region 页面路由管理函数
        /// <summary>
        /// Returns null on an empty stack, which callers treat the same as a top page without the
        /// needed interface.
        /// </summary>
        private static Page lastPage_get()
        {
            if (_pages.Count < 1)
                return null;
            return _pages[_pages.Count - 1];
        }

        /// <summary>
        /// Does nothing on an empty stack, so extra closes cannot throw.
        /// </summary>
        private static void lastPage_remove()
        {
            if (_pages.Count < 1)
                return;
            _pages.RemoveAt(_pages.Count - 1);
        }

        private static void lastPage_add(Page contentPage)
        {
            _pages.Add(contentPage);
        }
        /// <summary>
        /// 路由里有高级对话框，替代alert
        /// </summary>
        public static bool is_已弹出小窗口()
        {
            try
            {
                // Returns false, after showing a toast, when the top page has no dialog support or
                // the stack is empty.
                var page = lastPage_get() as INavigationSmallDialog;
                if (page != null)
                    return page.IsVisibleDialog();
                else
                {
                    AppLog.Write("没找到待关闭的小窗口(is_已弹出小窗口)？");
                    Service_对话框.Toast("没找到待关闭的小窗口(is_已弹出小窗口)？", 3000, Xamarin.Forms.Color.Red);
                    return false;
                }
            }
            catch (Exception ex)
            {
                Service_对话框.Toast("弹出小型自定义输入框失败", 3000, Xamarin.Forms.Color.Red);
                return false;
            }

        }

        #endregion


        private static Page Create_Page(Type viewModelType, object parameter)
        {
            // A null view type means no page can be built; the null is passed on to ShowWindows.
            Type viewType = GetViewType_ByViewModel(viewModelType);
            if (viewType == null)
                return null;
            try
            {
                // The as-cast yields null when the view type exists but is not a Page.
                return Activator.CreateInstance(viewType) as Page;
            }

            catch
            {
                Service_对话框.Toast("实例化view页面失败:" + viewType.ToString(), 3000, Xamarin.Forms.Color.Red);
                Task.Delay(3000);
                return null;
            }
        }

        private static Type GetViewType_ByViewModel(Type viewModelType)
        {
            try
            {
                // Every occurrence of "Model" in the full name is removed. For example,
                // "App.ViewModels.LoginViewModel" becomes "App.Views.LoginView".
                string viewName = viewModelType.FullName.Replace("Model", string.Empty);
                var viewModelAssemblyName = viewModelType.GetTypeInfo().Assembly.FullName;
                // The view is looked up in the view model's own assembly by an assembly-qualified
                // name. GetType returns null when no such type exists.
                return Type.GetType(string.Format(CultureInfo.InvariantCulture, "{0}, {1}", viewName, viewModelAssemblyName));
            }
            catch
            {
                Service_对话框.Toast("获取view页面类型失败:" + viewModelType.ToString(), 3000, Xamarin.Forms.Color.Red);
                Task.Delay(3000);
                return null;
            }
        }

        private static ViewModelBase Create_ViewModel(Type viewModelType)
        {
            try
            {
                // Yields null when the type cannot be created or does not derive from
                // ViewModelBase.
                return Activator.CreateInstance(viewModelType) as ViewModelBase;

            }
            catch
            {
                Service_对话框.Toast("实例化viewModel失败:" + viewModelType.ToString(), 3000, Xamarin.Forms.Color.Red);
                Task.Delay(3000);
                return null;
            }
        }

        
        /// <summary>
        /// Despite the parameter name, this receives a view-model type and uses the same name
        /// mapping as Create_Page.
        /// </summary>
        private static ContentView Crete_ContentView(Type contentViewType)
        {
            Type viewType = GetViewType_ByViewModel(contentViewType);
            if (viewType == null)
                return null;

            try
            {
                // The as-cast yields null when the resolved view is not a ContentView, for example
                // when it is a full page.
                return Activator.CreateInstance(viewType) as ContentView;

            }
            catch (Exception ex)
            {
                Service_对话框.Toast("实例化ContentView失败:" + contentViewType.ToString(), 3000, Xamarin.Forms.Color.Red);
                Task.Delay(3000);
                return null;
            }
        }

    }




}
