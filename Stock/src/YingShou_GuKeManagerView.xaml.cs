/*
 * Connects the customer list's keyword box, condition picker and rows to the view model's refresh
 * and select commands.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YingShou_GuKeManagerView : ContentView
    {
        public YingShou_GuKeManagerView()
        {
            InitializeComponent();
            往来单位列表.接上<YingShou_GuKeManagerViewModel>(this, ListView_顾客, Entry_关键字, Picker_条件, vm => vm.RefreshCustomer_Command, vm => vm.SelectCustomer_Command);
        }
    }
}
