/*
 * Code-behind for a list view bound to a QueryPiaoOutViewModel. The view model drives it through
 * two messages: "InitEvent" attaches the end-of-list and date-change handlers, and "ScrollTop"
 * scrolls to the first row. List taps, the search button and date changes call the view model's
 * commands. The isShow flag tracks where the search panel sits in the grid.
 */
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryPiaoOutView : ContentView
    {
        /// <summary>
        /// True while the search panel is expanded; both the toggle and CloseSearchLayout keep it
        /// in step with the panel's grid row.
        /// </summary>
        private bool isShow;

        public QueryPiaoOutView()
        {
            InitializeComponent();

            MessagingCenter.Unsubscribe<QueryPiaoOutViewModel>(this, "InitEvent");
            MessagingCenter.Unsubscribe<QueryPiaoOutViewModel>(this, "ScrollTop");

            // Until this message arrives, reaching the list end or picking a date does nothing,
            // because the handlers are not yet attached.
            MessagingCenter.Subscribe<QueryPiaoOutViewModel>(this, "InitEvent", (sender) =>
            {
                // The message may arrive off the UI thread, and the handlers and ScrollTo touch
                // controls, so this work is queued onto the main thread.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    myListView.ItemAppearing += ListView_ItemAppearing;
                    dp_开始日期.DateSelected += DatePicker_DateSelected;
                    dp_结束日期.DateSelected += DatePicker_DateSelected;
                });
            });



            MessagingCenter.Subscribe<QueryPiaoOutViewModel>(this, "ScrollTop", (sender) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    QueryPiaoOutViewModel viewModel = (QueryPiaoOutViewModel)BindingContext;

                    // An empty or missing list has no first row to scroll to.
                    if (viewModel.PiaoOutQueries != null && viewModel.PiaoOutQueries.Count != 0)
                    {
                        myListView.ScrollTo(viewModel.PiaoOutQueries[0], ScrollToPosition.Start, false);
                    }
                });
            });
        }

        private void listViewTest_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises this event again with null; this return ignores
            // that second call.
            if (e.SelectedItem == null) return;
            ((QueryPiaoOutViewModel)BindingContext).QueryDetial_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same row be tapped again.
            myListView.SelectedItem = null;
        }

        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            QueryPiaoOutViewModel PiaoOut = (QueryPiaoOutViewModel)BindingContext;
            // The check uses reference equality, so it fires only when the current last object
            // appears. It then passes true, whereas search and date changes pass false.
            if (PiaoOut.PiaoOutQueries != null && PiaoOut.PiaoOutQueries.Last() == e.Item)
            {
                PiaoOut.RefreshPiao_Command.Execute(true);
            }
        }

        private void MenuItem_CustomColumn_Clicked(object sender, EventArgs e)
        {
            ((QueryPiaoOutViewModel)BindingContext).RefreshCustomColumn_Command.Execute(null);
        }

        private void CloseSearchLayout(object sender, EventArgs e)
        {
            // Collapsed, the panel takes row 2 only; expanded, it starts at row 1 and spans two
            // rows.
            Grid.SetRow(SearchLayout, 2);
            Grid.SetRowSpan(SearchLayout, 1);
            isShow = false;
        }

        private void OpenOrCloseSearch_Click(object sender, EventArgs e)
        {
            if (isShow)
            {
                Grid.SetRow(SearchLayout, 2);
                Grid.SetRowSpan(SearchLayout, 1);
                isShow = false;
                return;
            }
            Grid.SetRow(SearchLayout, 1);
            Grid.SetRowSpan(SearchLayout, 2);
            isShow = true;
            return;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Scrolls to the top before refreshing, then collapses the search panel.
        /// </summary>
        private void Button_Clicked(object sender, EventArgs e)
        {
            QueryPiaoOutViewModel viewModel = (QueryPiaoOutViewModel)BindingContext;
            if (viewModel.PiaoOutQueries != null && viewModel.PiaoOutQueries.Count != 0)
            {
                myListView.ScrollTo(viewModel.PiaoOutQueries[0], ScrollToPosition.Start, false);
            }
            viewModel.RefreshPiao_Command.Execute(false);
            // The sender and event arguments are not read, so null is passed for both.
            CloseSearchLayout(null, null);
        }

        private void Picker_仓库选择Tapped(object sender, EventArgs e)
        {
            // Tapping the wrapping element focuses the picker, which opens its choices.
            Picker_仓库选择.Focus();
        }

        private void Picker_票状态选择Tapped(object sender, EventArgs e)
        {
            Picker_票状态选择.Focus();
        }

        private void Picker_销售方式选择Tapped(object sender, EventArgs e)
        {
            Picker_销售方式选择.Focus();
        }

        /// <summary>
        /// Both date pickers share this handler, so changing either date scrolls to the top and
        /// refreshes with false.
        /// </summary>
        private void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            QueryPiaoOutViewModel viewModel = (QueryPiaoOutViewModel)BindingContext;

            if (viewModel.PiaoOutQueries != null && viewModel.PiaoOutQueries.Count != 0)
            {
                myListView.ScrollTo(viewModel.PiaoOutQueries[0], ScrollToPosition.Start, false);
            }

            viewModel.RefreshPiao_Command.Execute(false);
        }
    }
}
