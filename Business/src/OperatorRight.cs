/*
 * Holds one permission ID as a bindable property; OperatorCache keeps a list of these.
 */
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 操作员拥有的权限
    /// </summary>
    public class OperatorRight : BindableObject
    {
        private int _权限ID;
        public int 权限ID
        {
            get { return _权限ID; }
            set { _权限ID = value; OnPropertyChanged("权限ID"); }
        }
    }
}
