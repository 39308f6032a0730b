/*
 * Row type for lists of inbound tickets. It carries the same ticket fields as PiaoIn plus the
 * display fields 仓库名称, 名称 and 地址 and an is选中 selection flag. Each property has a backing field and
 * a setter that calls OnPropertyChanged with the property name. 日期 is DateTime? here, so a row can
 * have no date at all. Clone returns a shallow copy typed as object.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 入库票查询类
    /// </summary>
    public class Query_PiaoIn : BindableObject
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
        private DateTime? _日期;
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
        /// 属性_仓库名称
        /// </summary>
        private string _仓库名称;
        /// <summary>
        /// 属性_名称
        /// </summary>
        private string _名称;
        /// <summary>
        /// 属性_地址
        /// </summary>
        private string _地址;
        /// <summary>
        /// 属性_已选
        /// </summary>
        private bool _is选中;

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
                // Setters call OnPropertyChanged after storing the value. The name literal must
                // match the property exactly for bindings to pick up the change.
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
                // 仓库ID reads 0 until set, and several sales queries in this project reject an ID
                // of 0 as missing.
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
        public DateTime? 日期
        {
            // Returns null when no date was set, so bindings and callers must handle an empty
            // value, unlike PiaoIn.日期.
            get
            {
                return _日期;
            }
            set
            {
                // Assigning null raises the change notification like any other value.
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
            // 时间 stays a non-nullable DateTime, so only 日期 can be missing on a row.
            get
            {
                return _时间;
            }
            set
            {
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
                // 操作员 and 采购员 are separate names, and the class requires neither.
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
                // 品种数 is stored as given rather than counted from lines.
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
                // No amount here is derived from another: 入库金额, 付款额, 欠款额 and 优惠额 each hold
                // whatever was assigned.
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
                // 票状态 is free text, not an enum.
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
                // 单据号 and 票号 are both free strings, and neither is checked for uniqueness here.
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
                // 新商品标志 is an int flag, so any integer is stored.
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
                // 评价 is free text with no length or content check.
                _评价 = value;
                OnPropertyChanged("评价");
            }
        }

        /// <summary>
        /// 属性_仓库名称
        /// </summary>
        public string 仓库名称
        {
            // 仓库名称 is stored next to 仓库ID, but nothing ties the two together; changing one leaves
            // the other as it was.
            get
            {
                return _仓库名称;
            }
            set
            {
                _仓库名称 = value;
                OnPropertyChanged("仓库名称");
            }
        }

        /// <summary>
        /// 属性_名称
        /// </summary>
        public string 名称
        {
            // 名称 and 地址 are plain strings set by the caller; the class does not look them up from
            // 供应商ID.
            get
            {
                return _名称;
            }
            set
            {
                _名称 = value;
                OnPropertyChanged("名称");
            }
        }

        /// <summary>
        /// 属性_地址
        /// </summary>
        public string 地址
        {
            get
            {
                return _地址;
            }
            set
            {
                _地址 = value;
                OnPropertyChanged("地址");
            }
        }

        /// <summary>
        /// 属性_已选
        /// </summary>
        public bool is选中
        {
            // Writes go through the setter and raise a notification, so anything bound to is选中
            // sees each toggle.
            get
            {
                return _is选中;
            }
            set
            {
                // The setter does not check whether the value changed, so setting true twice
                // notifies twice.
                _is选中 = value;
                OnPropertyChanged("is选中");
            }
        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // MemberwiseClone makes a shallow copy of every field, including those inherited from
            // BindableObject, without running any constructor. The result is typed object, so
            // callers cast it back to Query_PiaoIn.
            return base.MemberwiseClone();
        }
    }
}
