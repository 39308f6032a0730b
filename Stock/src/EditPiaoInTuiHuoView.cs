/*
 * Reuses the purchase slip page for purchase returns, sending tapped lines to the return view
 * model's edit command.
 */
using System.Windows.Input;

namespace Stock
{
    /// <summary>
    /// 采购退货单：采购单的页面，绑定 EditPiaoInTuiHuoViewModel
    /// </summary>
    public class EditPiaoInTuiHuoView : EditPiaoView
    {
        protected override ICommand EditZhangIn_Command => ((EditPiaoInTuiHuoViewModel)BindingContext).EditZhangIn_Command;
    }
}
