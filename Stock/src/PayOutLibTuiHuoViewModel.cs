/*
 * Drives the payment screen for a return, where the amounts due and collected are negative.
 * InitializeAsync clears every bound field and subscribes to the discount dialog's message. When
 * it is given a single-ticket parameter object, it also loads the payment methods and presets the
 * collected amount to the amount due. Edits to the collected amount or the discount call
 * refresh_找零或欠款, which uses is找零 to decide whether the gap is change or an amount owed.
 * AuditPiao_Command checks the input against the operator and customer records, builds one
 * Sale_ShouKuan with a single detail line, sends it by message and closes the window; closing the
 * page removes the subscription.
 */
using Business;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

using Frame;

namespace Stock
{
    /// <summary>
    /// 商品收款_绑定模型
    /// </summary>
    public class PayOutLibTuiHuoViewModel : Frame.ViewModelBase
    {

   

        /// <summary>
        /// 传入的参数 关联单位ID,总金额
        /// </summary>
        private 收付款_窗口传参 _收付款窗口传参;
        /// <summary>
        /// The refresh, validation and discount handlers all read the amount due from this object,
        /// so they depend on InitializeAsync having set it.
        /// </summary>
        public 收付款_窗口传参 收付款窗口传参
        {
            get { return _收付款窗口传参; }
            set
            {
                _收付款窗口传参 = value;
                OnPropertyChanged("收付款窗口传参");
            }
        }






        /// <summary>
        /// 实际付款金额
        /// </summary>
        private decimal _收款金额;
        public decimal 收款金额
        {
            get { return _收款金额; }
            set
            {
                _收款金额 = value;
                OnPropertyChanged("收款金额");
            }
        }



        /// <summary>
        /// 不允许输入
        /// 实际优惠金额
        /// </summary>

        private decimal _优惠额;
        public decimal 优惠额
        {
            get { return _优惠额; }
            set
            {
                _优惠额 = value;
                OnPropertyChanged("优惠额");
            }
        }




        /// <summary>
        /// 付款方式列表
        /// </summary>
        private ObservableCollection<FinanceZiChan> _付款方式;
        public ObservableCollection<FinanceZiChan> 付款方式
        {
            get { return _付款方式; }
            set
            {
                _付款方式 = value;
                OnPropertyChanged("付款方式");
            }
        }




        /// <summary>
        /// 当前的付款方式
        /// 金额1的收款方式
        /// </summary>
        private FinanceZiChan _Now付款方式;
        public FinanceZiChan Now付款方式
        {
            get { return _Now付款方式; }
            set
            {
                _Now付款方式 = value;
                OnPropertyChanged("Now付款方式");
            }

        }





        /// <summary>
        /// 会变化的找零提示文字
        /// </summary>

        private string _lb_找零或欠款额;
        public string lb_找零或欠款额
        {

            get { return _lb_找零或欠款额; }
            set
            {
                _lb_找零或欠款额 = value;
                OnPropertyChanged("lb_找零或欠款额");
            }
        }



        /// <summary>
        /// 隐藏执行
        /// 总找零
        /// </summary>
        private decimal _找零或欠款额;
        /// <summary>
        /// Holds change when is找零 is true and the amount owed otherwise; only the reset in
        /// InitializeAsync and refresh_找零或欠款 write it.
        /// </summary>
        public decimal 找零或欠款额
        {
            get { return _找零或欠款额; }
            set
            {
                _找零或欠款额 = value;
                OnPropertyChanged("找零或欠款额");
            }
        }





        /// <summary>
        /// 收款人
        /// </summary>
        private string _收款人;
        public string 收款人
        {
            get { return _收款人; }
            set
            {
                _收款人 = value;
                OnPropertyChanged("收款人");
            }
        }




        /// <summary>
        /// 付款人
        /// </summary>

        private string _付款人;
        public string 付款人
        {
            get { return _付款人; }
            set
            {
                _付款人 = value;
                OnPropertyChanged("付款人");
            }
        }




        /// <summary>
        /// 备注
        /// </summary>
        private string _备注;
        public string 备注
        {
            get { return _备注; }
            set
            {
                _备注 = value;
                OnPropertyChanged("备注");
            }
        }







        /// <summary>
        /// 错误
        /// </summary>
        private string _ErrorMessage;
        public string ErrorMessage
        {
            get { return _ErrorMessage; }
            set
            {
                _ErrorMessage = value;
                OnPropertyChanged("ErrorMessage");
            }
        }


       

