/*
 * Holds the totals shown with the order detail query: 总数量, 记录数 and 订单金额. The values are assigned
 * from outside rather than summed here, so they keep their assigned values until replaced.
 */
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 销售订单明细查询的合计
    /// </summary>
    public class Query_ZhangOutOrder_HuiZong_MingXi_HeJi : BindableObject
    {
        private decimal _总数量;
        public decimal 总数量
        {
            get { return _总数量; }
            set { _总数量 = value; OnPropertyChanged("总数量"); }
        }

        private int _记录数;
        public int 记录数
        {
            get { return _记录数; }
            set { _记录数 = value; OnPropertyChanged("记录数"); }
        }

        private decimal _订单金额;
        public decimal 订单金额
        {
            get { return _订单金额; }
            set { _订单金额 = value; OnPropertyChanged("订单金额"); }
        }
    }
}
