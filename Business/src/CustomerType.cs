/*
 * Bindable customer-type record with an ID, name, discount and remark. Each setter stores the
 * value and then always raises OnPropertyChanged with the property's own name, even when the value
 * is unchanged. No range is enforced on 折扣.
 */
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 顾客类型
    /// </summary>
    public class CustomerType : BindableObject
    {
        private int _顾客类型ID;
        public int 顾客类型ID
        {
            get { return _顾客类型ID; }
            set { _顾客类型ID = value; OnPropertyChanged("顾客类型ID"); }
        }

        private string _类型名称;
        public string 类型名称
        {
            get { return _类型名称; }
            set { _类型名称 = value; OnPropertyChanged("类型名称"); }
        }

        private decimal _折扣;
        public decimal 折扣
        {
            get { return _折扣; }
            set { _折扣 = value; OnPropertyChanged("折扣"); }
        }

        private string _备注;
        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged("备注"); }
        }
    }
}
