/*
 * Defines two more bindable customer shapes next to Customer: Customer_Save with 26 values and
 * CustomerQuery with 52. Both use the same store-then-notify property pattern, so each assignment
 * raises PropertyChanged with the property's name, and nothing is validated or derived.
 * Customer_Save holds a subset of Customer's members, while CustomerQuery holds all of Customer's
 * members plus 13 of its own. Several members share a name but not a type across the three
 * classes, so values copied between them must be converted where the types differ.
 */
using System;
using System.Web;
namespace Business
{
    /// <summary>
    /// Customer_Save has no counterpart for 13 of Customer's members: 积分, 期初已收额, 期初欠款额, 期初优惠额, 应收额,
    /// 储值金额, 上次积分兑现, 上次兑现内容, 是否默认顾客, 预收款, 分类编号, 累计积分 and 累计消费金额. Code that fills it from a Customer
    /// has nowhere to put those values. Like Customer, it uses BindableObject only for change
    /// notification, not for BindableProperty storage.
    /// </summary>
    public class Customer_Save : Xamarin.Forms.BindableObject
    {
        /// <summary>
        /// Defaults match Customer: Int32 and Decimal fields start at 0, strings at null, and the
        /// two DateTime fields at DateTime.MinValue.
        /// </summary>
        private Int32 _顾客ID = 0;
        private String _顾客名称;
        private String _拼音码;
        private String _条码;
        private String _证件号码;
        private Int32 _顾客类型ID = 0;
        private String _所属区域;
        private DateTime _开户日期;
        private String _联系电话;
        private String _顾客地址;
        /// <summary>
        /// 期初应收额 and 期初预收额 are the only members here whose names begin with 期初. The other 期初
        /// amounts that Customer has are absent.
        /// </summary>
        private Decimal _期初应收额 = 0;
        private Int32 _是否允许欠款 = 0;
        private Int32 _是否正式会员 = 0;
        private Int32 _已停用 = 0;
        private String _顾客备注;
        private Decimal _期初预收额 = 0;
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

