/*
 * Groups one order header, its detail rows and its customer into a single bindable object. Each
 * setter stores the new reference, then raises PropertyChanged under the property's own name, so
 * bound views refresh when an object is replaced.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 一张销售订单及其明细和顾客
    /// </summary>
    public class Query_PiaoOutOrder_ByID : BindableObject
    {
        private PiaoOutOrder _piaoOutOrder;
        public PiaoOutOrder piaoOutOrder
        {
            get { return _piaoOutOrder; }
            set { _piaoOutOrder = value; OnPropertyChanged("piaoOutOrder"); }
        }

        private IList<QueryZhangOutOrder> _zhangOutOrder;
        /// <summary>
        /// Only assigning a new list raises a notification here; adding or removing rows inside it
        /// notifies only if the assigned list type does so itself.
        /// </summary>
        public IList<QueryZhangOutOrder> zhangOutOrder
        {
            get { return _zhangOutOrder; }
            set { _zhangOutOrder = value; OnPropertyChanged("zhangOutOrder"); }
        }

        private CustomerQuery _customer;
        public CustomerQuery customer
        {
            get { return _customer; }
            set { _customer = value; OnPropertyChanged("customer"); }
        }
    }
}
