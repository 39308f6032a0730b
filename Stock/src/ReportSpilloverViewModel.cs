using System;
using Business;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 报溢单列表：与报损单列表相同，只换编辑页、单据名称、忙状态类型、入库方式和消息
    /// </summary>
    class ReportSpilloverViewModel : ReportLossViewModel
    {
        protected override Type 编辑页 => typeof(EditSpilloverViewModel);
        protected override string 单据名称 => "报溢单";
        protected override BusyStatePiaoType 忙状态类型 => BusyStatePiaoType.库存_新增;
        protected override Enum_PiaoIn入库方式 入库方式 => Enum_PiaoIn入库方式.报溢;

        protected override void Send(string message)
        {
            MessagingCenter.Send(this, message);
        }

        protected override void do_注销消息订阅()
        {
            MessagingCenter.Unsubscribe<EditSpilloverViewModel>(this, "RefreshSpilloverNew");
        }

        protected override void do_注册消息订阅()
        {
            // The edit page sends only this message, after a save, a delete or an audit; the
            // approved list reloads when its tab is shown.
            MessagingCenter.Subscribe<EditSpilloverViewModel>(this, "RefreshSpilloverNew", (EditSpilloverViewModel sender) =>
            {
                Send("NewScrollTop");
                RefreshPiaoNew_Command.Execute(false);
            });
        }
    }
}
