/*
 * Forwards a row tap to the detail command and the Delete context action to the delete command.
 * The row selection is cleared after a tap so the same row can be tapped again.
 */
using Business;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmallItemView : ContentView
    {
        public SmallItemView()
        {
            InitializeComponent();
        }

        private void lv_SmallItem_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises the event again with null.
            if (e.SelectedItem == null) return;
            ((SmallItemViewModel)BindingContext).QuerySmallItemDetail_Command.Execute(e.SelectedItem);
            lv_SmallItem.SelectedItem = null;
        }

        /// <summary>
        /// The MenuItem's CommandParameter is passed on unchanged as the item to delete.
        /// </summary>
        private void Delete_Clicked(object sender, System.EventArgs e)
        {
            ((SmallItemViewModel)BindingContext).DeleteSmallItem_Command.Execute(((MenuItem)sender).CommandParameter);
        }
    }
}
