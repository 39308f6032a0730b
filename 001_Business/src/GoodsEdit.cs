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

        private ImageSource _图片;
        public ImageSource 图片
        {
            get { return _图片; }
            set { _图片 = value; OnPropertyChanged("图片"); }
        }
    }
}
