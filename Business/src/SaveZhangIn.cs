/*
 * Carries one line of an inbound ticket to be saved, as a bindable object. It holds the goods ID,
 * quantity, purchase price, amount, batch number, an optional expiry date, a note and a per-line
 * supplier ID. Each property keeps a backing field and raises OnPropertyChanged with its own name
 * on every set.
 */
using Common;
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 生成入库帐类
    /// -绑定
    /// </summary>
    public class SaveZhangIn : BindableObject
    {
        /// <summary>
        /// 属性_入库帐ID
        /// </summary>
        private int _入库帐ID;
        /// <summary>
        /// 属性_商品ID
        /// </summary>
        private int _商品ID;
        /// <summary>
        /// 属性_数量
        /// </summary>
        private decimal _数量;
        /// <summary>
        /// 属性_进价
        /// </summary>
        private decimal _进价;
        /// <summary>
        /// 属性_金额
        /// </summary>
        private decimal _金额;
        /// <summary>
        /// 属性_批号
        /// </summary>
        private string _批号;
        /// <summary>
        /// 属性_有效期
        /// </summary>
        private DateTime? _有效期;
        /// <summary>
        /// 属性_帐备注
        /// </summary>
        private string _帐备注;
        /// <summary>
        /// 属性_帐供应商ID
        /// </summary>
        private int _帐供应商ID;

        /// <summary>
        /// 属性_入库帐ID
        /// </summary>
        public int 入库帐ID
        {
            get
            {
                return _入库帐ID;
            }
            set
            {
                _入库帐ID = value;
                // The name literal passed to OnPropertyChanged must be kept equal to the property
                // name.
                OnPropertyChanged("入库帐ID");
            }
        }

        /// <summary>
        /// 属性_商品ID
        /// </summary>
        public int 商品ID
        {
            get
            {
                return _商品ID;
            }
            set
            {
                _商品ID = value;
                OnPropertyChanged("商品ID");
            }
        }

        /// <summary>
        /// 属性_数量
        /// </summary>
        public decimal 数量
        {
            get
            {
                return _数量;
            }
            set
            {
                _数量 = value;
                // 数量 is a decimal, so fractional quantities are kept as given.
                OnPropertyChanged("数量");
            }
        }

        /// <summary>
        /// 属性_进价
        /// </summary>
        public decimal 进价
        {
            get
            {
                return _进价;
            }
            set
            {
                _进价 = value;
                OnPropertyChanged("进价");
            }
        }

        /// <summary>
        /// 属性_金额
        /// </summary>
        public decimal 金额
        {
            get
            {
                return _金额;
            }
            set
            {
                // 金额 is stored, not computed. Setting 数量 to 2 and 进价 to 3.5 leaves 金额 at its old
                // value, not 7, until 金额 is set too.
                _金额 = value;
                OnPropertyChanged("金额");
            }
        }

        /// <summary>
        /// 属性_批号
        /// </summary>
        public string 批号
        {
            get
            {
                return _批号;
            }
            set
            {
                // 批号 is free text with no format check.
                _批号 = value;
                OnPropertyChanged("批号");
            }
        }

        /// <summary>
        /// 属性_有效期
        /// </summary>
        public DateTime? 有效期
        {
            // 有效期 is DateTime?, so null stands for a line with no expiry date, unlike 日期 in PiaoIn
            // and SavePiaoIn.
            get
            {
                return _有效期;
            }
            set
            {
                _有效期 = value;
                OnPropertyChanged("有效期");
            }
        }

        /// <summary>
        /// 属性_帐备注
        /// </summary>
        public string 帐备注
        {
            get
            {
                return _帐备注;
            }
            set
            {
                _帐备注 = value;
                OnPropertyChanged("帐备注");
            }
        }

        /// <summary>
        /// 属性_帐供应商ID
        /// </summary>
        public int 帐供应商ID
        {
            // 帐供应商ID is kept per line alongside the ticket's 供应商ID, and nothing here makes the two
            // agree.
            get
            {
                return _帐供应商ID;
            }
            set
            {
                _帐供应商ID = value;
                OnPropertyChanged("帐供应商ID");
            }
        }
    }
}
