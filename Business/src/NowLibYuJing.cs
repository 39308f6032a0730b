/*
 * Carries one row of per-product figures, keyed by 商品ID, for display through Xamarin.Forms
 * binding. Each property writes its backing field and then notifies under its own name. The class
 * computes nothing, so 库存数量, 预警下限 and 库存总金额 hold whatever the loader assigns and are never
 * compared or recalculated here.
 */
namespace Business
{
    public  class NowLibYuJing : Xamarin.Forms.BindableObject
    {
        int _商品ID;
        public int 商品ID
        {
            get { return _商品ID; }
            set { _商品ID = value; OnPropertyChanged("商品ID"); }
        }

        string _拼音码;
        /// <summary>
        /// 拼音码
        /// </summary>
        public string 拼音码
        {
            get { return _拼音码; }
            // Plain CLR properties like this one can act as binding sources through
            // PropertyChanged, but cannot be binding targets because no BindableProperty is
            // registered for them.
            set { _拼音码 = value; OnPropertyChanged("拼音码"); }
        }

        string _品名;
        /// <summary>
        /// 品名
        /// </summary>
        public string 品名
        {
            get { return _品名; }
            set { _品名 = value; OnPropertyChanged("品名"); }
        }

        string _规格;
        /// <summary>
        /// 规格
        /// </summary>
        public string 规格
        {
            get { return _规格; }
            set { _规格 = value; OnPropertyChanged("规格"); }
        }

        string _单位;
        /// <summary>
        /// 单位
        /// </summary>
        public string 单位
        {
            get { return _单位; }
            set { _单位 = value; OnPropertyChanged("单位"); }
        }

        string _品牌;
        /// <summary>
        /// 品牌
        /// </summary>
        public string 品牌
        {
            get { return _品牌; }
            set { _品牌 = value; OnPropertyChanged("品牌"); }
        }

        string _条码;
        /// <summary>
        /// 条码
        /// </summary>
        public string 条码
        {
            get { return _条码; }
            set { _条码 = value; OnPropertyChanged("条码"); }
        }

        /// <summary>
        /// Stored as decimal like 库存数量, so a value such as 2.5 keeps its fraction exactly; no check
        /// here ties it to 库存数量.
        /// </summary>
        decimal _预警下限;
        /// <summary>
        /// 预警下限
        /// </summary>
        public decimal 预警下限
        {
            get { return _预警下限; }
            set { _预警下限 = value; OnPropertyChanged("预警下限"); }
        }

        string _商品备注;
        /// <summary>
        /// 商品备注
        /// </summary>
        public string 商品备注
        {
            get { return _商品备注; }
            set { _商品备注 = value; OnPropertyChanged("商品备注"); }
        }

        string _分类;
        /// <summary>
        /// 分类
        /// </summary>
        public string 分类
        {
            get { return _分类; }
            set { _分类 = value; OnPropertyChanged("分类"); }
        }

        decimal _库存数量;
        /// <summary>
        /// 库存数量
        /// </summary>
        public decimal 库存数量
        {
            get { return _库存数量; }
            // Assigning 库存数量 does not touch 库存总金额; the caller must set both, or a view shows a new
            // quantity beside a stale total.
            set { _库存数量 = value; OnPropertyChanged("库存数量"); }
        }

        decimal _库存总金额;
        /// <summary>
        /// 库存总金额
        /// </summary>
        public decimal 库存总金额
        {
            get { return _库存总金额; }
            set { _库存总金额 = value; OnPropertyChanged("库存总金额"); }
        }
    }
}
