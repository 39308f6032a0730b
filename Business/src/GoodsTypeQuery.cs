/*
 * Describes one goods category for binding, with IsCheck as a bindable selection flag. GoodsType上级
 * pairs these into a first-level parent and its children.
 */
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 商品分类，分类编号3位为一级，6位为二级
    /// </summary>
    public class GoodsTypeQuery : BindableObject
    {
        public GoodsTypeQuery()
        {
        }

        /// <summary>
        /// Sets only 名称 and 分类编号; 分类ID stays 0 and IsCheck stays false until assigned.
        /// </summary>
        public GoodsTypeQuery(string 名称, string 分类编号)
        {
            this.名称 = 名称;
            this.分类编号 = 分类编号;
        }

        private int _分类ID;
        public int 分类ID
        {
            get { return _分类ID; }
            set { _分类ID = value; OnPropertyChanged("分类ID"); }
        }

        /// <summary>
        /// Nothing here checks the code's length, so "001" and "001001" are accepted alike.
        /// </summary>
        private string _分类编号;
        public string 分类编号
        {
            get { return _分类编号; }
            set { _分类编号 = value; OnPropertyChanged("分类编号"); }
        }

        private string _名称;
        public string 名称
        {
            get { return _名称; }
            set { _名称 = value; OnPropertyChanged("名称"); }
        }

        private bool _IsCheck;
        public bool IsCheck
        {
            get { return _IsCheck; }
            set { _IsCheck = value; OnPropertyChanged("IsCheck"); }
        }
    }
}
