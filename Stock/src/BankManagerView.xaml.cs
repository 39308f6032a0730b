/*
 * Code-behind for the bank list: tapping a row runs the view model's detail command with that
 * bank, then clears the selection so the same row can be tapped again.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BankManagerView : ContentView
    {
        public BankManagerView()
        {
            InitializeComponent();
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises the event again with null.
            if (e.SelectedItem == null) return;
            ((BankManagerViewModel)BindingContext).QueryBankDetail_Command.Execute(e.SelectedItem);
            ListView_Bank.SelectedItem = null;
        }
    }
}
