/*
 * Loads more rows into a list as the user scrolls: when the view model sends "InitEvent", the view
 * hooks the list's ItemAppearing event on the main thread, and each time the last item of the view
 * model's collection appears it runs the view model's refresh command with true.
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
    public partial class QueryPiao_ZhangOutDetialView : ContentView
    {
        public QueryPiao_ZhangOutDetialView()
        {
            InitializeComponent();

            // Removing any earlier subscription first leaves this view with exactly one
            // "InitEvent" subscription.
            MessagingCenter.Unsubscribe<QueryPiao_ZhangOutDetialViewModel>(this, "InitEvent");
            MessagingCenter.Subscribe<QueryPiao_ZhangOutDetialViewModel>(this, "InitEvent", sender =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    ZhangOutListView.ItemAppearing += ListView_ItemAppearing;
                });
            });//end subscribe
        }//end constructor


        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // The cast throws unless BindingContext is this view model type.
            QueryPiao_ZhangOutDetialViewModel viewModel = (QueryPiao_ZhangOutDetialViewModel)this.BindingContext;


            if (viewModel.zhangOutQuery_PiaoOuts != null)
            {
                ZhangOutQueryHuiZong_MingXi item = viewModel.zhangOutQuery_PiaoOuts.Last();

                if (item == e.Item)//当显示到最后一项时，分页加载
                    viewModel.RefreshPiao_Command.Execute(true);
            }
        }//end method
    }
}
