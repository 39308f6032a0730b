/*
 * Holds one record keyed by 入库票ID as bindable fields on a Xamarin.Forms.BindableObject, so a page
 * bound to it refreshes when a value is assigned. Each property stores into its own backing field
 * and then calls OnPropertyChanged with its own name as a literal string. Nothing is validated,
 * derived or shared between properties, and fields can be assigned in any order.
 */
using System;

namespace Business
{
    /// <summary>
    /// Until assigned, the ints, 品种数 and 入库金额 read 0, 日期 and 时间 read DateTime.MinValue, and every
    /// string reads null, so bound views must cope with null text.
    /// </summary>
    public class LossOverflow_Piao : Xamarin.Forms.BindableObject
    {
        int _入库票ID;
        /// <summary>
        /// 编号
        /// </summary>
        public int 入库票ID
        {
            get { return _入库票ID; }
            // The setter raises PropertyChanged even when the new value equals the old one, so
            // assigning 入库票ID = 7 twice notifies listeners twice.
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
            // The string passed to OnPropertyChanged must match the property name exactly;
            // renaming 入库金额 without changing the literal leaves bound views showing the old
            // amount.
            set { _入库金额 = value; OnPropertyChanged("入库金额"); }
        }

        string _付款方式;
        /// <summary>
        /// 付款方式
        /// </summary>
        public string 付款方式
        {
            get { return _付款方式; }
            set { _付款方式 = value; OnPropertyChanged("付款方式"); }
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
    }
}
