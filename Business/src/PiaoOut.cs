/*
 * One bindable sales ticket header, holding keys that link it to a customer and a warehouse, text
 * fields, the date and the money figures. Every figure is stored as assigned. Nothing here derives
 * 收款额, 优惠额 or 本次积分 from 销售金额, so keeping them consistent is up to the code that fills the ticket.
 * PiaoOutZhangOutCustomerQuery bundles one of these with its detail lines and its customer.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 销售票
    /// </summary>
    public class PiaoOut : BindableObject
    {
        private int _销售票ID;
        public int 销售票ID
        {
            get { return _销售票ID; }
            set { _销售票ID = value; OnPropertyChanged("销售票ID"); }
        }

        /// <summary>
        /// 顾客ID and 仓库ID are numeric keys, whereas 业务员 and 收款员 below are stored as text, not IDs.
        /// </summary>
        private int _顾客ID;
        public int 顾客ID
        {
            get { return _顾客ID; }
            set { _顾客ID = value; OnPropertyChanged("顾客ID"); }
        }

        private int _仓库ID;
        public int 仓库ID
        {
            get { return _仓库ID; }
            set { _仓库ID = value; OnPropertyChanged("仓库ID"); }
        }

        private string _票号;
        public string 票号
        {
            get { return _票号; }
            set { _票号 = value; OnPropertyChanged("票号"); }
        }

        private string _业务员;
        public string 业务员
        {
            get { return _业务员; }
            set { _业务员 = value; OnPropertyChanged("业务员"); }
        }

        private string _备注;
        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged("备注"); }
        }

        private string _票状态;
        public string 票状态
        {
            get { return _票状态; }
            set { _票状态 = value; OnPropertyChanged("票状态"); }
        }

        private string _收款员;
        public string 收款员
        {
            get { return _收款员; }
            set { _收款员 = value; OnPropertyChanged("收款员"); }
        }

        /// <summary>
        /// 日期 is DateTime.MinValue until it is assigned.
        /// </summary>
        private DateTime _日期;
        public DateTime 日期
        {
            get { return _日期; }
            set { _日期 = value; OnPropertyChanged("日期"); }
        }

        private decimal _销售金额;
        public decimal 销售金额
        {
            get { return _销售金额; }
            set { _销售金额 = value; OnPropertyChanged("销售金额"); }
        }

        private decimal _收款额;
        public decimal 收款额
        {
            get { return _收款额; }
            set { _收款额 = value; OnPropertyChanged("收款额"); }
        }

        /// <summary>
        /// 收银 and 收款额 are separate decimals, and this class keeps no relation between them.
        /// </summary>
        private decimal _收银;
        public decimal 收银
        {
            get { return _收银; }
            set { _收银 = value; OnPropertyChanged("收银"); }
        }

        private decimal _优惠额;
        public decimal 优惠额
        {
            get { return _优惠额; }
            set { _优惠额 = value; OnPropertyChanged("优惠额"); }
        }

        private decimal _本次积分;
        public decimal 本次积分
        {
            get { return _本次积分; }
            set { _本次积分 = value; OnPropertyChanged("本次积分"); }
        }
    }
}
