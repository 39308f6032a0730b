/*
 * Groups a PiaoIn, a list of Query_ZhangIn and a SupplierQuery in one BindableObject. Each setter
 * stores the value and raises a change notification named after its property, so a bound view
 * refreshes whenever one of the three is replaced.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Business
{
    public class Query_PiaoIn_ByID : BindableObject
    {
        private PiaoIn _piao;
        public PiaoIn piao
        {
            get { return _piao; }
            set
            {
                _piao = value;
                OnPropertyChanged("piao");
            }
        }

        private IList<Query_ZhangIn> _zhang;
        /// <summary>
        /// Only assigning a new list raises the notification; adding or removing items in the
        /// existing list does not pass through this setter.
        /// </summary>
        public IList<Query_ZhangIn> zhang
        {
            get { return _zhang; }
            set
            {
                _zhang = value;
                OnPropertyChanged("zhang");
            }
        }

        private SupplierQuery _supplier;
        public SupplierQuery supplier
        {
            get { return _supplier; }
            set
            {
                _supplier = value;
                OnPropertyChanged("supplier");
            }
        }
    }
}
