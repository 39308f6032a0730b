/*
 * Holds three decimal totals, 总数量, 进价总金额 and 零售总金额, that start at 0 and notify bound views on each
 * assignment; nothing here sums them from rows, so a caller must set all three.
 */
namespace Business
{
    public  class NowLib_Query_HeJi : Xamarin.Forms.BindableObject
    {
        decimal _总数量;
        public decimal 总数量
        {
            get { return _总数量 ; }
            set { _总数量  = value; OnPropertyChanged("总数量"); }
        }
        decimal _进价总金额;
        public decimal 进价总金额
        {
            get { return _进价总金额; }
            set { _进价总金额 = value; OnPropertyChanged("进价总金额"); }
        }

        decimal _零售总金额;
        public decimal 零售总金额
        {
            get { return _零售总金额; }
            set { _零售总金额 = value; OnPropertyChanged("零售总金额"); }
        }
    }
}
