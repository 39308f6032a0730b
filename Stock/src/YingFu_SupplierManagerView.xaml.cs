/*
 * Connects the supplier list's keyword box, condition picker and rows to the view model's refresh
 * and select commands.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YingFu_SupplierManagerView : ContentView
    {
        public YingFu_SupplierManagerView()
        {
            InitializeComponent();
            往来单位列表.接上<YingFu_SupplierManagerViewModel>(this, ListView_供应商, Entry_关键字, Picker_条件, vm => vm.RefreshSupplier_Command, vm => vm.SelectSupplier_Command);
        }
    }
}
