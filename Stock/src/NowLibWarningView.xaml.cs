/*
 * Shows the stock warning list with a filter panel that moves between two grid rows. The view
 * model drives the view through three MessagingCenter messages: one toggles the filter panel, one
 * attaches the item-appearing handler, and one scrolls the list to its first item. When the bound
 * collection's last item appears and the collection holds at least a full page, the view model's
 * refresh command runs with true. The search button instead scrolls to the top, runs the command
 * with false and hides the panel. The isShow field records which row the panel is in and changes
 * together with every Grid.SetRow call.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Business;
using Frame;

namespace Stock
{
    /// <summary>
    /// 现存量预警的视图
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NowLibWarningView : ContentView
    {
        public bool isShow = false;
        /// <summary>
        /// 张贴出来的视图
        /// </summary>
        public NowLibWarningView()
        {            
            InitializeComponent();
            // Removing any earlier registration for this instance under the same message names
            // first keeps each handler from being registered twice.
            MessagingCenter.Unsubscribe<NowLibWarningViewModel>(this, "NowLibWarningSearch");
            MessagingCenter.Unsubscribe<NowLibWarningViewModel>(this, "InitEvent");
            MessagingCenter.Unsubscribe<NowLibWarningViewModel>(this, "ScrollTop");
            //筛选界面出现
            MessagingCenter.Subscribe<NowLibWarningViewModel>(this, "NowLibWarningSearch", async (sender) =>
            {
                OpenOrCloseSearchLayout();
            });
            //绑定界面初始化好后，注册条目出现事件
            MessagingCenter.Subscribe<NowLibWarningViewModel>(this, "InitEvent", (sender) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // The handler is attached only when InitEvent arrives, so no paging check runs
                    // before that. The work is marshalled to the main thread because the ListView
                    // is a UI element.
                    ListView_库存预警列表.ItemAppearing += ListView_库存预警列表_ItemAppearing;  
                });
            });
            //滚动到首行执行命令
            MessagingCenter.Subscribe<NowLibWarningViewModel>(this, "ScrollTop", (sender) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    var vmNowLibWarningView = (NowLibWarningViewModel)BindingContext;
                    // ScrollTo needs an existing item, so a null or empty list is left as it is.
                    if (vmNowLibWarningView.NowLibWarnings != null && vmNowLibWarningView.NowLibWarnings.Count != 0)
                    {
                        ListView_库存预警列表.ScrollTo(vmNowLibWarningView.NowLibWarnings[0], ScrollToPosition.Start, false);
                    }                    
                });
            });
        }

        /// <summary>
        /// 条目出队即进入事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListView_库存预警列表_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            //当所监听的项目是最后一个出现的项目时，判定为已滑到到终点，则开启滑动命令
            var vmNowLibWarning = (NowLibWarningViewModel)BindingContext;
            //判断当前数据源应大于等于页大小，方可调用触底刷新命令
            if (vmNowLibWarning.NowLibWarnings != null)
            {
                // The item is compared by reference with the collection's last element, so only
                // the final row triggers the check.
                if (vmNowLibWarning.NowLibWarnings.Last() == e.Item)
                {
                    // With 页长 at 20, a list of 20 items triggers the command when item 20 appears.
                    // A list of 7 items, a short page, requests nothing more.
                    if (vmNowLibWarning.NowLibWarnings.Count >= global_Set.Instance.页长)
                    {
                        vmNowLibWarning.RefreshWarnings_Command.Execute(true);
                    }
                }
            }
        }

        /// <summary>
        /// 关闭筛选层
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloseSearchLayout_Click(object sender, EventArgs e)
        {
            //下降筛选界面
            Grid.SetRow(SearchLayout, 1);
            // This resets the flag so that the next toggle opens the panel again.
            isShow = false;
        }

        /// <summary>
        /// 打开或者关闭筛选层
        /// </summary>
        private void OpenOrCloseSearchLayout()
        {
            // Row 1 hides the panel and row 0 raises it, so repeated search messages alternate
            // between the two.
            if (isShow)
            {
                Grid.SetRow(SearchLayout, 1);
                isShow = false;
            }
            else
            {
                //提升筛选界面
                Grid.SetRow(SearchLayout, 0);
                isShow = true;
            }
        }
      
        /// <summary>
        /// 拦截筛选层的轻触事件
        /// 避免筛选界面接收到滑动连接到主界面的滑动事件，筛选界面出现而消失的操作中，会造成页面滚动问题
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 检索按钮触发点击
        /// 完成数据更新+收起界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Clicked(object sender, EventArgs e)
        {
            var vmNowLibWarningView = (NowLibWarningViewModel)BindingContext;
            if (vmNowLibWarningView.NowLibWarnings != null && vmNowLibWarningView.NowLibWarnings.Count != 0)
            {
                // Scrolling first means the reloaded list starts at the top.
                ListView_库存预警列表.ScrollTo(vmNowLibWarningView.NowLibWarnings[0], ScrollToPosition.Start, false);
            }
            // False marks this as a new search, unlike the true passed when the bottom of the list
            // is reached.
            vmNowLibWarningView.RefreshWarnings_Command.Execute(false);
            // The handler never reads its arguments, so passing null is harmless.
            CloseSearchLayout_Click(null, null);
        }
    }
}
