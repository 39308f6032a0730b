/*
 * Code-behind for the stock list. A NowLibSearch message from QueryNowLibViewModel toggles the
 * search panel, and the query button hides the panel and reloads from page 1. The last row coming
 * into view asks for the next page, and tapping a row opens its detail.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryNowLibView : ContentView
    {
        public QueryNowLibView()
        {
            InitializeComponent();
            MessagingCenter.Unsubscribe<QueryNowLibViewModel>(this, "NowLibSearch");
            MessagingCenter.Subscribe<QueryNowLibViewModel>(this, "NowLibSearch", sender => SearchLayout.IsVisible = !SearchLayout.IsVisible);
        }

        private void Query_Clicked(object sender, EventArgs e)
        {
            SearchLayout.IsVisible = false;
            ((QueryNowLibViewModel)BindingContext).RefreshNowLib_Command.Execute(false);
        }

        private void lv_库存_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // The last row coming into view loads the next page.
            var vm = (QueryNowLibViewModel)BindingContext;
            // A full page must already be loaded, so a first page shorter than 页长 never triggers
            // an append.
            if (vm.Nowlibs != null && vm.Nowlibs.Count >= Frame.global_Set.Instance.页长 && vm.Nowlibs.Last() == e.Item)
                vm.RefreshNowLib_Command.Execute(true);
        }

        private void lv_库存_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) return;
            ((QueryNowLibViewModel)BindingContext).QueryNowLibDetail_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same row be tapped again; the ItemSelected event
            // that follows carries null and is ignored above.
            lv_库存.SelectedItem = null;
        }
    }
}
