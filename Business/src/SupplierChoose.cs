/*
 * Bindable supplier record holding identity, search fields, purchase terms, balances, opening
 * figures and contact data. SupplierQuery and SupplierSave each hold a subset of these properties
 * with the same names and types, so values can be copied across by name. Each setter stores the
 * value and raises PropertyChanged under its own name with no equality check, so assigning the
 * same value still notifies bindings. Nothing is derived here; each balance holds what was loaded.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 供应商（开单选择、供应商管理的行）
    /// </summary>
    public class SupplierChoose : BindableObject
    {
        private int _供应商ID;
        public int 供应商ID
        {
            get { return _供应商ID; }
            set { _供应商ID = value; OnPropertyChanged("供应商ID"); }
        }

        private string _名称;
        public string 名称
        {
            get { return _名称; }
            set { _名称 = value; OnPropertyChanged("名称"); }
        }

        /// <summary>
        /// 拼音码 is stored as given and is not derived from 名称 here, so the two drift apart if only
        /// one is changed.
        /// </summary>
        private string _拼音码;
        public string 拼音码
        {
            get { return _拼音码; }
            set { _拼音码 = value; OnPropertyChanged("拼音码"); }
        }

        private string _供应商分类;
        public string 供应商分类
        {
            get { return _供应商分类; }
            set { _供应商分类 = value; OnPropertyChanged("供应商分类"); }
        }

        /// <summary>
        /// A decimal stored without any range check; it reads 0 when unset.
        /// </summary>
        private decimal _采购折扣;
        public decimal 采购折扣
        {
            get { return _采购折扣; }
            set { _采购折扣 = value; OnPropertyChanged("采购折扣"); }
        }

        private int _默认资产分类ID;
        public int 默认资产分类ID
        {
            get { return _默认资产分类ID; }
            set { _默认资产分类ID = value; OnPropertyChanged("默认资产分类ID"); }
        }

        /// <summary>
        /// 应付额 and 预付款 are stored independently, and neither is recalculated when the other or any
        /// opening figure changes.
        /// </summary>
        private decimal _应付额;
        public decimal 应付额
        {
            get { return _应付额; }
            set { _应付额 = value; OnPropertyChanged("应付额"); }
        }

        private decimal _预付款;
        public decimal 预付款
        {
            get { return _预付款; }
            set { _预付款 = value; OnPropertyChanged("预付款"); }
        }

        private string _供应商备注;
        public string 供应商备注
        {
            get { return _供应商备注; }
            set { _供应商备注 = value; OnPropertyChanged("供应商备注"); }
        }

        private string _地址;
        public string 地址
        {
            get { return _地址; }
            set { _地址 = value; OnPropertyChanged("地址"); }
        }

        /// <summary>
        /// An int, unlike the bool 已停用 on SaveLib, so code comparing or copying between them must
        /// convert.
        /// </summary>
        private int _已停用;
        public int 已停用
        {
            get { return _已停用; }
            set { _已停用 = value; OnPropertyChanged("已停用"); }
        }

        /// <summary>
        /// Non-nullable, so a supplier that was never given this date reads DateTime.MinValue.
        /// </summary>
        private DateTime _最近采购日期;
        public DateTime 最近采购日期
        {
            get { return _最近采购日期; }
            set { _最近采购日期 = value; OnPropertyChanged("最近采购日期"); }
        }

        /// <summary>
        /// 期初应付额, 期初已付额, 期初欠款额, 期初优惠额 and 期初预付额 are five separate fields, and no sum or balance
        /// among them is enforced here.
        /// </summary>
        private decimal _期初应付额;
        public decimal 期初应付额
        {
            get { return _期初应付额; }
            set { _期初应付额 = value; OnPropertyChanged("期初应付额"); }
        }

        private decimal _期初已付额;
        public decimal 期初已付额
        {
            get { return _期初已付额; }
            set { _期初已付额 = value; OnPropertyChanged("期初已付额"); }
        }

        private decimal _期初欠款额;
        public decimal 期初欠款额
        {
            get { return _期初欠款额; }
            set { _期初欠款额 = value; OnPropertyChanged("期初欠款额"); }
        }

        private decimal _期初优惠额;
        public decimal 期初优惠额
        {
            get { return _期初优惠额; }
            set { _期初优惠额 = value; OnPropertyChanged("期初优惠额"); }
        }

        private decimal _期初预付额;
        public decimal 期初预付额
        {
            get { return _期初预付额; }
            set { _期初预付额 = value; OnPropertyChanged("期初预付额"); }
        }

        private string _税号;
        public string 税号
        {
            get { return _税号; }
            set { _税号 = value; OnPropertyChanged("税号"); }
        }

        private string _联系人;
        public string 联系人
        {
            get { return _联系人; }
            set { _联系人 = value; OnPropertyChanged("联系人"); }
        }

        private string _联系电话;
        public string 联系电话
        {
            get { return _联系电话; }
            set { _联系电话 = value; OnPropertyChanged("联系电话"); }
        }

        private string _联系电话2;
        public string 联系电话2
        {
            get { return _联系电话2; }
            set { _联系电话2 = value; OnPropertyChanged("联系电话2"); }
        }

        private string _账号;
        public string 账号
        {
            get { return _账号; }
            set { _账号 = value; OnPropertyChanged("账号"); }
        }

        /// <summary>
        /// 默认付款方式 is free text while 默认资产分类ID is an int, and nothing here links the two.
        /// </summary>
        private string _默认付款方式;
        public string 默认付款方式
        {
            get { return _默认付款方式; }
            set { _默认付款方式 = value; OnPropertyChanged("默认付款方式"); }
        }

        /// <summary>
        /// An int, not a bool, and nothing here restricts it to 0 or 1.
        /// </summary>
        private int _默认供应商;
        public int 默认供应商
        {
            get { return _默认供应商; }
            set { _默认供应商 = value; OnPropertyChanged("默认供应商"); }
        }
    }
}
