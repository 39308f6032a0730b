/*
 * Edits one purchase-return line in a dialog. InitializeAsync takes either an
 * AddZhangInInitParameter, which builds a new line of quantity 1 priced from a stock record, or an
 * existing Query_ZhangIn; it sets IsModification to match, then copies the goods' identity into
 * Goods. SaveZhangIn validates, forces the quantity negative, recomputes the amount and reports
 * the line through MessagingCenter. DeleteZhangIn reports the line under DeleteZhangIn after
 * confirmation. Neither command calls the business layer itself.
 */
using Frame;
using Business;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 采购退货帐编辑弹窗：退货帐的数量为负，新帐取自选中的库存记录
    /// </summary>
    public class EditZhangInTuiHuoViewModel : ViewModelBase
    {
        private Query_ZhangIn _zhangInfo;
        /// <summary>
        /// _nowLib holds the stock record of a new line and is cleared on every InitializeAsync.
        /// </summary>
        GoodsEdit _goods = null;
        NowLib_Query _nowLib = null;
        public ICommand SaveZhangIn_Command
        {
            get
            {
                return new Command(async (obj) => await SaveZhangIn(obj));
            }
        }
        public ICommand DeleteZhangIn_Command
        {
            get
            {
                return new Command(async (obj) => await DeleteZhangIn(obj));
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
                this._zhangInfo = value;
                OnPropertyChanged("InZhangInfo");
            }
        }
        /// <summary>
        /// Goods raises no change notification. It is only read by SaveZhangIn, where null or a
        /// 商品ID of 0 blocks the save.
        /// </summary>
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
        private bool _IsModification = false;
        /// <summary>
        /// True only for an existing line; it picks which message SaveZhangIn sends.
        /// </summary>
        public bool IsModification
        {
            get
            {
                return _IsModification;
            }
            set
            {
                _IsModification = value;
                OnPropertyChanged("IsModification");
            }
        }
        private bool _is启用商品有效期;
        public bool is启用商品有效期
        {
            get
            {
                return _is启用商品有效期;
            }
            set
            {
                _is启用商品有效期 = value;
                OnPropertyChanged("is启用商品有效期");
            }
        }
        public override void InitializeAsync(object obj)
        {
            // State from an earlier opening is cleared first. A null or unknown argument therefore
            // leaves InZhangInfo and Goods null, and any later save is refused.
            InZhangInfo = null;
            Goods = null;
            _nowLib = null;
            // The expiry-date switch is re-read from the global settings on each opening.
            is启用商品有效期 = global_Set.Instance.seriviceGlobalSet.is启用商品有效期;
            if (obj == null)
            {
                base.Toast("传入商品信息为空");
                return;
            }
            if (obj.GetType() == typeof(AddZhangInInitParameter))
            {
                AddZhangInInitParameter p = (AddZhangInInitParameter)obj;
                _nowLib = p.nowLib;
                InZhangInfo = p.zhangIn;
                InZhangInfo.数量 = 1;
                // Goods go back to the supplier at the cost of the stock record they leave; a
                // blank record (negative stock allowed) keeps the goods' default cost and the
                // slip's supplier.
                if (_nowLib.库存ID != 0)
                {
                    InZhangInfo.进价 = _nowLib.进价;
                    InZhangInfo.批号 = _nowLib.批号;
                    InZhangInfo.有效期 = _nowLib.有效期;
                    InZhangInfo.帐供应商ID = _nowLib.供应商ID;
                }
                else
                {
                    InZhangInfo.帐供应商ID = p.supplier.供应商ID;
                }
                IsModification = false;
            }
            else if (obj.GetType() == typeof(Query_ZhangIn))
            {
                // An existing line is edited in place.
                this.InZhangInfo = (Query_ZhangIn)obj;
                IsModification = true;
            }
            else
            {
                // Unknown argument types are ignored silently, without a toast.
                return;
            }
            // Goods copies only the identity fields; SaveZhangIn later writes its 商品ID back to the
            // line.
            Goods = new GoodsEdit();
            Goods.商品ID = InZhangInfo.商品ID;
            Goods.品名 = InZhangInfo.品名;
            Goods.品牌 = InZhangInfo.品牌;
            Goods.规格 = InZhangInfo.规格;
            Goods.单位 = InZhangInfo.单位;
        }

        /// <summary>
        /// Parameter for a new line: the line template, the stock record the goods leave, and the
        /// slip's supplier. The supplier is used only when the stock record is blank.
        /// </summary>
        public class AddZhangInInitParameter
        {
            public Query_ZhangIn zhangIn { get; set; }
            public NowLib_Query nowLib { get; set; }
            public SupplierQuery supplier { get; set; }
        }
        private async Task DeleteZhangIn(object obj)
        {
            if (InZhangInfo == null)
            {
                base.Toast("没有要删除的采购明细");
                return;
            }
            bool isSure = await base.ShowConfirmAsync("确定删除吗?"
                , "提示"
                , "确定"
                , "取消"
                );
            if (!isSure)
            {
                return;
            }
            // The dialog closes before the deletion is broadcast, and the line object itself is
            // passed rather than an ID.
            await Service_导航.CloseDialog();
            MessagingCenter.Send<EditZhangInTuiHuoViewModel, Query_ZhangIn>(this, "DeleteZhangIn", InZhangInfo);
        }
        private async Task SaveZhangIn(object obj)
        {
            if (Goods == null || Goods.商品ID == 0)
            {
                base.Toast("商品信息错误");
                return;
            }
            if (InZhangInfo == null)
            {
                base.Toast("帐信息没有初始化");
                return;
            }
            if (this.InZhangInfo.进价 < 0)
            {
                base.Toast("进价不能小于零");
                return;
            }
            // A return line always carries a negative quantity: 3 typed in is saved as -3.
            if (this.InZhangInfo.数量 > 0)
            {
                this.InZhangInfo.数量 = -this.InZhangInfo.数量;
            }
            this.InZhangInfo.商品ID = Goods.商品ID;
            // Worked example: 3 typed in at a cost of 2.50 becomes 数量 -3 and 金额 -7.50.
            this.InZhangInfo.金额 = this.InZhangInfo.数量 * this.InZhangInfo.进价;
            // An edited line goes back to the return slip, a new one to the goods picker's cart.
            string msg = this.IsModification ? "SaveZhangIn" : "SaveZhangInToChooseGoods";
            MessagingCenter.Send<EditZhangInTuiHuoViewModel, Query_ZhangIn>(this, msg, _zhangInfo);
            // A second message passes the line's picture to AddGoodsToCar subscribers. It is sent
            // for edits as well as for new lines.
            MessagingCenter.Send<EditZhangInTuiHuoViewModel, ImageSource>(this, "AddGoodsToCar", _zhangInfo.图片);
            await Service_导航.CloseDialog();
        }
    }
}
