/*
 * Bindable detail line of a loss/overflow voucher. Save_票 requires at least one line and sends the
 * list as its zhangs parameter, alongside the header. Each setter stores the value, then raises
 * OnPropertyChanged with the property's own name.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    public class SaveLossOverflowZhang : BindableObject
    {
        /// <summary>
        /// Defaults to 0 for a line that has not been assigned an ID.
        /// </summary>
        private Int32 _入库帐ID;
        public Int32 入库帐ID
        {
            set
            {
                _入库帐ID = value;
                this.OnPropertyChanged("入库帐ID");
            }
            get
            {
                return _入库帐ID;
            }
        }

        private Int32 _商品ID;
        public Int32 商品ID
        {
            set
            {
                _商品ID = value;
                this.OnPropertyChanged("商品ID");
            }
            get
            {
                return _商品ID;
            }
        }

        /// <summary>
        /// 数量 and 进价 are decimal, so fractional quantities and prices keep exact decimal values.
        /// </summary>
        private decimal _数量;
        public decimal 数量
        {
            set
            {
                _数量 = value;
                this.OnPropertyChanged("数量");
            }
            get
            {
                return _数量;
            }
        }

        private decimal _进价;
        public decimal 进价
        {
            set
            {
                _进价 = value;
                this.OnPropertyChanged("进价");
            }
            get
            {
                return _进价;
            }
        }

        /// <summary>
        /// Held separately and not derived here: with 数量 3 and 进价 2.5, 金额 stays unchanged until
        /// something sets it to 7.5.
        /// </summary>
        private decimal _金额;
        public decimal 金额
        {
            set
            {
                _金额 = value;
                this.OnPropertyChanged("金额");
            }
            get
            {
                return _金额;
            }
        }

        /// <summary>
        /// 批号 and 帐备注 stay null until assigned.
        /// </summary>
        private String _批号;
        public String 批号
        {
            set
            {
                _批号 = value;
                this.OnPropertyChanged("批号");
            }
            get
            {
                return _批号;
            }
        }

        /// <summary>
        /// Holds DateTime.MinValue when no date has been assigned.
        /// </summary>
        private DateTime _有效期;
        public DateTime 有效期
        {
            set
            {
                _有效期 = value;
                this.OnPropertyChanged("有效期");
            }
            get
            {
                return _有效期;
            }
        }

        private String _帐备注;
        public String 帐备注
        {
            set
            {
                _帐备注 = value;
                this.OnPropertyChanged("帐备注");
            }
            get
            {
                return _帐备注;
            }
        }

        /// <summary>
        /// Defaults to 0 when no supplier is set.
        /// </summary>
        private Int32 _帐供应商ID;
        public Int32 帐供应商ID
        {
            set
            {
                _帐供应商ID = value;
                this.OnPropertyChanged("帐供应商ID");
            }
            get
            {
                return _帐供应商ID;
            }
        }
    }
}
