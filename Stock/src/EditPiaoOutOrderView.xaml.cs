using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    /// <summary>The sales order page: customer, handler, delivery date, remark, the lines and their totals; a tapped line opens its edit dialog.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditPiaoOutOrderView : ContentView
    {
        public EditPiaoOutOrderView()
        {
            InitializeComponent();
        }

        private void lv_明细_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) return;
            ((EditPiaoOutOrderViewModel)BindingContext).EditGoods_Command.Execute(e.SelectedItem);
            lv_明细.SelectedItem = null;
        }
    }
}
