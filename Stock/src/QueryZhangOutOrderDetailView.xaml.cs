/*
 * Connects a list of detail rows to its view model through two MessagingCenter messages. The
 * "InitEvent" message attaches a handler that runs the view model's refresh command when the last
 * row appears. The "ScrollTop" message jumps the list back to its first row. Selecting a row
 * clears the selection straight away.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System.Linq;

using Business;
using Frame;
using Xamarin.Essentials;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class QueryZhangOutOrderDetailView : ContentView
	{
		public QueryZhangOutOrderDetailView ()
		{
			InitializeComponent ();

            MessagingCenter.Unsubscribe<QueryZhangOutOrderDetailViewModel>(this, "InitEvent");
            MessagingCenter.Unsubscribe<QueryZhangOutOrderDetailViewModel>(this, "ScrollTop");

            MessagingCenter.Subscribe<QueryZhangOutOrderDetailViewModel>(this, "InitEvent",
            sender =>{
                // Messages may arrive off the UI thread, so changes to the list are sent to the
                // main thread.
                MainThread.BeginInvokeOnMainThread(() => 
                {
                    listview_zhangdetail.ItemAppearing += ListView_ItemAppearing;
                }); 
            });

            MessagingCenter.Subscribe<QueryZhangOutOrderDetailViewModel>(this, "ScrollTop",
            sender => {
                MainThread.BeginInvokeOnMainThread(() => 
                {
                    var viewModel = (QueryZhangOutOrderDetailViewModel)BindingContext;
                    // The null and empty check keeps the index [0] below from throwing.
                    if (viewModel.zhangOutQuery_PiaoOuts != null && viewModel.zhangOutQuery_PiaoOuts.Count != 0)
                    {
                        listview_zhangdetail.ScrollTo(viewModel.zhangOutQuery_PiaoOuts[0], ScrollToPosition.Start, false);
                    }
                });
            });
		}

        void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var viewModel = (QueryZhangOutOrderDetailViewModel)BindingContext;
            // The cast to object makes this a reference comparison, so only the exact last item
            // instance triggers the refresh.
            if (viewModel.zhangOutQuery_PiaoOuts != null && (object)viewModel.zhangOutQuery_PiaoOuts.Last() == e.Item)
            {
                viewModel.RefreshPiao_Command.Execute(true);
            }
        }

        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection removes the row highlight and lets a tap on the same row
            // raise ItemSelected again.
            listview_zhangdetail.SelectedItem = null;
        }
	}
}
