using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YingShou_GuKeManagerView : ContentView
    {
        public YingShou_GuKeManagerView()
        {
            InitializeComponent();
            // The title bar's query icon asks for the search condition.
            MessagingCenter.Subscribe<YingShou_GuKeManagerViewModel>(this, "SearchCond", sender => { if (sender == BindingContext) Picker_条件.Focus(); });
        }

        YingShou_GuKeManagerViewModel ViewModel => (YingShou_GuKeManagerViewModel)BindingContext;

        private void Refresh(object sender, EventArgs e)
        {
            if (BindingContext != null) ViewModel.RefreshCustomer_Command.Execute(false);
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) return;
            ViewModel.SelectCustomer_Command.Execute(e.SelectedItem);
            ListView_顾客.SelectedItem = null;
        }

        // The last row coming into sight loads the next page.
        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item == ViewModel.customers.LastOrDefault()) ViewModel.RefreshCustomer_Command.Execute(true);
        }
    }
}
