/*
 * Carries one row of an order detail query in flat form: dates, document numbers, product
 * description, price and quantity figures, and the customer's name, categories, region, address
 * and phone numbers as plain properties. Unlike Query_PiaoOutOrder_ByID, which nests a
 * CustomerQuery object, this row copies the customer data into its own strings. Each setter stores
 * the value, then raises PropertyChanged under the property's own name. No value is derived or
 * validated here, so every figure shows exactly what the filler assigned.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 销售订单明细查询的行
    /// </summary>
    public class Query_ZhangOutOrder_HuiZong_MingXi : BindableObject
    {
        /// <summary>
        /// Both dates are non-nullable DateTime, so a row whose date was never set reads
        /// DateTime.MinValue; display code shows that as a real date unless it checks for it.
        /// </summary>
        private DateTime _录入日期;
        public DateTime 录入日期
        {
            get { return _录入日期; }
            set { _录入日期 = value; OnPropertyChanged("录入日期"); }
        }

        private DateTime _交货日期;
        public DateTime 交货日期
        {
            get { return _交货日期; }
            set { _交货日期 = value; OnPropertyChanged("交货日期"); }
        }

        /// <summary>
        /// 票号 and 单据号 are separate strings that are neither parsed nor checked here, so any text,
        /// null included, is accepted.
        /// </summary>
        private string _票号;
        public string 票号
        {
            get { return _票号; }
            set { _票号 = value; OnPropertyChanged("票号"); }
        }

        private string _单据号;
        public string 单据号
        {
            get { return _单据号; }
            set { _单据号 = value; OnPropertyChanged("单据号"); }
        }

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

        private string _单位;
        public string 单位
        {
            get { return _单位; }
            set { _单位 = value; OnPropertyChanged("单位"); }
        }

        private string _品牌;
        public string 品牌
        {
            get { return _品牌; }
            set { _品牌 = value; OnPropertyChanged("品牌"); }
        }

        private string _条码;
        public string 条码
        {
            get { return _条码; }
            set { _条码 = value; OnPropertyChanged("条码"); }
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
        /// 帐备注, 备注 and 备注1 are independent fields, and setting one never changes the others.
        /// </summary>
        private string _帐备注;
        public string 帐备注
        {
            get { return _帐备注; }
            set { _帐备注 = value; OnPropertyChanged("帐备注"); }
        }

        private string _仓库名称;
        public string 仓库名称
        {
            get { return _仓库名称; }
            set { _仓库名称 = value; OnPropertyChanged("仓库名称"); }
        }

        private string _经办人;
        public string 经办人
        {
            get { return _经办人; }
            set { _经办人 = value; OnPropertyChanged("经办人"); }
        }

        private string _操作员;
        public string 操作员
        {
            get { return _操作员; }
            set { _操作员 = value; OnPropertyChanged("操作员"); }
        }

        private string _备注;
        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged("备注"); }
        }

        private string _备注1;
        public string 备注1
        {
            get { return _备注1; }
            set { _备注1 = value; OnPropertyChanged("备注1"); }
        }

        private decimal _数量;
        public decimal 数量
        {
            get { return _数量; }
            set { _数量 = value; OnPropertyChanged("数量"); }
        }

        /// <summary>
        /// 售价 and 零售价 are stored separately, and nothing here ties either one to the other or to
        /// 数量.
        /// </summary>
        private decimal _售价;
        public decimal 售价
        {
            get { return _售价; }
            set { _售价 = value; OnPropertyChanged("售价"); }
        }

        private decimal _零售价;
        public decimal 零售价
        {
            get { return _零售价; }
            set { _零售价 = value; OnPropertyChanged("零售价"); }
        }

        /// <summary>
        /// 已销售 and 未出库 are not computed from 数量 here; they hold whatever the query supplied, so
        /// they can disagree with 数量 when set independently.
        /// </summary>
        private decimal _已销售;
        public decimal 已销售
        {
            get { return _已销售; }
            set { _已销售 = value; OnPropertyChanged("已销售"); }
        }

        private decimal _未出库;
        public decimal 未出库
        {
            get { return _未出库; }
            set { _未出库 = value; OnPropertyChanged("未出库"); }
        }

        /// <summary>
        /// The customer fields are plain strings on the row, so a customer changed elsewhere is not
        /// reflected in rows already built.
        /// </summary>
        private string _顾客名称;
        public string 顾客名称
        {
            get { return _顾客名称; }
            set { _顾客名称 = value; OnPropertyChanged("顾客名称"); }
        }

        private string _顾客分类;
        public string 顾客分类
        {
            get { return _顾客分类; }
            set { _顾客分类 = value; OnPropertyChanged("顾客分类"); }
        }

        /// <summary>
        /// 顾客分类2 is independent of 顾客分类, and 联系方式2 is independent of 联系电话; each raises its own
        /// notification.
        /// </summary>
        private string _顾客分类2;
        public string 顾客分类2
        {
            get { return _顾客分类2; }
            set { _顾客分类2 = value; OnPropertyChanged("顾客分类2"); }
        }

        private string _顾客所属区域;
        public string 顾客所属区域
        {
            get { return _顾客所属区域; }
            set { _顾客所属区域 = value; OnPropertyChanged("顾客所属区域"); }
        }

        private string _顾客地址;
        public string 顾客地址
        {
            get { return _顾客地址; }
            set { _顾客地址 = value; OnPropertyChanged("顾客地址"); }
        }

        private string _联系电话;
        public string 联系电话
        {
            get { return _联系电话; }
            set { _联系电话 = value; OnPropertyChanged("联系电话"); }
        }

        private string _联系方式2;
        public string 联系方式2
        {
            get { return _联系方式2; }
            set { _联系方式2 = value; OnPropertyChanged("联系方式2"); }
        }
    }
}
