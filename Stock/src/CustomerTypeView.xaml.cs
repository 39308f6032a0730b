using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerTypeView : ContentView
    {
        public CustomerTypeView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A tap opens that type's detail; clearing the selection afterwards lets the same row be
        /// tapped again.
        /// </summary>
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises the event again with null.
            if (e.SelectedItem == null) return;
            ((CustomerTypeViewModel)BindingContext).QueryCustomerTypeDetail_Command.Execute(e.SelectedItem);
            ListView_CustomerType.SelectedItem = null;
        }
    }
}
