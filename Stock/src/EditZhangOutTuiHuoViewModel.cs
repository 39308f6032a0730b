/*
 * Edits one sales-return line in a dialog. InitializeAsync takes an AddInitParameter or an
 * EditZhangOutParameter. The AddInitParameter gives a new line with quantity 1, the stock record
 * to return into and the customer's current price. The EditZhangOutParameter gives an existing
 * line. Either way, this customer's last sale of the goods is then loaded into 上次销售. The save
 * command validates, makes the quantity negative and stamps the time. It then copies warehouse and
 * batch data from nowLib when present, computes 销售金额 and sends the line through MessagingCenter.
 * The operator's right, checked on each opening, decides whether the refund price can be changed.
 */
using Frame;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Business;

namespace Stock
{
    /// <summary>
    /// 销售退货帐编辑弹窗：退货帐的数量为负，退回到选中库存记录的仓库和批次
    /// </summary>
    public class EditZhangOutTuiHuoViewModel : ViewModelBase
    {
        /// <summary>
        /// The edit parameter carries no stock record; only AddInitParameter sets nowLib.
        /// </summary>
        public class EditZhangOutParameter
        {
            public ZhangOutQuery zhangOut { get; set; }
            public int 顾客ID { get; set; }
        }

        public class AddInitParameter
        {
            public ZhangOutQuery zhang { get; set; }
            public NowLib_Query nowLib { get; set; }
            public int 顾客ID { get; set; }
        }

