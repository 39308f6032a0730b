/*
 * Represents one stock row carrying ids (库存ID, 商品ID, 仓库ID, 供应商ID), quantities, several prices,
 * dates and descriptive text for display through Xamarin.Forms binding. Every property follows the
 * same pattern: store into a private field, then raise PropertyChanged under a literal name.
 * Nothing is computed or checked here, so the price, amount and quantity fields stay independent
 * of one another unless the code filling the object keeps them in step.
 */
using System;

namespace Business
{
    /// <summary>
    /// The DateTime fields 入库日期, 销完日期 and 有效期 start at DateTime.MinValue, so an unassigned date
    /// cannot be told apart from an explicit MinValue.
    /// </summary>
    public  class NowLib_Query : Xamarin.Forms.BindableObject
    {
        int _库存ID;
        /// <summary>
        /// 编号
        /// </summary>
        public int 库存ID
        {
            get { return _库存ID; }
            // Notification runs synchronously inside the setter, so handlers attached to
            // PropertyChanged finish before the assignment statement returns.
            set { _库存ID = value; OnPropertyChanged("库存ID"); }
        }

        int _供应商ID;
        /// <summary>
        /// 供应商ID
        /// </summary>
        public int 供应商ID
        {
            get { return _供应商ID; }
            set { _供应商ID = value; OnPropertyChanged("供应商ID"); }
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

        int _仓库ID;
        /// <summary>
        /// 仓库ID
        /// </summary>
        public int 仓库ID
        {
            get { return _仓库ID; }
            set { _仓库ID = value; OnPropertyChanged("仓库ID"); }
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

        decimal _进价;
        /// <summary>
        /// 进价
        /// </summary>
        public decimal 进价
        {
            get { return _进价; }
            set { _进价 = value; OnPropertyChanged("进价"); }
        }

        decimal _数量;
        /// <summary>
        /// 数量
        /// </summary>
        public decimal 数量
        {
            get { return _数量; }
            // 数量 is decimal, so fractional stock such as 0.75 is held exactly, and nothing here
            // recomputes 金额 or 零售金额 when it changes.
            set { _数量 = value; OnPropertyChanged("数量"); }
        }

        DateTime _入库日期;
        /// <summary>
        /// 入库日期
        /// </summary>
        public DateTime 入库日期
        {
            get { return _入库日期; }
            set { _入库日期 = value; OnPropertyChanged("入库日期"); }
        }

        DateTime _销完日期;
        /// <summary>
        /// 销完日期
        /// </summary>
        public DateTime 销完日期
        {
            get { return _销完日期; }
            // 销完日期 is a non-nullable DateTime, so a row with no value for it carries
            // DateTime.MinValue rather than null.
            set { _销完日期 = value; OnPropertyChanged("销完日期"); }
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
            // String fields such as 条码 start as null, not empty; code that filters or compares
            // them must handle null.
            set { _条码 = value; OnPropertyChanged("条码"); }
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
        /// 单位
        /// </summary>
        public string 单位
        {
            get { return _单位; }
            set { _单位 = value; OnPropertyChanged("单位"); }
        }

        decimal _零售价;
        /// <summary>
        /// 零售价
        /// </summary>
        public decimal 零售价
        {
            get { return _零售价; }
            set { _零售价 = value; OnPropertyChanged("零售价"); }
        }

        decimal _参考售价;
        /// <summary>
        /// 参考售价
        /// </summary>
        public decimal 参考售价
        {
            get { return _参考售价; }
            set { _参考售价 = value; OnPropertyChanged("参考售价"); }
        }

        decimal _特价;
        /// <summary>
        /// 特价
        /// </summary>
        public decimal 特价
        {
            get { return _特价; }
            set { _特价 = value; OnPropertyChanged("特价"); }
        }

        decimal _预警下限;
        /// <summary>
        /// 预警下限
        /// </summary>
        public decimal 预警下限
        {
            get { return _预警下限; }
            // 预警下限 is stored as given; the class never compares it with 数量.
            set { _预警下限 = value; OnPropertyChanged("预警下限"); }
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
        string _商品备注;
        /// <summary>
        /// 商品备注
        /// </summary>
        public string 商品备注
        {
            get { return _商品备注; }
            set { _商品备注 = value; OnPropertyChanged("商品备注"); }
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
        string _分类编号;
        /// <summary>
        /// 分类编号
        /// </summary>
        public string 分类编号
        {
            get { return _分类编号; }
            set { _分类编号 = value; OnPropertyChanged("分类编号"); }
        }
        decimal _普通限价;
        /// <summary>
        /// 普通限价
        /// </summary>
        public decimal 普通限价
        {
            get { return _普通限价; }
            // 普通限价 and 最低限价 are independent decimals; the class enforces no ordering between them,
            // 进价 or 零售价, so 最低限价 may exceed 普通限价.
            set { _普通限价 = value; OnPropertyChanged("普通限价"); }
        }
        decimal _最低限价;
        /// <summary>
        /// 最低限价
        /// </summary>
        public decimal 最低限价
        {
            get { return _最低限价; }
            set { _最低限价 = value; OnPropertyChanged("最低限价"); }
        }
        string _分类;
        /// <summary>
        /// 分类
        /// </summary>
        public string 分类
        {
            get { return _分类; }
            set { _分类 = value; OnPropertyChanged("分类"); }
        }

        string _仓库名称;
        /// <summary>
        /// 仓库名称
        /// </summary>
        public string 仓库名称
        {
            get { return _仓库名称; }
            // 仓库名称 sits beside 仓库ID with no lookup between them, so changing 仓库ID leaves the name
            // as it was.
            set { _仓库名称 = value; OnPropertyChanged("仓库名称"); }
        }

        decimal _金额;
        /// <summary>
        /// 金额(用于库存统计)
        /// </summary>
        public decimal 金额
        {
            get { return _金额; }
            // 金额 and 零售金额 are plain stored values; assigning 数量 or a price does not update them,
            // so the caller must set them for statistics to match.
            set { _金额 = value; OnPropertyChanged("金额"); }
        }

        decimal _零售金额;
        /// <summary>
        /// 零售金额(用于库存统计)
        /// </summary>
        public decimal 零售金额
        {
            get { return _零售金额; }
            set { _零售金额 = value; OnPropertyChanged("零售金额"); }
        }

        decimal _副数量;
        /// <summary>
        /// 副数量
        /// </summary>
        public decimal 副数量
        {
            get { return _副数量; }
            // 副数量 and 副单位 are independent of 数量 and 单位; no conversion between them happens in this
            // class, so each pair must be filled separately.
            set { _副数量 = value; OnPropertyChanged("副数量"); }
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

        string _序列号;
        /// <summary>
        /// 序列号
        /// </summary>
        public string 序列号
        {
            get { return _序列号; }
            set { _序列号 = value; OnPropertyChanged("序列号"); }
        }
        /// <summary>
        /// 供应商名称
        /// </summary>
        string _供应商名称;
        public string 供应商名称
        {
            get { return _供应商名称; }
            set { _供应商名称 = value; OnPropertyChanged("供应商名称"); }
        }
        /// <summary>
        /// 有效期
        /// </summary>
        DateTime _有效期;
        public DateTime 有效期
        {
            get { return _有效期; }
            // 有效期 defaults to DateTime.MinValue like the other dates, since this class has no
            // constructor that sets it.
            set { _有效期 = value; OnPropertyChanged("有效期"); }
        }

        decimal _参考售价1;
        /// <summary>
        /// 参考售价1
        /// </summary>
        public decimal 参考售价1
        {
            get { return _参考售价1; }
            // 参考售价1, 参考价2 and 参考价3 are separate decimal slots alongside 参考售价, 零售价 and 特价; none
            // takes its value from another, so each reads 0 until assigned.
            set { _参考售价1 = value; OnPropertyChanged("参考售价1"); }
        }

        decimal _参考价2;
        /// <summary>
        /// 参考价2
        /// </summary>
        public decimal 参考价2
        {
            get { return _参考价2; }
            set { _参考价2 = value; OnPropertyChanged("参考价2"); }
        }

        decimal _参考价3;
        /// <summary>
        /// 参考价3
        /// </summary>
        public decimal 参考价3
        {
            get { return _参考价3; }
            set { _参考价3 = value; OnPropertyChanged("参考价3"); }
        }

        string _启用序列号;
        /// <summary>
        /// 启用序列号
        /// </summary>
        public string 启用序列号
        {
            get { return _启用序列号; }
            // 启用序列号 is a string rather than a bool, so whatever text the loader stores is kept as
            // is and no true/false reading happens here.
            set { _启用序列号 = value; OnPropertyChanged("启用序列号"); }
        }
    }
}
