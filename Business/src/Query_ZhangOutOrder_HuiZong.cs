/*
 * Holds one row of an order summary query: product and warehouse IDs, product description fields,
 * and the 数量 and 订单金额 figures. Nothing here computes values; each property is filled from outside.
 * Each setter stores the value and then calls OnPropertyChanged with the matching name, even when
 * the value is unchanged. Renaming a property means renaming that string as well, or bindings stop
 * refreshing.
 */
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 销售订单汇总查询的行：一个商品(仓库)的订单数量和金额
    /// </summary>
    public class Query_ZhangOutOrder_HuiZong : BindableObject
    {
        private int _商品ID;
        public int 商品ID
        {
            get { return _商品ID; }
            set { _商品ID = value; OnPropertyChanged("商品ID"); }
        }

        private int _仓库ID;
        public int 仓库ID
        {
            get { return _仓库ID; }
            set { _仓库ID = value; OnPropertyChanged("仓库ID"); }
        }

        /// <summary>
        /// String fields stay null until assigned, so a binding on an unset row receives null
        /// rather than an empty string.
        /// </summary>
        private string _品名;
        public string 品名
        {
            get { return _品名; }
            set { _品名 = value; OnPropertyChanged("品名"); }
        }

        private string _规格;
        public string 规格
        {
            get { return _规格; }
            set { _规格 = value; OnPropertyChanged("规格"); }
        }

        private string _品牌;
        public string 品牌
        {
            get { return _品牌; }
            set { _品牌 = value; OnPropertyChanged("品牌"); }
        }

        private string _单位;
        public string 单位
        {
            get { return _单位; }
            set { _单位 = value; OnPropertyChanged("单位"); }
        }

        private string _条码;
        public string 条码
        {
            get { return _条码; }
            set { _条码 = value; OnPropertyChanged("条码"); }
        }

        private string _拼音码;
        public string 拼音码
        {
            get { return _拼音码; }
            set { _拼音码 = value; OnPropertyChanged("拼音码"); }
        }

        private string _商家编码;
        public string 商家编码
        {
            get { return _商家编码; }
            set { _商家编码 = value; OnPropertyChanged("商家编码"); }
        }

        private string _商品备注;
        public string 商品备注
        {
            get { return _商品备注; }
            set { _商品备注 = value; OnPropertyChanged("商品备注"); }
        }

        /// <summary>
        /// Decimal, so quantities may be fractional; an unset row reads 0 for both 数量 and 订单金额.
        /// </summary>
        private decimal _数量;
        public decimal 数量
        {
            get { return _数量; }
            set { _数量 = value; OnPropertyChanged("数量"); }
        }

        private decimal _订单金额;
        public decimal 订单金额
        {
            get { return _订单金额; }
            set { _订单金额 = value; OnPropertyChanged("订单金额"); }
        }
    }
}
