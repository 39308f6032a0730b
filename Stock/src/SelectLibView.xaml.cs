/*
 * Sends the tapped store to the view model, then clears the selection so the same row can be
 * tapped again.
 */
using Business;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectLibView : ContentView
    {
        public SelectLibView()
        {
            InitializeComponent();
        }

        private void lv_Lib_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises the event again with null.
            if (e.SelectedItem == null) return;
            // Reads the item from the list itself rather than from e, and casts it to Lib.
            var lib = (Lib)lv_Lib.SelectedItem;
            ((SelectLibViewModel)BindingContext).SelectedLib_Command.Execute(lib);
            lv_Lib.SelectedItem = null;
        }
    }
}
