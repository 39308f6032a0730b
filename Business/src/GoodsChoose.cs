/*
 * Bindable row for choosing goods when writing a slip: names, unit, barcode, stock total, prices
 * and picture data. Each setter always raises OnPropertyChanged with the property's literal name,
 * even when the value is unchanged.
 */
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 开单选择商品的行，图片由客户端按图片ID取
    /// </summary>
    public class GoodsChoose : BindableObject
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

        private string _条码;
        public string 条码
        {
            get { return _条码; }
            set { _条码 = value; OnPropertyChanged("条码"); }
        }

        /// <summary>
        /// This is decimal, so fractional stock totals such as 2.5 are held exactly.
        /// </summary>
        private decimal _总数量;
        public decimal 总数量
        {
            get { return _总数量; }
            set { _总数量 = value; OnPropertyChanged("总数量"); }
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
        /// This flag is an int rather than a bool. This class does not interpret its values.
        /// </summary>
        private int _不计算库存;
        public int 不计算库存
        {
            get { return _不计算库存; }
            set { _不计算库存 = value; OnPropertyChanged("不计算库存"); }
        }

        /// <summary>
        /// 图片ID and 图片长度 are plain numbers. Nothing here loads 图片 from them.
        /// </summary>
        private int _图片ID;
        public int 图片ID
        {
            get { return _图片ID; }
            set { _图片ID = value; OnPropertyChanged("图片ID"); }
        }

        private int _图片长度;
        public int 图片长度
        {
            get { return _图片长度; }
            set { _图片长度 = value; OnPropertyChanged("图片长度"); }
        }

        /// <summary>
        /// This stays null until a picture is assigned, so bound image views show nothing until
        /// then.
        /// </summary>
        private ImageSource _图片;
        public ImageSource 图片
        {
            get { return _图片; }
            set { _图片 = value; OnPropertyChanged("图片"); }
        }
    }
}
