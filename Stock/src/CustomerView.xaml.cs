/*
 * Customer list screen that reacts to messages from its bound CustomerViewModel and passes user
 * actions back to that view model's commands. The constructor subscribes to three messages: one
 * toggles the search panel, one attaches the load-more handler to the list, and one scrolls the
 * list to its first item. Reaching the last item runs RefreshCustomers_Command with true, while
 * the filter button and search completion run it with false. The search panel is shown or hidden
 * by moving it between grid rows 0 and 1, with isShow tracking which row it is in.
 */
using Acr.UserDialogs;
using Business;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerView : ContentView
    {
        public CustomerView()
        {
            InitializeComponent();
            MessagingCenter.Unsubscribe<CustomerViewModel>(this, "CustomerSearch");
            MessagingCenter.Unsubscribe<CustomerViewModel>(this, "InitEvent");
            MessagingCenter.Unsubscribe<CustomerViewModel>(this, "ScrollTop");

            MessagingCenter.Subscribe<CustomerViewModel>(this, "CustomerSearch", async (sender) =>
            {
                OpenOrCloseSearchLayout();
            });

            MessagingCenter.Subscribe<CustomerViewModel>(this, "InitEvent", (CustomerViewModel sender) =>
            {
                // The handler is attached through the main thread because it changes a UI control
                // from inside a message callback.
                MainThread.BeginInvokeOnMainThread(() =>
                {

                    this.Customer_listView.ItemAppearing += ListView_ItemAppearing;
                });
            });


            MessagingCenter.Subscribe<CustomerViewModel>(this, "ScrollTop", (CustomerViewModel sender) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // The cast assumes BindingContext is a CustomerViewModel, and ScrollTo is
                    // called only when the list has an item to scroll to.
                    var model = (CustomerViewModel)this.BindingContext;
                    if (model.CustomersQueries != null && model.CustomersQueries.Count > 0)
                    {
                        Customer_listView.ScrollTo(model.CustomersQueries[0], ScrollToPosition.Start, false);
                    }
                });
            });


        }

        #region 上滑加载方法
        //通过判断当前显示Item是否是最后一行以实现上拉加载
        void ListView_ItemAppearing(System.Object sender, Xamarin.Forms.ItemVisibilityEventArgs e)
        {
            var viewModel = (CustomerViewModel)this.BindingContext;
            if (viewModel.CustomersQueries != null)
            {
                // Loading more starts only when the item coming into view equals the collection's
                // last element.
                if (viewModel.CustomersQueries.Last() == e.Item)
                {
                    viewModel.RefreshCustomers_Command.Execute(true);
                }
            }
        }

        /// <summary>
        /// True while SearchLayout sits in grid row 0 (open), false while it sits in row 1
        /// (closed).
        /// </summary>
        public bool isShow = false;
        private void CloseSearchLayout_Click(System.Object sender, System.EventArgs e)
        {
            // Resetting isShow here keeps the toggle in step, so the next CustomerSearch message
            // opens the panel again.
            Grid.SetRow(SearchLayout, 1);
            isShow = false;
        }

        private void OpenOrCloseSearchLayout()
        {
            if (isShow == false)
            {
                Grid.SetRow(SearchLayout, 0);
                isShow = true;
            }
            else
            {
                Grid.SetRow(SearchLayout, 1);
                isShow = false;
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

        }



        private void Customer_listView_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises this event again with null, and this check
            // ignores that second call.
            if (e.SelectedItem != null)
            {
                ((CustomerViewModel)BindingContext).EditCustomer_Command.Execute(e.SelectedItem);

                //去掉ListView选中状态
                ((ListView)sender).SelectedItem = null;
            }
        }

        #region 按条件过滤方法
        /// <summary>
        /// Scrolls back to the top before refreshing with false, then closes the panel by calling
        /// the close handler with null arguments, which it does not read.
        /// </summary>
        private void Button_Clicked(System.Object sender, System.EventArgs e)
        {
            CustomerViewModel viewModel = BindingContext as CustomerViewModel;
            if (viewModel.CustomersQueries != null && viewModel.CustomersQueries.Count > 0)
            {
                Customer_listView.ScrollTo(viewModel.CustomersQueries[0], ScrollToPosition.Start, false);
            }
            viewModel.RefreshCustomers_Command.Execute(false);
            CloseSearchLayout_Click(null, null);
        }

        /// <summary>
        /// Runs the same refresh as the filter button but leaves the scroll position and the panel
        /// unchanged.
        /// </summary>
        private void SearCh_Completed(object sender, EventArgs e)
        {
            var viewModel = (CustomerViewModel)this.BindingContext;
            viewModel.RefreshCustomers_Command.Execute(false);
        }

        private void Picker_顾客类型Tapped(object sender, EventArgs e)
        {
            // Tapping the row around the picker focuses the picker, which opens its selection
            // list.
            picker_顾客类型.Focus();
        }

        private void Picker_所属区域Tapped(object sender, EventArgs e)
        {
            picker_所属区域.Focus();
        }

        #endregion
        #region 实现输入框中的小叉  关键词筛选
        private void DeleteEntryText_Click(System.Object sender, System.EventArgs e)
        {
            // Clearing the text raises TextChanged, which then hides btn_dele.
            SearchEntry.Text = "";
        }

        private void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (SearchEntry.Text != null)
            {
                // Null text and empty text both hide the clear button, so it shows only while
                // there is text to clear.
                if (SearchEntry.Text.Equals("") || SearchEntry.Text.Count() == 0)
                {
                    this.btn_dele.IsVisible = false;
                }
                else
                {
                    this.btn_dele.IsVisible = true;
                }
            }
            else
            {
                this.btn_dele.IsVisible = false;
            }
        }
        #endregion
        #endregion

    }
}
