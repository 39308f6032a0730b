/*
 * Defines a customer object for data binding. Each value sits in a private backing field and is
 * exposed through a property whose setter stores the new value and then calls OnPropertyChanged
 * with that property's name, so any Xamarin.Forms binding or PropertyChanged listener sees each
 * change. The class has no other logic: it does no validation, no arithmetic between related
 * amounts and no conversion, so each balance or point value is only what the caller assigns. Most
 * of its members also appear in Customer_Save and CustomerQuery, though some have a different type
 * there.
 */
using System;
using System.Web;

namespace Business
{
    /// <summary>
    /// BindableObject is used only for its PropertyChanged event and OnPropertyChanged method. None
    /// of the 39 properties is a BindableProperty, so none of them can be read through GetValue or
    /// written through SetValue.
    /// </summary>
    public class Customer: Xamarin.Forms.BindableObject
    {
        /// <summary>
        /// Fields without an initialiser take their type default. Strings start as null and the
        /// DateTime fields start as DateTime.MinValue, so a new Customer reports a 顾客ID of 0 and
        /// null text until values are assigned.
        /// </summary>
        private Int32 _顾客ID = 0;
        private String _顾客名称;
        private String _拼音码;
        private String _条码;
        private String _证件号码;
        private Int32 _顾客类型ID = 0;
        private String _所属区域;
        /// <summary>
        /// 开户日期 is a non-nullable DateTime, so it cannot hold "no value". An unset value reads as
        /// 0001-01-01 00:00:00, and callers must handle that if they display or compare it.
        /// </summary>
        private DateTime _开户日期;
        private String _联系电话;
        private String _顾客地址;
        private Decimal _积分 = 0;
        private Decimal _期初应收额 = 0;
        private Decimal _期初已收额 = 0;
        private Decimal _期初欠款额 = 0;
        private Decimal _期初优惠额 = 0;
        private Decimal _应收额 = 0;
        private Decimal _储值金额 = 0;
        private String _上次积分兑现;
        private String _上次兑现内容;
        /// <summary>
        /// The four Int32 fields from 是否允许欠款 to 已停用 default to 0. Nothing in the class limits which
        /// integers they accept.
        /// </summary>
        private Int32 _是否允许欠款 = 0;
        private Int32 _是否正式会员 = 0;
        private Int32 _是否默认顾客 = 0;
        private Int32 _已停用 = 0;
        private String _顾客备注;
        private Decimal _预收款 = 0;
        private Decimal _期初预收额 = 0;
        private String _分类编号;
        private DateTime _生日;
        private String _选定价格;
        private Int32 _默认资产分类ID = 0;
        private Int32 _默认业务员ID = 0;
        private String _传真号;
        private String _Email;
        private String _QQ;
        private String _联系方式2;
        private String _联系人;
        private Decimal _欠款限额 = 0;
        private Decimal _累计积分 = 0;
        private Decimal _累计消费金额 = 0;