        /// <summary>
        /// Each read builds a new Command whose parameter is ignored; all input comes from
        /// zhangOut_ByID and nowLib.
        /// </summary>
        public ICommand SaveZhangOut_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                {
                    if (zhangOut_ByID == null)
                    {
                        Toast("帐信息没有初始化");
                        return;
                    }
                    // Zero is the only quantity refused: -2 is kept as it is, and 2 becomes -2
                    // below.
                    if (zhangOut_ByID.数量 == 0)
                    {
                        Toast("数量不能为零");
                        return;
                    }
                    if (zhangOut_ByID.卖价 < 0)
                    {
                        Toast("卖价不能小于零");
                        return;
                    }
                    // A return line always carries a negative quantity: 2 typed in is saved as -2.
                    if (zhangOut_ByID.数量 > 0)
                    {
                        zhangOut_ByID.数量 = -zhangOut_ByID.数量;
                    }

                    // The time is set at save, so both new and edited lines carry the moment of
                    // saving.
                    zhangOut_ByID.时间 = DateTime.Now;
                    // The goods go back into the warehouse, supplier and batch of the chosen
                    // stock record.
                    if (nowLib != null)
                    {
                        zhangOut_ByID.仓库ID = nowLib.仓库ID;
                        zhangOut_ByID.帐供应商ID = nowLib.供应商ID;
                        zhangOut_ByID.批号 = nowLib.批号;
                        zhangOut_ByID.进价 = nowLib.进价;
                        zhangOut_ByID.有效期 = nowLib.有效期;
                    }
                    // Worked example: 卖价 10.00 with a quantity of 2 typed in gives 数量 -2 and 销售金额
                    // -20.00.
                    zhangOut_ByID.销售金额 = zhangOut_ByID.卖价 * zhangOut_ByID.数量;

                    // An edited line goes back to the return slip, a new one to the goods picker's
                    // cart.
                    string UIAddress = IsModification ? "EditZhangOut" : "SaveZhangOutToChooseGoods";
                    MessagingCenter.Send<EditZhangOutTuiHuoViewModel, ZhangOutQuery>(this, UIAddress, zhangOut_ByID);
                    // The picture goes to AddGoodsToCar subscribers for edits as well as for new
                    // lines.
                    MessagingCenter.Send<EditZhangOutTuiHuoViewModel, ImageSource>(this, "AddGoodsToCar", zhangOut_ByID.图片);

                    await Service_导航.CloseDialog();
                });
            }
        }

        public ICommand DeleteZhangOut_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                {
                    if (zhangOut_ByID == null)
                    {
                        Toast("没有要删除的销售明细");
                        return;
                    }
                    if (!await ShowConfirmAsync("确定删除吗?", "提示", "确定", "取消"))
                    {
                        return;
                    }
                    // The line is broadcast before the dialog closes; no storage call is made
                    // here.
                    MessagingCenter.Send<EditZhangOutTuiHuoViewModel, ZhangOutQuery>(this, "DeleteZhangOut", zhangOut_ByID);

                    await Service_导航.CloseDialog();
                });
            }
        }

        ZhangOutQuery _zhangOut_ByID;
        public ZhangOutQuery zhangOut_ByID
        {
            get
            {
                return _zhangOut_ByID;
            }
            set
            {
                _zhangOut_ByID = value;
                this.OnPropertyChanged("zhangOut_ByID");
            }
        }

        /// <summary>
        /// Set only from AddInitParameter and never cleared here.
        /// </summary>
        NowLib_Query _nowLib;
        public NowLib_Query nowLib
        {
            get
            {
                return _nowLib;
            }
            set
            {
                _nowLib = value;
                this.OnPropertyChanged("nowLib");
            }
        }

        /// <summary>
        /// This customer's last sale of these goods, shown for reference; it is not used in any
        /// calculation here.
        /// </summary>
        HistoryPrice _上次销售;
        public HistoryPrice 上次销售
        {
            get
            {
                return _上次销售;
            }
            set
            {
                this._上次销售 = value;
                this.OnPropertyChanged("上次销售");
            }
        }

        /// <summary>
        /// Customer whose price and history are looked up; it comes from either parameter class.
        /// </summary>
        int _顾客ID;
        public int 顾客ID
        {
            get
            {
                return _顾客ID;
            }
            set
            {
                this._顾客ID = value;
                this.OnPropertyChanged("顾客ID");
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
                this._IsModification = value;
                this.OnPropertyChanged("IsModification");
            }
        }

        /// <summary>
        /// Bound to whether the price field can be edited; it is set from the operator's right to
        /// change sale prices.
        /// </summary>
        bool _售价IsEnabled;
        public bool 售价IsEnabled
        {
            get
            {
                return _售价IsEnabled;
            }
            set
            {
                this._售价IsEnabled = value;
                this.OnPropertyChanged("售价IsEnabled");
            }
        }

        public override void InitializeAsync(object obj)
        {
            // Set before the null check, so it is refreshed even when the dialog opens without a
            // line.
            售价IsEnabled = Biz_所有业务.sys_操作员.isHaveRight_业务_修改销售价权();

            if (obj == null)
            {
                Toast("传入商品信息为空");
                return;
            }

            if (obj.GetType() == typeof(AddInitParameter))
            {
                AddInitParameter para = (AddInitParameter)obj;
                this.zhangOut_ByID = para.zhang;
                this.nowLib = para.nowLib;
                this.顾客ID = para.顾客ID;
                // A new return line starts at quantity 1, which the save turns into -1 if left
                // unchanged.
                this.zhangOut_ByID.数量 = 1;
                // A new return line is refunded at the price this customer would pay now.
                BizResult<decimal> price = Biz_所有业务.libOut_查询.Query_售价(global_Set.Instance.IsHistoryPrice, this.顾客ID, this.zhangOut_ByID.商品ID);
                // Unlike the order dialog, a failed lookup only shows a toast and carries on, so
                // the history lookup still runs and 卖价 keeps its incoming value.
                if (!string.IsNullOrEmpty(price.ErrorMessage))
                {
                    Toast(price.ErrorMessage);
                }
                else
                {
                    this.zhangOut_ByID.卖价 = price.Result_Data;
                }
            }
            else if (obj.GetType() == typeof(EditZhangOutParameter))
            {
                EditZhangOutParameter para = (EditZhangOutParameter)obj;
                this.zhangOut_ByID = para.zhangOut;
                this.顾客ID = para.顾客ID;
                IsModification = true;
            }
            else
            {
                // Unknown types skip the history lookup, which needs zhangOut_ByID.
                return;
            }

            // Shows what this customer last paid for the goods.
            BizResult<HistoryPrice> result = Biz_所有业务.libOut_查询.get_历史价(this.zhangOut_ByID.商品ID, this.顾客ID);
            // A history error shows a toast and leaves 上次销售 as it was.
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            this.上次销售 = result.Result_Data;
        }
    }
}
