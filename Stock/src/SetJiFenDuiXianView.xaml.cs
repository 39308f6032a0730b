/*
 * Opens the tapped points setting's detail through the view model, then clears the selection so
 * the same row can be chosen again.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetJiFenDuiXianView : ContentView
    {
        public SetJiFenDuiXianView()
        {
            InitializeComponent();
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) return;
            ((SetJiFenDuiXianViewModel)BindingContext).QueryJiFenDetail_Command.Execute(e.SelectedItem);
            // Clearing the selection raises ItemSelected again with null, which the check above
            // ignores.
            ListView_积分设置.SelectedItem = null;
        }
    }
}
