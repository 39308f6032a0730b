/*
 * Code-behind for a list view bound to QueryPiaoOutOrderDetailViewModel. A "ScrollTop" message
 * from that view model jumps my_listview to its first item. When the last item scrolls into view,
 * the view model's RefreshPiao_Command runs with true.
 */
using Business;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryPiaoOutOrderDetailView : ContentView
    {
        public QueryPiaoOutOrderDetailView()
        {
            InitializeComponent();

            //滚动到顶部
            MessagingCenter.Subscribe<QueryPiaoOutOrderDetailViewModel>(
                this,
                "ScrollTop",
                (sender) =>
                {
                    // The message can arrive on any thread, but ScrollTo must run on the UI
                    // thread.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        QueryPiaoOutOrderDetailViewModel vm = (QueryPiaoOutOrderDetailViewModel)BindingContext;
                        // A null or empty list has no first item to scroll to, so nothing happens.
                        if (vm.zhangInQueryByPiaoIDs != null && vm.zhangInQueryByPiaoIDs.Count > 0)
                        {
                            my_listview.ScrollTo(vm.zhangInQueryByPiaoIDs[0], ScrollToPosition.Start, false);
                        }
                    });
                });
        }

        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            //最后一个item出现，则加载下一页数据
            QueryPiaoOutOrderDetailViewModel vm = (QueryPiaoOutOrderDetailViewModel)BindingContext;
            // e.Item is an object, so == compares references and matches only when this exact
            // instance is the list's last item.
            if (vm.zhangInQueryByPiaoIDs != null && vm.zhangInQueryByPiaoIDs.Last() == e.Item)
            {
                vm.RefreshPiao_Command.Execute(true);
            }
        }
    }
}
