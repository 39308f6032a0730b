/*
 * Code-behind for the home-menu chooser: tapping a row flips that entry's IsShowMain tick instead
 * of opening anything, then clears the selection so the row can be tapped again.
 */
using Business;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerMenuView : ContentView
    {
        public CustomerMenuView()
        {
            InitializeComponent();
        }

        private void list_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises the event again with null.
            if (e.SelectedItem == null) return;
            var item = (MenuButtonRight)e.SelectedItem;
            item.IsShowMain = !item.IsShowMain;
            list.SelectedItem = null;
        }
    }
}
