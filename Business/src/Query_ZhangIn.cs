/*
 * Holds one set of values as a Xamarin.Forms BindableObject: IDs such as 入库票ID, 入库帐ID and 商品ID,
 * decimal 数量, 进价 and 金额, text fields, and an ImageSource. Every setter stores the value and calls
 * OnPropertyChanged with the property name as a literal string, so renaming a property without
 * updating its string leaves bindings to it without updates. The constructor gives each instance a
 * fresh Guid string, and Clone produces a shallow copy.
 */
using Business;
using System;
using Xamarin.Forms;

namespace Business
{
    public class Query_ZhangIn : BindableObject
    {
        /// <summary>
        /// Runs for every new instance, so two objects holding identical values still differ in
        /// Guid. Copies made by Clone do not run it.
        /// </summary>
        public Query_ZhangIn()
        {
            Guid = System.Guid.NewGuid().ToString();
            // default(DateTime) already equals DateTime.MinValue, so this leaves the value
            // unchanged and only raises the 有效期 notification.
            有效期 = DateTime.MinValue;

        }
        private string _Guid;
        public string Guid
        {
            get { return _Guid; }
            // The private setter means the Guid can change only inside this class, and the shown
            // code sets it once, in the constructor.
            private set
            {
                _Guid = value;
                OnPropertyChanged("Guid");
            }
        }

        private int _入库帐ID;
        public int 入库帐ID
        {
            get { return _入库帐ID; }
            set
            {
                _入库帐ID = value;
                OnPropertyChanged("入库帐ID");
            }
        }

        private double _test;
        /// <summary>
        /// test is a double, while the other numeric fields are decimal or int.
        /// </summary>
        public double test
        {
            get { return _test; }
            set
            {
                _test = value;
                OnPropertyChanged("test");
            }
        }

        private int _入库票ID;
        public int 入库票ID
        {
            get { return _入库票ID; }
            set
            {
                _入库票ID = value;
                OnPropertyChanged("入库票ID");
            }
        }

        private int _商品ID;
        public int 商品ID
        {
            get { return _商品ID; }
            set
            {
                _商品ID = value;
                OnPropertyChanged("商品ID");
            }
        }

        private int _序号;
        public int 序号
        {
            get { return _序号; }
            set
            {
                _序号 = value;
                OnPropertyChanged("序号");
            }
        }

        private DateTime _时间;
        /// <summary>
        /// Unlike 有效期, 时间 gets no constructor assignment; it starts as default(DateTime) without
        /// raising a notification.
        /// </summary>
        public DateTime 时间
        {
            get { return _时间; }
            set
            {
                _时间 = value;
                OnPropertyChanged("时间");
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

        private decimal _金额;
        /// <summary>
        /// 金额 is stored on its own. Setting 数量 to 3 and 进价 to 2 leaves 金额 at its previous value
        /// instead of 6, so whatever fills the object must keep the three consistent.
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

        private string _批号;
        public string 批号
        {
            get { return _批号; }
            set
            {
                _批号 = value;
                OnPropertyChanged("批号");
            }
        }

        private decimal _副数量;
        /// <summary>
        /// 副数量 and 副单位 are likewise independent of 数量 and 单位; no conversion happens in this class.
        /// </summary>
        public decimal 副数量
        {
            get { return _副数量; }
            set
            {
                _副数量 = value;
                OnPropertyChanged("副数量");
            }
        }

        private string _序列号;
        public string 序列号
        {
            get { return _序列号; }
            set
            {
                _序列号 = value;
                OnPropertyChanged("序列号");
            }
        }

        private DateTime _有效期;
        public DateTime 有效期
        {
            get { return _有效期; }
            set
            {
                _有效期 = value;
                OnPropertyChanged("有效期");
            }
        }

        private string _帐备注;
        public string 帐备注
        {
            get { return _帐备注; }
            set
            {
                _帐备注 = value;
                OnPropertyChanged("帐备注");
            }
        }

        private int _帐供应商ID;
        public int 帐供应商ID
        {
            get { return _帐供应商ID; }
            set
            {
                _帐供应商ID = value;
                OnPropertyChanged("帐供应商ID");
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

        private ImageSource _图片;
        public ImageSource 图片
        {
            get { return _图片; }
            set
            {
                _图片 = value;
                OnPropertyChanged("图片");
            }
        }

        /// <summary>
        /// MemberwiseClone copies every field shallowly, including those inherited from
        /// BindableObject. Strings and numbers end up equal, the 图片 ImageSource is shared by
        /// reference, and the copy keeps the original's Guid, so Guid no longer tells the two
        /// apart. The result is typed object and must be cast back to Query_ZhangIn.
        /// </summary>
        public object Clone()
        {
            return base.MemberwiseClone();
        }
    }
}