        /// <summary>
        /// Each get builds a new Command whose handler stops at the first failing check with a
        /// toast, so later checks run only after the earlier ones pass.
        /// </summary>
        public ICommand AuditPiao_Command
        {
            get
            {
                return new Command(async (object info) => {
                    //1.刷新找零
                    refresh_找零或欠款();
                    //2.基本验证
                    if (收款金额 > 0)
                    {
                        Toast("收款金额不允许为正数");
                        return;
                    }
                    if (Now付款方式 == null)
                    {
                        Toast("请选择收款方式");
                        return;
                    }
                    // Sizes are compared because both amounts are negative on a return: a discount
                    // of -30 against -100 due passes, while -120 fails.
                    if (System.Math.Abs(优惠额) > System.Math.Abs(收付款窗口传参.总应收付金额))
                    {
                        Toast("优惠额不能大于应付金额");
                        return;
                    }
                    // Change is allowed only when is现金 accepts the chosen method.
                    if (is找零() && Biz_所有业务.finance_资金管理.is现金(Now付款方式) == false && 找零或欠款额 != 0)
                    {
                        Toast("非现金付款方式不允许找零");
                        return;
                    }
                    // A limit of zero turns this check off; otherwise the discount is compared
                    // directly with the operator's limit.
                    if (优惠额 != 0 && Frame.global_Set.Instance.nowOperator.销售优惠限额 != 0 && 优惠额 > Frame.global_Set.Instance.nowOperator.销售优惠限额)
                    {
                        Toast("超出操作员抹零限额");
                        return;
                    }
                    //读取CUS
                    BizResult<CustomerAndCustomerType> b = Biz_所有业务.doc_顾客.Query_顾客(收付款窗口传参.关联单位ID);
                    // The customer record feeds the default-customer, credit-limit and prepayment
                    // checks below, and an error from the query stops the audit.
                    if (!string.IsNullOrEmpty(b.ErrorMessage))
                    {
                        Toast(b.ErrorMessage);
                        return;
                    }
                    // A default customer, marked by 是否默认顾客 equal to 1, may neither pay from
                    // prepayment nor leave an amount owed.
                    if (b.Result_Data.customer.是否默认顾客 == 1)
                    {
                        if (Biz_所有业务.finance_资金管理.is顾客预收款(Now付款方式))
                        {
                            Toast("默认顾客不允许使用预收款");
                            return;
                        }
                        if (is找零() == false && 找零或欠款额 != 0)
                        {
                            Toast("默认顾客不允许欠款");
                            return;
                        }
                    }
                    // Credit is checked only in the owed case: first the amount owed alone against
                    // 欠款限额, then the amount owed plus the customer's existing 应收额.
                    if (is找零() == false)
                    {
                        if (找零或欠款额 != 0 && 找零或欠款额 > b.Result_Data.customer.欠款限额)
                        {
                            Toast("顾客欠款限额不足");
                            return;
                        }
                        if (找零或欠款额 != 0 && (找零或欠款额 + b.Result_Data.customer.应收额) > b.Result_Data.customer.欠款限额)
                        {
                            Toast("顾客欠款将超过顾客的欠款限额");
                            return;
                        }
                    }
                    // Paying from prepayment requires the collected amount to be no greater than
                    // the customer's 预收款 balance.
                    if (Biz_所有业务.finance_资金管理.is顾客预收款(Now付款方式) && 收款金额 > b.Result_Data.customer.预收款)
                    {
                        Toast("顾客预付款余额不足");
                        return;
                    }
                    //3.弹出确认框
                    bool b_confirm = await ShowConfirmAsync("确认审核收款吗?", "提示", "确认", "取消");
                    // Nothing is built or sent until the user confirms.
                    if (!b_confirm) { return; }
                    //5.审核
                    Sale_ShouKuan item = new Sale_ShouKuan();
                    // Only one of 找零 and 欠款额 is filled on the record, chosen by the same is找零 test
                    // that the refresh above used.
                    if (is找零())
                    {
                        item.找零 = 找零或欠款额;
                    }
                    else
                    {
                        item.欠款额 = 找零或欠款额;
                    }
                    // Null text is replaced by empty strings, so the record carries no null names
                    // or remark.
                    item.付款人 = string.IsNullOrEmpty(付款人) ? "" : 付款人;
                    item.备注 = string.IsNullOrEmpty(备注) ? "" : 备注;
                    item.收款人 = string.IsNullOrEmpty(收款人) ? "" : 收款人;
                    item.优惠额 = 优惠额;
                    item.收银 = 收款金额;
                    // 总金额 starts at zero and is summed from the detail lines below rather than
                    // taken from the collected amount.
                    item.总金额 = 0;
                    item.应收金额 = 收付款窗口传参.总应收付金额;
                    item.日期 = DateTime.Now.Date;
                    List<ShouFuKuan_MingXi> mings = new List<ShouFuKuan_MingXi>();
                    ShouFuKuan_MingXi ming = new ShouFuKuan_MingXi();

                    // The single detail line records the chosen method, and its 使用预付款 flag follows
                    // whether that method is the customer prepayment type.
                    ming.使用预付款 = Biz_所有业务.finance_资金管理.is顾客预收款(Now付款方式);
                    ming.资产分类ID = Now付款方式.资产分类ID;
                    ming.付款方式 = Now付款方式.名称;
                    ming.优惠额 = 优惠额;
                    // When there is change, the detail records only what was due after the
                    // discount, not the tendered amount. For example, due -100, discount 0,
                    // collected -120 gives change -20, and the detail records -100.
                    if (is找零())
                    {
                        ming.金额 = 收付款窗口传参.总应收付金额 - 优惠额;
                    }
                    else
                    {
                        // In the owed case this equals the collected amount: due -100, discount
                        // -10 and collected -60 give owed -30, and -100 + 10 + 30 = -60.
                        ming.金额 = 收付款窗口传参.总应收付金额 - 优惠额 - 找零或欠款额;
                    }

                    mings.Add(ming);
                    item.收款明细 = mings.ToArray();
                    //计算总额
                    foreach (ShouFuKuan_MingXi shouming in mings)
                    {
                        // The total is the sum of the detail amounts; with the one line built here
                        // it equals ming.金额.
                        item.总金额 += shouming.金额;
                    }
                    // An error message from CheckMoney stops the audit before the record is sent
                    // or the window closes.
                    BizResult<bool> result = item.CheckMoney();
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }
                    //这个发射消息就加载退货
                    MessagingCenter.Send(this, "AuditPiaoOutTuiHuo", item);

                    //关闭窗体
                    await Frame.Service_导航.CloseWindows();
                    return;
                });
            }
        }


