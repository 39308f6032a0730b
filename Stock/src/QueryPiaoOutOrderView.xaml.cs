/*
 * Code-behind for a list view with a search panel, driven by its QueryPiaoOutOrderViewModel
 * binding context. The view model sends two messages: "InitEvent" hooks up the handler that asks
 * for more rows when the last row appears, and "ScrollTop" jumps the list to its first row. A
 * search panel is opened and closed by moving it between grid rows, with isShow holding its
 * current state. Tapping a row runs the detail command. The search button scrolls to the top, runs
 * the refresh command with false and closes the panel.
 */
using System;
using System.Linq;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryPiaoOutOrderView : ContentView
    {
        /// <summary>
        /// True while SearchLayout sits at row 1 spanning two rows. Only OpenOrCloseSearch_Click
        /// sets it; CloseSearchLayout resets it.
        /// </summary>
        bool isShow = false;

        public QueryPiaoOutOrderView()
        {
            InitializeComponent();

            // Removing this instance's earlier subscriptions first stops a message from running
            // its handler twice.
            MessagingCenter.Unsubscribe<QueryPiaoOutOrderViewModel>(this, "InitEvent");
            MessagingCenter.Unsubscribe<QueryPiaoOutOrderViewModel>(this, "ScrollTop");

            MessagingCenter.Subscribe<QueryPiaoOutOrderViewModel>(this, "InitEvent", (sender) =>
            {
                // The handler changes the list view, so it is queued on the UI thread.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    this.myListView.ItemAppearing += ListView_ItemAppearing;
                });
            });

            MessagingCenter.Subscribe<QueryPiaoOutOrderViewModel>(this, "ScrollTop", (sender) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    var viewModel = (QueryPiaoOutOrderViewModel)this.BindingContext;

                    // ScrollTo needs an existing item, so a null or empty collection is skipped.
                    if (viewModel.PiaoOutQueries != null && viewModel.PiaoOutQueries.Count != 0)
                    {
                        this.myListView.ScrollTo(viewModel.PiaoOutQueries[0], ScrollToPosition.Start, false);
                    }
                });
            });
        }

        private void listViewTest_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection below raises this event again with a null item, which is
            // ignored here.
            if (e.SelectedItem == null)
            {
                return;
            }

            ((QueryPiaoOutOrderViewModel)this.BindingContext).QueryDetial_Command.Execute(e.SelectedItem);

            // Resetting the selection lets the same row be tapped again.
            this.myListView.SelectedItem = null;
        }

        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var viewModel = (QueryPiaoOutOrderViewModel)this.BindingContext;
            // The appearing item is compared by reference with the collection's final element, so
            // the refresh runs with true each time the last row comes into view.
            if (viewModel.PiaoOutQueries != null && (object)viewModel.PiaoOutQueries.Last() == e.Item)
            {
                viewModel.RefreshPiao_Command.Execute(true);
            }
        }

        /// <summary>
        /// 选择自定义列
        /// </summary>
        private void MenuItem_CustomColumn_Clicked(object sender, EventArgs e)
        {
            ((QueryPiaoOutOrderViewModel)this.BindingContext).RefreshCustomColumn_Command.Execute(null);
        }

        private void CloseSearchLayout(object sender, EventArgs e)
        {
            // Row 2 with span 1 is the closed position; row 1 with span 2 is the open one.
            Grid.SetRow(SearchLayout, 2);
            Grid.SetRowSpan(SearchLayout, 1);
            isShow = false;
        }

        /// <summary>
        /// 打开查询界面
        /// </summary>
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
            var viewModel = (QueryPiaoOutOrderViewModel)this.BindingContext;

            //每次查询回到顶端
            if (viewModel.PiaoOutQueries != null && viewModel.PiaoOutQueries.Count != 0)
            {
                this.myListView.ScrollTo(viewModel.PiaoOutQueries[0], ScrollToPosition.Start, false);
            }

            ((QueryPiaoOutOrderViewModel)this.BindingContext).RefreshPiao_Command.Execute(false);
            // Nulls are passed because CloseSearchLayout does not use its arguments.
            CloseSearchLayout(null, null);
        }

        /// <summary>
        /// 选择仓库时产生的
        /// </summary>
        private void Picker_仓库选择Tapped(object sender, EventArgs e)
        {
            // Focusing the picker opens its selection list.
            Picker_仓库选择.Focus();
        }

        /// <summary>
        /// 选择状态时产生的
        /// </summary>
        private void Picker_票状态选择Tapped(object sender, EventArgs e)
        {
            Picker_票状态选择.Focus();
        }
    }
}
