/*
 * One bindable sales-order detail line, holding the goods text, price, quantity, discount, amount
 * and notes, plus a Guid made in the constructor. 订单金额 is stored rather than computed from 售价, 数量
 * and 折扣. Clone returns a shallow copy that keeps the same Guid.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 销售订单明细行
    /// </summary>
    public class QueryZhangOutOrder : BindableObject
    {
        /// <summary>
        /// 每行新建时生成自己的Guid，列表中按Guid找行
        /// </summary>
        public QueryZhangOutOrder()
        {
            // Unlike QueryPanDianDetail, Guid has a public setter. Deserialising or JsonUtil.Copy
            // therefore replaces this fresh value with the one from the JSON, and callers can
            // reassign it.
            Guid = System.Guid.NewGuid().ToString();
        }

        private string _Guid;
        public string Guid
        {
            get { return _Guid; }
            set { _Guid = value; OnPropertyChanged("Guid"); }
        }

        /// <summary>
        /// 订单帐ID stays 0 on a line created here. The Guid, by contrast, exists before any ID is
        /// assigned.
        /// </summary>
        private int _订单帐ID;
        public int 订单帐ID
        {
            get { return _订单帐ID; }
            set { _订单帐ID = value; OnPropertyChanged("订单帐ID"); }
        }

        private int _商品ID;
        public int 商品ID
        {
            get { return _商品ID; }
            set { _商品ID = value; OnPropertyChanged("商品ID"); }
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

        private decimal _售价;
        public decimal 售价
        {
            get { return _售价; }
            set { _售价 = value; OnPropertyChanged("售价"); }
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
        /// Changing 售价, 数量 or 折扣 does not update 订单金额; whoever edits the line must set it again.
        /// </summary>
        private decimal _订单金额;
        public decimal 订单金额
        {
            get { return _订单金额; }
            set { _订单金额 = value; OnPropertyChanged("订单金额"); }
        }

        private string _帐备注;
        public string 帐备注
        {
            get { return _帐备注; }
            set { _帐备注 = value; OnPropertyChanged("帐备注"); }
        }

        private string _条码;
        public string 条码
        {
            get { return _条码; }
            set { _条码 = value; OnPropertyChanged("条码"); }
        }

        private string _商品备注;
        public string 商品备注
        {
            get { return _商品备注; }
            set { _商品备注 = value; OnPropertyChanged("商品备注"); }
        }

        private string _状态;
        public string 状态
        {
            get { return _状态; }
            set { _状态 = value; OnPropertyChanged("状态"); }
        }

        /// <summary>
        /// MemberwiseClone runs no constructor, so the copy keeps the original's Guid, and both
        /// rows then match the same Guid lookup.
        /// </summary>
        public object Clone()
        {
            return base.MemberwiseClone();
        }
    }
}
