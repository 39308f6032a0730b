/*
 * Passes a tapped row of the category list to the view model's edit command.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JingYingFenLeiView : ContentView
    {
        public JingYingFenLeiView()
        {
            InitializeComponent();
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises the event again with null.
            if (e.SelectedItem == null) return;
            ((JingYingFenLeiViewModel)BindingContext).Edit经营分类_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same row be tapped again, because ItemSelected fires
            // only when the selection changes.
            ListView_JYFL.SelectedItem = null;
        }
    }
}
