/*
 * Holds two decimals, 总数量 and 总金额, as a BindableObject whose setters raise notifications under
 * each property name; nothing here computes either value.
 */
using Business;
using Xamarin.Forms;

namespace Business
{
    public class Query_ZhangIn_HuiZong_HeJi : BindableObject
    {
        private decimal _总数量;
        public decimal 总数量
        {
            get { return _总数量; }
            set
            {
                _总数量 = value;
                OnPropertyChanged("总数量");
            }
        }

        private decimal _总金额;
        public decimal 总金额
        {
            get { return _总金额; }
            set
            {
                _总金额 = value;
                OnPropertyChanged("总金额");
            }
        }
    }
}