        /// <summary>
        /// 修改优惠金额
        /// </summary>
        public ICommand ChangeYouHui_Command
        {
            // Opens a dialog keyed ConfirmYouHui with the current discount as its starting text;
            // the value entered comes back through the subscription made in 注册事件.
            get
            {
                return new Command(async (object info) =>
                {
                    //触发修改优惠_DiaLog
                    await Frame.Service_导航.ShowDialog(new Frame.DiaLogEntry("ConfirmYouHui", 优惠额.ToString()));
                });
            }
        }


        /// <summary>
        /// 根据输入的总金额计算 找零和欠款
        /// </summary>
        public ICommand 收款金额_TextChanged_Command
        {
            // Recomputes change or owed on every edit of the collected amount, so the label and
            // the amount follow the input.
            get
            {
                return new Command(async (object obj) =>
                {
                    //1.刷新找零
                    refresh_找零或欠款();             
                });
            }
        }



        /// <summary>
        /// 初始化
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            //数据初始化
            收付款窗口传参 = null;
            // All bound fields are reset before the parameter is examined, so any early return
            // leaves them at these defaults.
            收款金额 = 0;
            优惠额 = 0;
            付款方式 = null;
            Now付款方式 = null;
            lb_找零或欠款额 = "找零";
            找零或欠款额 = 0;
            收款人 = "";
            付款人 = "";
            备注 = "";
            
