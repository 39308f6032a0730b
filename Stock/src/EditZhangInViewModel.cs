/*
 * Edits one purchase-in line (Query_ZhangIn) in a dialog. InitializeAsync either builds a new line
 * from an AddInitParameter, filling goods fields and a looked-up purchase price, or takes an
 * existing Query_ZhangIn and rebuilds Goods from it. The save and delete commands report results
 * only through MessagingCenter, with EditZhangInViewModel as the sender type. Pages that use them
 * must subscribe to the message keys used here.
 */
using Frame;
using Acr.UserDialogs;
using Business;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class EditZhangInViewModel : ViewModelBase
    {
        private Query_ZhangIn _zhangInfo;
        public bool IsCreate = false;
        GoodsEdit _goods = null;
        /// <summary>
        /// Each read returns a new Command that wraps the async save.
        /// </summary>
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
        /// <summary>
        /// Both properties are cleared first so nothing from an earlier opening carries over. The
        /// type checks use exact GetType equality, so a subclass of either parameter type matches
        /// no branch and leaves InZhangInfo and Goods null.
        /// </summary>
        public override void InitializeAsync(object obj)
        {
            InZhangInfo = null;
            Goods = null;
            is启用商品有效期 = global_Set.Instance.seriviceGlobalSet.is启用商品有效期;
            if (obj != null)
            {
                if (obj.GetType() == typeof(AddInitParameter))
                {
                    // After the reset above this is always null, so a fresh line is created each
                    // time.
                    if (InZhangInfo == null)
                    {
                        InZhangInfo = new Query_ZhangIn();

                    }
                    AddInitParameter p = (AddInitParameter)obj;
                    Goods = p.goods;
                    IsCreate = true;
                    InZhangInfo.数量 = 1;
                    InZhangInfo.商品ID = Goods.商品ID;
                    InZhangInfo.品名 = Goods.品名;
                    InZhangInfo.品牌 = Goods.品牌;
                    InZhangInfo.规格 = Goods.规格;
                    InZhangInfo.单位 = Goods.单位;
                    InZhangInfo.图片 = Goods.图片;
                    IsModification = false;
                    // If the lookup reports an error, the method toasts and returns. The quantity
                    // and goods fields are already filled, but 进价 keeps its default.
                    BizResult<decimal> price = Biz_所有业务.libIn_查询.Query_进价(InZhangInfo.商品ID, global_Set.Instance.入库价格输入方式_Now);
                    if (!string.IsNullOrEmpty(price.ErrorMessage))
                    {
                        Service_对话框.Toast(price.ErrorMessage);
                        return;
                    }
                    InZhangInfo.进价 = price.Result_Data;
                    // 采购折扣 is a multiplier, and zero means no discount: 进价 10 with 采购折扣 0.9
                    // becomes 9, and with 0 it stays 10. p.supplier must be non-null.
                    if (p.supplier.采购折扣 != 0)
                    {
                        InZhangInfo.进价 = InZhangInfo.进价 * p.supplier.采购折扣;
                    }
                }
                // Goods is rebuilt from the line so the Goods check in SaveZhangIn passes. 图片
                // stays only on InZhangInfo and is still sent with AddGoodsToCar.
                if ((obj.GetType() == typeof(Query_ZhangIn)))
                {
                    this.InZhangInfo = (Query_ZhangIn)obj;
                    this.InZhangInfo.test = 53.03;
                    Goods = new GoodsEdit();
                    Goods.商品ID = InZhangInfo.商品ID;
                    Goods.品名 = InZhangInfo.品名;
                    Goods.品牌 = InZhangInfo.品牌;
                    Goods.规格 = InZhangInfo.规格;
                    Goods.单位 = InZhangInfo.单位;
                    IsCreate = false;
                    IsModification = true;
                }

            }
            else
            {
                base.Toast("传入商品信息为空");
            }
        }

        public class EditZhangOutParameter
        {
            public ZhangOutQuery zhangOut { get; set; }
            public int 顾客ID { get; set; }
        }
        public class AddInitParameter
        {
            public GoodsEdit goods { get; set; }
            public SupplierQuery supplier { get; set; }
        }
        /// <summary>
        /// Cancelling leaves the dialog open. On confirmation the dialog closes before the
        /// DeleteZhangIn message is sent.
        /// </summary>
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
            await Service_导航.CloseDialog();
            MessagingCenter.Send<EditZhangInViewModel, Query_ZhangIn>(this, "DeleteZhangIn", InZhangInfo);
        }
        /// <summary>
        /// Checks run in order, and the first failure toasts and returns with the dialog still
        /// open. A quantity of zero is rejected, but a price of zero is allowed.
        /// </summary>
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
            if (this.InZhangInfo.数量 <= 0)
            {
                base.Toast("数量应大于零");
                return;
            }
            if (this.InZhangInfo.进价 < 0)
            {
                base.Toast("进价不能小于零");
                return;
            }
            this.InZhangInfo.商品ID = Goods.商品ID;
            // The amount is recomputed on every save, for example 数量 3 × 进价 9 = 金额 27.
            this.InZhangInfo.金额 = this.InZhangInfo.数量 * this.InZhangInfo.进价;
            string msg = "";
            // IsModification is true only on the existing-line path. Edited lines go out as
            // SaveZhangIn and new lines as SaveZhangInToChooseGoods.
            if (this.IsModification)
            {
                msg = "SaveZhangIn";
            }
            else
            {
                msg = "SaveZhangInToChooseGoods";
            }
            MessagingCenter.Send<EditZhangInViewModel, Query_ZhangIn>(this, msg, _zhangInfo);
            // This message is sent for both new and edited lines.
            MessagingCenter.Send<EditZhangInViewModel, ImageSource>(this, "AddGoodsToCar", _zhangInfo.图片);//发消息,图片显示在购物车中
            // The dialog closes only after both messages have been sent.
            await Service_导航.CloseDialog();
        }
    }
}
