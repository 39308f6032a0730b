/*
 * Places product values (商品ID, 品名, 数量, 进价, 金额) next to fields such as 入库票ID, 票号, 日期, 操作员, 付款方式,
 * 入库金额 and 票状态 in a single BindableObject. Each setter stores the value and calls
 * OnPropertyChanged with the property name as a literal string. There is no constructor and no
 * derived property, so every field starts at its type's default and holds exactly what the filling
 * code assigns.
 */
using Business;
using System;
using Xamarin.Forms;

namespace Business
{
    public class Query_ZhangIn_HuiZong_MingXi : BindableObject
    {
        private int _商品ID;
        /// <summary>
        /// Changing 商品ID does not refresh 品名 or the other text fields; each one is set separately.
        /// </summary>
        public int 商品ID
        {
            get { return _商品ID; }
            set
            {
                _商品ID = value;
                OnPropertyChanged("商品ID");
            }
        }

        private string _品名;
        public string 品名
        {
            get { return _品名; }
            set
            {
                _品名 = value;
                OnPropertyChanged("品名");
            }
        }

        private string _规格;
        public string 规格
        {
            get { return _规格; }
            set
            {
                _规格 = value;
                OnPropertyChanged("规格");
            }
        }

        private string _单位;
        public string 单位
        {
            get { return _单位; }
            set
            {
                _单位 = value;
                OnPropertyChanged("单位");
            }
        }

        private string _拼音码;
        public string 拼音码
        {
            get { return _拼音码; }
            set
            {
                _拼音码 = value;
                OnPropertyChanged("拼音码");
            }
        }

        private string _条码;
        public string 条码
        {
            get { return _条码; }
            set
            {
                _条码 = value;
                OnPropertyChanged("条码");
            }
        }

        private string _品牌;
        public string 品牌
        {
            get { return _品牌; }
            set
            {
                _品牌 = value;
                OnPropertyChanged("品牌");
            }
        }

        private string _仓库名称;
        public string 仓库名称
        {
            get { return _仓库名称; }
            set
            {
                _仓库名称 = value;
                OnPropertyChanged("仓库名称");
            }
        }

        private string _副单位;
        public string 副单位
        {
            get { return _副单位; }
            set
            {
                _副单位 = value;
                OnPropertyChanged("副单位");
            }
        }

        private string _商家编码;
        public string 商家编码
        {
            get { return _商家编码; }
            set
            {
                _商家编码 = value;
                OnPropertyChanged("商家编码");
            }
        }

        private string _商品备注;
        public string 商品备注
        {
            get { return _商品备注; }
            set
            {
                _商品备注 = value;
                OnPropertyChanged("商品备注");
            }
        }

        private decimal _数量;
        public decimal 数量
        {
            get { return _数量; }
            set
            {
                _数量 = value;
                OnPropertyChanged("数量");
            }
        }

        private decimal _金额;
        /// <summary>
        /// 金额 is not derived from 数量 and 进价. With 数量 4 and 进价 2.5, it keeps whatever was assigned
        /// rather than becoming 10.
        /// </summary>
        public decimal 金额
        {
            get { return _金额; }
            set
            {
                _金额 = value;
                OnPropertyChanged("金额");
            }
        }

        private int _入库票ID;
        /// <summary>
        /// 入库票ID links the object to an 入库票ID, a field Query_ZhangIn_HuiZong lacks; it stays 0
        /// until assigned.
        /// </summary>
        public int 入库票ID
        {
            get { return _入库票ID; }
            set
            {
                _入库票ID = value;
                OnPropertyChanged("入库票ID");
            }
        }

        private int _供应商ID;
        /// <summary>
        /// 供应商ID and the 供应商 and 供应商地址 text are independent; nothing here keeps them consistent.
        /// </summary>
        public int 供应商ID
        {
            get { return _供应商ID; }
            set
            {
                _供应商ID = value;
                OnPropertyChanged("供应商ID");
            }
        }

        private int _仓库ID;
        public int 仓库ID
        {
            get { return _仓库ID; }
            set
            {
                _仓库ID = value;
                OnPropertyChanged("仓库ID");
            }
        }

        private string _入库方式;
        /// <summary>
        /// Free text with no check on its value. Save_票 compares a field of the same name on
        /// SavePiaoIn against exact strings, but this class accepts anything.
        /// </summary>
        public string 入库方式
        {
            get { return _入库方式; }
            set
            {
                _入库方式 = value;
                OnPropertyChanged("入库方式");
            }
        }

        private DateTime _日期;
        /// <summary>
        /// 日期 and 时间 are separate DateTime values. Neither setter changes the other, and both start
        /// at default(DateTime).
        /// </summary>
        public DateTime 日期
        {
            get { return _日期; }
            set
            {
                _日期 = value;
                OnPropertyChanged("日期");
            }
        }

        private string _票号;
        public string 票号
        {
            get { return _票号; }
            set
            {
                _票号 = value;
                OnPropertyChanged("票号");
            }
        }

