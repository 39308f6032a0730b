/*
 * Carries 商品ID with its text fields, a 仓库ID with 仓库名称, and a 数量 and 金额 pair as a BindableObject
 * whose setters each raise a change notification under the property's own name. It has no 入库票ID or
 * other row ID, so an instance cannot be traced back to a particular 入库票ID from its own fields.
 */
using Business;
using Xamarin.Forms;

namespace Business
{
    public class Query_ZhangIn_HuiZong : BindableObject
    {
        private int _商品ID;
        /// <summary>
        /// 商品ID and the text fields after it are set independently; changing 商品ID does not refresh
        /// 品名, 规格 or the rest.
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

        private int _仓库ID;
        /// <summary>
        /// 仓库ID and 仓库名称 are separate fields; nothing here keeps the name in step with the ID.
        /// </summary>
        public int 仓库ID
        {
            get { return _仓库ID; }
            set
            {
                _仓库ID = value;
                OnPropertyChanged("仓库ID");
            }
        }

        private decimal _数量;
        /// <summary>
        /// 数量 and 金额 are plain stored values. The class computes no totals, so assigning 数量 does
        /// not change 金额, and summing is left to whatever fills these objects.
        /// </summary>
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
        public decimal 金额
        {
            get { return _金额; }
            set
            {
                _金额 = value;
                OnPropertyChanged("金额");
            }
        }
    }
}
