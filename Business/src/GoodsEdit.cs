/*
 * Bindable goods-master record edited on the goods screen: names, codes, category, prices, warning
 * level, remark and status. Each setter stores the value and then always raises OnPropertyChanged
 * under a literal name. A renamed property needs its string changed too.
 */
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 商品资料
    /// </summary>
    public class GoodsEdit : BindableObject
    {
        private int _商品ID;
        public int 商品ID
        {
            get { return _商品ID; }
            set { _商品ID = value; OnPropertyChanged("商品ID"); }
        }

        private string _品名;
        public string 品名
        {
            get { return _品名; }
            set { _品名 = value; OnPropertyChanged("品名"); }
        }

        private string _规格;
        public string 规格
        {
            get { return _规格; }
            set { _规格 = value; OnPropertyChanged("规格"); }
        }

        private string _品牌;
        public string 品牌
        {
            get { return _品牌; }
            set { _品牌 = value; OnPropertyChanged("品牌"); }
        }

        private string _单位;
        public string 单位
        {
            get { return _单位; }
            set { _单位 = value; OnPropertyChanged("单位"); }
        }

        /// <summary>
        /// Holds the picture itself rather than an ID. It is null until set.
        /// </summary>
        private ImageSource _图片;
        public ImageSource 图片
        {
            get { return _图片; }
            set { _图片 = value; OnPropertyChanged("图片"); }
        }

        private string _条码;
        public string 条码
        {
            get { return _条码; }
            set { _条码 = value; OnPropertyChanged("条码"); }
        }

        /// <summary>
        /// This is a free string. Nothing here derives it from 品名.
        /// </summary>
        private string _拼音码;
        public string 拼音码
        {
            get { return _拼音码; }
            set { _拼音码 = value; OnPropertyChanged("拼音码"); }
        }

        private string _商家编码;
        public string 商家编码
        {
            get { return _商家编码; }
            set { _商家编码 = value; OnPropertyChanged("商家编码"); }
        }

        /// <summary>
        /// 分类编号 and 分类 are set separately, and nothing in this class keeps the number and the name
        /// consistent.
        /// </summary>
        private string _分类编号;
        public string 分类编号
        {
            get { return _分类编号; }
            set { _分类编号 = value; OnPropertyChanged("分类编号"); }
        }

        private string _分类;
        public string 分类
        {
            get { return _分类; }
            set { _分类 = value; OnPropertyChanged("分类"); }
        }

        private decimal _零售价;
        public decimal 零售价
        {
            get { return _零售价; }
            set { _零售价 = value; OnPropertyChanged("零售价"); }
        }

        private decimal _默认进价;
        public decimal 默认进价
        {
            get { return _默认进价; }
            set { _默认进价 = value; OnPropertyChanged("默认进价"); }
        }

        /// <summary>
        /// No ordering is enforced among 零售价, 特价, 普通限价 and 最低限价. For example, a 特价 above 零售价 is
        /// stored as given.
        /// </summary>
        private decimal _特价;
        public decimal 特价
        {
            get { return _特价; }
            set { _特价 = value; OnPropertyChanged("特价"); }
        }

        private decimal _普通限价;
        public decimal 普通限价
        {
            get { return _普通限价; }
            set { _普通限价 = value; OnPropertyChanged("普通限价"); }
        }

        private decimal _最低限价;
        public decimal 最低限价
        {
            get { return _最低限价; }
            set { _最低限价 = value; OnPropertyChanged("最低限价"); }
        }

        /// <summary>
        /// This is a decimal, so fractional thresholds are allowed. No sign check is made.
        /// </summary>
        private decimal _预警下限;
        public decimal 预警下限
        {
            get { return _预警下限; }
            set { _预警下限 = value; OnPropertyChanged("预警下限"); }
        }

        private string _商品备注;
        public string 商品备注
        {
            get { return _商品备注; }
            set { _商品备注 = value; OnPropertyChanged("商品备注"); }
        }

        /// <summary>
        /// The stopped state is a string, not a bool. This class does not interpret its text.
        /// </summary>
        private string _是否已停用;
        public string 是否已停用
        {
            get { return _是否已停用; }
            set { _是否已停用 = value; OnPropertyChanged("是否已停用"); }
        }
    }
}
