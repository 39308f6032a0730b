/*
 * Holds one GoodsEdit for binding. Assigning a new one raises PropertyChanged for "goods", but
 * changes made inside the held object do not.
 */
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 按商品ID查询的商品资料
    /// </summary>
    public class GoodsInfo : BindableObject
    {
        private GoodsEdit _goods;
        public GoodsEdit goods
        {
            get { return _goods; }
            set { _goods = value; OnPropertyChanged("goods"); }
        }
    }
}
