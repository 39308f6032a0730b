/*
 * Runs the refund dialog for one purchase-return bill. InitializeAsync takes the payment
 * parameters, and Initia_Data loads the payment methods and the supplier's default method. The
 * 付款金额 and Now付款方式 setters keep 付款金额 + 欠款或优惠金额 equal to 总应收付金额. is优惠 decides whether the remainder
 * is sent as a discount or left as debt, and ChangeYouHui flips it along with the label and button
 * texts. AuditPiaoAsync validates the amounts, builds an 审核收付款 for the single bill and sends it in
 * an "AuditPiaoInTuiHuo" message before closing the window; it does not call the business layer
 * itself.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 采购退货付款：供应商退款，应付金额与付款金额为负
    /// </summary>
    public class PayInLibTuiHuoViewModel : ViewModelBase
    {
        /// <summary>
        /// Carries the bill list, the supplier ID and name, and the total due; InitializeAsync
        /// accepts it only when it lists exactly one bill.
        /// </summary>
        private 收付款_窗口传参 _收付款窗口传参;
        public ICommand AuditPiao_Command => new Command<object>(async info => await AuditPiaoAsync(info));

        public ICommand ChangeYouHui_Command => new Command<object>(async info => await ChangeYouHui(info));

        public 收付款_窗口传参 收付款窗口传参
        {
            get => _收付款窗口传参;
            set
            {
                _收付款窗口传参 = value;
                this.OnPropertyChanged(nameof(收付款窗口传参));
            }
        }

        private decimal _付款金额;
        public decimal 付款金额
        {
            get => _付款金额;
            set
            {
                _付款金额 = value;
                if (收付款窗口传参 != null)
                {
                    // Once the parameters are set, the remainder follows each payment change: a
                    // total of −100 and a payment of −60 give −40.
                    欠款或优惠金额 = 收付款窗口传参.总应收付金额 - _付款金额;
                }
                this.OnPropertyChanged(nameof(付款金额));
            }
        }

        private decimal _欠款或优惠金额;
        public decimal 欠款或优惠金额
        {
            get => _欠款或优惠金额;
            set
            {
                _欠款或优惠金额 = value;
                this.OnPropertyChanged(nameof(欠款或优惠金额));
            }
        }

        private string _收款人;
        public string 收款人
        {
            get => _收款人;
            set
            {
                _收款人 = value;
                this.OnPropertyChanged(nameof(收款人));
            }
        }

        private string _付款人;
        public string 付款人
        {
            get => _付款人;
            set
            {
                _付款人 = value;
                this.OnPropertyChanged(nameof(付款人));
            }
        }

        private string _备注;
        public string 备注
        {
            get => _备注;
            set
            {
                _备注 = value;
                this.OnPropertyChanged(nameof(备注));
            }
        }

        private ObservableCollection<FinanceZiChan> _付款方式;
        public ObservableCollection<FinanceZiChan> 付款方式
        {
            get => _付款方式;
            set
            {
                _付款方式 = value;
                this.OnPropertyChanged(nameof(付款方式));
            }
        }

        private FinanceZiChan _Now付款方式;
        public FinanceZiChan Now付款方式
        {
            get => _Now付款方式;
            set
            {
                _Now付款方式 = value;
                // Any method first re-enables the amount. A full-debt method then forces the
                // payment to 0, which leaves the whole total as the remainder, and it switches to
                // debt mode if the remainder was a discount.
                this.付款金额_IsEnabled = true;
                if (Biz_所有业务.finance_资金管理.is全额欠款((value)))
                {
                    付款金额 = 0;
                    付款金额_IsEnabled = false;
                    欠款或优惠金额 = 收付款窗口传参.总应收付金额;
                    if (is优惠)
                    {
                        ChangeYouHui();
                    }
                }
                this.OnPropertyChanged(nameof(Now付款方式));
            }
        }


        private bool _is优惠;
        public bool is优惠
        {
            get => _is优惠;
            set
            {
                _is优惠 = value;
                this.OnPropertyChanged(nameof(is优惠));
            }
        }

        private string _btn_优惠欠款_Text;
        public string btn_优惠欠款_Text
        {
            get => _btn_优惠欠款_Text;
            set
            {
                _btn_优惠欠款_Text = value;
                this.OnPropertyChanged(nameof(btn_优惠欠款_Text));
            }
        }

        private string _lb_优惠欠款_Text;
        public string lb_优惠欠款_Text
        {
            get => _lb_优惠欠款_Text;
            set
            {
                _lb_优惠欠款_Text = value;
                this.OnPropertyChanged(nameof(lb_优惠欠款_Text));
            }
        }

        private bool _付款金额_IsEnabled;
        public bool 付款金额_IsEnabled
        {
            get => _付款金额_IsEnabled;
            set
            {
                _付款金额_IsEnabled = value;
                this.OnPropertyChanged(nameof(付款金额_IsEnabled));
            }
        }

        public override void InitializeAsync(object navigationData)
        {
            // Only the exact 收付款_窗口传参 type is accepted; any other data leaves the dialog empty.
            if (navigationData != null && navigationData.GetType() == typeof(收付款_窗口传参))
            {
                收付款窗口传参 = (收付款_窗口传参)navigationData;
                if (收付款窗口传参.Get_票数量() != 1)
                {
                    this.Toast("票信息错误");
                    return;
                }
                付款金额_IsEnabled = true;
                // Set to true and then flipped by ChangeYouHui, so the dialog opens in debt mode
                // with the label "欠款金额" and the button "切换为优惠额".
                is优惠 = true;
                ChangeYouHui();
                Initia_Data();
            }
        }


        private async void Initia_Data()
        {
            // Payment methods are queried for this supplier. If either lookup fails, the amounts
            // and the method stay unset.
            BizResult<IList<FinanceZiChan>> bizResult = Biz_所有业务.finance_资金管理.Query_付款方式(FuKuanType.出库, 收付款窗口传参.关联单位ID);
            if (!string.IsNullOrEmpty(bizResult.ErrorMessage))
            {
                this.Toast(bizResult.ErrorMessage);
                return;
            }
            付款方式 = new ObservableCollection<FinanceZiChan>(new List<FinanceZiChan>(bizResult.Result_Data));
            BizResult<SupplierAndType> supplierAndType = Biz_所有业务.doc_供应商.Query_Supplier_byID(this.收付款窗口传参.关联单位ID);
            if (!string.IsNullOrEmpty(supplierAndType.ErrorMessage))
            {
                this.Toast(supplierAndType.ErrorMessage);
                return;
            }
            // Starts fully paid with no remainder; the method chosen below may still change this.
            付款金额 = 收付款窗口传参.总应收付金额;
            欠款或优惠金额 = 0;
            // Prefers the supplier's default asset category when it is among the loaded methods,
            // and otherwise the first method; an empty list leaves no method chosen.
            var old = Biz_所有业务.finance_资金管理.get_资产分类_By_资产分类ID(付款方式, supplierAndType.Result_Data.supplier.默认资产分类ID);
            if (old != null)
            {
                // The method is set after the amounts, so a full-debt default still resets the
                // payment to 0.
                this.Now付款方式 = old;
            }
            else if (付款方式 != null && 付款方式.Count > 0)
            {
                this.Now付款方式 = 付款方式[0];
            }
        }

        /// <summary>
        /// Only the flag and the two texts change; the amounts stay as they are, and the command
        /// parameter is not read.
        /// </summary>
        private async Task ChangeYouHui(object obj = null)
        {
            if (this.is优惠)
            {
                lb_优惠欠款_Text = "欠款金额";
                is优惠 = false;
                btn_优惠欠款_Text = "切换为优惠额";
            }
            else
            {
                lb_优惠欠款_Text = "优惠";
                is优惠 = true;
                btn_优惠欠款_Text = "切换为欠款额";
            }
        }

        private async Task AuditPiaoAsync(object obj = null)
        {
            // A purchase return is refunded by the supplier, so the amount due and the payment are
            // zero or negative: due -100 allows a payment from -100 to 0.
            if (付款金额 > 0)
            {
                this.Toast("付款金额不允许为正数");
                return;
            }
            // A payment below the total would refund more than is due: with a total of −100, −120
            // is rejected.
            if (付款金额 < 收付款窗口传参.总应收付金额)
            {
                this.Toast("付款金额应小于应付金额");
                return;
            }

            if (Now付款方式 == null)
            {
                this.Toast("请选择付款方式");
                return;
            }
            // A full-debt method must leave the whole total as the remainder.
            if (Biz_所有业务.finance_资金管理.is全额欠款((Now付款方式)))
            {
                if (付款金额 != 0)
                {
                    this.Toast("全额欠款 付款方式下，付款金额应零");
                    return;
                }
                if (欠款或优惠金额 != 收付款窗口传参.总应收付金额)
                {
                    this.Toast("全额欠款 付款方式下，欠款额应等于应付金额");
                    return;
                }
            }

            // Checked for every method: a payment of −60 plus a remainder of −40 matches a total
            // of −100.
            if (付款金额 + 欠款或优惠金额 != 收付款窗口传参.总应收付金额)
            {
                this.Toast("付款金额+欠款或优惠金额应等于应付金额");
                return;
            }
            // Checked again because only the bill at 票列表[0] is paid below.
            if (收付款窗口传参.Get_票数量() != 1)
            {
                this.Toast("票信息错误");
                return;
            }
            // Cancelling leaves the dialog open and sends nothing.
            if (await this.ShowConfirmAsync("确认审核收款吗?", "提示", "确认", "取消"))
            {
                审核收付款 审核收付款 = new 审核收付款();
                审核收付款.顾客或供应商ID = 收付款窗口传参.关联单位ID;
                审核收付款.资产分类ID = Now付款方式.资产分类ID;
                审核收付款.付款方式 = Now付款方式.名称;
                审核收付款.使用预付款 = Biz_所有业务.finance_资金管理.is供应商预付款((Now付款方式));
                审核收付款.顾客或供应商 = 收付款窗口传参.单位名称;
                审核收付款.金额 = 付款金额;
                // In debt mode 优惠额 is not assigned, so the remainder is not sent as a discount.
                if (is优惠)
                {
                    审核收付款.优惠额 = 欠款或优惠金额;
                }
                审核收付款.付款人 = string.IsNullOrEmpty(付款人) ? "" : 付款人;
                审核收付款.收款人 = string.IsNullOrEmpty(收款人) ? "" : 收款人;
                审核收付款.备注 = string.IsNullOrEmpty(备注) ? "" : 备注;
                // Today's date without the time part.
                审核收付款.日期 = DateTime.Now.Date;

                List<单票付款信息> 票付款明细 = new List<单票付款信息>();
                // One entry for the single bill, with the same payment and discount as the header.
                票付款明细.Add(new 单票付款信息() { 付款额 = 付款金额, 优惠额 = is优惠 ? 欠款或优惠金额 : 0, 票ID = 收付款窗口传参.票列表[0].票ID });
                审核收付款.票付款明细 = 票付款明细.ToArray();
                // Handed to the subscriber of "AuditPiaoInTuiHuo" instead of being submitted here;
                // the window closes right after.
                MessagingCenter.Send<PayInLibTuiHuoViewModel, 审核收付款>(this, "AuditPiaoInTuiHuo", 审核收付款);

                await Service_导航.CloseWindows();
            }
        }
    }
}
