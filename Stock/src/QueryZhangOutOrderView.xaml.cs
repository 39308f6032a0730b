/*
 * Code-behind for a view that lists records from a QueryZhangOutOrderViewModel bound as its
 * BindingContext, with a collapsible search panel. Its handlers read the view model's
 * zhangOutQueries list and run its commands: RefreshPiao_Command runs with true when the last row
 * appears and with false from the search button, and QueryDetial_Command runs on row selection. A
 * "ScrollTop" message from the view model scrolls the list back to its first item. The isShow
 * field is shared by the panel toggle and the close handler.
 */
using System;
using System.Linq;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    /// <summary>
    /// QueryZhangOutOrder.xaml 的交互逻辑
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryZhangOutOrderView : ContentView
    {


        /// <summary>
        /// True while the search panel sits in row 1 spanning two rows, and false while it is
        /// collapsed into row 2.
        /// </summary>
        bool isShow;
        public QueryZhangOutOrderView()
        {
            this.InitializeComponent();

            // Removing any earlier "ScrollTop" subscription for this view first means one message
            // runs the handler at most once.
            MessagingCenter.Unsubscribe<QueryZhangOutOrderViewModel>(this, "ScrollTop");
            MessagingCenter.Subscribe<QueryZhangOutOrderViewModel>(this, "ScrollTop", (sender) =>
            {

                // ScrollTo touches the UI, so the scroll is posted to the main thread.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    var vm = (QueryZhangOutOrderViewModel)this.BindingContext;
                    // A null or empty list skips the scroll, because there is no first item to
                    // scroll to.
                    if (vm.zhangOutQueries != null && vm.zhangOutQueries.Count != 0)
                    {
                        this.ZhangOutListView.ScrollTo(vm.zhangOutQueries[0], ScrollToPosition.Start, false);
                    }
                });
            });

        }
        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            QueryZhangOutOrderViewModel vm = (QueryZhangOutOrderViewModel)this.BindingContext;

            // Each time the final item of the list becomes visible, the refresh command runs with
            // true.
            if (vm.zhangOutQueries != null&&vm.zhangOutQueries.Last() == e.Item)
                vm.RefreshPiao_Command.Execute(true);
        }
        private void CloseSearchLayout(object sender, EventArgs e)
        {
            Grid.SetRow(SearchLayout, 2);
            Grid.SetRowSpan(SearchLayout, 1);
            isShow = false;
        }

        private void listViewTest_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;

            ((QueryZhangOutOrderViewModel)BindingContext).QueryDetial_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same row be chosen again. The ItemSelected event
            // this raises carries null, which the early return ignores.
            this.ZhangOutListView.SelectedItem = null;
        }

        private void OpenOrCloseSearch_Click(object sender, EventArgs e)
        {
            if (isShow)
            {
                Grid.SetRow(SearchLayout, 2);
                Grid.SetRowSpan(SearchLayout, 1);
                isShow = false;
            }
            else
            {

                Grid.SetRow(SearchLayout, 1);
                Grid.SetRowSpan(SearchLayout, 2);
                isShow = true;
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            var vm = (QueryZhangOutOrderViewModel)this.BindingContext;
            if (vm.zhangOutQueries != null && vm.zhangOutQueries.Count != 0)
            {
                this.ZhangOutListView.ScrollTo(vm.zhangOutQueries[0], ScrollToPosition.Start, false);
            }
            // The list is scrolled to its first item before the refresh runs, and the search panel
            // is then collapsed.
            vm.RefreshPiao_Command.Execute(false);

            this.CloseSearchLayout(null, null);
        }



        private void Picker_仓库选择Tapped(object sender, EventArgs e)
        {
            // Tapping the surrounding element focuses the picker, which opens its choice list.
            Picker_仓库选择.Focus();
        }

        private void Picker_票状态选择Tapped(object sender, EventArgs e)
        {

            Picker_票状态选择.Focus();
        }
    }
}
