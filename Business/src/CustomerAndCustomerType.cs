/*
 * Bindable holder for one Customer, raising a change notification whenever customer is assigned,
 * so bound views refresh.
 */
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 一个顾客的完整资料
    /// </summary>
    public class CustomerAndCustomerType : BindableObject
    {
        private Customer _customer;
        public Customer customer
        {
            get { return _customer; }
            set { _customer = value; OnPropertyChanged("customer"); }
        }
    }
}
