using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YuFu_SupplierManagerView : ContentView
    {
        public YuFu_SupplierManagerView()
        {
            InitializeComponent();
            往来单位列表.接上<YuFu_SupplierManagerViewModel>(this, ListView_供应商, Entry_关键字, Picker_条件, vm => vm.RefreshSupplier_Command, vm => vm.SelectCustomer_Command);
        }
    }
}
