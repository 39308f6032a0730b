/*
 * Edits one stock-loss line in a dialog. InitializeAsync accepts either an
 * AddZhangLossInitParameter or an existing Query_ZhangIn to edit. The parameter starts a new line
 * of quantity 1 from a stock record and is kept for the save. Any other argument leaves the dialog
 * uninitialised. SaveZhangIn checks goods, quantity and cost, copies the stock record's data onto
 * a new line, computes the amount and reports the line through MessagingCenter before closing.
 * DeleteZhangIn confirms, closes the dialog and broadcasts DeleteZhangLoss.
 */
using Business;
using Frame;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 报损帐编辑弹窗：新帐取自选中的库存记录，结果只通过消息返回
    /// </summary>
    public class EditZhangLossViewModel : ViewModelBase
    {
        Query_ZhangIn _zhangInfo;
        public ICommand SaveZhangIn_Command
        {
            get
            {
                return new Command<object>(async obj => await SaveZhangIn(obj));
            }
        }

        /// <summary>
        /// Each read creates a new Command that runs the private async method and ignores its
        /// parameter.
        /// </summary>
        public ICommand DeleteZhangIn_Command
        {
            get
            {
                return new Command<object>(async obj => await DeleteZhangIn(obj));
            }
        }

        public Query_ZhangIn InZhangInfo
        {
            get
            {
                return _zhangInfo;
            }
            set
            {
                _zhangInfo = value;
                OnPropertyChanged(nameof(InZhangInfo));
            }
        }

        GoodsEdit _goods;
        public GoodsEdit Goods
        {
            get
            {
                return _goods;
            }
            set
            {
                _goods = value;
            }
        }

        bool _IsModification;
        public bool IsModification
        {
            get
            {
                return _IsModification;
            }
            set
            {
                _IsModification = value;
                OnPropertyChanged(nameof(IsModification));
            }
        }

        /// <summary>
        /// Expiry-date switch for binding, copied from the global settings on each InitializeAsync.
        /// </summary>
        bool _is启用商品有效期;
        public bool is启用商品有效期
        {
            get
            {
                return _is启用商品有效期;
            }
            set
            {
                _is启用商品有效期 = value;
                OnPropertyChanged(nameof(is启用商品有效期));
            }
        }

        /// <summary>
        /// Kept from InitializeAsync so that SaveZhangIn can reapply the stock record; it is null
        /// when an existing line is edited.
        /// </summary>
        AddZhangLossInitParameter _addZhangLossInitParameter;
        public AddZhangLossInitParameter addZhangLossInitParameter
        {
            get
            {
                return _addZhangLossInitParameter;
            }
            set
            {
                _addZhangLossInitParameter = value;
                OnPropertyChanged(nameof(addZhangLossInitParameter));
            }
        }

        /// <summary>
        /// Parameter for a new line: the line template and the stock record it comes from.
        /// InitializeAsync reads nowLib without a null check.
        /// </summary>
        public class AddZhangLossInitParameter
        {
            public Query_ZhangIn zhangIn { get; set; }
            public NowLib_Query nowLib { get; set; }
        }

        /// <summary>
        /// An AddZhangLossInitParameter starts a new line from a stock record; a Query_ZhangIn is
        /// an existing line of the loss slip.
        /// </summary>
        public override void InitializeAsync(object obj)
        {
            // Both are cleared first, so a save after a null or unknown argument is refused, and
            // an edited line is never overwritten from an old stock record.
            InZhangInfo = null;
            addZhangLossInitParameter = null;
            is启用商品有效期 = global_Set.Instance.seriviceGlobalSet.is启用商品有效期;

            if (obj == null)
            {
                Toast("传入商品信息为空");
                return;
            }

            if (obj.GetType() == typeof(AddZhangLossInitParameter))
            {
                addZhangLossInitParameter = (AddZhangLossInitParameter)obj;
                InZhangInfo = addZhangLossInitParameter.zhangIn;
                // The loss is booked at the cost and batch of the stock record it comes from.
                InZhangInfo.进价 = addZhangLossInitParameter.nowLib.进价;
                InZhangInfo.批号 = addZhangLossInitParameter.nowLib.批号;
                // A new line starts at quantity 1, whatever the template carried.
                InZhangInfo.数量 = 1;
                IsModification = false;
            }
            else if (obj.GetType() == typeof(Query_ZhangIn))
            {
                InZhangInfo = (Query_ZhangIn)obj;
                IsModification = true;
            }
            else
            {
                return;
            }

            // Goods is rebuilt on every successful initialisation; on a null or unknown argument
            // it keeps the previous one.
            Goods = new GoodsEdit();
            Goods.商品ID = InZhangInfo.商品ID;
            Goods.品名 = InZhangInfo.品名;
            Goods.品牌 = InZhangInfo.品牌;
            Goods.规格 = InZhangInfo.规格;
            Goods.单位 = InZhangInfo.单位;
        }

        async Task DeleteZhangIn(object obj)
        {
            if (InZhangInfo == null)
            {
                Toast("没有要删除的报损明细");
                return;
            }
            if (!await ShowConfirmAsync("确定删除吗?", "提示", "确定", "取消"))
            {
                return;
            }
            await Service_导航.CloseDialog();
            MessagingCenter.Send(this, "DeleteZhangLoss", InZhangInfo);
        }

        async Task SaveZhangIn(object obj)
        {
            if (Goods == null || Goods.商品ID == 0)
            {
                Toast("商品信息错误");
                return;
            }
            if (InZhangInfo == null)
            {
                Toast("帐信息没有初始化");
                return;
            }
            // Unlike the return dialogs, a loss line needs a positive quantity: 0 and -1 are both
            // refused.
            if (InZhangInfo.数量 <= 0)
            {
                Toast("数量应大于零");
                return;
            }
            if (InZhangInfo.进价 < 0)
            {
                Toast("进价不能小于零");
                return;
            }

            // A new line takes supplier, cost, batch and expiry from its stock record.
            if (addZhangLossInitParameter != null && addZhangLossInitParameter.nowLib != null)
            {
                // This repeats the cost and batch set in InitializeAsync, overwriting any edits to
                // them, and also fills in the supplier and expiry.
                InZhangInfo.帐供应商ID = addZhangLossInitParameter.nowLib.供应商ID;
                InZhangInfo.进价 = addZhangLossInitParameter.nowLib.进价;
                InZhangInfo.批号 = addZhangLossInitParameter.nowLib.批号;
                InZhangInfo.有效期 = addZhangLossInitParameter.nowLib.有效期;
            }
            InZhangInfo.商品ID = Goods.商品ID;
            // Worked example: 2 units at a cost of 4.00 give 金额 8.00.
            InZhangInfo.金额 = InZhangInfo.数量 * InZhangInfo.进价;

            // An edited line goes back to the loss slip, a new one to the goods picker's cart.
            string msg = IsModification ? "SaveZhangLoss" : "SaveZhangInToChooseGoods";
            MessagingCenter.Send(this, msg, InZhangInfo);
            // The picture goes to AddGoodsToCar subscribers for both new and edited lines.
            MessagingCenter.Send<EditZhangLossViewModel, ImageSource>(this, "AddGoodsToCar", InZhangInfo.图片);

            await Service_导航.CloseDialog();
        }
    }
}
