/*
 * Holds two summary figures, 库存数量 and 总条数, as decimals that notify bound views on each assignment;
 * 总条数 is a count stored as decimal, so a value of 12 reads back as 12m.
 */
namespace Business
{
    public  class NowLibYuJing_HeJi : Xamarin.Forms.BindableObject
    {
        decimal _库存数量;
        /// <summary>
        /// 库存数量合计
        /// </summary>
        public decimal 库存数量
        {
            get { return _库存数量; }
            set { _库存数量 = value; OnPropertyChanged("库存数量"); }
        }

        decimal _总条数;
        /// <summary>
        /// 商品总数合计
        /// </summary>
        public decimal 总条数
        {
            get { return _总条数; }
            set { _总条数 = value; OnPropertyChanged("总条数"); }
        }
    }
}
