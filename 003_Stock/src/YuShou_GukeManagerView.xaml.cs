using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YuShou_GukeManagerView : ContentView
    {
        public YuShou_GukeManagerView()
        {
            InitializeComponent();
            // The title bar's query icon asks for the search condition.
            MessagingCenter.Subscribe<YuShou_GukeManagerViewModel>(this, "SearchCond", sender => { if (sender == BindingContext) Picker_条件.Focus(); });
        }

        YuShou_GukeManagerViewModel ViewModel => (YuShou_GukeManagerViewModel)BindingContext;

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
