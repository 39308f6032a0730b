/*
 * Code-behind for a dialog view that passes list selections to its view model.
 */
using Business;
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChoosePanDianLibView : ContentView
    {
        public ChoosePanDianLibView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The selected item can be null and goes straight to QueryLibDetail_Command;
        /// BindingContext must be a ChoosePanDianLibViewModel.
        /// </summary>
        private void ListView_Libs_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ChoosePanDianLibViewModel)BindingContext).QueryLibDetail_Command.Execute(e.SelectedItem);
        }
    }
}
