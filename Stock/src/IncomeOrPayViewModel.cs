/*
 * Backs a form that records one income or expense entry against a business category.
 * InitializeAsync takes the category, copies its name, type and ID, loads asset accounts and
 * preselects the first one. The dec金额 setter keeps the amount's sign matched to str类型.
 * SaveIncomeOrPay_Command checks the sign and the chosen account, builds a JiShouRuZhiChu record
 * and passes it to the finance business layer. Saving and closing the popup both send the same two
 * MessagingCenter messages, so listeners can refresh.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 记收入支出ViewModel
    /// </summary>
    public class IncomeOrPayViewModel : ViewModelBase
    {
        /// <summary>
        /// Asset accounts offered for selection, filled in InitializeAsync; FinanceZiChans_Now
        /// holds the chosen one, whose 资产分类ID is saved.
        /// </summary>
        private ObservableCollection<Finance_ZiChan> _FinanceZiChans;
        public ObservableCollection<Finance_ZiChan> FinanceZiChans
        {
            get => _FinanceZiChans;
            set { _FinanceZiChans = value; OnPropertyChanged(nameof(FinanceZiChans)); }
        }
        private Finance_ZiChan _FinanceZiChans_Now;
        public Finance_ZiChan FinanceZiChans_Now
        {
            get => _FinanceZiChans_Now;
            set { _FinanceZiChans_Now = value; OnPropertyChanged(nameof(FinanceZiChans_Now)); }
        }

        private string _str名称;
        public string str名称
        {
            get => _str名称;
            set { _str名称 = value; OnPropertyChanged(nameof(str名称)); }
        }

        private string _str类型;
        public string str类型
        {
            get => _str类型;
            set { _str类型 = value; OnPropertyChanged(nameof(str类型)); }
        }

        private decimal _dec金额;
        /// <summary>
        /// The setter makes the sign follow str类型: for "收入" the value becomes positive and for "支出"
        /// negative. It does this by assigning the negated value back through the property, which
        /// raises the change event a second time and then passes the check. Example: with type 支出,
        /// setting 50 stores 50, then -50. Zero, or a null type, is kept as given.
        /// </summary>
        public decimal dec金额
        {
            get => _dec金额;
            set { _dec金额 = value; OnPropertyChanged(nameof(dec金额));
                if (str类型==null) {
                    return;
                }
                if (str类型.Equals("收入")) {
                    if (_dec金额 < 0) {
                        dec金额 = _dec金额*-1;
                        return;
                    }
                }else if (str类型.Equals("支出")) {
                    if (_dec金额 > 0) {
                        dec金额 = _dec金额 * -1;
                        return;
                    }
                }
            }
        }
       
        private string _str经办人;
        public string str经办人
        {
            get => _str经办人;
            set { _str经办人 = value; OnPropertyChanged(nameof(str经办人)); }
        }

        private string _str备注;
        public string str备注
        {
            get => _str备注;
            set { _str备注 = value; OnPropertyChanged(nameof(str备注)); }
        }

        private int _经营分类ID;
        public int 经营分类ID
        {
            get => _经营分类ID;
            set { _经营分类ID = value; OnPropertyChanged(nameof(经营分类ID)); }
        }

        private DateTime _date日期;
        public DateTime date日期
        {
            get => _date日期;
            set { _date日期 = value; OnPropertyChanged(nameof(date日期)); }
        }

        private bool _IsEnabled日期;
        /// <summary>
        /// Set from the current operator's date-change right in InitializeAsync.
        /// </summary>
        public bool IsEnabled日期
        {
            get => _IsEnabled日期;
            set { _IsEnabled日期 = value; OnPropertyChanged(nameof(IsEnabled日期)); }
        }

        public ICommand SaveIncomeOrPay_Command
        {
            get => new Xamarin.Forms.Command(async (obj) => {
                // This sign check matches the setter, and zero is rejected for both types. A type
                // other than these two strings skips the check.
                if (str类型.Equals("收入")) {
                    if (dec金额<=0) {
                        Toast("收入金额必须大于0");
                        return;
                    }
                }else if (str类型.Equals("支出")) {
                    if (dec金额 >= 0) {
                        Toast("收入金额必须小于0");
                        return;
                    }
                }
                JiShouRuZhiChu mode = new JiShouRuZhiChu();
                if (FinanceZiChans_Now == null) {
                    Toast("请选择资产账户");
                    return;
                }
                mode.资产分类ID = FinanceZiChans_Now.资产分类ID;
                mode.经营分类ID = 经营分类ID;
                mode.金额 = dec金额;
                mode.经办人 = str经办人;
                mode.日期 = date日期;
                mode.备注 = str备注;
                // The operator name comes from the global current operator, not from the form.
                mode.操作员 = global_Set.Instance.nowOperator.姓名;
                var result = Biz_所有业务.finance_资金管理.Save_记收入支出(mode);
                // An error message stops here, so no refresh messages are sent. If Result_Data is
                // false and there is no error, the code still goes on and sends them, just without
                // the success toast.
                if (!string.IsNullOrEmpty(result.ErrorMessage)) {
                    Toast(result.ErrorMessage);
                    return;
                }
                if (result.Result_Data) {
                    Toast("保存成功！");
                }
                MessagingCenter.Send<IncomeOrPayViewModel>(this, "RefreshZiJinGuanLi");
                MessagingCenter.Send<IncomeOrPayViewModel>(this, "Save_IncomeOrPay");
            });
        }

        public ICommand Dec金额Changed_Command
        {
            get => new Xamarin.Forms.Command(async (obj) =>
            {
                // Applies the same sign rule as the dec金额 setter again, and leaves zero untouched.
                if (dec金额 == 0) { 
                    return;
                }
                if (str类型.Equals("收入"))
                {
                    if (dec金额 < 0)
                    {
                        dec金额 = dec金额 * -1;
                    }
                }
                else if (str类型.Equals("支出"))
                {
                    if (dec金额 > 0)
                    {
                        dec金额 = dec金额 * -1;
                    }
                }
            });
        }
        public override void InitializeAsync(object obj)
        {
            if (obj == null)
            {
                Toast("数据为空！");
                return;
            }
            IsEnabled日期 = Biz_所有业务.sys_操作员.isHaveRight_业务_日期修改权();
            JingYingFenLei model = obj as JingYingFenLei;
            date日期 = System.DateTime.Now;
            str名称 = model.名称;
            // str类型 is set before any amount is entered, so the dec金额 setter and the save check
            // know which sign to enforce.
            str类型 = model.收入或支出;
            经营分类ID = model.经营分类ID; 
            FinanceZiChans = new ObservableCollection<Finance_ZiChan>();
            // Loads accounts of the listed kinds. On an error the list stays empty and no account
            // is preselected, so saving will ask for one.
            var result_3 = Biz_所有业务.finance_资金管理.Query_资产("现金,银行,固定资产", "");
            if (!string.IsNullOrEmpty(result_3.ErrorMessage))
            {
                Toast(result_3.ErrorMessage);
                return;
            }
            if (result_3.Result_Data != null && result_3.Result_Data.Count > 0)
            {
                Frame.ToolHepler.AddRange<Finance_ZiChan>(FinanceZiChans, result_3.Result_Data);
            }
            if (FinanceZiChans.Count > 0) { 
                FinanceZiChans_Now= FinanceZiChans[0];
            }
        }

        /// <summary>
        /// Closing sends the same two messages as a save, so listeners refresh either way. It then
        /// returns the base result.
        /// </summary>
        public override bool OnEvent_关闭弹窗()
        {
            MessagingCenter.Send<IncomeOrPayViewModel>(this, "RefreshZiJinGuanLi");
            MessagingCenter.Send<IncomeOrPayViewModel>(this, "Save_IncomeOrPay");
            return base.OnEvent_关闭弹窗();
        }
    }
}
