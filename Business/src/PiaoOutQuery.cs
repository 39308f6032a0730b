/*
 * One bindable row of the sales-ticket query result. Names and labels are carried as text rather
 * than IDs, money figures are stored as given, and a selection flag is included. Each setter
 * raises PropertyChanged with a string literal that must match its property name, so a rename has
 * to change both. Clone returns a shallow copy of the row.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 销售票查询的行
    /// </summary>
    public class PiaoOutQuery : BindableObject
    {
        private int _销售票ID;
        public int 销售票ID
        {
            get { return _销售票ID; }
            set { _销售票ID = value; OnPropertyChanged("销售票ID"); }
        }

        private string _票号;
        public string 票号
        {
            get { return _票号; }
            set { _票号 = value; OnPropertyChanged("票号"); }
        }

        /// <summary>
        /// 日期 and 时间 are separate DateTime values, and nothing here merges them or keeps them in
        /// step.
        /// </summary>
        private DateTime _日期;
        public DateTime 日期
        {
            get { return _日期; }
            set { _日期 = value; OnPropertyChanged("日期"); }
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

        private string _顾客地址;
        public string 顾客地址
        {
            get { return _顾客地址; }
            set { _顾客地址 = value; OnPropertyChanged("顾客地址"); }
        }

        private string _顾客分类;
        public string 顾客分类
        {
            get { return _顾客分类; }
            set { _顾客分类 = value; OnPropertyChanged("顾客分类"); }
        }

        private string _业务员;
        public string 业务员
        {
            get { return _业务员; }
            set { _业务员 = value; OnPropertyChanged("业务员"); }
        }

        private string _操作员;
        public string 操作员
        {
            get { return _操作员; }
            set { _操作员 = value; OnPropertyChanged("操作员"); }
        }

        private string _收款员;
        public string 收款员
        {
            get { return _收款员; }
            set { _收款员 = value; OnPropertyChanged("收款员"); }
        }

        private string _付款方式;
        public string 付款方式
        {
            get { return _付款方式; }
            set { _付款方式 = value; OnPropertyChanged("付款方式"); }
        }

        private string _销售方式;
        public string 销售方式
        {
            get { return _销售方式; }
            set { _销售方式 = value; OnPropertyChanged("销售方式"); }
        }

        private string _仓库;
        public string 仓库
        {
            get { return _仓库; }
            set { _仓库 = value; OnPropertyChanged("仓库"); }
        }

        private string _票状态;
        public string 票状态
        {
            get { return _票状态; }
            set { _票状态 = value; OnPropertyChanged("票状态"); }
        }

        /// <summary>
        /// 品种数 is a stored count, not derived from any detail lines here.
        /// </summary>
        private int _品种数;
        public int 品种数
        {
            get { return _品种数; }
            set { _品种数 = value; OnPropertyChanged("品种数"); }
        }

        /// <summary>
        /// 利润, 优惠后利润 and 欠款额 are stored as assigned. Setting 销售金额, 成本, 收款额 or 优惠额 does not
        /// recompute them, so after changing one figure the caller must update the others itself.
        /// </summary>
        private decimal _销售金额;
        public decimal 销售金额
        {
            get { return _销售金额; }
            set { _销售金额 = value; OnPropertyChanged("销售金额"); }
        }

        private decimal _成本;
        public decimal 成本
        {
            get { return _成本; }
            set { _成本 = value; OnPropertyChanged("成本"); }
        }

        private decimal _利润;
        public decimal 利润
        {
            get { return _利润; }
            set { _利润 = value; OnPropertyChanged("利润"); }
        }

        private decimal _优惠后利润;
        public decimal 优惠后利润
        {
            get { return _优惠后利润; }
            set { _优惠后利润 = value; OnPropertyChanged("优惠后利润"); }
        }

        private decimal _收款额;
        public decimal 收款额
        {
            get { return _收款额; }
            set { _收款额 = value; OnPropertyChanged("收款额"); }
        }

        private decimal _优惠额;
        public decimal 优惠额
        {
            get { return _优惠额; }
            set { _优惠额 = value; OnPropertyChanged("优惠额"); }
        }

        private decimal _欠款额;
        public decimal 欠款额
        {
            get { return _欠款额; }
            set { _欠款额 = value; OnPropertyChanged("欠款额"); }
        }

        private decimal _本次积分;
        public decimal 本次积分
        {
            get { return _本次积分; }
            set { _本次积分 = value; OnPropertyChanged("本次积分"); }
        }

        /// <summary>
        /// is选中 is declared in this class, so JsonUtil serialises it along with the data fields,
        /// unlike the inherited BindableObject members its resolver drops.
        /// </summary>
        private bool _is选中;
        public bool is选中
        {
            get { return _is选中; }
            set { _is选中 = value; OnPropertyChanged("is选中"); }
        }

        /// <summary>
        /// MemberwiseClone copies every field, base-class fields included, without running a
        /// constructor or raising PropertyChanged. This row's own fields are all strings, numbers,
        /// dates and a bool, so assigning a property on the copy leaves the original's values
        /// untouched. Callers cast the object result back to PiaoOutQuery.
        /// </summary>
        public object Clone()
        {
            return base.MemberwiseClone();
        }
    }
}
