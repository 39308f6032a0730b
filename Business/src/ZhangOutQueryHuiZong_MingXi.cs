/*
 * Holds one sales line of a summary query as bindable fields. Each setter stores its value and
 * raises OnPropertyChanged with the property's own name.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 销售明细汇总中一个商品的销售记录
    /// </summary>
    public class ZhangOutQueryHuiZong_MingXi : BindableObject
    {
        private string _票号;
        public string 票号
        {
            get { return _票号; }
            set { _票号 = value; OnPropertyChanged("票号"); }
        }

        private DateTime _时间;
        public DateTime 时间
        {
            get { return _时间; }
            set { _时间 = value; OnPropertyChanged("时间"); }
        }

        private string _顾客名称;
        public string 顾客名称
        {
            get { return _顾客名称; }
            set { _顾客名称 = value; OnPropertyChanged("顾客名称"); }
        }

        private string _单位;
        public string 单位
        {
            get { return _单位; }
            set { _单位 = value; OnPropertyChanged("单位"); }
        }

        private string _仓库名称;
        public string 仓库名称
        {
            get { return _仓库名称; }
            set { _仓库名称 = value; OnPropertyChanged("仓库名称"); }
        }

        private decimal _数量;
        public decimal 数量
        {
            get { return _数量; }
            set { _数量 = value; OnPropertyChanged("数量"); }
        }

        private decimal _卖价;
        public decimal 卖价
        {
            get { return _卖价; }
            set { _卖价 = value; OnPropertyChanged("卖价"); }
        }

        /// <summary>
        /// Each amount is stored exactly as given. 销售金额, 成本金额 and 利润 are not derived here from 数量
        /// and 卖价, so any relation among them comes from whoever sets them. Changing 数量 or 卖价 later
        /// does not update the amounts.
        /// </summary>
        private decimal _销售金额;
        public decimal 销售金额
        {
            get { return _销售金额; }
            set { _销售金额 = value; OnPropertyChanged("销售金额"); }
        }

        private decimal _成本金额;
        public decimal 成本金额
        {
            get { return _成本金额; }
            set { _成本金额 = value; OnPropertyChanged("成本金额"); }
        }

        private decimal _利润;
        public decimal 利润
        {
            get { return _利润; }
            set { _利润 = value; OnPropertyChanged("利润"); }
        }
    }
}
