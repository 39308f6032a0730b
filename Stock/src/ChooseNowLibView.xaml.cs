/*
 * Code-behind for choosing a stock record: every selection change, null included, passes the
 * selected item to the view model's command.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChooseNowLibView : ContentView
    {
        public ChooseNowLibView()
        {
            InitializeComponent();
        }

        private void lv_库存_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ChooseNowLibViewModel)BindingContext).SelectedNowLib_Command.Execute(e.SelectedItem);
        }
    }
}