        /// <summary>
        /// Setters here assign and then notify with no equality check, just as in Customer.
        /// Handlers reached from OnPropertyChanged therefore read the new value, and each repeated
        /// identical assignment raises the event again.
        /// </summary>
        public Int32 顾客ID
        {
            get => _顾客ID; set
            {
                _顾客ID = value;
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
        public Decimal 期初应收额
        {
            get => _期初应收额; set
            {
                _期初应收额 = value;
                OnPropertyChanged("期初应收额");
            }
        }
        /// <summary>
        /// 是否允许欠款, 是否正式会员 and 已停用 have the same Int32 type as in Customer, so they copy across
        /// directly. CustomerQuery holds these as strings instead.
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
        public Decimal 期初预收额
        {
            get => _期初预收额; set
            {
                _期初预收额 = value;
                OnPropertyChanged("期初预收额");
            }
        }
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
        /// <summary>
        /// 欠款限额 is a plain Decimal with no bound applied, so the setter stores a negative or zero
        /// value exactly as given.
        /// </summary>
        public Decimal 欠款限额
        {
            get => _欠款限额; set
            {
                _欠款限额 = value;
                OnPropertyChanged("欠款限额");
            }
        }
    }
    /// <summary>
    /// CustomerQuery has every Customer member plus 13 of its own: 传真, 分类, 最近销售日期, 顾客类型, 是否积分, 身高,
    /// 体重, 三围, 农历生日, 会员价, 交易密码, 默认付款方式 and 默认业务员. Several of these sit beside a similarly named
    /// member, such as 顾客类型 beside 顾客类型ID and 分类 beside 分类编号. The class never links them, so
    /// setting one leaves the other unchanged.
    /// </summary>
    public class CustomerQuery : Xamarin.Forms.BindableObject
    {
        /// <summary>
        /// Defaults follow the same rule as in the other two classes: 0 for Int32 and Decimal, null
        /// for strings, and DateTime.MinValue for the four DateTime fields.
        /// </summary>
        private String _传真;
        private String _分类;
        private DateTime _最近销售日期;
        private String _顾客类型;
        private String _是否积分;
        private String _身高;
        private String _体重;
        private String _三围;
        private DateTime _农历生日;
        private String _会员价;
        private String _交易密码;
        private String _默认付款方式;
        private Int32 _顾客ID = 0;
        private String _顾客名称;
        private String _拼音码;
        private String _条码;
        private String _证件号码;
        private Int32 _顾客类型ID = 0;
        private String _所属区域;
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
        /// <summary>
        /// 上次积分兑现 and 上次兑现内容 are Int32 here and default to 0, whereas Customer declares them as
        /// strings. Building a Customer from a CustomerQuery needs a conversion such as ToString()
        /// for these two.
        /// </summary>
        private Int32 _上次积分兑现 = 0;
        private Int32 _上次兑现内容 = 0;
        /// <summary>
        /// These four members are Int32 in Customer and Customer_Save but strings here, and they
        /// default to null rather than 0. Turning them back into integers needs parsing. For
        /// example, int.Parse throws on null or on non-numeric text, while int.TryParse returns
        /// false.
        /// </summary>
        private String _是否允许欠款;
        private String _是否正式会员;
        private String _是否默认顾客;
        private String _已停用;
        private String _顾客备注;
        private Decimal _预收款 = 0;
        private String _分类编号;
        private DateTime _生日;
        private String _选定价格;
        private Int32 _默认资产分类ID = 0;
        private Int32 _默认业务员ID = 0;
        private String _默认业务员;
        private String _传真号;
        private String _Email;
        private String _QQ;
        private String _联系方式2;
        private String _联系人;
        private Decimal _欠款限额 = 0;
        private Decimal _累计积分 = 0;
        private Decimal _累计消费金额 = 0;
        private Decimal _期初预收额 = 0;

        /// <summary>
        /// 传真 and 传真号 are separate strings with separate notifications. A view bound to 传真号 does
        /// not change when only 传真 is assigned.
        /// </summary>
        public string 传真
        {
            get => _传真; set
            {
                _传真 = value;
                OnPropertyChanged("传真");
            }
        }
        public string 分类
        {
            get => _分类; set
            {
                _分类 = value;
                OnPropertyChanged("分类");
            }
        }
        /// <summary>
        /// 最近销售日期 is a non-nullable DateTime. Until something assigns it, it reads as 0001-01-01
        /// 00:00:00, and display code must handle that value.
        /// </summary>
        public DateTime 最近销售日期
        {
            get => _最近销售日期; set
            {
                _最近销售日期 = value;
                OnPropertyChanged("最近销售日期");
            }
        }
        public string 顾客类型
        {
            get => _顾客类型; set
            {
                _顾客类型 = value;
                OnPropertyChanged("顾客类型");
            }
        }
        public string 是否积分
        {
            get => _是否积分; set
            {
                _是否积分 = value;
                OnPropertyChanged("是否积分");
            }
        }
        public string 身高
        {
            get => _身高; set
            {
                _身高 = value;
                OnPropertyChanged("身高");
            }
        }
        public string 体重
        {
            get => _体重; set
            {
                _体重 = value;
                OnPropertyChanged("体重");
            }
        }
        public string 三围
        {
            get => _三围; set
            {
                _三围 = value;
                OnPropertyChanged("三围");
            }
        }
        /// <summary>
        /// 农历生日 is an ordinary DateTime that is stored independently of 生日. The class does no
        /// calendar conversion between the two.
        /// </summary>
        public DateTime 农历生日
        {
            get => _农历生日; set
            {
                _农历生日 = value;
                OnPropertyChanged("农历生日");
            }
        }
        public string 会员价
        {
            get => _会员价; set
            {
                _会员价 = value;
                OnPropertyChanged("会员价");
            }
        }
        public string 交易密码
        {
            get => _交易密码; set
            {
                _交易密码 = value;
                OnPropertyChanged("交易密码");
            }
        }
        public string 默认付款方式
        {
            get => _默认付款方式; set
            {
                _默认付款方式 = value;
                OnPropertyChanged("默认付款方式");
            }
        }
        /// <summary>
        /// 顾客ID defaults to 0, and the class does not distinguish an unassigned ID from one
        /// explicitly set to 0.
        /// </summary>
        public Int32 顾客ID
        {
            get => _顾客ID; set
            {
                _顾客ID = value;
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
        public Int32 上次积分兑现
        {
            get => _上次积分兑现; set
            {
                _上次积分兑现 = value;
                OnPropertyChanged("上次积分兑现");
            }
        }
        public Int32 上次兑现内容
        {
            get => _上次兑现内容; set
            {
                _上次兑现内容 = value;
                OnPropertyChanged("上次兑现内容");
            }
        }
        public string 是否允许欠款
        {
            get => _是否允许欠款; set
            {
                _是否允许欠款 = value;
                OnPropertyChanged("是否允许欠款");
            }
        }
        public string 是否正式会员
        {
            get => _是否正式会员; set
            {
                _是否正式会员 = value;
                OnPropertyChanged("是否正式会员");
            }
        }
        public string 是否默认顾客
        {
            get => _是否默认顾客; set
            {
                _是否默认顾客 = value;
                OnPropertyChanged("是否默认顾客");
            }
        }
        /// <summary>
        /// Because 已停用 is a string here, any check on it compares text. For example, "0", "" and
        /// null are three different values, and only an exact match of the expected text succeeds.
        /// </summary>
        public string 已停用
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
        public string 分类编号
        {
            get => _分类编号; set
            {
                _分类编号 = value;
                OnPropertyChanged("分类编号");
            }
        }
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
        /// <summary>
        /// 默认业务员 is a string kept alongside 默认业务员ID, and neither setter touches the other. Code
        /// that changes the ID must also set the name if a view shows both.
        /// </summary>
        public string 默认业务员
        {
            get => _默认业务员; set
            {
                _默认业务员 = value;
                OnPropertyChanged("默认业务员");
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
        /// <summary>
        /// 欠款限额 is a Decimal here, as in the other two classes, so it copies across without
        /// conversion.
        /// </summary>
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
        public Decimal 累计消费金额
        {
            get => _累计消费金额; set
            {
                _累计消费金额 = value;
                OnPropertyChanged("累计消费金额");
            }
        }
        /// <summary>
        /// 期初预收额 is declared last here but has the same Decimal type and default of 0 as in
        /// Customer and Customer_Save.
        /// </summary>
        public Decimal 期初预收额
        {
            get => _期初预收额; set
            {
                _期初预收额 = value;
                OnPropertyChanged("期初预收额");
            }
        }
    }
}
