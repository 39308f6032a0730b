/*
 * Code-behind for a supplier list that routes list and search-box events to commands on its
 * SupplierViewModel binding context. The constructor subscribes to two view-model messages, both
 * handled on the main thread: "InitEvent" attaches the item-appearing handler, and "ScrollTop"
 * scrolls to the first supplier. When the last supplier comes into view, the view runs the refresh
 * command with true. Selecting a row runs the edit command, and finishing a search scrolls to the
 * top and then refreshes.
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
    public partial class SupplierView : ContentView
    {
        bool isShow;

        public SupplierView()
        {
            InitializeComponent();
            MessagingCenter.Unsubscribe<SupplierViewModel>(this, "InitEvent");
            MessagingCenter.Unsubscribe<SupplierViewModel>(this, "ScrollTop");
            MessagingCenter.Subscribe<SupplierViewModel>(this, "InitEvent", (sender) =>
            {
                MainThread.BeginInvokeOnMainThread((Action)delegate ()
                {
                    this.ListView_Supplier.ItemAppearing += ListView_Supplier_ItemAppearing;
                });
            });
            MessagingCenter.Subscribe<SupplierViewModel>(this, "ScrollTop", (sender) =>
            {
                MainThread.BeginInvokeOnMainThread((Action)delegate ()
                {
                    var Vm = (SupplierViewModel)this.BindingContext;
                    if (Vm.Suppliers != null && Vm.Suppliers.Any())
                    {
                        ListView_Supplier.ScrollTo(Vm.Suppliers.FirstOrDefault(), ScrollToPosition.Start, false);
                    }
                });
            });
        }

        private void ListView_Supplier_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            SupplierViewModel Vm = (SupplierViewModel)this.BindingContext;
            // The last item is matched by equality against e.Item, so only the final row in the
            // current list triggers the refresh; the list being empty gives null, which matches no
            // shown item.
            if (Vm.Suppliers != null && Vm.Suppliers.LastOrDefault() == e.Item)
                Vm.RefreshSupplier_Command.Execute(true);
        }
        private void ListView_Supplier_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises this event again with null, and this return keeps
            // that second call from running the edit command.
            if (e.SelectedItem == null) return;
            SupplierViewModel Vm = (SupplierViewModel)this.BindingContext;
            Vm.EditSupplier_Command.Execute(e.SelectedItem);

            //取消选定项的突出显示
            ListView_Supplier.SelectedItem = null;  // de-select the row

        }
        private void SearCh_Completed(object sender, EventArgs e)
        {
            SupplierViewModel Vm = (SupplierViewModel)this.BindingContext;
            if (Vm.Suppliers != null && Vm.Suppliers.Count != 0)
            {
                // The scroll happens before the refresh with false, so the list already sits at
                // the top when the search results load.
                ListView_Supplier.ScrollTo(Vm.Suppliers[0], ScrollToPosition.Start, false);
            }
            Vm.RefreshSupplier_Command.Execute(false);
        }

        private void DeleteEntryText_Click(object sender, EventArgs e)
        {
            SearchEntry.Text = "";
        }

        private void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (SearchEntry.Text != null)
            {
                // Either check hides the clear button for empty text, and null text hides it too.
                if (SearchEntry.Text.Equals("") || SearchEntry.Text.Count() == 0)
                {
                    btn_dele.IsVisible = false;
                }
                else
                {
                    btn_dele.IsVisible = true;
                }
            }
            else
            {
                btn_dele.IsVisible = false;
            }

        }
    }

}
