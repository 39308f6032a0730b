/*
 * Code-behind for the loss page. Picking a ledger row runs the view model's EditZhangIn_Command
 * with that row, and a context menu's delete runs DeleteZhangIn_Command with the menu item's
 * CommandParameter.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditLossView : ContentView
    {
        public EditLossView()
        {
            InitializeComponent();
        }

        private void lv_帐_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises the event again with null.
            if (e.SelectedItem == null) return;
            ((EditLossViewModel)BindingContext).EditZhangIn_Command.Execute(e.SelectedItem);
            // With the selection cleared, picking the same row again raises the event once more.
            lv_帐.SelectedItem = null;
        }

        private void Delete_Clicked(object sender, System.EventArgs e)
        {
            ((EditLossViewModel)BindingContext).DeleteZhangIn_Command.Execute(((MenuItem)sender).CommandParameter);
        }
    }
}
