/*
 * Bindable supplier category that carries only a name, with change notification on 名称.
 */
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 供应商分类
    /// </summary>
    public class SupplierType : BindableObject
    {
        private string _名称;
        public string 名称
        {
            get { return _名称; }
            set { _名称 = value; OnPropertyChanged("名称"); }
        }
    }
}