        private DateTime _时间;
        public DateTime 时间
        {
            get { return _时间; }
            set
            {
                _时间 = value;
                OnPropertyChanged("时间");
            }
        }

        private string _操作员;
        /// <summary>
        /// 操作员 and 采购员 are plain strings; no ID for either is held here.
        /// </summary>
        public string 操作员
        {
            get { return _操作员; }
            set
            {
                _操作员 = value;
                OnPropertyChanged("操作员");
            }
        }

        private string _采购员;
        public string 采购员
        {
            get { return _采购员; }
            set
            {
                _采购员 = value;
                OnPropertyChanged("采购员");
            }
        }

        private int _品种数;
        /// <summary>
        /// 品种数 is stored as given; this class does not count how many objects share an 入库票ID.
        /// </summary>
        public int 品种数
        {
            get { return _品种数; }
            set
            {
                _品种数 = value;
                OnPropertyChanged("品种数");
            }
        }

        private decimal _入库金额;
        /// <summary>
        /// 入库金额 is separate from this object's 金额; nothing here sums 金额 values into it.
        /// </summary>
        public decimal 入库金额
        {
            get { return _入库金额; }
            set
            {
                _入库金额 = value;
                OnPropertyChanged("入库金额");
            }
        }

        private string _付款方式;
        /// <summary>
        /// 付款方式 is text, while 付款额 is a decimal; the two are set independently.
        /// </summary>
        public string 付款方式
        {
            get { return _付款方式; }
            set
            {
                _付款方式 = value;
                OnPropertyChanged("付款方式");
            }
        }

        private decimal _付款额;
        public decimal 付款额
        {
            get { return _付款额; }
            set
            {
                _付款额 = value;
                OnPropertyChanged("付款额");
            }
        }

        private decimal _进价;
        public decimal 进价
        {
            get { return _进价; }
            set
            {
                _进价 = value;
                OnPropertyChanged("进价");
            }
        }

        private decimal _欠款额;
        /// <summary>
        /// No relation among 入库金额, 付款额, 欠款额 and 优惠额 is enforced. With 入库金额 100, 付款额 80 and 优惠额 5,
        /// 欠款额 holds whatever was assigned, not a computed 15.
        /// </summary>
        public decimal 欠款额
        {
            get { return _欠款额; }
            set
            {
                _欠款额 = value;
                OnPropertyChanged("欠款额");
            }
        }

        private decimal _优惠额;
        public decimal 优惠额
        {
            get { return _优惠额; }
            set
            {
                _优惠额 = value;
                OnPropertyChanged("优惠额");
            }
        }

        private string _票状态;
        /// <summary>
        /// Any string is accepted as 票状态; no list of allowed values is checked here.
        /// </summary>
        public string 票状态
        {
            get { return _票状态; }
            set
            {
                _票状态 = value;
                OnPropertyChanged("票状态");
            }
        }

        private string _备注;
        public string 备注
        {
            get { return _备注; }
            set
            {
                _备注 = value;
                OnPropertyChanged("备注");
            }
        }

        private string _单据号;
        /// <summary>
        /// 单据号 is held apart from 票号, and this class does not relate the two.
        /// </summary>
        public string 单据号
        {
            get { return _单据号; }
            set
            {
                _单据号 = value;
                OnPropertyChanged("单据号");
            }
        }

        private int _新商品标志;
        /// <summary>
        /// Stored as an int rather than a bool, so values other than 0 and 1 are kept as given.
        /// </summary>
        public int 新商品标志
        {
            get { return _新商品标志; }
            set
            {
                _新商品标志 = value;
                OnPropertyChanged("新商品标志");
            }
        }

        private int _订单票ID;
        /// <summary>
        /// Like the other int IDs here, 订单票ID stays 0 when never assigned.
        /// </summary>
        public int 订单票ID
        {
            get { return _订单票ID; }
            set
            {
                _订单票ID = value;
                OnPropertyChanged("订单票ID");
            }
        }

        private string _评价;
        public string 评价
        {
            get { return _评价; }
            set
            {
                _评价 = value;
                OnPropertyChanged("评价");
            }
        }

        private string _仓库名称1;
        /// <summary>
        /// A second text field beside 仓库名称; neither is kept in step with the other or with 仓库ID.
        /// </summary>
        public string 仓库名称1
        {
            get { return _仓库名称1; }
            set
            {
                _仓库名称1 = value;
                OnPropertyChanged("仓库名称1");
            }
        }

        private string _供应商;
        public string 供应商
        {
            get { return _供应商; }
            set
            {
                _供应商 = value;
                OnPropertyChanged("供应商");
            }
        }

        private string _供应商地址;
        public string 供应商地址
        {
            get { return _供应商地址; }
            set
            {
                _供应商地址 = value;
                OnPropertyChanged("供应商地址");
            }
        }

        private string _帐备注;
        /// <summary>
        /// 帐备注 is kept apart from 备注; both are free text, and neither setter affects the other.
        /// </summary>
        public string 帐备注
        {
            get { return _帐备注; }
            set
            {
                _帐备注 = value;
                OnPropertyChanged("帐备注");
            }
        }
    }
}
