/*
 * Takes an InitParameter holding the supplier and its owed slips. Each slip is prefilled to pay
 * its full 欠款额 with no discount, the supplier's payment methods are loaded, and the totals are
 * computed. refreshHeJi sums the per-slip amounts; the view calls it on every edit, and
 * FuKuan_Command calls it again before checking. A payment checks the method, the overall total,
 * the prepaid balance and each slip, then asks for confirmation. It submits one YingShouFuKuan,
 * clears the supplier's 应付 busy state for this device, sends RefreshSupplier and closes two
 * windows.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// Pays a supplier's chosen owed purchase slips: per slip the amount paid and the discount, one payment method.
    /// </summary>
    public class YingFu_FuKuanViewModel : ViewModelBase
    {
        #region 属性
        private InitParameter _initParameter;
        /// <summary>
        /// new hides an inherited member of the same name, so only code that uses this type sees
        /// this property.
        /// </summary>
        public new InitParameter initParameter
        {
            get { return _initParameter; }
            set { _initParameter = value; OnPropertyChanged("initParameter"); }
        }

        private ObservableCollection<Query_PiaoIn> _piaoIns;
        public ObservableCollection<Query_PiaoIn> piaoIns
        {
            get { return _piaoIns; }
            set { _piaoIns = value; OnPropertyChanged("piaoIns"); }
        }

        private ObservableCollection<FinanceZiChan> _付款方式s;
        public ObservableCollection<FinanceZiChan> 付款方式s
        {
            get { return _付款方式s; }
            set { _付款方式s = value; OnPropertyChanged("付款方式s"); }
        }

        private FinanceZiChan _付款方式_Now;
        public FinanceZiChan 付款方式_Now
        {
            get { return _付款方式_Now; }
            set { _付款方式_Now = value; OnPropertyChanged("付款方式_Now"); }
        }

        private decimal _应付金额, _付款金额, _优惠金额, _剩余应付;
        public decimal 应付金额 { get { return _应付金额; } set { _应付金额 = value; OnPropertyChanged("应付金额"); } }
        public decimal 付款金额 { get { return _付款金额; } set { _付款金额 = value; OnPropertyChanged("付款金额"); } }
        public decimal 优惠金额 { get { return _优惠金额; } set { _优惠金额 = value; OnPropertyChanged("优惠金额"); } }
        public decimal 剩余应付 { get { return _剩余应付; } set { _剩余应付 = value; OnPropertyChanged("剩余应付"); } }

        private string _付款人, _收款人;
        public string 付款人 { get { return _付款人; } set { _付款人 = value; OnPropertyChanged("付款人"); } }
        public string 收款人 { get { return _收款人; } set { _收款人 = value; OnPropertyChanged("收款人"); } }
        #endregion

        public ICommand FuKuan_Command => new Command<object>(async obj =>
        {
            if (initParameter == null)
            {
                return;
            }
            refreshHeJi();
            if (付款方式_Now == null)
            {
                Toast("请选择付款方式");
                return;
            }
            // Compares the totals just recomputed. For example, 应付 500 with 付款 450 and 优惠 60 gives
            // 510 and is rejected.
            if (应付金额 < 付款金额 + 优惠金额)
            {
                Toast("总付款金额+总优惠金额 不能大于总应付金额");
                return;
            }
            // The chosen method decides whether the prepaid balance is used. The result is also
            // recorded on the payment detail line.
            bool 用预付款 = Biz_所有业务.finance_资金管理.is供应商预付款(付款方式_Now);
            // Checks against the supplier's 预付款 as passed in with the navigation data.
            if (用预付款 && initParameter.supplier.预付款 < 付款金额)
            {
                Toast("供应商预付款金额不足");
                return;
            }
            // The check depends on the slip's sign. With 欠款额 100, paying 80 with a discount of 30
            // gives 110 and is rejected. With 欠款额 zero or below, for example −50, a sum below it
            // such as −60 is rejected.
            var over = piaoIns.FirstOrDefault(p => p.欠款额 > 0 ? p.欠款额 < p.付款额 + p.优惠额 : p.欠款额 > p.付款额 + p.优惠额);
            if (over != null)
            {
                Toast(over.票号 + "的付款额加优惠额的和超出欠款额");
                return;
            }
            if (!await ShowConfirmAsync("确认审核付款吗?", "提示", "确认", "取消"))
            {
                return;
            }

            // Dated today with an empty note. There is one detail entry per slip, carrying its own
            // payment and discount.
            YingShouFuKuan fuKuan = new YingShouFuKuan
            {
                总金额 = 付款金额,
                优惠额 = 优惠金额,
                备注 = "",
                日期 = DateTime.Now.Date,
                收款人 = 收款人,
                付款人 = 付款人,
                票明细 = piaoIns.Select(p => new YingShouFuPiao { 票ID = p.入库票ID, 付款额 = p.付款额, 优惠额 = p.优惠额 }).ToList(),
            };
            // A single detail line carries the whole payment and discount for the chosen method.
            fuKuan.Add_收付款明细(new ShouFuKuan_MingXi { 资产分类ID = 付款方式_Now.资产分类ID, 付款方式 = 付款方式_Now.名称, 金额 = 付款金额, 优惠额 = 优惠金额, 使用预付款 = 用预付款 });

            // Submitted with the current operator's ID and this device number.
            var rs = Biz_所有业务.finance_应收应付.供应商应付审核(global_Set.Instance.nowOperator.操作员ID, fuKuan, global_Set.Instance.benJiHao);
            if (!string.IsNullOrEmpty(rs.ErrorMessage))
            {
                Toast(rs.ErrorMessage);
                return;
            }
            // The busy state is cleared only after the audit has succeeded.
            var clear = Biz_所有业务.sys_忙状态.Clear_供应商忙状态(BusyStateCustomerSupplierType.应付, global_Set.Instance.benJiHao);
            if (!string.IsNullOrEmpty(clear.ErrorMessage))
            {
                Toast(clear.ErrorMessage);
                return;
            }
            // The sender type is YingFu_FuKuanViewModel, so subscribers must register for that
            // type.
            MessagingCenter.Send(this, "RefreshSupplier");
            // This page and the slip list beneath it close together.
            await Service_导航.CloseWindows();
            await Service_导航.CloseWindows();
        });

        /// <summary>
        /// 应付 = Σ 欠款额, 剩余 = 应付 − (付款 + 优惠), from the amounts entered per slip.
        /// </summary>
        public void refreshHeJi()
        {
            // For example, slips owing 100 and 50, paid 100 and 30, with discounts 0 and 10, give
            // 应付 150, 付款 130, 优惠 10 and 剩余 10.
            应付金额 = piaoIns.Sum(p => p.欠款额);
            付款金额 = piaoIns.Sum(p => p.付款额);
            优惠金额 = piaoIns.Sum(p => p.优惠额);
            剩余应付 = 应付金额 - 付款金额 - 优惠金额;
        }

        /// <summary>
        /// Each slip starts paid in full with no discount; the first payment method is chosen.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            // as gives null for any other type, and then nothing is loaded.
            initParameter = navigationData as InitParameter;
            if (initParameter == null)
            {
                return;
            }
            foreach (var p in initParameter.qianKuanList)
            {
                // Sets these values on the caller's slip objects, which the new collection below
                // then holds.
                p.付款额 = p.欠款额;
                p.优惠额 = 0;
            }
            piaoIns = new ObservableCollection<Query_PiaoIn>(initParameter.qianKuanList);
            var rs = Biz_所有业务.finance_资金管理.Query_付款方式(FuKuanType.供应商应付, initParameter.supplier.供应商ID);
            if (!string.IsNullOrEmpty(rs.ErrorMessage))
            {
                Toast(rs.ErrorMessage);
                return;
            }
            付款方式s = new ObservableCollection<FinanceZiChan>(rs.Result_Data);
            // null when there are no payment methods. FuKuan_Command then asks for one to be
            // chosen.
            付款方式_Now = 付款方式s.FirstOrDefault();
            refreshHeJi();
        }

        /// <summary>
        /// Navigation data for this page. qianKuanList must not be null, because InitializeAsync
        /// loops over it. supplier supplies the ID and the prepaid balance.
        /// </summary>
        public class InitParameter
        {
            public SupplierChoose supplier { get; set; }
            public IList<Query_PiaoIn> qianKuanList { get; set; }
        }
    }
}
