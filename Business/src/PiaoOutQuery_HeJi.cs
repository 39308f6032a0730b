/*
 * Holds the totals line of a sales-ticket query as bindable properties: one int count and a set of
 * decimal sums.
 */
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 销售票查询的合计
    /// </summary>
    public class PiaoOutQuery_HeJi : BindableObject
    {
        /// <summary>
        /// 品种数 is an int, like the per-row 品种数 in PiaoOutQuery, and is stored here rather than
        /// summed.
        /// </summary>
        private int _品种数;
        public int 品种数
        {
            get { return _品种数; }
            set { _品种数 = value; OnPropertyChanged("品种数"); }
        }

        /// <summary>
        /// None of these totals is computed in this class. Whatever fills the object sets each one
        /// separately, and changing one does not update any other.
        /// </summary>
        private decimal _销售总金额;
        public decimal 销售总金额
        {
            get { return _销售总金额; }
            set { _销售总金额 = value; OnPropertyChanged("销售总金额"); }
        }

        private decimal _收款总额;
        public decimal 收款总额
        {
            get { return _收款总额; }
            set { _收款总额 = value; OnPropertyChanged("收款总额"); }
        }

        private decimal _总欠款额;
        public decimal 总欠款额
        {
            get { return _总欠款额; }
            set { _总欠款额 = value; OnPropertyChanged("总欠款额"); }
        }

        private decimal _利润;
        public decimal 利润
        {
            get { return _利润; }
            set { _利润 = value; OnPropertyChanged("利润"); }
        }

        private decimal _优惠总金额;
        public decimal 优惠总金额
        {
            get { return _优惠总金额; }
            set { _优惠总金额 = value; OnPropertyChanged("优惠总金额"); }
        }

        private decimal _成本总金额;
        public decimal 成本总金额
        {
            get { return _成本总金额; }
            set { _成本总金额 = value; OnPropertyChanged("成本总金额"); }
        }

        /// <summary>
        /// Every decimal defaults to 0, so an object that was never filled binds as zero totals.
        /// </summary>
        private decimal _优惠后利润;
        public decimal 优惠后利润
        {
            get { return _优惠后利润; }
            set { _优惠后利润 = value; OnPropertyChanged("优惠后利润"); }
        }
    }
}
