/*
 * Bindable supplier record trimmed to what a document needs: ID, name, purchase discount and
 * prepayment. Each property has a same-named, same-typed counterpart on SupplierChoose, and each
 * setter raises PropertyChanged under its own name.
 */
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 开单用的供应商
    /// </summary>
    public class SupplierQuery : BindableObject
    {
        private int _供应商ID;
        public int 供应商ID
        {
            get { return _供应商ID; }
            set { _供应商ID = value; OnPropertyChanged("供应商ID"); }
        }

        private string _名称;
        public string 名称
        {
            get { return _名称; }
            set { _名称 = value; OnPropertyChanged("名称"); }
        }

        private decimal _采购折扣;
        public decimal 采购折扣
        {
            get { return _采购折扣; }
            set { _采购折扣 = value; OnPropertyChanged("采购折扣"); }
        }

        private decimal _预付款;
        public decimal 预付款
        {
            get { return _预付款; }
            set { _预付款 = value; OnPropertyChanged("预付款"); }
        }
    }
}
