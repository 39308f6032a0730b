/*
 * Holds the data models that the finance Biz classes send to and receive from the server. Most
 * classes derive from Xamarin.Forms BindableObject and share one pattern: a private backing field
 * plus a property whose setter stores the value and then raises OnPropertyChanged with the
 * property's name as a string literal, so bound views refresh. Setters raise the notification even
 * when the new value equals the old one. YingShouFuKuan and YuShouFuKuan instead extend
 * ShouFuKuan, the first adding a ticket list and the second adding nothing. Several classes repeat
 * the same field sets, such as the receivable and payable query rows and the two pairs of summary
 * shapes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// Adds a per-ticket breakdown to the inherited payment data, with each YingShouFuPiao in 票明细
    /// carrying its own amount and discount.
    /// </summary>
    public class YingShouFuKuan : ShouFuKuan
    {
        /// <summary>
        /// The class does not create this list, so it stays null until it is assigned.
        /// </summary>
        public IList<YingShouFuPiao> 票明细 { get; set; }
    }
    /// <summary>
    /// One line of 票明细. 票ID picks the ticket, and 付款额 and 优惠额 are kept as two separate values that
    /// the class never combines.
    /// </summary>
    public class YingShouFuPiao
    {
        /// <summary>
        /// 票id
        /// </summary>
        public int 票ID { get; set; }
        /// <summary>
        /// 付款金额
        /// </summary>
        public decimal 付款额 { get; set; }
        /// <summary>
        /// 优惠额
        /// </summary>
        public decimal 优惠额 { get; set; }
    }



    #region 应收款相关

    /// <summary>
    /// 应收款查询
    /// 
    /// 注：顾客，供应商 为txt;
    /// </summary>
    public class Customer_YingShou_Query : BindableObject
    {
        /// <summary>
        /// Here the customer is held as text, while Supplier_Yingfu_Query holds 供应商 as an int. The
        /// other fields of the two classes match name for name and type for type.
        /// </summary>
        private string _顾客;
        /// <summary>
        /// 顾客
        /// </summary>
        public string 顾客
        {
            get { return _顾客; }
            // The literal passed to OnPropertyChanged must equal the property name for bindings to
            // update, so renaming a property means changing this string as well.
            set { _顾客 = value; OnPropertyChanged("顾客"); }
        }
        private int _付款记录ID;
        /// <summary>
        /// 付款记录ID
        /// </summary>
        public int 付款记录ID
        {
            get { return _付款记录ID; }
            set { _付款记录ID = value; OnPropertyChanged("付款记录ID"); }
        }
        private int _单位ID;
        /// <summary>
        /// 单位ID
        /// </summary>
        public int 单位ID
        {
            get { return _单位ID; }
            set { _单位ID = value; OnPropertyChanged("单位ID"); }
        }
        /// <summary>
        /// This is free text, and nothing in the class restricts it to the two values named above.
        /// </summary>
        private string _收款或付款;
        /// <summary>
        /// 收款或付款，收款，付款
        /// </summary>
        public string 收款或付款
        {
            get { return _收款或付款; }
            set { _收款或付款 = value; OnPropertyChanged("收款或付款"); }
        }
        /// <summary>
        /// 来源 and 记录来源 further down are two independent strings, and the class does not relate
        /// them.
        /// </summary>
        private string _来源;
        /// <summary>
        /// 来源
        /// </summary>
        public string 来源
        {
            get { return _来源; }
            set { _来源 = value; OnPropertyChanged("来源"); }
        }
        private string _单据号;
        /// <summary>
        /// 单据号
        /// </summary>
        public string 单据号
        {
            get { return _单据号; }
            set { _单据号 = value; OnPropertyChanged("单据号"); }
        }
        /// <summary>
        /// As a non-nullable DateTime, 日期 is DateTime.MinValue until the server or the caller sets
        /// it.
        /// </summary>
        private DateTime _日期;
        /// <summary>
        /// 日期
        /// </summary>
        public DateTime 日期
        {
            get { return _日期; }
            set { _日期 = value; OnPropertyChanged("日期"); }
        }
        private decimal _金额;
        /// <summary>
        /// 金额
        /// </summary>
        public decimal 金额
        {
            get { return _金额; }
            set { _金额 = value; OnPropertyChanged("金额"); }
        }
        private decimal _优惠额;
        /// <summary>
        /// 优惠额
        /// </summary>
        public decimal 优惠额
        {
            get { return _优惠额; }
            set { _优惠额 = value; OnPropertyChanged("优惠额"); }
        }
        /// <summary>
        /// Only the payment method's text is held in this row, with no ID beside it.
        /// </summary>
        private string _付款方式;
        /// <summary>
        /// 付款方式
        /// </summary>
        public string 付款方式
        {
            get { return _付款方式; }
            set { _付款方式 = value; OnPropertyChanged("付款方式"); }
        }
        private string _付款人;
        /// <summary>
        /// 付款人
        /// </summary>
        public string 付款人
        {
            get { return _付款人; }
            set { _付款人 = value; OnPropertyChanged("付款人"); }
        }
        private string _收款人;
        /// <summary>
        /// 收款人
        /// </summary>
        public string 收款人
        {
            get { return _收款人; }
            set { _收款人 = value; OnPropertyChanged("收款人"); }
        }
        private string _操作员;
        /// <summary>
        /// 操作员
        /// </summary>
        public string 操作员
        {
            get { return _操作员; }
            set { _操作员 = value; OnPropertyChanged("操作员"); }
        }
        /// <summary>
        /// 已红冲 is an int, while 是否已作废 below is a string, so the two flags must be read differently.
        /// </summary>
        private int _已红冲;
        /// <summary>
        /// 已红冲
        /// </summary>
        public int 已红冲
        {
            get { return _已红冲; }
            set { _已红冲 = value; OnPropertyChanged("已红冲"); }
        }
        private string _备注;
        /// <summary>
        /// 备注
        /// </summary>
        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged("备注"); }
        }
        private string _作废人员;
        /// <summary>
        /// 作废人员
        /// </summary>
        public string 作废人员
        {
            get { return _作废人员; }
            set { _作废人员 = value; OnPropertyChanged("作废人员"); }
        }
        /// <summary>
        /// 作废时间 is a non-nullable DateTime, so a record that was never voided still carries a date,
        /// DateTime.MinValue unless one is set.
        /// </summary>
        private DateTime _作废时间;
        /// <summary>
        /// 作废时间
        /// </summary>
        public DateTime 作废时间
        {
            get { return _作废时间; }
            set { _作废时间 = value; OnPropertyChanged("作废时间"); }
        }
        private string _记录来源;
        /// <summary>
        /// 记录来源
        /// </summary>
        public string 记录来源
        {
            get { return _记录来源; }
            set { _记录来源 = value; OnPropertyChanged("记录来源"); }
        }
        /// <summary>
        /// Stored as text rather than a bool, so a test against it must match the exact string the
        /// server sends.
        /// </summary>
        private string _是否已作废;
        /// <summary>
        /// 是否已作废
        /// </summary>
        public string 是否已作废
        {
            get { return _是否已作废; }
            set { _是否已作废 = value; OnPropertyChanged("是否已作废"); }
        }

    }

    #endregion
    #region 应付款相关

    /// <summary>
    /// 应付款查询
    /// 
    /// 注：顾客，供应商 为整数ID;
    /// </summary>
    public class Supplier_Yingfu_Query : BindableObject
    {
        /// <summary>
        /// The supplier is held as an int ID, with 0 as the default until it is set.
        /// </summary>
        private int _供应商;
        /// <summary>
        /// 供应商
        /// </summary>
        public int 供应商
        {
            get { return _供应商; }
            set { _供应商 = value; OnPropertyChanged("供应商"); }
        }
        private int _付款记录ID;
        /// <summary>
        /// 付款记录ID
        /// </summary>
        public int 付款记录ID
        {
            get { return _付款记录ID; }
            set { _付款记录ID = value; OnPropertyChanged("付款记录ID"); }
        }
        private int _单位ID;
        /// <summary>
        /// 单位ID
        /// </summary>
        public int 单位ID
        {
            get { return _单位ID; }
            set { _单位ID = value; OnPropertyChanged("单位ID"); }
        }
        private string _收款或付款;
        /// <summary>
        /// 收款或付款，收款，付款
        /// </summary>
        public string 收款或付款
        {
            get { return _收款或付款; }
            set { _收款或付款 = value; OnPropertyChanged("收款或付款"); }
        }
        private string _来源;
        /// <summary>
        /// 来源
        /// </summary>
        public string 来源
        {
            get { return _来源; }
            set { _来源 = value; OnPropertyChanged("来源"); }
        }
        private string _单据号;
        /// <summary>
        /// 单据号
        /// </summary>
        public string 单据号
        {
            get { return _单据号; }
            set { _单据号 = value; OnPropertyChanged("单据号"); }
        }
        private DateTime _日期;
        /// <summary>
        /// 日期
        /// </summary>
        public DateTime 日期
        {
            get { return _日期; }
            set { _日期 = value; OnPropertyChanged("日期"); }
        }
        private decimal _金额;
        /// <summary>
        /// 金额
        /// </summary>
        public decimal 金额
        {
            get { return _金额; }
            set { _金额 = value; OnPropertyChanged("金额"); }
        }
        private decimal _优惠额;
        /// <summary>
        /// 优惠额
        /// </summary>
        public decimal 优惠额
        {
            get { return _优惠额; }
            set { _优惠额 = value; OnPropertyChanged("优惠额"); }
        }
        private string _付款方式;
        /// <summary>
        /// 付款方式
        /// </summary>
        public string 付款方式
        {
            get { return _付款方式; }
            set { _付款方式 = value; OnPropertyChanged("付款方式"); }
        }
        private string _付款人;
        /// <summary>
        /// 付款人
        /// </summary>
        public string 付款人
        {
            get { return _付款人; }
            set { _付款人 = value; OnPropertyChanged("付款人"); }
        }
        private string _收款人;
        /// <summary>
        /// 收款人
        /// </summary>
        public string 收款人
        {
            get { return _收款人; }
            set { _收款人 = value; OnPropertyChanged("收款人"); }
        }
        private string _操作员;
        /// <summary>
        /// 操作员
        /// </summary>
        public string 操作员
        {
            get { return _操作员; }
            set { _操作员 = value; OnPropertyChanged("操作员"); }
        }
        /// <summary>
        /// This is the same int 已红冲 and string 是否已作废 pairing as in Customer_YingShou_Query.
        /// </summary>
        private int _已红冲;
        /// <summary>
        /// 已红冲
        /// </summary>
        public int 已红冲
        {
            get { return _已红冲; }
            set { _已红冲 = value; OnPropertyChanged("已红冲"); }
        }
        private string _备注;
        /// <summary>
        /// 备注
        /// </summary>
        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged("备注"); }
        }
        private string _作废人员;
        /// <summary>
        /// 作废人员
        /// </summary>
        public string 作废人员
        {
            get { return _作废人员; }
            set { _作废人员 = value; OnPropertyChanged("作废人员"); }
        }
        /// <summary>
        /// As in the customer class, 作废时间 cannot be null and defaults to DateTime.MinValue.
        /// </summary>
        private DateTime _作废时间;
        /// <summary>
        /// 作废时间
        /// </summary>
        public DateTime 作废时间
        {
            get { return _作废时间; }
            set { _作废时间 = value; OnPropertyChanged("作废时间"); }
        }
        private string _记录来源;
        /// <summary>
        /// 记录来源
        /// </summary>
        public string 记录来源
        {
            get { return _记录来源; }
            set { _记录来源 = value; OnPropertyChanged("记录来源"); }
        }
        private string _是否已作废;
        /// <summary>
        /// 是否已作废
        /// </summary>
        public string 是否已作废
        {
            get { return _是否已作废; }
            set { _是否已作废 = value; OnPropertyChanged("是否已作废"); }
        }

    }

    #endregion
   

    #region 经营分类

    /// <summary>
    /// 收支
    /// </summary>
    public class JingYingFenLei : BindableObject
    {

        /// <summary>
        /// Query_经营分类ByID refuses 0 on the client, so a record still holding the default 经营分类ID
        /// cannot be looked up through it.
        /// </summary>
        private int _经营分类ID;
        /// <summary>
        /// 经营分类ID
        /// </summary>
        public int 经营分类ID
        {
            get { return _经营分类ID; }
            set { _经营分类ID = value; OnPropertyChanged("经营分类ID"); }
        }
        /// <summary>
        /// This is free text, while Query_经营分类 filters by a JingYingFenLeiType enum, and the class
        /// does no conversion between the two.
        /// </summary>
        private string _收入或支出;
        /// <summary>
        /// 收入或支出
        /// </summary>
        public string 收入或支出
        {
            get { return _收入或支出; }
            set { _收入或支出 = value; OnPropertyChanged("收入或支出"); }
        }
        private string _名称;
        /// <summary>
        /// 经营分类
        /// </summary>
        public string 名称
        {
            get { return _名称; }
            set { _名称 = value; OnPropertyChanged("名称"); }
        }
        private string _备注;
        /// <summary>
        /// 备注
        /// </summary>
        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged("备注"); }
        }
        /// <summary>
        /// 付款默认 is an int while 系统字段 and 是否统计为费用 are strings, so each flag has its own
        /// representation.
        /// </summary>
        private int _付款默认;
        /// <summary>
        /// 付款默认
        /// </summary>
        public int 付款默认
        {
            get { return _付款默认; }
            set { _付款默认 = value; OnPropertyChanged("付款默认"); }
        }
        private string _系统字段;
        /// <summary>
        /// 系统字段
        /// </summary>
        public string 系统字段
        {
            get { return _系统字段; }
            set { _系统字段 = value; OnPropertyChanged("系统字段"); }
        }
        /// <summary>
        /// Held as text, so callers compare it to the exact string value rather than testing a
        /// bool.
        /// </summary>
        private string _是否统计为费用;
        /// <summary>
        /// 是否统计为费用
        /// </summary>
        public string 是否统计为费用
        {
            get { return _是否统计为费用; }
            set { _是否统计为费用 = value; OnPropertyChanged("是否统计为费用"); }
        }


    }
    #endregion
    #region 资金管理
    /// <summary>
    /// 资金管理概述
    /// </summary>
    public class ZiJinGaiShu : BindableObject
    {
        /// <summary>
        /// Query_资金概述 returns this object. The three amounts are stored separately and no total is
        /// computed here.
        /// </summary>
        private decimal _现金;
        /// <summary>
        /// 现金
        /// </summary>
        public decimal 现金
        {
            get { return _现金; }
            set { _现金 = value; OnPropertyChanged("现金"); }
        }
        private decimal _银行;
        /// <summary>
        /// 银行
        /// </summary>
        public decimal 银行
        {
            get { return _银行; }
            set { _银行 = value; OnPropertyChanged("银行"); }
        }
        private decimal _固定资产;
        /// <summary>
        /// 固定资产
        /// </summary>
        public decimal 固定资产
        {
            get { return _固定资产; }
            set { _固定资产 = value; OnPropertyChanged("固定资产"); }
        }

    }

    /// <summary>
    /// 资金明细
    /// </summary>
    public class ZiJinMingXi : BindableObject
    {
        /// <summary>
        /// Query_资金明细 returns this object. 总资产 is stored as delivered and is not derived from the
        /// other five properties in this class.
        /// </summary>
        private decimal _库存商品;
        /// <summary>
        /// 库存商品
        /// </summary>
        public decimal 库存商品
        {
            get { return _库存商品; }
            set { _库存商品 = value; OnPropertyChanged("库存商品"); }
        }
        private decimal _总应收款;
        /// <summary>
        /// 总应收款
        /// </summary>
        public decimal 总应收款
        {
            get { return _总应收款; }
            set { _总应收款 = value; OnPropertyChanged("总应收款"); }
        }
        private decimal _总应付款;
        /// <summary>
        /// 总应付款
        /// </summary>
        public decimal 总应付款
        {
            get { return _总应付款; }
            set { _总应付款 = value; OnPropertyChanged("总应付款"); }
        }
        private decimal _总预收款;
        /// <summary>
        /// 总预收款
        /// </summary>
        public decimal 总预收款
        {
            get { return _总预收款; }
            set { _总预收款 = value; OnPropertyChanged("总预收款"); }
        }
        private decimal _总预付款;
        /// <summary>
        /// 总预付款
        /// </summary>
        public decimal 总预付款
        {
            get { return _总预付款; }
            set { _总预付款 = value; OnPropertyChanged("总预付款"); }
        }
        private decimal _总资产;
        /// <summary>
        /// 总资产
        /// </summary>
        public decimal 总资产
        {
            get { return _总资产; }
            set { _总资产 = value; OnPropertyChanged("总资产"); }
        }
    }
    #endregion

    #region 资金流水
    /// <summary>
    /// 日记账流水
    /// </summary>
    public class ZiJinLiuShui : BindableObject
    {
        /// <summary>
        /// This is the row type in the list returned by Query_资金流水.
        /// </summary>
        private int _费用记录ID;
        /// <summary>
        /// 费用记录ID
        /// </summary>
        public int 费用记录ID
        {
            get { return _费用记录ID; }
            set { _费用记录ID = value; OnPropertyChanged("费用记录ID"); }
        }
        private int _经营分类ID;
        /// <summary>
        /// 经营分类ID
        /// </summary>
        public int 经营分类ID
        {
            get { return _经营分类ID; }
            set { _经营分类ID = value; OnPropertyChanged("经营分类ID"); }
        }
        /// <summary>
        /// Each category appears twice, as an ID here and as the text 经营分类 or 资产分类 further down,
        /// and the class does not keep the two in step.
        /// </summary>
        private int _资产分类ID;
        /// <summary>
        /// 资产分类ID
        /// </summary>
        public int 资产分类ID
        {
            get { return _资产分类ID; }
            set { _资产分类ID = value; OnPropertyChanged("资产分类ID"); }
        }
        private DateTime _日期;
        /// <summary>
        /// 日期
        /// </summary>
        public DateTime 日期
        {
            get { return _日期; }
            set { _日期 = value; OnPropertyChanged("日期"); }
        }
        private decimal _金额;
        /// <summary>
        /// 金额
        /// </summary>
        public decimal 金额
        {
            get { return _金额; }
            set { _金额 = value; OnPropertyChanged("金额"); }
        }
        /// <summary>
        /// 余额 is stored per row as it arrives, and the class does not recompute it from 金额.
        /// </summary>
        private decimal _余额;
        /// <summary>
        /// 余额
        /// </summary>
        public decimal 余额
        {
            get { return _余额; }
            set { _余额 = value; OnPropertyChanged("余额"); }
        }
        private string _经营分类;
        /// <summary>
        /// 经营分类
        /// </summary>
        public string 经营分类
        {
            get { return _经营分类; }
            set { _经营分类 = value; OnPropertyChanged("经营分类"); }
        }
        private string _收入或支出;
        /// <summary>
        /// 收入或支出
        /// </summary>
        public string 收入或支出
        {
            get { return _收入或支出; }
            set { _收入或支出 = value; OnPropertyChanged("收入或支出"); }
        }
        private string _资产分类;
        /// <summary>
        /// 资产分类
        /// </summary>
        public string 资产分类
        {
            get { return _资产分类; }
            set { _资产分类 = value; OnPropertyChanged("资产分类"); }
        }
        private string _经办人;
        /// <summary>
        /// 经办人
        /// </summary>
        public string 经办人
        {
            get { return _经办人; }
            set { _经办人 = value; OnPropertyChanged("经办人"); }
        }
        /// <summary>
        /// 自动记录 is an int while 是否自动记录 below is a string, and nothing in the class keeps the two
        /// consistent.
        /// </summary>
        private int _自动记录;
        /// <summary>
        /// 自动记录
        /// </summary>
        public int 自动记录
        {
            get { return _自动记录; }
            set { _自动记录 = value; OnPropertyChanged("自动记录"); }
        }
        private string _操作员;
        /// <summary>
        /// 操作员
        /// </summary>
        public string 操作员
        {
            get { return _操作员; }
            set { _操作员 = value; OnPropertyChanged("操作员"); }
        }
        private string _备注;
        /// <summary>
        /// 备注
        /// </summary>
        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged("备注"); }
        }
        /// <summary>
        /// 已作废 is text here, and Query_资金流水 also sends its void filter as the text 是 or 否.
        /// </summary>
        private string _已作废;
        /// <summary>
        /// 已作废
        /// </summary>
        public string 已作废
        {
            get { return _已作废; }
            set { _已作废 = value; OnPropertyChanged("已作废"); }
        }
        private string _是否统计为费用;
        /// <summary>
        /// 是否统计为费用
        /// </summary>
        public string 是否统计为费用
        {
            get { return _是否统计为费用; }
            set { _是否统计为费用 = value; OnPropertyChanged("是否统计为费用"); }
        }
        private string _是否自动记录;
        /// <summary>
        /// 是否自动记录
        /// </summary>
        public string 是否自动记录
        {
            get { return _是否自动记录; }
            set { _是否自动记录 = value; OnPropertyChanged("是否自动记录"); }
        }


    }

    /// <summary>
    /// 日记账流水  合计
    /// </summary>
    public class ZiJinLiuShui_HeJi : BindableObject
    {
        /// <summary>
        /// 记录数 is declared decimal, so code that needs an int count must convert it.
        /// </summary>
        private decimal _记录数;
        /// <summary>
        /// 记录数
        /// </summary>
        public decimal 记录数
        {
            get { return _记录数; }
            set { _记录数 = value; OnPropertyChanged("记录数"); }
        }
        /// <summary>
        /// Query_资金流水_合计 returns this object. Being decimal, the total keeps exact fractional
        /// amounts without binary floating-point rounding.
        /// </summary>
        private decimal _不含作废的总金额;
        /// <summary>
        /// 不含作废的总金额
        /// </summary>
        public decimal 不含作废的总金额
        {
            get { return _不含作废的总金额; }
            set { _不含作废的总金额 = value; OnPropertyChanged("不含作废的总金额"); }
        }
    }

    #endregion

    #region 资产
    /// <summary>
    /// This is the entry type of the lists from Query_付款方式 and Query_收款方式. The helpers in
    /// Biz_财务_资金管理 pick entries from these lists by 名称 or 资产分类ID and test them with is现金, is全额欠款
    /// and the other is methods.
    /// </summary>
    public class FinanceZiChan:BindableObject
    {
        /// <summary>
        /// The helper tests compare 名称 with exact string equality, so 现金 with an extra space does
        /// not count as cash.
        /// </summary>
        private string _名称;
        /// <summary>
        /// 名称
        /// </summary>
        public string 名称
        {
            get { return _名称; }
            set { _名称 = value; OnPropertyChanged("名称"); }
        }
        /// <summary>
        /// A 资产分类ID of -1 makes is全额欠款 return true.
        /// </summary>
        private int _资产分类ID;
        /// <summary>
        /// 资产分类ID
        /// </summary>
        public int 资产分类ID
        {
            get { return _资产分类ID; }
            set { _资产分类ID = value; OnPropertyChanged("资产分类ID"); }
        }
    }
    /// <summary>
    /// 财务_资产
    /// </summary>
    public class FundManagement:BindableObject
    {
        /// <summary>
        /// Holds the same three amounts as ZiJinGaiShu in a separate type, so values move between
        /// the two only by copying.
        /// </summary>
        private decimal _现金;
        /// <summary>
        /// 现金
        /// </summary>
        public decimal 现金
        {
            get { return _现金; }
            set { _现金 = value; OnPropertyChanged("现金"); }
        }
        private decimal _银行;
        /// <summary>
        /// 银行
        /// </summary>
        public decimal 银行
        {
            get { return _银行; }
            set { _银行 = value; OnPropertyChanged("银行"); }
        }
        private decimal _固定资产;
        /// <summary>
        /// 固定资产
        /// </summary>
        public decimal 固定资产
        {
            get { return _固定资产; }
            set { _固定资产 = value; OnPropertyChanged("固定资产"); }
        }

    }
    /// <summary>
    /// 资产总情况
    /// </summary>
    public class MoreFund:BindableObject
    {
        /// <summary>
        /// Holds the first three amounts of ZiJinMingXi, without the advance totals or 总资产.
        /// </summary>
        private decimal _库存商品;
        /// <summary>
        /// 库存商品
        /// </summary>
        public decimal 库存商品
        {
            get { return _库存商品; }
            set { _库存商品 = value; OnPropertyChanged("库存商品"); }
        }
        private decimal _总应收款;
        /// <summary>
        /// 总应收款
        /// </summary>
        public decimal 总应收款
        {
            get { return _总应收款; }
            set { _总应收款 = value; OnPropertyChanged("总应收款"); }
        }
        private decimal _总应付款;
        /// <summary>
        /// 总应付款
        /// </summary>
        public decimal 总应付款
        {
            get { return _总应付款; }
            set { _总应付款 = value; OnPropertyChanged("总应付款"); }
        }
    }
    /// <summary>
    /// 财务_资产
    /// </summary>
    public class Finance_ZiChan : BindableObject
    {
        /// <summary>
        /// This is the row type of Query_资产 and Query_资产ByID. The int defaults to 0, which
        /// Query_资产ByID and Delete_资产 reject as an ID.
        /// </summary>
        private int _资产分类ID;
        /// <summary>
        /// 资产ID
        /// </summary>
        public int 资产分类ID
        {
            get { return _资产分类ID; }
            set { _资产分类ID = value; OnPropertyChanged("资产分类ID"); }
        }
        private string _资产类别;
        /// <summary>
        /// 资产类别
        /// </summary>
        public string 资产类别
        {
            get { return _资产类别; }
            set { _资产类别 = value; OnPropertyChanged("资产类别"); }
        }
        private string _名称;
        /// <summary>
        /// 名称
        /// </summary>
        public string 名称
        {
            get { return _名称; }
            set { _名称 = value; OnPropertyChanged("名称"); }
        }
        /// <summary>
        /// Save_资产 sends a SaveFinance_ZiChan, which has only 资产分类ID, 名称, 备注 and 停用, so 金额, 资产类别
        /// and 图片编号 are never sent by that method.
        /// </summary>
        private decimal _金额;
        /// <summary>
        /// 金额
        /// </summary>
        public decimal 金额
        {
            get { return _金额; }
            set { _金额 = value; OnPropertyChanged("金额"); }
        }
        private string _图片编号;
        /// <summary>
        /// 图片编号
        /// </summary>
        public string 图片编号
        {
            get { return _图片编号; }
            set { _图片编号 = value; OnPropertyChanged("图片编号"); }
        }
        private string _备注;
        /// <summary>
        /// 备注
        /// </summary>
        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged("备注"); }
        }
        /// <summary>
        /// 停用 is an int flag rather than a bool.
        /// </summary>
        private int _停用;
        /// <summary>
        /// 停用
        /// </summary>
        public int 停用
        {
            get { return _停用; }
            set { _停用 = value; OnPropertyChanged("停用"); }
        }
    }

    /// <summary>
    /// 保存财务资产
    /// </summary>
    public class SaveFinance_ZiChan : BindableObject
    {
        /// <summary>
        /// Save_资产 sends this object and refuses a null one, or a null or empty 名称, before any
        /// request.
        /// </summary>
        private int _资产分类ID;
        /// <summary>
        /// 资产ID
        /// </summary>
        public int 资产分类ID
        {
            get { return _资产分类ID; }
            set { _资产分类ID = value; OnPropertyChanged("资产分类ID"); }
        }
        private string _名称;
        /// <summary>
        /// 名称
        /// </summary>
        public string 名称
        {
            get { return _名称; }
            set { _名称 = value; OnPropertyChanged("名称"); }
        }
        private string _备注;
        /// <summary>
        /// 备注
        /// </summary>
        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged("备注"); }
        }
        private int _停用;
        /// <summary>
        /// 停用
        /// </summary>
        public int 停用
        {
            get { return _停用; }
            set { _停用 = value; OnPropertyChanged("停用"); }
        }
    }

    #endregion


    #region  记收入支出
    /// <summary>
    /// 记收入支出类
    /// </summary>
    public class JiShouRuZhiChu : BindableObject
    {
        /// <summary>
        /// Save_记收入支出 sends this object whole, with no client-side checks, so a 0 经营分类ID or 资产分类ID
        /// reaches the server as given.
        /// </summary>
        private int _经营分类ID;
        /// <summary>
        /// 经营分类ID
        /// </summary>
        public int 经营分类ID
        {
            get { return _经营分类ID; }
            set { _经营分类ID = value; OnPropertyChanged("经营分类ID"); }
        }
        private int _资产分类ID;
        /// <summary>
        /// 资产分类ID
        /// </summary>
        public int 资产分类ID
        {
            get { return _资产分类ID; }
            set { _资产分类ID = value; OnPropertyChanged("资产分类ID"); }
        }
        /// <summary>
        /// 日期 is a non-nullable DateTime and stays DateTime.MinValue if the caller does not set it
        /// before saving.
        /// </summary>
        private DateTime _日期;
        /// <summary>
        /// 日期
        /// </summary>
        public DateTime 日期
        {
            get { return _日期; }
            set { _日期 = value; OnPropertyChanged("日期"); }
        }
        /// <summary>
        /// The class enforces no sign or range on 金额.
        /// </summary>
        private decimal _金额;
        /// <summary>
        /// 金额
        /// </summary>
        public decimal 金额
        {
            get { return _金额; }
            set { _金额 = value; OnPropertyChanged("金额"); }
        }
        private string _经办人;
        /// <summary>
        /// 经办人
        /// </summary>
        public string 经办人
        {
            get { return _经办人; }
            set { _经办人 = value; OnPropertyChanged("经办人"); }
        }
        private string _操作员;
        /// <summary>
        /// 操作员
        /// </summary>
        public string 操作员
        {
            get { return _操作员; }
            set { _操作员 = value; OnPropertyChanged("操作员"); }
        }
        private string _备注;
        /// <summary>
        /// 备注
        /// </summary>
        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged("备注"); }
        }


    }
    #endregion

    #region 记流转
    /// <summary>
    /// 记流转类
    /// </summary>
    public class JiLiuZhuan : BindableObject
    {
        /// <summary>
        /// Save_记流转 sends this object. The target ID is declared before the source, but both are
        /// independent properties and their order has no effect.
        /// </summary>
        private int _到资产分类ID;
        /// <summary>
        /// 到资产分类ID
        /// </summary>
        public int 到资产分类ID
        {
            get { return _到资产分类ID; }
            set { _到资产分类ID = value; OnPropertyChanged("到资产分类ID"); }
        }
        /// <summary>
        /// 从资产分类ID and 到资产分类ID may hold the same value, and nothing here prevents it.
        /// </summary>
        private int _从资产分类ID;
        /// <summary>
        /// 从资产分类ID
        /// </summary>
        public int 从资产分类ID
        {
            get { return _从资产分类ID; }
            set { _从资产分类ID = value; OnPropertyChanged("从资产分类ID"); }
        }
        private DateTime _日期;
        /// <summary>
        /// 日期
        /// </summary>
        public DateTime 日期
        {
            get { return _日期; }
            set { _日期 = value; OnPropertyChanged("日期"); }
        }
        /// <summary>
        /// 金额 is a decimal with no range check, either in this class or in Save_记流转.
        /// </summary>
        private decimal _金额;
        /// <summary>
        /// 金额
        /// </summary>
        public decimal 金额
        {
            get { return _金额; }
            set { _金额 = value; OnPropertyChanged("金额"); }
        }
        /// <summary>
        /// 经办人 and 操作员 are both free text, and neither is checked against a list of users here.
        /// </summary>
        private string _经办人;
        /// <summary>
        /// 经办人
        /// </summary>
        public string 经办人
        {
            get { return _经办人; }
            set { _经办人 = value; OnPropertyChanged("经办人"); }
        }
        private string _操作员;
        /// <summary>
        /// 操作员
        /// </summary>
        public string 操作员
        {
            get { return _操作员; }
            set { _操作员 = value; OnPropertyChanged("操作员"); }
        }
        private string _备注;
        /// <summary>
        /// 备注
        /// </summary>
        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged("备注"); }
        }
    }
    #endregion

   
    #region 预收预付款
    /// <summary>
    /// 预收预付款收款类
    /// </summary>
    public class YuShouFuKuan : ShouFuKuan
    {

    }

    #endregion
}
