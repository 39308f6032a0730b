/*
 * Holds one sales order's header as bindable properties, each setter raising PropertyChanged under
 * its own name. The customer is kept only as a name string, not an ID, and 状态 is free text that
 * nothing here checks.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 销售订单
    /// </summary>
    public class PiaoOutOrder : BindableObject
    {
        private int _订单票ID;
        public int 订单票ID
        {
            get { return _订单票ID; }
            set { _订单票ID = value; OnPropertyChanged("订单票ID"); }
        }

        private string _票号;
        public string 票号
        {
            get { return _票号; }
            set { _票号 = value; OnPropertyChanged("票号"); }
        }

        private string _顾客名称;
        public string 顾客名称
        {
            get { return _顾客名称; }
            set { _顾客名称 = value; OnPropertyChanged("顾客名称"); }
        }

        /// <summary>
        /// 交货日期 is a DateTime and defaults to DateTime.MinValue when it is never set.
        /// </summary>
        private DateTime _交货日期;
        public DateTime 交货日期
        {
            get { return _交货日期; }
            set { _交货日期 = value; OnPropertyChanged("交货日期"); }
        }

        private string _经办人;
        public string 经办人
        {
            get { return _经办人; }
            set { _经办人 = value; OnPropertyChanged("经办人"); }
        }

        private string _备注;
        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged("备注"); }
        }

        private string _状态;
        public string 状态
        {
            get { return _状态; }
            set { _状态 = value; OnPropertyChanged("状态"); }
        }

        /// <summary>
        /// 品种数 is an int count stored as assigned and is not computed from any detail lines. The
        /// same holds for the decimal 订单金额, so both must be set by whoever loads or edits the
        /// order.
        /// </summary>
        private int _品种数;
        public int 品种数
        {
            get { return _品种数; }
            set { _品种数 = value; OnPropertyChanged("品种数"); }
        }

        private decimal _订单金额;
        public decimal 订单金额
        {
            get { return _订单金额; }
            set { _订单金额 = value; OnPropertyChanged("订单金额"); }
        }
    }
}
