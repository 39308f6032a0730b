/*
 * Holds the four totals of a sales summary query as bindable decimals. Each setter stores the
 * value and raises OnPropertyChanged with the property's own name, so bound views refresh. Nothing
 * here computes a total; callers set each one.
 */
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 销售明细汇总的合计
    /// </summary>
    public class ZhangOutQueryHuiZong_HeJi : BindableObject
    {
        private decimal _总数量;
        public decimal 总数量
        {
            get { return _总数量; }
            set { _总数量 = value; OnPropertyChanged("总数量"); }
        }

        private decimal _销售总金额;
        public decimal 销售总金额
        {
            get { return _销售总金额; }
            set { _销售总金额 = value; OnPropertyChanged("销售总金额"); }
        }

        private decimal _成本总金额;
        public decimal 成本总金额
        {
            get { return _成本总金额; }
            set { _成本总金额 = value; OnPropertyChanged("成本总金额"); }
        }

        private decimal _总利润;
        public decimal 总利润
        {
            get { return _总利润; }
            set { _总利润 = value; OnPropertyChanged("总利润"); }
        }
    }
}
