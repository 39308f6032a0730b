/*
 * Bindable record of the supplier fields sent when saving. Each property matches a same-named,
 * same-typed property on SupplierChoose, so a form can copy values across by name; balances,
 * opening figures and contact data are not included. Each setter stores the value and raises
 * PropertyChanged under its own name, and nothing here validates the values.
 */
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 保存供应商
    /// </summary>
    public class SupplierSave : BindableObject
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

        private string _拼音码;
        public string 拼音码
        {
            get { return _拼音码; }
            set { _拼音码 = value; OnPropertyChanged("拼音码"); }
        }

        private string _供应商分类;
        public string 供应商分类
        {
            get { return _供应商分类; }
            set { _供应商分类 = value; OnPropertyChanged("供应商分类"); }
        }

        private decimal _采购折扣;
        public decimal 采购折扣
        {
            get { return _采购折扣; }
            set { _采购折扣 = value; OnPropertyChanged("采购折扣"); }
        }

        private int _默认资产分类ID;
        public int 默认资产分类ID
        {
            get { return _默认资产分类ID; }
            set { _默认资产分类ID = value; OnPropertyChanged("默认资产分类ID"); }
        }
    }
}
