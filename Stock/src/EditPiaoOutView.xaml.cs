using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    /// <summary>
    /// The sales slip page: customer, salesperson, warehouse, date, remark, the lines and their totals. A tapped line
    /// opens its edit dialog. The sales-return slip page shows the same (EditPiaoOutTuiHuoView).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditPiaoOutView : ContentView
    {
        public EditPiaoOutView()
        {
            InitializeComponent();
        }

        private void lv_明细_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) return;
            ICommand edit = BindingContext is EditPiaoOutTuiHuoViewModel tuiHuo ? tuiHuo.EditGoods_Command : ((EditPiaoOutViewModel)BindingContext).EditGoods_Command;
            edit.Execute(e.SelectedItem);
            lv_明细.SelectedItem = null;
        }
    }

    /// <summary>The sales-return slip page: the sales slip page bound to EditPiaoOutTuiHuoViewModel.</summary>
    public class EditPiaoOutTuiHuoView : EditPiaoOutView
    {
    }
}
