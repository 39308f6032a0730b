/*
 * Bindable sale detail line holding product description, batch data, prices, quantity and amounts,
 * plus a Guid that the constructor fills. Every property of SaveZhangOut has a same-named,
 * same-typed counterpart here, so a saved line can be copied in or out by name. The extra
 * properties (Guid, 品名, 规格, 品牌, 单位, 条码, 时间 and 图片) have no counterpart there. Each setter stores
 * the value and raises PropertyChanged under its own name, and Clone returns a shallow copy.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 销售明细行
    /// </summary>
    public class ZhangOutQuery : BindableObject
    {
        /// <summary>
        /// 每行新建时生成自己的Guid，列表中按Guid找行
        /// </summary>
        public ZhangOutQuery()
        {
            // The type is written as System.Guid because inside this class the name Guid refers to
            // the string property. Going through the setter also raises PropertyChanged for Guid.
            Guid = System.Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Stored as a string. Each new instance gets a fresh value, but the setter accepts any
        /// text, so assigning a duplicate makes two rows indistinguishable by Guid.
        /// </summary>
        private string _Guid;
        public string Guid
        {
            get { return _Guid; }
            set { _Guid = value; OnPropertyChanged("Guid"); }
        }

        private int _销售帐ID;
        public int 销售帐ID
        {
            get { return _销售帐ID; }
            set { _销售帐ID = value; OnPropertyChanged("销售帐ID"); }
        }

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

        private int _帐供应商ID;
        public int 帐供应商ID
        {
            get { return _帐供应商ID; }
            set { _帐供应商ID = value; OnPropertyChanged("帐供应商ID"); }
        }

        /// <summary>
        /// An int rather than a bool, matching SaveZhangOut; nothing here limits its values.
        /// </summary>
        private int _赠品标志;
        public int 赠品标志
        {
            get { return _赠品标志; }
            set { _赠品标志 = value; OnPropertyChanged("赠品标志"); }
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

        private string _批号;
        public string 批号
        {
            get { return _批号; }
            set { _批号 = value; OnPropertyChanged("批号"); }
        }

        private string _序列号;
        public string 序列号
        {
            get { return _序列号; }
            set { _序列号 = value; OnPropertyChanged("序列号"); }
        }

        private string _帐备注;
        public string 帐备注
        {
            get { return _帐备注; }
            set { _帐备注 = value; OnPropertyChanged("帐备注"); }
        }

        /// <summary>
        /// Both DateTime fields are non-nullable, so unset values read DateTime.MinValue.
        /// </summary>
        private DateTime _有效期;
        public DateTime 有效期
        {
            get { return _有效期; }
            set { _有效期 = value; OnPropertyChanged("有效期"); }
        }

        private DateTime _时间;
        public DateTime 时间
        {
            get { return _时间; }
            set { _时间 = value; OnPropertyChanged("时间"); }
        }

        private decimal _进价;
        public decimal 进价
        {
            get { return _进价; }
            set { _进价 = value; OnPropertyChanged("进价"); }
        }

        private decimal _卖价;
        public decimal 卖价
        {
            get { return _卖价; }
            set { _卖价 = value; OnPropertyChanged("卖价"); }
        }

        private decimal _数量;
        public decimal 数量
        {
            get { return _数量; }
            set { _数量 = value; OnPropertyChanged("数量"); }
        }

        private decimal _折扣;
        public decimal 折扣
        {
            get { return _折扣; }
            set { _折扣 = value; OnPropertyChanged("折扣"); }
        }

        /// <summary>
        /// 销售金额, 成本金额 and 利润 are plain stored values. Changing 数量, 卖价, 进价 or 折扣 does not recompute
        /// them, so the code that edits a line must update them itself.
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

        /// <summary>
        /// Held by reference, so Clone copies the reference and the original and the copy show the
        /// same image object.
        /// </summary>
        private ImageSource _图片;
        public ImageSource 图片
        {
            get { return _图片; }
            set { _图片 = value; OnPropertyChanged("图片"); }
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy of every field, including those declared in
        /// BindableObject. The copy keeps the same Guid string, so callers that need a separate row
        /// must give it a new Guid.
        /// </summary>
        public object Clone()
        {
            return base.MemberwiseClone();
        }
    }
}
