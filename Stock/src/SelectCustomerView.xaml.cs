/*
 * Passes a customer tapped in the list to the bound view model's selection command, then clears
 * the list's selection.
 */
using Business;

using Frame;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectCustomerView : ContentView
    {
        public SelectCustomerView()
        {
            InitializeComponent();
        }

        private void lv_Customer_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection below raises this event again with null, and this check ends
            // that second call.
            if (e.SelectedItem == null) return;
            var f = (CustomerQuery)lv_Customer.SelectedItem;
            ((SelectCustomerViewModel)BindingContext).SelectedCustomer_Command.Execute(f);
            // Clearing lets the same customer be picked again.
            lv_Customer.SelectedItem = null;
        }
    }
}
