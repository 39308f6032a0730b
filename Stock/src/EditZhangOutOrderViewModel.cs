/*
 * Edits one sales-order line in a dialog. InitializeAsync sets zhangOut_ByID in one of two ways.
 * An AddInitParameter gives a new line with quantity 1 and this customer's price. An
 * EditZhangOutOrderParameter gives an existing line and sets IsModification. The save command
 * validates quantity and price, computes 订单金额, and sends the line to the order or the goods
 * picker. The delete command sends DeleteZhangOut after confirmation. Both commands close the
 * dialog afterwards.
 */
using Frame;
using System.Windows.Input;
using Xamarin.Forms;
using Business;

namespace Stock
{
    /// <summary>
    /// 销售订单帐编辑弹窗：AddInitParameter 为新帐，EditZhangOutOrderParameter 为已有帐；结果通过消息返回
    /// </summary>
    public class EditZhangOutOrderViewModel : ViewModelBase
    {
        /// <summary>
        /// Both parameter classes carry the same fields, so only the class type tells a new line
        /// from an edit.
        /// </summary>
        public class EditZhangOutOrderParameter
        {
            public QueryZhangOutOrder zhangOutOrder { get; set; }
            /// <summary>
            /// Not read on the edit path; only AddInitParameter's 顾客ID feeds the price lookup.
            /// </summary>
            public int 顾客ID { get; set; }
        }

        public class AddInitParameter
        {
            public QueryZhangOutOrder zhangOutOrder { get; set; }
            public int 顾客ID { get; set; }
        }

        /// <summary>
        /// Each read builds a new Command, and its parameter is unused.
        /// </summary>
        public ICommand SaveZhangOut_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                {
                    // This also covers a dialog opened with null, which only shows a toast and
                    // leaves this property unchanged.
                    if (zhangOut_ByID == null)
                    {
                        Toast("帐信息没有初始化");
                        return;
                    }
                    if (zhangOut_ByID.数量 <= 0)
                    {
                        Toast("数量应大于零");
                        return;
                    }
                    if (zhangOut_ByID.售价 < 0)
                    {
                        Toast("售价不能小于零");
                        return;
                    }
                    // Worked example: a price of 12.50 and a quantity of 4 give 订单金额 50.00.
                    zhangOut_ByID.订单金额 = zhangOut_ByID.售价 * zhangOut_ByID.数量;

                    // An edited line goes back to the order, a new one to the goods picker's cart.
                    string UIAddress = IsModification ? "SaveZhangOutOrder" : "SaveZhangOutToChooseGoods";
                    MessagingCenter.Send<EditZhangOutOrderViewModel, QueryZhangOutOrder>(this, UIAddress, zhangOut_ByID);
                    // Order lines carry no picture, so the cart shows its default image.
                    MessagingCenter.Send<EditZhangOutOrderViewModel, ImageSource>(this, "AddGoodsToCar", null);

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
                        Toast("没有要删除的订单明细");
                        return;
                    }
                    if (!await ShowConfirmAsync("确定删除吗?", "提示", "确定", "取消"))
                    {
                        return;
                    }
                    // Unlike the purchase dialogs, this broadcast happens before the dialog
                    // closes.
                    MessagingCenter.Send<EditZhangOutOrderViewModel, QueryZhangOutOrder>(this, "DeleteZhangOut", zhangOut_ByID);

                    await Service_导航.CloseDialog();
                });
            }
        }

        /// <summary>
        /// The line being edited, bound by the view; it is null until a valid argument arrives.
        /// </summary>
        QueryZhangOutOrder _zhangOut_ByID;
        public QueryZhangOutOrder zhangOut_ByID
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
        /// False by default; only the edit path sets it.
        /// </summary>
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
        /// Nothing is reset here, so an unknown argument type leaves the previous line and
        /// IsModification in place.
        /// </summary>
        public override void InitializeAsync(object obj)
        {
            if (obj == null)
            {
                Toast("传入商品信息为空");
                return;
            }

            if (obj.GetType() == typeof(AddInitParameter))
            {
                AddInitParameter para = (AddInitParameter)obj;
                this.zhangOut_ByID = para.zhangOutOrder;
                // A new line always starts at quantity 1.
                this.zhangOut_ByID.数量 = 1;
                // A new line starts at this customer's price; if the lookup fails it keeps the
                // goods' retail price.
                BizResult<decimal> result = Biz_所有业务.libOut_查询.Query_售价(global_Set.Instance.IsHistoryPrice, para.顾客ID, this.zhangOut_ByID.商品ID);
                if (!string.IsNullOrEmpty(result.ErrorMessage))
                {
                    Toast(result.ErrorMessage);
                    return;
                }
                this.zhangOut_ByID.售价 = result.Result_Data;
            }
            else if (obj.GetType() == typeof(EditZhangOutOrderParameter))
            {
                // The passed line is edited in place, so the bound fields change the caller's own
                // object.
                this.zhangOut_ByID = ((EditZhangOutOrderParameter)obj).zhangOutOrder;
                IsModification = true;
            }
        }
    }
}