        /// <summary>
        /// Every property follows the same pattern: the getter returns the backing field, and the
        /// setter assigns it and then notifies. Assigning first matters because handlers run inside
        /// OnPropertyChanged and read the property, so reversing the two lines would show them the
        /// old value. There is no old-versus-new comparison, so assigning an identical value still
        /// raises PropertyChanged.
        /// </summary>
        public Int32 顾客ID
        {
            get => _顾客ID; set
            {
                _顾客ID = value;
                // The name is passed as a literal. If the property is renamed without changing
                // this string, bindings on the new name are never refreshed.
                OnPropertyChanged("顾客ID");
            }
        }
        public string 顾客名称
        {
            get => _顾客名称; set
            {
                _顾客名称 = value;
                OnPropertyChanged("顾客名称");
            }
        }
        public string 拼音码
        {
            get => _拼音码; set
            {
                _拼音码 = value;
                OnPropertyChanged("拼音码");
            }
        }
        public string 条码
        {
            get => _条码; set
            {
                _条码 = value;
                OnPropertyChanged("条码");
            }
        }
        public string 证件号码
        {
            get => _证件号码; set
            {
                _证件号码 = value;
                OnPropertyChanged("证件号码");
            }
        }
        public Int32 顾客类型ID
        {
            get => _顾客类型ID; set
            {
                _顾客类型ID = value;
                OnPropertyChanged("顾客类型ID");
            }
        }
        public string 所属区域
        {
            get => _所属区域; set
            {
                _所属区域 = value;
                OnPropertyChanged("所属区域");
            }
        }
        public DateTime 开户日期
        {
            get => _开户日期; set
            {
                _开户日期 = value;
                OnPropertyChanged("开户日期");
            }
        }
        public string 联系电话
        {
            get => _联系电话; set
            {
                _联系电话 = value;
                OnPropertyChanged("联系电话");
            }
        }
        public string 顾客地址
        {
            get => _顾客地址; set
            {
                _顾客地址 = value;
                OnPropertyChanged("顾客地址");
            }
        }
        public Decimal 积分
        {
            get => _积分; set
            {
                _积分 = value;
                OnPropertyChanged("积分");
            }
        }
        public Decimal 期初应收额
        {
            get => _期初应收额; set
            {
                _期初应收额 = value;
                OnPropertyChanged("期初应收额");
            }
        }
        public Decimal 期初已收额
        {
            get => _期初已收额; set
            {
                _期初已收额 = value;
                OnPropertyChanged("期初已收额");
            }
        }
        public Decimal 期初欠款额
        {
            get => _期初欠款额; set
            {
                _期初欠款额 = value;
                OnPropertyChanged("期初欠款额");
            }
        }
        public Decimal 期初优惠额
        {
            get => _期初优惠额; set
            {
                _期初优惠额 = value;
                OnPropertyChanged("期初优惠额");
            }
        }
        public Decimal 应收额
        {
            get => _应收额; set
            {
                _应收额 = value;
                OnPropertyChanged("应收额");
            }
        }
        public Decimal 储值金额
        {
            get => _储值金额; set
            {
                _储值金额 = value;
                OnPropertyChanged("储值金额");
            }
        }
        /// <summary>
        /// 上次积分兑现 and 上次兑现内容 are strings here but Int32 in CustomerQuery. Copying them between the
        /// two types needs an explicit conversion.
        /// </summary>
        public string 上次积分兑现
        {
            get => _上次积分兑现; set
            {
                _上次积分兑现 = value;
                OnPropertyChanged("上次积分兑现");
            }
        }
        public string 上次兑现内容
        {
            get => _上次兑现内容; set
            {
                _上次兑现内容 = value;
                OnPropertyChanged("上次兑现内容");
            }
        }
        /// <summary>
        /// 是否允许欠款, 是否正式会员, 是否默认顾客 and 已停用 are Int32 here but strings in CustomerQuery. A value
        /// taken from a CustomerQuery must be parsed before it is assigned here.
        /// </summary>
        public Int32 是否允许欠款
        {
            get => _是否允许欠款; set
            {
                _是否允许欠款 = value;
                OnPropertyChanged("是否允许欠款");
            }
        }
        public Int32 是否正式会员
        {
            get => _是否正式会员; set
            {
                _是否正式会员 = value;
                OnPropertyChanged("是否正式会员");
            }
        }
        public Int32 是否默认顾客
        {
            get => _是否默认顾客; set
            {
                _是否默认顾客 = value;
                OnPropertyChanged("是否默认顾客");
            }
        }
        public Int32 已停用
        {
            get => _已停用; set
            {
                _已停用 = value;
                OnPropertyChanged("已停用");
            }
        }
        public string 顾客备注
        {
            get => _顾客备注; set
            {
                _顾客备注 = value;
                OnPropertyChanged("顾客备注");
            }
        }
        public Decimal 预收款
        {
            get => _预收款; set
            {
                _预收款 = value;
                OnPropertyChanged("预收款");
            }
        }
        public Decimal 期初预收额
        {
            get => _期初预收额; set
            {
                _期初预收额 = value;
                OnPropertyChanged("期初预收额");
            }
        }
        public string 分类编号
        {
            get => _分类编号; set
            {
                _分类编号 = value;
                OnPropertyChanged("分类编号");
            }
        }
        /// <summary>
        /// 生日 is also a non-nullable DateTime, so an unset birthday reads as DateTime.MinValue
        /// rather than null.
        /// </summary>
        public DateTime 生日
        {
            get => _生日; set
            {
                _生日 = value;
                OnPropertyChanged("生日");
            }
        }
        public string 选定价格
        {
            get => _选定价格; set
            {
                _选定价格 = value;
                OnPropertyChanged("选定价格");
            }
        }
        public Int32 默认资产分类ID
        {
            get => _默认资产分类ID; set
            {
                _默认资产分类ID = value;
                OnPropertyChanged("默认资产分类ID");
            }
        }
        public Int32 默认业务员ID
        {
            get => _默认业务员ID; set
            {
                _默认业务员ID = value;
                OnPropertyChanged("默认业务员ID");
            }
        }
        public string 传真号
        {
            get => _传真号; set
            {
                _传真号 = value;
                OnPropertyChanged("传真号");
            }
        }
        public string Email
        {
            get => _Email; set
            {
                _Email = value;
                OnPropertyChanged("Email");
            }
        }
        public string QQ
        {
            get => _QQ; set
            {
                _QQ = value;
                OnPropertyChanged("QQ");
            }
        }
        public string 联系方式2
        {
            get => _联系方式2; set
            {
                _联系方式2 = value;
                OnPropertyChanged("联系方式2");
            }
        }
        public string 联系人
        {
            get => _联系人; set
            {
                _联系人 = value;
                OnPropertyChanged("联系人");
            }
        }
        public Decimal 欠款限额
        {
            get => _欠款限额; set
            {
                _欠款限额 = value;
                OnPropertyChanged("欠款限额");
            }
        }
        public Decimal 累计积分
        {
            get => _累计积分; set
            {
                _累计积分 = value;
                OnPropertyChanged("累计积分");
            }
        }
        /// <summary>
        /// 累计积分 and 累计消费金额 are independent of 积分 and of every other member. The class never adds to
        /// them, so they change only when a caller assigns them.
        /// </summary>
        public Decimal 累计消费金额
        {
            get => _累计消费金额; set
            {
                _累计消费金额 = value;
                OnPropertyChanged("累计消费金额");
            }
        }

    }



}
