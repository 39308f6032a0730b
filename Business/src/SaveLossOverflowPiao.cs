/*
 * Bindable header of a loss/overflow voucher, which Biz_库存_报损报溢.Save_票 sends as its piao
 * parameter. Each setter stores the value and raises OnPropertyChanged with the property's own
 * name, even when the value is unchanged.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    public class SaveLossOverflowPiao : BindableObject
    {
        /// <summary>
        /// Defaults to 0; Save_票 takes the saved ID from the server result, not from this field.
        /// </summary>
        private Int32 _入库票ID;
        public Int32 入库票ID
        {
            set
            {
                _入库票ID = value;
                this.OnPropertyChanged("入库票ID");
            }
            get
            {
                return _入库票ID;
            }
        }

        private Int32 _仓库ID;
        public Int32 仓库ID
        {
            set
            {
                _仓库ID = value;
                this.OnPropertyChanged("仓库ID");
            }
            get
            {
                return _仓库ID;
            }
        }

        /// <summary>
        /// Save_票 compares this value with the literals 报损 and 报溢 to choose the busy-state type, so
        /// it must not be null when saved.
        /// </summary>
        private String _入库方式;
        /// <summary>
        /// 入库方式
        /// </summary>
        public String 入库方式
        {
            set
            {
                _入库方式 = value;
                this.OnPropertyChanged("入库方式");
            }
            get
            {
                return _入库方式;
            }
        }

        /// <summary>
        /// Holds DateTime.MinValue until a date is assigned.
        /// </summary>
        private DateTime _日期;
        public DateTime 日期
        {
            set
            {
                _日期 = value;
                this.OnPropertyChanged("日期");
            }
            get
            {
                return _日期;
            }
        }

        private String _操作员;
        /// <summary>
        /// 操作员
        /// </summary>
        public String 操作员
        {
            set
            {
                _操作员 = value;
                this.OnPropertyChanged("操作员");
            }
            get
            {
                return _操作员;
            }
        }

        /// <summary>
        /// 品种数 and 入库金额 are stored as given; nothing here recomputes them from the detail lines.
        /// </summary>
        private Int32 _品种数;
        public Int32 品种数
        {
            set
            {
                _品种数 = value;
                this.OnPropertyChanged("品种数");
            }
            get
            {
                return _品种数;
            }
        }

        private decimal _入库金额;
        /// <summary>
        /// 入库金额
        /// </summary>
        public decimal 入库金额
        {
            set
            {
                _入库金额 = value;
                this.OnPropertyChanged("入库金额");
            }
            get
            {
                return _入库金额;
            }
        }
    }
}
