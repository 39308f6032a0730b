/*
 * Drives the payment screen for one outbound ticket. InitializeAsync takes a 收付款_窗口传参, Initia_Data
 * loads the payment methods and the supplier's default method, and AuditPiaoAsync validates the
 * entries and publishes an 审核收付款 record. Setting 付款金额 recomputes 欠款或优惠金额 as the total due minus
 * the payment, and is优惠 decides whether that remainder counts as discount or debt. Choosing a
 * full-debt method through Now付款方式 forces zero payment and debt mode.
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
    public class PayInLibViewModel : ViewModelBase
    {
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
        /// <summary>
        /// Keeps the remainder in step. With a total due of 100, a payment of 80 sets 欠款或优惠金额 to
        /// 20. Before 收付款窗口传参 is assigned, only the payment changes.
        /// </summary>
        public decimal 付款金额
        {
            get => _付款金额;
            set
            {
                _付款金额 = value;
                if (收付款窗口传参 != null)
                {
                    欠款或优惠金额 = 收付款窗口传参.总应收付金额 - _付款金额;
                }
                this.OnPropertyChanged(nameof(付款金额));
            }
        }

        private decimal _欠款或优惠金额;
        /// <summary>
        /// Editing this alone does not touch 付款金额; AuditPiaoAsync rejects any pair whose sum
        /// differs from the total due.
        /// </summary>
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
        /// <summary>
        /// Selecting a method first re-enables the payment input. Leaving a full-debt method
        /// therefore makes the amount editable again, though it stays at zero until changed.
        /// </summary>
        public FinanceZiChan Now付款方式
        {
            get => _Now付款方式;
            set
            {
                _Now付款方式 = value;
                this.付款金额_IsEnabled = true;
                // A full-debt method allows no payment. The amount becomes zero, its input is
                // locked, and the remainder equals the whole total. This reads 收付款窗口传参, so the
                // parameters must already be assigned.
                if (Biz_所有业务.finance_资金管理.is全额欠款((value)))
                {
                    付款金额 = 0;
                    付款金额_IsEnabled = false;
                    欠款或优惠金额 = 收付款窗口传参.总应收付金额;
                    // A full-debt remainder is debt, so discount mode is switched off.
                    if (is优惠)
                    {
                        ChangeYouHui();
                    }
                }
                this.OnPropertyChanged(nameof(Now付款方式));
            }
        }


        private bool _is优惠;
        /// <summary>
        /// When true, the remainder is sent as 优惠额 on audit; when false, it is left as debt.
        /// </summary>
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
            // The exact type is required, so any other data, a subclass included, leaves the view
            // model uninitialized.
            if (navigationData != null && navigationData.GetType() == typeof(收付款_窗口传参))
            {
                收付款窗口传参 = (收付款_窗口传参)navigationData;
                // Only one ticket is supported; the audit pays 票列表[0] and checks this count again.
                if (收付款窗口传参.Get_票数量() != 1)
                {
                    this.Toast("票信息错误");
                    return;
                }
                付款金额_IsEnabled = true;
                // Setting true and then toggling leaves the screen in debt mode, with the matching
                // label and button texts.
                is优惠 = true;
                ChangeYouHui();
                // Initia_Data is async void, so this returns before the methods and supplier are
                // loaded.
                Initia_Data();
            }
        }

        //这里是异步的 变量初始化

        private async void Initia_Data()
        {
            // If either query reports an error, nothing further is set and no method is selected.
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
            // Payment defaults to the full amount due, which leaves a remainder of zero; it is set
            // before the method, so that a full-debt method chosen below zeros it.
            付款金额 = 收付款窗口传参.总应收付金额;
            欠款或优惠金额 = 0;
            // The supplier's default asset category is preferred, with the first method as
            // fallback. With an empty list, no method is chosen and the audit stops at the method
            // check.
            var old = Biz_所有业务.finance_资金管理.get_资产分类_By_资产分类ID(付款方式, supplierAndType.Result_Data.supplier.默认资产分类ID);
            if (old != null)
            {
                this.Now付款方式 = old;
            }
            else if (付款方式 != null && 付款方式.Count > 0)
            {
                this.Now付款方式 = 付款方式[0];
            }
        }

        /// <summary>
        /// 改变欠款或优惠
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private async Task ChangeYouHui(object obj = null)
        {
            // Each call flips the mode and relabels the remainder field and the toggle button to
            // match.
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
            // The first failed check shows a toast and returns. The payment must lie between zero
            // and the total due.
            if (付款金额 < 0)
            {
                this.Toast("付款金额应大于等于零");
                return;
            }
            if (付款金额 > 收付款窗口传参.总应收付金额)
            {
                this.Toast("付款金额应小于应付金额");
                return;
            }

            if (Now付款方式 == null)
            {
                this.Toast("请选择付款方式");
                return;
            }
            // Paying from supplier prepayment needs a prepaid balance at least as large as the
            // payment.
            if (Biz_所有业务.finance_资金管理.is供应商预付款((Now付款方式)))
            {
                if (收付款窗口传参.预收付金额 < 付款金额)
                {
                    this.Toast("供应商预付款金额不足");
                    return;
                }
            }
            // Under full debt, the payment must be zero and the remainder the whole total, as the
            // Now付款方式 setter arranges.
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

            // The amounts must add up exactly. With a total of 100, paying 70 and leaving 30
            // passes, while 70 and 20 fails.
            if (付款金额 + 欠款或优惠金额 != 收付款窗口传参.总应收付金额)
            {
                this.Toast("付款金额+欠款或优惠金额应等于应付金额");
                return;
            }
            if (收付款窗口传参.Get_票数量() != 1)
            {
                this.Toast("票信息错误");
                return;
            }
            if (await this.ShowConfirmAsync("确认审核收款吗?", "提示", "确认", "取消"))
            {
                审核收付款 审核收付款 = new 审核收付款();
                审核收付款.顾客或供应商ID = 收付款窗口传参.关联单位ID;
                审核收付款.资产分类ID = Now付款方式.资产分类ID;
                审核收付款.付款方式 = Now付款方式.名称;
                审核收付款.使用预付款 = Biz_所有业务.finance_资金管理.is供应商预付款((Now付款方式));
                审核收付款.顾客或供应商 = 收付款窗口传参.单位名称;
                //无预收款场景下 收付款金额等于票金额
                审核收付款.金额 = 付款金额;
                // In debt mode 优惠额 is left unset, so the remainder shows only as the gap between
                // 金额 and the total.
                if (is优惠)
                {
                    审核收付款.优惠额 = 欠款或优惠金额;
                }
                审核收付款.付款人 = string.IsNullOrEmpty(付款人) ? "" : 付款人;
                审核收付款.收款人 = string.IsNullOrEmpty(收款人) ? "" : 收款人;
                审核收付款.备注 = string.IsNullOrEmpty(备注) ? "" : 备注;
                // The record is dated today with the time of day removed.
                审核收付款.日期 = DateTime.Now.Date;

                List<单票付款信息> 票付款明细 = new List<单票付款信息>();
                票付款明细.Add(new 单票付款信息() { 付款额 = 付款金额, 优惠额 = is优惠 ? 欠款或优惠金额 : 0, 票ID = 收付款窗口传参.票列表[0].票ID });
                审核收付款.票付款明细 = 票付款明细.ToArray();
                //调用出库窗口的接口 向出库窗口发送数据
                MessagingCenter.Send<PayInLibViewModel, 审核收付款>(this, "AuditPiaoIn", 审核收付款);

                await Service_导航.CloseWindows();
            }
        }






    }
}
