using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YingFu_SupplierManagerView : ContentView
    {
        public YingFu_SupplierManagerView()
        {
            InitializeComponent();
            // The title bar's query icon asks for the search condition.
            MessagingCenter.Subscribe<YingFu_SupplierManagerViewModel>(this, "SearchCond", sender => { if (sender == BindingContext) Picker_条件.Focus(); });
        }

        YingFu_SupplierManagerViewModel ViewModel => (YingFu_SupplierManagerViewModel)BindingContext;

        private void Refresh(object sender, EventArgs e)
        {
            if (BindingContext != null) ViewModel.RefreshSupplier_Command.Execute(false);
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) return;
            ViewModel.SelectSupplier_Command.Execute(e.SelectedItem);
            ListView_供应商.SelectedItem = null;
        }

        // The last row coming into sight loads the next page.
        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item == ViewModel.suppliers.LastOrDefault()) ViewModel.RefreshSupplier_Command.Execute(true);
        }
    }
}
