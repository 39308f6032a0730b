/*
 * Defines three binding models: a row type shaped like LossOverflow_Piao, a container pairing one
 * LossOverflow_Piao with a list of Query_ZhangIn items, and a third type with fields keyed by
 * 入库帐ID. Each property stores into a backing field and raises PropertyChanged under a literal
 * name, with no validation or derived values. Query_LossOverflow_Zhang is the only type with a
 * constructor, which fixes a per-instance Guid and sets 有效期 before any caller assigns fields.
 */
using System;
using System.Collections.Generic;

namespace Business
{
    /// <summary>
    /// Unlike LossOverflow_Piao, this type lacks 付款方式 and adds 仓库名称; there is no conversion between
    /// the two, so copying means assigning each shared property.
    /// </summary>
    public class Query_LossOverflow_Piao:Xamarin.Forms.BindableObject
    {
        int _入库票ID;
        /// <summary>
        /// 编号
        /// </summary>
        public int 入库票ID
        {
            get { return _入库票ID; }
            set { _入库票ID = value; OnPropertyChanged("入库票ID"); }
        }

        int _仓库ID;
        /// <summary>
        /// 仓库号
        /// </summary>
        public int 仓库ID
        {
            get { return _仓库ID; }
            set { _仓库ID = value; OnPropertyChanged("仓库ID"); }
        }

        string _入库方式;
        /// <summary>
        /// 入库方式
        /// </summary>
        public string 入库方式
        {
            get { return _入库方式; }
            // 入库方式 and 票状态 are free strings; no set of allowed values is enforced here.
            set { _入库方式 = value; OnPropertyChanged("入库方式"); }
        }

        DateTime _日期;
        /// <summary>
        /// 日期
        /// </summary>
        public DateTime 日期
        {
            get { return _日期; }
            set { _日期 = value; OnPropertyChanged("日期"); }
        }

        string _票号;
        /// <summary>
        /// 票号
        /// </summary>
        public string 票号
        {
            get { return _票号; }
            set { _票号 = value; OnPropertyChanged("票号"); }
        }

        DateTime _时间;
        /// <summary>
        /// 时间
        /// </summary>
        public DateTime 时间
        {
            get { return _时间; }
            set { _时间 = value; OnPropertyChanged("时间"); }
        }

        string _操作员;
        /// <summary>
        /// 操作员
        /// </summary>
        public string 操作员
        {
            get { return _操作员; }
            set { _操作员 = value; OnPropertyChanged("操作员"); }
        }

        int _品种数;
        /// <summary>
        /// 品种数
        /// </summary>
        public int 品种数
        {
            get { return _品种数; }
            set { _品种数 = value; OnPropertyChanged("品种数"); }
        }

        decimal _入库金额;
        /// <summary>
        /// 入库金额
        /// </summary>
        public decimal 入库金额
        {
            get { return _入库金额; }
            set { _入库金额 = value; OnPropertyChanged("入库金额"); }
        }

        string _票状态;
        /// <summary>
        /// 票据状态
        /// </summary>
        public string 票状态
        {
            get { return _票状态; }
            set { _票状态 = value; OnPropertyChanged("票状态"); }
        }

