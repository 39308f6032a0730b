/*
 * Code-behind for choosing a stock-take detail line: every selection change, null included, passes
 * the selected item to the view model's command.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChoosePanDianDetailView : ContentView
    {
        public ChoosePanDianDetailView()
        {
            InitializeComponent();
        }

        private void lv_Detail_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ChoosePanDianDetailViewModel)BindingContext).SelectedLibDetail_Command.Execute(e.SelectedItem);
        }
    }
}