            //注册订阅
            注册事件();
            // Data loads only when the parameter is exactly of type 收付款_窗口传参 and reports one
            // ticket. Any other count shows an error toast, and a null or differently typed
            // parameter returns silently; the subscription above is registered in every case.
            if (navigationData != null && navigationData.GetType() == typeof(收付款_窗口传参))
            {
                收付款窗口传参 = (收付款_窗口传参)navigationData;
                if (收付款窗口传参.Get_票数量() == 1)
                {
                    Initia_Data();
                    return;
                }
                else
                {
                    Toast("传入参数错误");
                    return;
                }
            }
        }



        /// <summary>
        /// 初始化数据
        /// </summary>
        private async void Initia_Data()
        {

            //收款方式
            BizResult<IList<FinanceZiChan>> r_cashBackType = Biz_所有业务.finance_资金管理.Query_收款方式(ShouKuanType.顾客收款, 收付款窗口传参.关联单位ID);
            // On a query error the method list stays null and 收款金额 stays zero.
            if (!string.IsNullOrEmpty(r_cashBackType.ErrorMessage))
            {
                Toast(r_cashBackType.ErrorMessage);
                return;
            }
            付款方式 = new ObservableCollection<FinanceZiChan>(new List<FinanceZiChan>(r_cashBackType.Result_Data));
            if (付款方式 != null && 付款方式.Count != 0)
            {
                // The first method returned becomes the default selection, and the collected
                // amount is then preset to the full amount due, so a refresh with no discount
                // yields zero owed.
                Now付款方式 = 付款方式[0];
            }
            //显示应付金额
            收款金额 = 收付款窗口传参.总应收付金额;    
        }



        /// <summary>
        /// 关闭窗口的时候执行
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            // Removes the ConfirmYouHui subscription made in InitializeAsync before the base close
            // handling runs.
            注销订阅();
            return base.OnEvent_关闭页();
        }



        /// <summary>
        /// 注销订阅
        /// </summary>
        private async void 注销订阅()
        {
            // The type arguments must match those used in 注册事件 for this call to remove that
            // subscription.
            MessagingCenter.Unsubscribe<DiaLogEntry, string>(this, "ConfirmYouHui");
        }



        /// <summary>
        /// 注册事件
        /// </summary>
        private async void 注册事件()
        {
            //选择修改优惠的杂项名称
            MessagingCenter.Subscribe<DiaLogEntry, string>(this, "ConfirmYouHui", async (DiaLogEntry sender, string arg) =>
            {
                //修改订阅不能为空
                if (arg == null || string.IsNullOrEmpty(arg.ToString()))
                {
                    // A bad reply sets ErrorMessage instead of showing a toast and leaves the
                    // discount and collected amount unchanged.
                    ErrorMessage = "请传入正确的金额";
                    return;
                }
                if(Biz_所有业务.util_基本数据.IsNumber(arg.ToString())==false)
                {
                    ErrorMessage = "请传入正确的数字";
                    return;
                }
                // For example, due -100 and a reply of -10 pass the size check, making collected
                // -90 and discount -10; the refresh finds |-100| not greater than |-100| and shows
                // owed 0.
                decimal youhuier = Biz_所有业务.util_基本数据.decimal_from_obj(arg);
                if (System.Math.Abs(youhuier) > System.Math.Abs(收付款窗口传参.总应收付金额))
                {
                    ErrorMessage = "优惠额" + youhuier+"错误,不能大于应付金额";
                    return;
                }
                // ErrorMessage is cleared only after the reply has passed every check.
                ErrorMessage = "";
                //按优惠额修改 收款总额 收款明细金额
                收款金额 = 收付款窗口传参.总应收付金额 - youhuier;
                // 收款金额 is set before 优惠额, and the refresh runs after both so that is找零 sees the
                // two new values together.
                优惠额 = youhuier;
                refresh_找零或欠款();
                return;
               
            }
            );
        }




        /// <summary>
        /// 刷新找零或欠款
        /// </summary>
        private void refresh_找零或欠款()
        {
            // A sum greater in size than the amount due means change; an equal or smaller one
            // falls to the owed branch. For example, due -100, discount 0 and collected -80 owe -20.
            if (is找零())
            {
                // For example, due -100, discount -10 and collected -95 give |-105| > 100, so the
                // change is -95 - 10 + 100 = -5.
                lb_找零或欠款额 = "找零：";
                找零或欠款额 = 收款金额 + 优惠额 - 收付款窗口传参.总应收付金额;
                return;
            }
            else
            {
                // The owed formula is the change formula negated, so a sum that falls short
                // reports the gap with the sign of the amount due.
                lb_找零或欠款额 = "欠款：";
                找零或欠款额 = 收付款窗口传参.总应收付金额 - 优惠额 - 收款金额;
                return;
            }
        }




        /// <summary>
        /// 是否是找零
        /// </summary>
        private bool is找零()
        {
            // The amounts of a return are negative, so they are compared by size; the label, the
            // change-or-owed choice and the detail amount all take this one test.
            if (System.Math.Abs(优惠额 + 收款金额) > System.Math.Abs(收付款窗口传参.总应收付金额))
            {
                // Signs are dropped before comparing, so a positive sum such as +120 against -100
                // due also counts as change.
                return true;
            }
            else { return false; }
        }
    }
}
