/*
 * Bindable record of a small lookup item with a name, a type, an ID and a sequence number.
 */
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 小资料（单位、供应商分类、品牌等）
    /// </summary>
    public class SmallItems : BindableObject
    {
        /// <summary>
        /// Leaves every field at its default: MainID and 序号 are 0, and 名称 and 类型 are null.
        /// </summary>
        public SmallItems()
        {
        }

        public SmallItems(string 名称, string 类型)
        {
            // The this. prefix is required because the parameters share the properties' names.
            // Going through the setters means both assignments also raise PropertyChanged.
            this.名称 = 名称;
            this.类型 = 类型;
        }

        private int _MainID;
        public int MainID
        {
            get { return _MainID; }
            set { _MainID = value; OnPropertyChanged("MainID"); }
        }

        private string _名称;
        public string 名称
        {
            get { return _名称; }
            set { _名称 = value; OnPropertyChanged("名称"); }
        }

        private string _类型;
        public string 类型
        {
            get { return _类型; }
            set { _类型 = value; OnPropertyChanged("类型"); }
        }

        private int _序号;
        public int 序号
        {
            get { return _序号; }
            set { _序号 = value; OnPropertyChanged("序号"); }
        }
    }
}
