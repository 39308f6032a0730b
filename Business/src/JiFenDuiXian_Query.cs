/*
 * One bindable redemption setting, holding its ID, the redeemed goods as text, the points it costs
 * as a decimal, and a note.
 */
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 积分兑现设置：兑现一件商品要用的积分
    /// </summary>
    public class JiFenDuiXian_Query : BindableObject
    {
        private int _积分兑现ID;
        public int 积分兑现ID
        {
            get { return _积分兑现ID; }
            set { _积分兑现ID = value; OnPropertyChanged("积分兑现ID"); }
        }

        /// <summary>
        /// 兑现商品 is a plain string rather than a goods ID, so it is not linked to any GoodsQuery row
        /// here.
        /// </summary>
        private string _兑现商品;
        public string 兑现商品
        {
            get { return _兑现商品; }
            set { _兑现商品 = value; OnPropertyChanged("兑现商品"); }
        }

        private decimal _兑现积分;
        public decimal 兑现积分
        {
            get { return _兑现积分; }
            set { _兑现积分 = value; OnPropertyChanged("兑现积分"); }
        }

        private string _备注;
        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged("备注"); }
        }
    }
}
