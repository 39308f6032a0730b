/*
 * This view model backs a screen for collecting a sales payment against an amount due for one
 * customer. InitializeAsync resets all state, subscribes to the discount dialog's reply, and loads
 * the payment methods and the customer's default method. refresh_找零或欠款 turns 收款金额 and 优惠额 into a
 * change or debt figure. AuditPiao_Command checks that figure against operator and customer
 * limits. After the user confirms, it builds a Sale_ShouKuan, publishes it as "AuditPiaoOut" and
 * closes the window. Closing the page drops the subscription.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Acr.UserDialogs;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock {
    public class PayOutLibViewModel : ViewModelBase {
        收付款_窗口传参 _收付款窗口传参;
        public ICommand AuditPiao_Command {
            get {
                // The figure is recomputed first, so every check below uses the current inputs
                // even if no text-change event fired. Checks run in order, and the first failure
                // shows a toast and stops.
                return new Command(async (info) => {
                    refresh_找零或欠款();
                    if (收款金额 < 0) {
                        Toast("收款金额不允许为负数");
                        return;
                    }
                    if (Now付款方式 == null) {
                        Toast("请选择收款方式");
                        return;
                    }
                    // Absolute values are compared, so only the sizes of the discount and the
                    // amount due matter, not their signs.
                    if (Math.Abs(优惠额) > Math.Abs(收付款窗口传参.总应收付金额)) {
                        Toast("优惠额不能大于应付金额");
                        return;
                    }
                    // This applies only in the change case (amount plus discount above the total)
                    // with a nonzero change.
                    if (is找零() && !Biz_所有业务.finance_资金管理.is现金(Now付款方式) && 找零或欠款额 != 0) {
                        Toast("非现金付款方式不允许找零");
                        return;
                    }
                    if (优惠额 != 0) {
                        // A limit of 0 means the operator's discount is not capped.
                        if (global_Set.Instance.nowOperator.销售优惠限额 != 0) {
                            if (优惠额 > global_Set.Instance.nowOperator.销售优惠限额) {
                                Toast("超出操作员抹零限额");
                                return;
                            }
                        }
                    }
                    // The customer record supplies the default-customer flag, the credit limit
                    // 欠款限额, the outstanding 应收额 and the prepaid balance 预收款.
                    BizResult<CustomerAndCustomerType> resultgkf = Biz_所有业务.doc_顾客.Query_顾客(收付款窗口传参.关联单位ID);
                    if (!string.IsNullOrEmpty(resultgkf.ErrorMessage)) {
                        Toast(resultgkf.ErrorMessage);
                        return;
                    }
                    // A customer flagged 1 may neither pay from prepayment nor leave any debt.
                    if (resultgkf.Result_Data.customer.是否默认顾客 == 1) {
                        if (Biz_所有业务.finance_资金管理.is顾客预收款(Now付款方式)) {
                            Toast("默认顾客不允许使用预收款");
                            return;
                        }
                        if (!is找零() && 找零或欠款额 != 0) {
                            Toast("默认顾客不允许欠款");
                            return;
                        }
                    }
                    // A limit of 0 skips both credit checks. For example, with limit 500, 应收额 400
                    // and new debt 150, the first check passes (150 ≤ 500), but the second fails
                    // because 550 > 500.
                    if (!is找零() && resultgkf.Result_Data.customer.欠款限额 != 0) {
                        if (找零或欠款额 != 0 && 找零或欠款额 > resultgkf.Result_Data.customer.欠款限额) {
                            Toast("顾客欠款限额不足");
                            return;
                        }
                        if (找零或欠款额 != 0 && 找零或欠款额 + resultgkf.Result_Data.customer.应收额 > resultgkf.Result_Data.customer.欠款限额) {
                            Toast("顾客欠款将超过顾客的欠款限额");
                            return;
                        }
                    }
                    // Paying from prepayment needs a balance that covers the full received amount.
                    if (Biz_所有业务.finance_资金管理.is顾客预收款(Now付款方式)) {
                        if (收款金额 > resultgkf.Result_Data.customer.预收款) {
                            Toast("顾客预付款余额不足");
                            return;
                        }
                    }
                    // Nothing is built or sent unless the user confirms.
                    bool confirm = await ShowConfirmAsync("确认审核收款吗?", "提示", "确认", "取消");
                    if (!confirm) {
                        return;
                    }
                    Sale_ShouKuan model = new Sale_ShouKuan();
                    // Only one of the two fields is filled, chosen by the same test as the label;
                    // the other keeps its default.
                    if (is找零()) {
                        model.找零 = 找零或欠款额;
                    } else {
                        model.欠款额 = 找零或欠款额;
                    }
                    // Null or empty text is stored as an empty string.
                    model.付款人 = (string.IsNullOrEmpty(this.付款人) ? "" : this.付款人);
                    model.备注 = (string.IsNullOrEmpty(this.备注) ? "" : this.备注);
                    model.收款人 = (string.IsNullOrEmpty(this.收款人) ? "" : this.收款人);
                    model.优惠额 = 优惠额;
                    // 总金额 is summed from the detail lines below. When the method is customer debt,
                    // no line is added, so it stays 0 and 收款明细 stays empty.
                    model.总金额 = 0;
                    model.收银 = 收款金额;
                    model.应收金额 = 收付款窗口传参.总应收付金额;
                    model.日期 = DateTime.Now.Date;

                    List<ShouFuKuan_MingXi> 明细列表 = new List<ShouFuKuan_MingXi>();
                    model.收款明细 = new List<ShouFuKuan_MingXi>();
                    //付款方式.is欠款   顾客欠款
                    if (!Biz_所有业务.finance_资金管理.is顾客欠款(this.Now付款方式)) {
                        ShouFuKuan_MingXi m = new ShouFuKuan_MingXi();
                        m.使用预付款 = Biz_所有业务.finance_资金管理.is顾客预收款(this.Now付款方式);
                        m.资产分类ID = this.Now付款方式.资产分类ID;
                        m.付款方式 = this.Now付款方式.名称;
                        m.优惠额 = 优惠额;
                        // In the change case the line records the total minus the discount,
                        // leaving the change out. Otherwise the line records the total minus
                        // discount minus debt, which equals 收款金额. For total 100 and discount 5:
                        // received 120 gives change 25 and a line of 95; received 90 gives debt 5
                        // and a line of 90.
                        if (收款金额 + 优惠额 > 收付款窗口传参.总应收付金额) {
                            m.金额 = 收付款窗口传参.总应收付金额 - 优惠额;
                        } else {
                            m.金额 = 收付款窗口传参.总应收付金额 - 优惠额 - 找零或欠款额;
                        }
                        明细列表.Add(m);
                        model.收款明细 = 明细列表.ToArray();
                    }
                    foreach (var m in 明细列表) {
                        model.总金额 += m.金额;
                    }

                    // Any error message from the model's own money check blocks submission.
                    BizResult<bool> boolresult = model.CheckMoney();
                    if (!string.IsNullOrEmpty(boolresult.ErrorMessage)) {
                        Toast(boolresult.ErrorMessage);
                        return;
                    }
                    // This view model is the sender, so subscribers must listen for this type and
                    // the "AuditPiaoOut" message.
                    MessagingCenter.Send(this, "AuditPiaoOut", model);
                    this.ClosingWindows_Command.Execute(null);
                });
            }
        }
        public ICommand ChangeYouHui_Command {
            get {
                return new Command(async (info) => {
                    // The dialog starts with the current discount as text. Its answer returns
                    // through the "ConfirmYouHui" subscription set up in 注册事件.
                    await Service_导航.ShowDialog(new DiaLogEntry("ConfirmYouHui", 优惠额.ToString()));
                });
            }
        }
        public ICommand 收款金额_TextChanged_Command {
            get {
                return new Command(async (obj) => {
                    // This keeps the change/debt label and amount in step with typing.
                    refresh_找零或欠款();
                });
            }
        }

        /// <summary>
        /// Initia_Data, the validations and refresh_找零或欠款 all dereference this value, so it must be
        /// set before they run.
        /// </summary>
        public 收付款_窗口传参 收付款窗口传参 { get => _收付款窗口传参; set { _收付款窗口传参 = value; this.OnPropertyChanged("收付款窗口传参"); } }
        string _ErrorMessage;
        public string ErrorMessage {
            get => _ErrorMessage; set {
                _ErrorMessage = value;
                this.OnPropertyChanged(nameof(ErrorMessage));
            }
        }

        decimal _收款金额;
        public decimal 收款金额 { get => _收款金额; set { _收款金额 = value; this.OnPropertyChanged("收款金额"); } }
        decimal _优惠额;
        public decimal 优惠额 { get => _优惠额; set { _优惠额 = value; this.OnPropertyChanged("优惠额"); } }
        ObservableCollection<FinanceZiChan> _付款方式;
        public ObservableCollection<FinanceZiChan> 付款方式 { get => _付款方式; set { _付款方式 = value; this.OnPropertyChanged("付款方式"); } }

        FinanceZiChan _Now付款方式;
        public FinanceZiChan Now付款方式 { get => _Now付款方式; set { _Now付款方式 = value; this.OnPropertyChanged("Now付款方式"); } }

        string _lb_找零或欠款额;
        public string lb_找零或欠款额 { get => _lb_找零或欠款额; set { _lb_找零或欠款额 = value; this.OnPropertyChanged("lb_找零或欠款额"); } }

        decimal _找零或欠款额;
        public decimal 找零或欠款额 { get => _找零或欠款额; set { _找零或欠款额 = value; this.OnPropertyChanged("找零或欠款额"); } }

        string _收款人;
        public string 收款人 { get => _收款人; set { _收款人 = value; this.OnPropertyChanged("收款人"); } }
        string _付款人;
        public string 付款人 { get => _付款人; set { _付款人 = value; this.OnPropertyChanged("付款人"); } }
        string _备注;
        public string 备注 { get => _备注; set { _备注 = value; this.OnPropertyChanged("备注"); } }

        /// <summary>
        /// If loading the payment methods fails, the method returns before 收款金额 is set. A customer
        /// lookup failure leaves the first method selected.
        /// </summary>
        async void Initia_Data() {
            ErrorMessage = "";
            BizResult<IList<FinanceZiChan>> resultPay = Biz_所有业务.finance_资金管理.Query_收款方式(ShouKuanType.销售收款, this.收付款窗口传参.关联单位ID);
            if (!string.IsNullOrEmpty(resultPay.ErrorMessage)) {
                this.Toast(resultPay.ErrorMessage);
                return;
            }
            this.付款方式 = new ObservableCollection<FinanceZiChan>(new List<FinanceZiChan>(resultPay.Result_Data));
            if (付款方式 != null && 付款方式.Count != 0) {
                // The first method is selected as a fallback. The customer's 默认资产分类ID replaces it
                // below when it matches an entry in the loaded list.
                this.Now付款方式 = 付款方式[0];
            }
            this.收款金额 = this.收付款窗口传参.总应收付金额;

            BizResult<CustomerAndCustomerType> resultgk = Biz_所有业务.doc_顾客.Query_顾客(this.收付款窗口传参.关联单位ID);
            if (!string.IsNullOrEmpty(resultgk.ErrorMessage)) {
                this.Toast(resultgk.ErrorMessage);
                return;
            }
            if (resultgk.Result_Data != null && resultgk.Result_Data.customer != null) {
                FinanceZiChan model = Biz_所有业务.finance_资金管理.get_资产分类_By_资产分类ID(付款方式, resultgk.Result_Data.customer.默认资产分类ID);
                if (model != null) {
                    this.Now付款方式 = model;
                }
            }
        }
        public override void InitializeAsync(object navigationData) {
            // Every field is reset on each navigation, so values from a previous payment cannot
            // carry over.
            收付款窗口传参 = null;
            收款金额 = 0;
            优惠额 = 0;
            付款方式 = null;
            Now付款方式 = null;
            lb_找零或欠款额 = "找零";
            找零或欠款额 = 0;
            收款人 = "";
            付款人 = "";
            备注 = "";

            注册事件();
            // Only a parameter of exactly this type that reports one 票 loads data. A null or
            // different type does nothing further, not even a toast.
            if (navigationData != null && navigationData.GetType() == typeof(收付款_窗口传参)) {
                this.收付款窗口传参 = (收付款_窗口传参)navigationData;
                if (this.收付款窗口传参.Get_票数量() == 1) {
                    this.Initia_Data();
                    return;
                }
                this.Toast("传入参数错误");
            }
        }
        public override bool OnEvent_关闭页() {
            // Unsubscribing here pairs with 注册事件, so later "ConfirmYouHui" messages no longer
            // reach a closed page.
            注销订阅();
            return base.OnEvent_关闭页();
        }

        async void 注销订阅() {
            Xamarin.Forms.MessagingCenter.Unsubscribe<DiaLogEntry, string>(this, "ConfirmYouHui");
        }
        async void 注册事件() {
            // The null source means replies from any DiaLogEntry are handled. Errors go to
            // ErrorMessage rather than a toast. The local 优惠额 shadows the property.
            Xamarin.Forms.MessagingCenter.Subscribe<DiaLogEntry, string>(this, "ConfirmYouHui", async (sender, arg) => {
                if (arg == null || string.IsNullOrEmpty(arg.ToString())) {
                    this.ErrorMessage = "请传入正确的金额";
                    return;
                }
                if (!Biz_所有业务.util_基本数据.IsNumber(arg.ToString())) {
                    this.ErrorMessage = "请传入正确的数字";
                    return;
                }
                decimal 优惠额 = Biz_所有业务.util_基本数据.decimal_from_obj(arg);
                if (优惠额 > this.收付款窗口传参.总应收付金额) {
                    this.ErrorMessage = "优惠额" + 优惠额 + "错误,不能大于应付金额";
                    return;
                }
                this.ErrorMessage = "";
                // The received amount is set so that the debt becomes 0. For a total of 100 and
                // input "8", 收款金额 becomes 92, 优惠额 becomes 8, and the refresh gives a debt of 0.
                this.收款金额 = this.收付款窗口传参.总应收付金额 - 优惠额;
                this.优惠额 = 优惠额;
                refresh_找零或欠款();
            }, null);
        }

        /// <summary>
        /// If discount plus received exceeds the total, change is the excess (total 100, received
        /// 130, no discount gives change 30). Otherwise debt is what remains, and it is never
        /// negative.
        /// </summary>
        void refresh_找零或欠款() {
            if (优惠额 + 收款金额 > this.收付款窗口传参.总应收付金额) {
                lb_找零或欠款额 = "找零：";
                找零或欠款额 = 收款金额 + 优惠额 - this.收付款窗口传参.总应收付金额;
            } else {
                lb_找零或欠款额 = "欠款：";
                找零或欠款额 = this.收付款窗口传参.总应收付金额 - 优惠额 - 收款金额;
            }
        }
        /// <summary>
        /// The strict comparison means an exact payment counts as the debt case, with an amount of
        /// 0, matching refresh_找零或欠款.
        /// </summary>
        bool is找零() {
            if (优惠额 + 收款金额 > this.收付款窗口传参.总应收付金额) {
                return true;
            } else {
                return false;
            }
        }
    }
}
