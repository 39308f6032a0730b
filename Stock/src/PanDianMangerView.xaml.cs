/*
 * Passes a tapped stock-take row to the view model's edit command.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PanDianMangerView : ContentView
    {
        public PanDianMangerView()
        {
            InitializeComponent();
        }

        private void lv_PanDian_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises the event again with null.
            if (e.SelectedItem == null) return;
            ((PanDianMangerViewModel)BindingContext).EditPiao_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same row be tapped again, because ItemSelected fires
            // only when the selection changes.
            lv_PanDian.SelectedItem = null;
        }
    }
}
