/*
 * Code-behind for a view that lists query results from a bound QueryZhangOutViewModel and exposes
 * a collapsible search panel. The list and date-picker handlers are attached only after the view
 * model sends "InitEvent", and "ScrollTop" messages scroll the list back to its first item.
 * Reaching the last item runs RefreshPiao_Command with true. The search button and date changes
 * scroll to the top and run it with false. The isShow flag, shared by the toggle, close and search
 * handlers, tracks where the panel sits in the Grid.
 */
using Business;
using Frame;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryZhangOutView : ContentView
    {

        /// <summary>
        /// True while the search panel spans Grid rows 1–2, and false while it sits only in row 2.
        /// </summary>
        bool isShow;
        public QueryZhangOutView()
        {
            InitializeComponent();
            MessagingCenter.Unsubscribe<QueryZhangOutViewModel>(this, "InitEvent");
            MessagingCenter.Unsubscribe<QueryZhangOutViewModel>(this, "ScrollTop");
            MessagingCenter.Subscribe<QueryZhangOutViewModel>(this, "InitEvent", (sender) => {
                // Handlers touch UI elements, so they are attached on the main thread. Each
                // "InitEvent" message attaches them again, so a second message makes every event
                // fire its handler twice.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    ZhangOutListView.ItemAppearing += ListView_ItemAppearing;
                    dp_开始日期.DateSelected += DatePicker_DateSelected;
                    dp_结束日期.DateSelected += DatePicker_DateSelected;
                });

            });
            MessagingCenter.Subscribe<QueryZhangOutViewModel>(this, "ScrollTop", (sender) => {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    var thisViewModel = this.BindingContext as QueryZhangOutViewModel;
                    // ScrollTo needs an item that exists, so an empty or unloaded list is skipped.
                    if (thisViewModel.zhangOutQueries != null && thisViewModel.zhangOutQueries.Count != 0)
                    {
                        ZhangOutListView.ScrollTo(thisViewModel.zhangOutQueries[0], ScrollToPosition.Start, false);
                    }
                });
            });

        }

        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            //触底刷新
            var vm = this.BindingContext as QueryZhangOutViewModel;
            if (vm.zhangOutQueries != null)
            {
                // Last() is compared by reference against the appearing item, so paging triggers
                // only when the final loaded row scrolls into view.
                if (vm.zhangOutQueries.Last() == e.Item)
                {
                    vm.RefreshPiao_Command.Execute(true);
                }
            }

        }

        private void CloseSearchLayout(object sender, EventArgs e)
        {
            Grid.SetRow(SearchLayout, 2);
            Grid.SetRowSpan(SearchLayout, 1);
            isShow = false;
        }

        private void listViewTest_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises this event again with null, and this guard
            // ignores that second call.
            if (e.SelectedItem == null) return;
            (this.BindingContext as QueryZhangOutViewModel).QueryDetial_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same row be tapped again to reopen its detail.
            ZhangOutListView.SelectedItem = null;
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
                // Moving the panel up one row and spanning two rows expands it over the area above
                // its collapsed position.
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
            var vm = this.BindingContext as QueryZhangOutViewModel;
            if (vm.zhangOutQueries != null && vm.zhangOutQueries.Count != 0)
            {
                ZhangOutListView.ScrollTo(vm.zhangOutQueries[0], ScrollToPosition.Start, false);
            }
            // The list is scrolled to the top before the refresh, while the old first item still
            // exists to scroll to. The panel is then collapsed.
            vm.RefreshPiao_Command.Execute(false);


            CloseSearchLayout(null, null);
        }



        private void Picker_仓库选择Tapped(object sender, EventArgs e)
        {
            Picker_仓库选择.Focus();
        }

        private void Picker_销售方式选择Tapped(object sender, EventArgs e)
        {
            Picker_销售方式选择.Focus();
        }

        private void Picker_票状态选择Tapped(object sender, EventArgs e)
        {
            Picker_票状态选择.Focus();
        }

        /// <summary>
        /// Either date picker triggers the same reset-and-refresh as the search button but leaves
        /// the panel open.
        /// </summary>
        private void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            //滑动到顶
            var vm = this.BindingContext as QueryZhangOutViewModel;
            if (vm.zhangOutQueries != null && vm.zhangOutQueries.Count != 0)
            {
                ZhangOutListView.ScrollTo(vm.zhangOutQueries[0], ScrollToPosition.Start, false);
            }
            vm.RefreshPiao_Command.Execute(false);
        }
    }
}
