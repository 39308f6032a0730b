/*
 * Holds one operator's details as bindable properties, each setter raising PropertyChanged under
 * the property's name.
 */
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 操作员
    /// </summary>
    public class Operator : BindableObject
    {
        private int _操作员ID;
        public int 操作员ID
        {
            get { return _操作员ID; }
            set { _操作员ID = value; OnPropertyChanged("操作员ID"); }
        }

        private string _姓名;
        public string 姓名
        {
            get { return _姓名; }
            set { _姓名 = value; OnPropertyChanged("姓名"); }
        }

        private string _性别;
        public string 性别
        {
            get { return _性别; }
            set { _性别 = value; OnPropertyChanged("性别"); }
        }

        private string _联系方式;
        public string 联系方式
        {
            get { return _联系方式; }
            set { _联系方式 = value; OnPropertyChanged("联系方式"); }
        }

        private string _备注;
        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged("备注"); }
        }

        /// <summary>
        /// 是否停用 is a string, not a bool, so callers must compare it against the text the source
        /// uses.
        /// </summary>
        private string _是否停用;
        public string 是否停用
        {
            get { return _是否停用; }
            set { _是否停用 = value; OnPropertyChanged("是否停用"); }
        }

        /// <summary>
        /// 销售优惠限额 is stored as given; nothing here checks any discount against it.
        /// </summary>
        private decimal _销售优惠限额;
        public decimal 销售优惠限额
        {
            get { return _销售优惠限额; }
            set { _销售优惠限额 = value; OnPropertyChanged("销售优惠限额"); }
        }

        /// <summary>
        /// 头像图片 is a string, not an ImageSource, so unlike GoodsQuery.图片, JsonUtil keeps it in the
        /// JSON.
        /// </summary>
        private string _头像图片;
        public string 头像图片
        {
            get { return _头像图片; }
            set { _头像图片 = value; OnPropertyChanged("头像图片"); }
        }
    }
}
