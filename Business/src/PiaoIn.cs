/*
 * Holds one inbound stock ticket as a bindable object. Each public property stores its value in a
 * private backing field, and its setter calls OnPropertyChanged with the property's own name so
 * bound views refresh. The class does no validation or calculation: amounts such as 入库金额, 付款额, 欠款额
 * and 优惠额 are independent, and none is derived from another. Each setter raises the notification
 * even when the new value equals the old one.
 */
using Common;
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 入库票，可绑定
    /// </summary>
    public class PiaoIn : BindableObject
    {
        /// <summary>
        /// 属性_入库票ID
        /// </summary>
        private int _入库票ID;
        /// <summary>
        /// 属性_供应商ID
        /// </summary>
        private int _供应商ID;
        /// <summary>
        /// 属性_仓库ID
        /// </summary>
        private int _仓库ID;
        /// <summary>
        /// 属性_入库方式
        /// </summary>
        private string _入库方式;
        /// <summary>
        /// 属性_日期
        /// </summary>
        private DateTime _日期;
        /// <summary>
        /// 属性_票号
        /// </summary>
        private string _票号;
        /// <summary>
        /// 属性_时间
        /// </summary>
        private DateTime _时间;
        /// <summary>
        /// 属性_操作员
        /// </summary>
        private string _操作员;
        /// <summary>
        /// 属性_采购员
        /// </summary>
        private string _采购员;
        /// <summary>
        /// 属性_品种数
        /// </summary>
        private int _品种数;
        /// <summary>
        /// 属性_入库金额
        /// </summary>
        private decimal _入库金额;
        /// <summary>
        /// 属性_付款方式
        /// </summary>
        private string _付款方式;
        /// <summary>
        /// 属性_付款额
        /// </summary>
        private decimal _付款额;
        /// <summary>
        /// 属性_欠款额
        /// </summary>
        private decimal _欠款额;
        /// <summary>
        /// 属性_优惠额
        /// </summary>
        private decimal _优惠额;
        /// <summary>
        /// 属性_票状态
        /// </summary>
        private string _票状态;
        /// <summary>
        /// 属性_备注
        /// </summary>
        private string _备注;
        /// <summary>
        /// 属性_单据号
        /// </summary>
        private string _单据号;
        /// <summary>
        /// 属性_新商品标志
        /// </summary>
        private int _新商品标志;
        /// <summary>
        /// 属性_订单票ID
        /// </summary>
        private int _订单票ID;
        /// <summary>
        /// 属性_评价
        /// </summary>
        private string _评价;

        /// <summary>
        /// 属性_入库票ID
        /// </summary>
        public int 入库票ID
        {
            // Every ID field reads 0, the int default, until it is assigned.
            get
            {
                return _入库票ID;
            }
            set
            {
                _入库票ID = value;
                // The string passed to OnPropertyChanged must exactly equal the property name. A
                // rename that misses this literal leaves bindings on the new name without updates.
                OnPropertyChanged("入库票ID");
            }
        }

        /// <summary>
        /// 属性_供应商ID
        /// </summary>
        public int 供应商ID
        {
            get
            {
                return _供应商ID;
            }
            set
            {
                // Each setter assigns the field before raising the event, so handlers that read
                // the property see the new value.
                _供应商ID = value;
                OnPropertyChanged("供应商ID");
            }
        }

        /// <summary>
        /// 属性_仓库ID
        /// </summary>
        public int 仓库ID
        {
            get
            {
                return _仓库ID;
            }
            set
            {
                _仓库ID = value;
                OnPropertyChanged("仓库ID");
            }
        }

        /// <summary>
        /// 属性_入库方式
        /// </summary>
        public string 入库方式
        {
            get
            {
                return _入库方式;
            }
            set
            {
                _入库方式 = value;
                OnPropertyChanged("入库方式");
            }
        }

        /// <summary>
        /// 属性_日期
        /// </summary>
        public DateTime 日期
        {
            // 日期 is a non-nullable DateTime, so an unset date reads as DateTime.MinValue rather
            // than null. Query_PiaoIn uses DateTime? for the same field.
            get
            {
                return _日期;
            }
            set
            {
                _日期 = value;
                OnPropertyChanged("日期");
            }
        }

        /// <summary>
        /// 属性_票号
        /// </summary>
        public string 票号
        {
            get
            {
                return _票号;
            }
            set
            {
                _票号 = value;
                OnPropertyChanged("票号");
            }
        }

        /// <summary>
        /// 属性_时间
        /// </summary>
        public DateTime 时间
        {
            get
            {
                return _时间;
            }
            set
            {
                // 时间 is kept as a separate DateTime from 日期, and nothing here keeps the two in
                // step.
                _时间 = value;
                OnPropertyChanged("时间");
            }
        }

        /// <summary>
        /// 属性_操作员
        /// </summary>
        public string 操作员
        {
            get
            {
                return _操作员;
            }
            set
            {
                _操作员 = value;
                OnPropertyChanged("操作员");
            }
        }

        /// <summary>
        /// 属性_采购员
        /// </summary>
        public string 采购员
        {
            get
            {
                return _采购员;
            }
            set
            {
                _采购员 = value;
                OnPropertyChanged("采购员");
            }
        }

        /// <summary>
        /// 属性_品种数
        /// </summary>
        public int 品种数
        {
            get
            {
                return _品种数;
            }
            set
            {
                // 品种数 is stored as given and is not counted from any line list.
                _品种数 = value;
                OnPropertyChanged("品种数");
            }
        }

        /// <summary>
        /// 属性_入库金额
        /// </summary>
        public decimal 入库金额
        {
            get
            {
                return _入库金额;
            }
            set
            {
                // Setting 入库金额 does not update 付款额 or 欠款额; the caller sets each one.
                _入库金额 = value;
                OnPropertyChanged("入库金额");
            }
        }

        /// <summary>
        /// 属性_付款方式
        /// </summary>
        public string 付款方式
        {
            get
            {
                return _付款方式;
            }
            set
            {
                _付款方式 = value;
                OnPropertyChanged("付款方式");
            }
        }

        /// <summary>
        /// 属性_付款额
        /// </summary>
        public decimal 付款额
        {
            get
            {
                return _付款额;
            }
            set
            {
                _付款额 = value;
                OnPropertyChanged("付款额");
            }
        }

        /// <summary>
        /// 属性_欠款额
        /// </summary>
        public decimal 欠款额
        {
            get
            {
                return _欠款额;
            }
            set
            {
                // Stored, not computed. With 入库金额 100, 付款额 70 and 优惠额 10, 欠款额 keeps whatever was
                // last assigned until a caller sets it.
                _欠款额 = value;
                OnPropertyChanged("欠款额");
            }
        }

        /// <summary>
        /// 属性_优惠额
        /// </summary>
        public decimal 优惠额
        {
            get
            {
                return _优惠额;
            }
            set
            {
                _优惠额 = value;
                OnPropertyChanged("优惠额");
            }
        }

        /// <summary>
        /// 属性_票状态
        /// </summary>
        public string 票状态
        {
            get
            {
                return _票状态;
            }
            set
            {
                // 票状态 and 入库方式 are plain strings, so any text is accepted, whereas the sales
                // queries in this project use enums for status.
                _票状态 = value;
                OnPropertyChanged("票状态");
            }
        }

        /// <summary>
        /// 属性_备注
        /// </summary>
        public string 备注
        {
            get
            {
                return _备注;
            }
            set
            {
                _备注 = value;
                OnPropertyChanged("备注");
            }
        }

        /// <summary>
        /// 属性_单据号
        /// </summary>
        public string 单据号
        {
            get
            {
                return _单据号;
            }
            set
            {
                // 单据号 and 票号 are separate string fields; neither is generated or checked here.
                _单据号 = value;
                OnPropertyChanged("单据号");
            }
        }

        /// <summary>
        /// 属性_新商品标志
        /// </summary>
        public int 新商品标志
        {
            get
            {
                return _新商品标志;
            }
            set
            {
                // 新商品标志 is an int, not a bool, so values other than 0 and 1 are stored as given.
                _新商品标志 = value;
                OnPropertyChanged("新商品标志");
            }
        }

        /// <summary>
        /// 属性_订单票ID
        /// </summary>
        public int 订单票ID
        {
            get
            {
                return _订单票ID;
            }
            set
            {
                // 订单票ID holds a ticket ID as an int, like 入库票ID, and reads 0 until set.
                _订单票ID = value;
                OnPropertyChanged("订单票ID");
            }
        }

        /// <summary>
        /// 属性_评价
        /// </summary>
        public string 评价
        {
            get
            {
                return _评价;
            }
            set
            {
                // This is the last property. Any field added to the class needs the same backing
                // field and OnPropertyChanged pattern for bindings to see it.
                _评价 = value;
                OnPropertyChanged("评价");
            }
        }
    }
}
