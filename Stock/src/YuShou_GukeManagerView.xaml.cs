/*
 * Connects the prepayment customer list's keyword box, picker and rows to the view model's
 * commands.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YuShou_GukeManagerView : ContentView
    {
        public YuShou_GukeManagerView()
        {
            InitializeComponent();
            往来单位列表.接上<YuShou_GukeManagerViewModel>(this, ListView_顾客, Entry_关键字, Picker_条件, vm => vm.RefreshCustomer_Command, vm => vm.SelectCustomer_Command);
        }
    }
}
