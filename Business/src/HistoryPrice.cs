/*
 * Carries one past purchase price and when it was paid, both bindable. 购买时间 is DateTime.MinValue
 * until set.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 顾客上次购买该商品的价格
    /// </summary>
    public class HistoryPrice : BindableObject
    {
        private decimal _购买价格;
        public decimal 购买价格
        {
            get { return _购买价格; }
            set { _购买价格 = value; OnPropertyChanged("购买价格"); }
        }

        private DateTime _购买时间;
        public DateTime 购买时间
        {
            get { return _购买时间; }
            set { _购买时间 = value; OnPropertyChanged("购买时间"); }
        }
    }
}
