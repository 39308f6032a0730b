/*
 * One bindable warehouse record with ID, name, note and a disabled flag. OperatorCache carries a
 * list of these after login.
 */
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 仓库
    /// </summary>
    public class Lib : BindableObject
    {
        private int _仓库ID;
        public int 仓库ID
        {
            get { return _仓库ID; }
            set { _仓库ID = value; OnPropertyChanged("仓库ID"); }
        }

        private string _仓库名称;
        public string 仓库名称
        {
            get { return _仓库名称; }
            set { _仓库名称 = value; OnPropertyChanged("仓库名称"); }
        }

        private string _备注;
        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged("备注"); }
        }

        /// <summary>
        /// Unlike Operator's string 是否停用, this flag is a real bool, and it defaults to false.
        /// </summary>
        private bool _已停用;
        public bool 已停用
        {
            get { return _已停用; }
            set { _已停用 = value; OnPropertyChanged("已停用"); }
        }
    }
}
