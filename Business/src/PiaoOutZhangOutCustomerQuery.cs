/*
 * Bundles one ticket header, its detail lines and its customer into a single bindable object.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 一张销售票及其明细和顾客
    /// </summary>
    public class PiaoOutZhangOutCustomerQuery : BindableObject
    {
        private PiaoOut _piao;
        public PiaoOut piao
        {
            get { return _piao; }
            set { _piao = value; OnPropertyChanged("piao"); }
        }

        /// <summary>
        /// zhang is an IList, not an ObservableCollection, so adding or removing lines raises no
        /// event; only assigning a new list notifies.
        /// </summary>
        private IList<ZhangOutQuery> _zhang;
        public IList<ZhangOutQuery> zhang
        {
            get { return _zhang; }
            set { _zhang = value; OnPropertyChanged("zhang"); }
        }

        private CustomerQuery _customer;
        public CustomerQuery customer
        {
            get { return _customer; }
            set { _customer = value; OnPropertyChanged("customer"); }
        }
    }
}
