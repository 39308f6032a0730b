/*
 * Code-behind for a list bound to the view model's piaoInQueries, with a search panel and date
 * pickers. The view model drives it through MessagingCenter: "ScrollTop" scrolls the list to its
 * first row, and "InitEvent" attaches the date and paging handlers. Searching or changing a date
 * scrolls to the top and runs RefreshPiao_Command with false, while reaching the last row runs it
 * with true. The search panel is shown or hidden by moving it between grid rows, tracked by
 * isShow.
 */
using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Frame;
using Business;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryPiaoInView : ContentView
    {
        /// <summary>
        /// True while the search panel is expanded; CloseSearchLayout and OpenOrCloseSearch_Click
        /// keep it in step with the panel's grid row.
        /// </summary>
        bool isShow;
        public QueryPiaoInView()
        {
            InitializeComponent();

            MessagingCenter.Unsubscribe<QueryPiaoInViewModel>(this, "ScrollTop");
            MessagingCenter.Unsubscribe<QueryPiaoInViewModel>(this, "InitEvent");


            MessagingCenter.Subscribe<QueryPiaoInViewModel>(this, "ScrollTop", (sender) =>
            {
                Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                {
                    // Only scrolls when there is at least one row, since index 0 is read.
                    if (((QueryPiaoInViewModel)BindingContext).piaoInQueries != null && ((QueryPiaoInViewModel)BindingContext).piaoInQueries.Count != 0)
                        myListView.ScrollTo(((QueryPiaoInViewModel)BindingContext).piaoInQueries[0], ScrollToPosition.Start, false);
                });
                });
            // Handlers are attached only on this message, so date changes and scrolling before it
            // do not trigger a refresh.
            MessagingCenter.Subscribe<QueryPiaoInViewModel>(this, "InitEvent", (sender) =>
            {
                Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                {

                    dp_开始日期.DateSelected += DatePicker_DateSelected;
                    dp_结束日期.DateSelected += DatePicker_DateSelected;
                    myListView.ItemAppearing += ListView_ItemAppearing;
                });
            });
        }

        private void listViewTest_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises this event again with null; returning here stops
            // that second call from reaching the command.
            if (e.SelectedItem == null)
            {
                return;

            }
            ((QueryPiaoInViewModel)BindingContext).OpenWindows_Detial_Command.Execute(e.SelectedItem);
            ((ListView)sender).SelectedItem = null;
        }

        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var vm = (QueryPiaoInViewModel)BindingContext;
            // When the final row becomes visible, the command runs with true to load further rows.
            if (vm.piaoInQueries != null && vm.piaoInQueries.Last() == e.Item)
            {
                vm.RefreshPiao_Command.Execute(true);
            }
        }


        void CloseSearchLayout(object sender, EventArgs e)
        {
            Grid.SetRow(SearchLayout, 2);
            Grid.SetRowSpan(SearchLayout, 1);
            isShow = false;
        }

       /// <summary>
       /// Expanded means row 1 spanning two rows; collapsed means row 2 with span 1, the same state
       /// CloseSearchLayout sets.
       /// </summary>
       void OpenOrCloseSearch_Click(object sender, EventArgs e)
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
        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
        }

        void Button_Clicked(object sender, EventArgs e)
        {
            if (((QueryPiaoInViewModel)BindingContext).piaoInQueries != null && ((QueryPiaoInViewModel)BindingContext).piaoInQueries.Count != 0)
                myListView.ScrollTo(((QueryPiaoInViewModel)BindingContext).piaoInQueries[0], ScrollToPosition.Start, false);
            ((QueryPiaoInViewModel)BindingContext).RefreshPiao_Command.Execute(false);
// Collapses the search panel after the search runs.
CloseSearchLayout(null, null);
        }


        void Picker_入库方式Tapped(object sender, EventArgs e)
        {

            // Focusing a picker opens its selection list, so tapping the surrounding area acts
            // like tapping the picker.
            Picker_入库方式.Focus();
        }

        void Picker_票状态Tapped(object sender, EventArgs e)
        {
            // handle the tap
            Picker_票状态.Focus();

        }

        void Picker_仓库Tapped(object sender, EventArgs e)
        {
            // handle the tap
            Picker_仓库.Focus();

        }

        void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            if (((QueryPiaoInViewModel)BindingContext).piaoInQueries != null && ((QueryPiaoInViewModel)BindingContext).piaoInQueries.Count != 0)
                myListView.ScrollTo(((QueryPiaoInViewModel)BindingContext).piaoInQueries[0], ScrollToPosition.Start, false);
            ((QueryPiaoInViewModel)BindingContext).RefreshPiao_Command.Execute(false);
        }
    }
}
