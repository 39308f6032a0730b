/*
 * Pairs a supplier with a supplier category for binding. Replacing either object raises
 * PropertyChanged for that property only; edits inside a held object notify on that object, not
 * here.
 */
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 一个供应商及其分类
    /// </summary>
    public class SupplierAndType : BindableObject
    {
        private SupplierChoose _supplier;
        public SupplierChoose supplier
        {
            get { return _supplier; }
            set { _supplier = value; OnPropertyChanged("supplier"); }
        }

        private SupplierType _supplierType;
        public SupplierType supplierType
        {
            get { return _supplierType; }
            set { _supplierType = value; OnPropertyChanged("supplierType"); }
        }
    }
}