        string _备注;
        /// <summary>
        /// 备注
        /// </summary>
        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged("备注"); }
        }

        string _仓库名称;
        /// <summary>
        /// 仓库名称
        /// </summary>
        public string 仓库名称
        {
            get { return _仓库名称; }
            set { _仓库名称 = value; OnPropertyChanged("仓库名称"); }
        }
    }

    /// <summary>
    /// Both piao and zhang start as null until assigned, so bound views must cope with a null
    /// record and a null list.
    /// </summary>
    public class Query_LossOverflow_ByID : Xamarin.Forms.BindableObject
    {
        /// <summary>
        /// 小票
        /// </summary>
        LossOverflow_Piao _piao;
        public LossOverflow_Piao piao
        {
            get { return _piao; }
            // Replacing piao notifies under "piao", but changes to the held LossOverflow_Piao's
            // own properties are raised by that object, not by this container.
            set { _piao = value; OnPropertyChanged("piao"); }
        }
        /// <summary>
        /// 帐目
        /// </summary>
        IList<Query_ZhangIn> _zhang;
        public IList<Query_ZhangIn> zhang
        {
            get { return _zhang; }
            // Only assigning a new list raises "zhang" here; adding or removing items through the
            // IList bypasses this setter, so a view learns of them only if the list itself reports
            // changes.
            set { _zhang = value; OnPropertyChanged("zhang"); }
        }
    }

    /// <summary>
    /// Its Guid gives each instance an identity separate from 入库帐ID, so two instances that both
    /// hold 入库帐ID 0 still differ by Guid.
    /// </summary>
    public class Query_LossOverflow_Zhang:Xamarin.Forms.BindableObject
    {

        public Query_LossOverflow_Zhang()
        {
            // Guid is set once here and its setter is private, so outside code cannot change it;
            // the PropertyChanged raised now reaches no handler, since none can be attached before
            // the constructor returns.
            Guid = System.Guid.NewGuid().ToString();
            // DateTime.MinValue is also the value the field holds by default, so 有效期 reads
            // MinValue until a caller sets a real date.
            有效期 = DateTime.MinValue;
        }
        string _Guid;
        public string Guid
        {
            get { return _Guid; }
            private set { _Guid = value; OnPropertyChanged("Guid"); }
        }
        int _入库帐ID;
        /// <summary>
        /// 编号
        /// </summary>
        public int 入库帐ID
        {
            get { return _入库帐ID; }
            set { _入库帐ID = value; OnPropertyChanged("入库帐ID"); }
        }

        int _入库票ID;
        /// <summary>
        /// 票号
        /// </summary>
        public int 入库票ID
        {
            get { return _入库票ID; }
            // Holds an int named like the key of Query_LossOverflow_Piao; no check here ties it to
            // any such record.
            set { _入库票ID = value; OnPropertyChanged("入库票ID"); }
        }

        int _商品ID;
        /// <summary>
        /// 商品ID
        /// </summary>
        public int 商品ID
        {
            get { return _商品ID; }
            set { _商品ID = value; OnPropertyChanged("商品ID"); }
        }

        int _序号;
        /// <summary>
        /// 序号
        /// </summary>
        public int 序号
        {
            get { return _序号; }
            // 序号 has no uniqueness or ordering enforced here; two instances may both hold 序号 3.
            set { _序号 = value; OnPropertyChanged("序号"); }
        }

        DateTime _时间;
        /// <summary>
        /// 时间
        /// </summary>
        public DateTime 时间
        {
            get { return _时间; }
            set { _时间 = value; OnPropertyChanged("时间"); }
        }

        decimal _数量;
        /// <summary>
        /// 数量
        /// </summary>
        public decimal 数量
        {
            get { return _数量; }
            set { _数量 = value; OnPropertyChanged("数量"); }
        }

        decimal _进价;
        /// <summary>
        /// 进价
        /// </summary>
        public decimal 进价
        {
            get { return _进价; }
            set { _进价 = value; OnPropertyChanged("进价"); }
        }

        decimal _金额;
        /// <summary>
        /// 金额
        /// </summary>
        public decimal 金额
        {
            get { return _金额; }
            // 金额 is stored, not derived: setting 数量 to 4 and 进价 to 2.5 leaves 金额 unchanged, so a
            // caller that needs the product 10 must assign it.
            set { _金额 = value; OnPropertyChanged("金额"); }
        }

        string _批号;
        /// <summary>
        /// 批号
        /// </summary>
        public string 批号
        {
            get { return _批号; }
            set { _批号 = value; OnPropertyChanged("批号"); }
        }

        decimal _副数量;
        /// <summary>
        /// 副数量
        /// </summary>
        public decimal 副数量
        {
            get { return _副数量; }
            // 副数量 and 副单位 are not converted from 数量 and 单位; each is filled on its own.
            set { _副数量 = value; OnPropertyChanged("副数量"); }
        }

        string _序列号;
        /// <summary>
        /// 序列号
        /// </summary>
        public string 序列号
        {
            get { return _序列号; }
            // 序列号 is a single string; no splitting or counting against 数量 happens here.
            set { _序列号 = value; OnPropertyChanged("序列号"); }
        }

        DateTime _有效期;
        /// <summary>
        /// 商品的有效期
        /// </summary>
        public DateTime 有效期
        {
            get { return _有效期; }
            set { _有效期 = value; OnPropertyChanged("有效期"); }
        }

        string _帐备注;
        /// <summary>
        /// 备注
        /// </summary>
        public string 帐备注
        {
            get { return _帐备注; }
            set { _帐备注 = value; OnPropertyChanged("帐备注"); }
        }

        int _帐供应商ID;
        /// <summary>
        /// 供应商ID
        /// </summary>
        public int 帐供应商ID
        {
            get { return _帐供应商ID; }
            set { _帐供应商ID = value; OnPropertyChanged("帐供应商ID"); }
        }

        string _品名;
        /// <summary>
        /// 品名
        /// </summary>
        public string 品名
        {
            get { return _品名; }
            set { _品名 = value; OnPropertyChanged("品名"); }
        }

        string _规格;
        /// <summary>
        /// 规格
        /// </summary>
        public string 规格
        {
            get { return _规格; }
            set { _规格 = value; OnPropertyChanged("规格"); }
        }

        string _单位;
        /// <summary>
        /// 零售单位
        /// </summary>
        public string 单位
        {
            get { return _单位; }
            set { _单位 = value; OnPropertyChanged("单位"); }
        }

        string _拼音码;
        /// <summary>
        /// 拼音码
        /// </summary>
        public string 拼音码
        {
            get { return _拼音码; }
            set { _拼音码 = value; OnPropertyChanged("拼音码"); }
        }

        string _条码;
        /// <summary>
        /// 条码
        /// </summary>
        public string 条码
        {
            get { return _条码; }
            set { _条码 = value; OnPropertyChanged("条码"); }
        }

        string _品牌;
        /// <summary>
        /// 品牌
        /// </summary>
        public string 品牌
        {
            get { return _品牌; }
            set { _品牌 = value; OnPropertyChanged("品牌"); }
        }
        string _仓库名称;
        /// <summary>
        /// 仓库名称
        /// </summary>
        public string 仓库名称
        {
            get { return _仓库名称; }
            // 仓库名称 is carried here without a 仓库ID, so it is plain text set by the caller.
            set { _仓库名称 = value; OnPropertyChanged("仓库名称"); }
        }

        string _副单位;
        /// <summary>
        /// 副单位
        /// </summary>
        public string 副单位
        {
            get { return _副单位; }
            set { _副单位 = value; OnPropertyChanged("副单位"); }
        }

        string _商家编码;
        /// <summary>
        /// 商家编码
        /// </summary>
        public string 商家编码
        {
            get { return _商家编码; }
            set { _商家编码 = value; OnPropertyChanged("商家编码"); }
        }
        string _商品备注;
        /// <summary>
        /// 商品备注 and 帐备注 are separate fields, so setting one never changes the other.
        /// </summary>
        public string 商品备注
        {
            get { return _商品备注; }
            set { _商品备注 = value; OnPropertyChanged("商品备注"); }
        }
    }
}
