/*
 * Holds the totals row for an inbound-ticket list: 总品种数 as an int and four decimal amounts. Each
 * has a backing field and a setter that raises OnPropertyChanged with the property name, so a
 * bound view updates.
 */
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 入库票合计基础类
    /// </summary>
    public class Query_PiaoIn_HeJi : BindableObject
    {
        /// <summary>
        /// 属性_总品种数
        /// </summary>
        private int _总品种数;
        /// <summary>
        /// 属性_入库总金额
        /// </summary>
        private decimal _入库总金额;
        /// <summary>
        /// 属性_总欠款额
        /// </summary>
        private decimal _总欠款额;
        /// <summary>
        /// 属性_优惠总金额
        /// </summary>
        private decimal _优惠总金额;
        /// <summary>
        /// 属性_付款总额
        /// </summary>
        private decimal _付款总额;

        /// <summary>
        /// 属性_总品种数
        /// </summary>
        public int 总品种数
        {
            get
            {
                return _总品种数;
            }
            set
            {
                _总品种数 = value;
                // Values are stored as given. Nothing here adds up rows, so whoever fills the
                // object supplies the totals.
                OnPropertyChanged("总品种数");
            }
        }

        /// <summary>
        /// 属性_入库总金额
        /// </summary>
        public decimal 入库总金额
        {
            get
            {
                return _入库总金额;
            }
            set
            {
                _入库总金额 = value;
                OnPropertyChanged("入库总金额");
            }
        }

        /// <summary>
        /// 属性_总欠款额
        /// </summary>
        public decimal 总欠款额
        {
            get
            {
                return _总欠款额;
            }
            set
            {
                // 总欠款额 is not computed from 入库总金额, 付款总额 or 优惠总金额; each amount is set on its own.
                _总欠款额 = value;
                OnPropertyChanged("总欠款额");
            }
        }

        /// <summary>
        /// 属性_优惠总金额
        /// </summary>
        public decimal 优惠总金额
        {
            get
            {
                return _优惠总金额;
            }
            set
            {
                _优惠总金额 = value;
                OnPropertyChanged("优惠总金额");
            }
        }

        /// <summary>
        /// 属性_付款总额
        /// </summary>
        public decimal 付款总额
        {
            get
            {
                return _付款总额;
            }
            set
            {
                _付款总额 = value;
                OnPropertyChanged("付款总额");
            }
        }
    }
}
