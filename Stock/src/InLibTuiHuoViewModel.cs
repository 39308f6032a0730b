/*
 * Reuses the purchase-receipt list as it is, overriding only the editor, the titles, the busy type
 * and the receipt mode, and it listens for the return editor's own refresh messages.
 */
using System;
using Business;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 采购退货单列表：与采购入库单列表相同，只换编辑页、标题、忙状态类型、入库方式和编辑页的消息
    /// </summary>
    public class InLibTuiHuoViewModel : InLibViewModel
    {
        protected override Type 编辑页 => typeof(EditPiaoInTuiHuoViewModel);
        protected override string 新票标题 => "采购退货";
        protected override string 单据名称 => "采购退货单";
        protected override BusyStatePiaoType 忙状态类型 => BusyStatePiaoType.采购退货;
        protected override Enum_PiaoIn入库方式 入库方式 => Enum_PiaoIn入库方式.采购退货;

        protected override void do_注册消息订阅()
        {
            // A "New" message refreshes the draft bills and an "Old" message refreshes the audited
            // ones.
            MessagingCenter.Subscribe<EditPiaoInTuiHuoViewModel>(this, "RefreshPiaoInTuiHuoNew", (sender) => 刷新草稿单());
            MessagingCenter.Subscribe<EditPiaoInTuiHuoViewModel>(this, "RefreshPiaoInTuiHuoOld", (sender) => 刷新审核单());
        }

        protected override void do_注销消息订阅()
        {
            // The names and sender type match the subscriptions above, so both are removed.
            MessagingCenter.Unsubscribe<EditPiaoInTuiHuoViewModel>(this, "RefreshPiaoInTuiHuoNew");
            MessagingCenter.Unsubscribe<EditPiaoInTuiHuoViewModel>(this, "RefreshPiaoInTuiHuoOld");
        }
    }
}
