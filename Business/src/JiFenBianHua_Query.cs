/*
 * One bindable row of a customer's points history: the date, the points as a decimal, and a note.
 * Nothing constrains the sign of 积分, so the row holds whatever value it is given.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 顾客积分变化记录
    /// </summary>
    public class JiFenBianHua_Query : BindableObject
    {
        private DateTime _日期;
        public DateTime 日期
        {
            get { return _日期; }
            set { _日期 = value; OnPropertyChanged("日期"); }
        }

        private decimal _积分;
        public decimal 积分
        {
            get { return _积分; }
            set { _积分 = value; OnPropertyChanged("积分"); }
        }

        private string _备注;
        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged("备注"); }
        }
    }
}
