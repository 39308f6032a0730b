/*
 * Provides an abstract base for page view models that exposes title-bar commands, bindable
 * visibility flags and dialog shortcuts. Each command runs a private async method. For the two
 * close commands, that method asks a virtual OnEvent_ hook first and then closes through
 * Service_导航; for the others it simply calls a virtual hook. Subclasses override the hooks to
 * supply behaviour. The scan hook opens a CustomScanPage and passes its result to
 * ScanPage_MyOnScanResult. Bound properties raise change notifications by name so that bindings
 * refresh.
 */
using Acr.UserDialogs;
using Business;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Essentials;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 关于Xamarin.Forms正确使用
    /// ===========================================================================
    /// 
    /// 没有ListView的页面:
    ///     在Page.OnAppearing()方法中调用BindingContext的InitializeAsync方法
    /// 
    /// 有ListView的页面:
    /// 先调用BindingContext.InitializeAsync()  再调用BindingContext.SetListViewRowHeight();
    ///     这些代码都写在Page的构造函数中做初始化动作      (ListView不调用这个方法也能正常显示出来，但是每行高度行间距指定回无效)
    /// 
    /// 不能在OnAppearing()方法中调用  (这个方法，每次导航到新的Page都会被调用一次，会出现过多的请求网络或者重复初始化的问题)
    /// 也不能直接在Page的构造函数中调用InitializeAsync();     构造函数中不能进行网络访问场景的数据初始化(但现在可以来做网络的同步任务)
    /// 
    /// 不能在Xxx.xaml.cs页面直接写SetListViewRowHeight()方法，
    /// 只能在ViewModel类中写SetListViewRowHeight()方法
    /// 
    /// 但是缺点是高度固定。
    /// ========================================================
    /// </summary>
    public abstract class ViewModelBase : BindableObject
    {
        #region 命令事件
        /// <summary>
        /// 关闭页面命令
        /// </summary>
        public ICommand ClosingWindows_Command => new Command<object>(async (obj) => { await ClosingWindowsAsync(obj); });

        /// <summary>
        /// The page closes only when the hook returns true; if an override returns false, the page
        /// stays open and the navigation call is skipped.
        /// </summary>
        async Task ClosingWindowsAsync(object obj)
        {
            if (OnEvent_关闭页())
            {
                await Service_导航.CloseWindows();
            }
        }
        /// <summary>
        /// Returns true by default, so close commands go ahead unless a subclass overrides this to
        /// return false.
        /// </summary>
        public virtual bool OnEvent_关闭页() { return true; }


        /// <summary>
        /// 关闭弹窗命令
        /// </summary>
        public ICommand ClosingDialog_Command => new Command<object>(async (obj) => { await ClosingDialogAsync(obj); });
        /// <summary>
        /// Follows the same pattern as the page close: OnEvent_关闭弹窗 returning false keeps the
        /// dialog open.
        /// </summary>
        async Task ClosingDialogAsync(object obj)
        {
            if (OnEvent_关闭弹窗())
            {
                await Service_导航.CloseDialog();
            }
        }
        public virtual bool OnEvent_关闭弹窗() { return true; }


        /// <summary>
        /// This property is expression-bodied, so every read builds a new Command instance; the
        /// same holds for each command property in this class.
        /// </summary>
        public ICommand PopUpMenu_Command => new Command<object>(async (obj) => { await PopUpMenuAsync(obj); });

        async Task PopUpMenuAsync(object obj)
        {
            OnEvent_请求弹出菜单列表();
            // Awaits a task that has already completed, so the method finishes synchronously as
            // soon as the void hook returns.
            await Task.FromResult(true);
        }
        public virtual void OnEvent_请求弹出菜单列表() { }


        /// <summary>
        /// 查询标题栏命令
        /// </summary>
        public ICommand QueryMenu_Command => new Command<object>(async (obj) => { await QueryMenuAsync(obj); });
        async Task QueryMenuAsync(object obj)
        {
            OnEvent_执行查询命令();
            await Task.FromResult(true);
        }
        public virtual void OnEvent_执行查询命令() { }


        /// <summary>
        /// 扫描标题栏命令
        /// </summary>
        public ICommand ScanMenu_Command => new Command<object>(async (obj) => { await ScanMenuAsync(obj); });
        async Task ScanMenuAsync(object obj)
        {
            OnEvent_执行扫描命令();
            await Task.FromResult(true);
        }
        /// <summary>
        /// Declared async void, so ScanMenuAsync regains control at this method's first await,
        /// before the scan page has been shown.
        /// </summary>
        public async virtual void OnEvent_执行扫描命令()
        {
            // When no IDevice instance is resolved, the permission check is skipped and the
            // scanner opens anyway; only a resolved device that reports no camera grant stops here
            // with a toast.
            IDevice device = ToolHepler.Get_接口对应的实例<IDevice>();
            if (device != null && !device.GrantedCamera())
            {
                Service_对话框.Toast("缺少摄像头权限，请打开权限");
                return;
            }

            // A new scan page is created on each call and replaces the stored reference; each
            // earlier page keeps its own handler subscription.
            scanPage = new CustomScanPage();
            // Scanned codes are routed to the virtual ScanPage_MyOnScanResult, which subclasses
            // override to use the result.
            scanPage.MyOnScanResult += new CustomScanPage.OnScanResult(ScanPage_MyOnScanResult);
            await Service_导航.ShowWindows(scanPage);

        }
        /// <summary>
        /// Does nothing by default; it receives the code string raised by the scan page's
        /// MyOnScanResult event.
        /// </summary>
        public virtual void ScanPage_MyOnScanResult(string code) { }

        /// <summary>
        /// 新建按钮命令
        /// </summary>
        public ICommand CreateMenu_Command => new Command<object>(async (obj) => { await CreateMenuAsync(obj); });
        async Task CreateMenuAsync(object obj)
        {
            OnEvent_执行新增命令();
            await Task.FromResult(true);
        }
        public virtual void OnEvent_执行新增命令()
        {

        }


        /// <summary>
        /// 文字输入命令
        /// </summary>
        public ICommand TextMenu_Command => new Command<object>(async (obj) => { await TextMenuAsync(obj); });
        async Task TextMenuAsync(object obj)
        {
            OnEvent_执行文字命令();
            await Task.FromResult(true);
        }
        public virtual void OnEvent_执行文字命令()
        {

        }


        /// <summary>
        /// 编辑输入命令
        /// </summary>
        public ICommand EditMenu_Command => new Command<object>(async (obj) => { await EditMenuAsync(obj); });
        async Task EditMenuAsync(object obj)
        {
            OnEvent_执行编辑命令();
            await Task.FromResult(true);
        }
        public virtual void OnEvent_执行编辑命令()
        {

        }
        #endregion

        #region 页面属性
        /// <summary>
        /// All of these flags start false and both strings start null, so the title-bar buttons
        /// stay hidden until a subclass sets them.
        /// </summary>
        private bool _isBusy, _IsShowTextMenu, _IsShowEdit, _isShowMenu, _isShowScan, _isShowQuery, _isShowCreate;
        private string _title, _MenuText;

        /// <summary>
        /// Holds only the most recent scan page opened by the scan hook.
        /// </summary>
        CustomScanPage scanPage;
        public bool IsBusy
        {
            get { return _isBusy; }
            // Raises the notification on every assignment, even when the value has not changed;
            // every property below follows the same pattern.
            set
            {
                _isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        public bool IsShowTextMenu
        {
            get { return _IsShowTextMenu; }
            set
            {
                _IsShowTextMenu = value;
                OnPropertyChanged("IsShowTextMenu");
            }
        }
        public bool IsShowEdit
        {
            get { return _IsShowEdit; }
            set
            {
                _IsShowEdit = value;
                OnPropertyChanged("IsShowEdit");
            }
        }
        public bool IsShowMenu
        {
            get { return _isShowMenu; }
            set
            {
                _isShowMenu = value;
                OnPropertyChanged("IsShowMenu");
            }
        }
        /// <summary>
        /// Unlike the other flags, the title bar is shown by default.
        /// </summary>
        bool _isShowTitle = true;
        public bool IsShowScan
        {
            get { return _isShowScan; }
            set
            {
                _isShowScan = value;
                OnPropertyChanged("IsShowScan");
            }
        }
        public bool IsShowQuery
        {
            get { return _isShowQuery; }
            set
            {
                _isShowQuery = value;
                OnPropertyChanged("IsShowQuery");
            }
        }
        public bool IsShowCreate
        {
            get { return _isShowCreate; }
            set
            {
                _isShowCreate = value;
                OnPropertyChanged("IsShowCreate");
            }
        }
        public bool IsShowTitle
        {
            get { return _isShowTitle; }
            set
            {
                _isShowTitle = value;
                OnPropertyChanged("IsShowTitle");
            }
        }
        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                OnPropertyChanged("Title");
            }
        }
        public string MenuText
        {
            get { return _MenuText; }
            set
            {
                _MenuText = value;
                OnPropertyChanged("MenuText");
            }
        }
        #endregion


        /// <summary>
        /// Despite its name, this is a synchronous no-op hook that takes the navigation payload;
        /// subclasses override it to load their data.
        /// </summary>
        public virtual void InitializeAsync(object navigationData)
        {

        }

        /// <summary>
        /// No-op hook that subclasses with a ListView override to set fixed row heights.
        /// </summary>
        public virtual void SetListViewRowHeight()
        {

        }
        /// <summary>
        /// Nothing in this class calls this hook, so it runs only if the owning page forwards its
        /// own OnAppearing here.
        /// </summary>
        public virtual void OnAppearing()
        {

        }

        #region Services
        /// <summary>
        /// These helpers forward directly to Service_对话框, so subclasses need no reference to it;
        /// null button texts are passed through unchanged.
        /// </summary>
        protected Task ShowMessageAsync(string message, string title, string okText = null)
        {
            return Service_对话框.ShowAlertAsync(message, title, okText);
        }
        protected Task<bool> ShowConfirmAsync(string message, string title, string okText = null, string cancelText = null)
        {
            return Service_对话框.ShowConfirmAsync(message, title, okText, cancelText);
        }
        protected Task<string> ActionSheetAsync(string title, string cancel, string destructive, params string[] buttons)
        {
            return Service_对话框.ActionSheetAsync(title, cancel, destructive, buttons);
        }
        /// <summary>
        /// Passes the runtime type of the concrete view model, not ViewModelBase, as the first
        /// argument.
        /// </summary>
        protected void ActionSheet(string title, params ActionSheetOption[] buttons)
        {
            Service_对话框.ActionSheet(GetType(), title, buttons);
        }
       

        protected void Toast(string message)
        {
            Service_对话框.Toast(message);
        }

        /// <summary>
        /// The duration defaults to 2 * 1000 = 2000 ms. The arguments are forwarded as message,
        /// duration, color, which is not the order of this method's own parameters.
        /// </summary>
        protected void Toast(string message, Color color, int millis = 2 * 1000)
        {
            Service_对话框.Toast(message, millis, color);
        }
        #endregion
    }
}
