/*
 * Carries the header of an inbound ticket to be saved, as a bindable object. It holds the IDs,
 * 入库方式, 日期, the staff names, 品种数 and 入库金额, each in a backing field whose setter raises
 * OnPropertyChanged with the property name. It has no 票号, 时间, payment, arrears or status fields.
 */
using Common;
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 生成入库票类
    /// -绑定
    /// </summary>
    public class SavePiaoIn : BindableObject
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
        /// 属性_入库票ID
        /// </summary>
        public int 入库票ID
        {
            get
            {
                return _入库票ID;
            }
            set
            {
                _入库票ID = value;
                // Each setter here notifies even when the value is unchanged, and the name literal
                // must match the property for bindings to follow it.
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
            // 日期 is non-nullable, so an unset date reads DateTime.MinValue, the value the sales
            // summary queries reject as an empty date.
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
                // 操作员 and 采购员 are plain strings with no check for null or empty.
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
                // 品种数 is not counted from any line items here; the caller sets it.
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
                // 入库金额 is stored as given and is not summed from SaveZhangIn lines by this class.
                _入库金额 = value;
                OnPropertyChanged("入库金额");
            }
        }
    }
}
