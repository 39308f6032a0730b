/*
 * Code-behind for a supplier list: the tapped row goes to the bound SelectSupplierViewModel's
 * select command, and then the list's selection is cleared.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Pages;

using Frame;

using Business;

using Stock;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectSupplierView : ContentView
    {
        public SelectSupplierView()
        {
            InitializeComponent();
        }

        void lv_Supplier_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null below fires this handler again with a null item, and
            // returning here keeps that second call away from the command.
            if (null == e.SelectedItem)
                return;

            SupplierChoose s = (SupplierChoose)lv_Supplier.SelectedItem;

            (BindingContext as SelectSupplierViewModel).SelectedSupplier_Command.Execute(s);

            //Items取消选中
            lv_Supplier.SelectedItem = null;
        }
    }
}
