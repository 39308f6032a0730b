/*
 * Bindable employee record holding personal details, a commission ratio, three permission flags
 * and an ID. Each setter stores the value and then raises OnPropertyChanged under a literal name,
 * even when the value is unchanged. Renaming a property therefore means changing its string too,
 * or bindings stop updating.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 员工
    /// </summary>
    public class Employee : BindableObject
    {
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

        private string _职务;
        public string 职务
        {
            get { return _职务; }
            set { _职务 = value; OnPropertyChanged("职务"); }
        }

        private string _住址;
        public string 住址
        {
            get { return _住址; }
            set { _住址 = value; OnPropertyChanged("住址"); }
        }

        private string _备注;
        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged("备注"); }
        }

        /// <summary>
        /// This is a plain decimal with no range or scale enforced.
        /// </summary>
        private decimal _提成比例;
        public decimal 提成比例
        {
            get { return _提成比例; }
            set { _提成比例 = value; OnPropertyChanged("提成比例"); }
        }

        private string _联系电话;
        public string 联系电话
        {
            get { return _联系电话; }
            set { _联系电话 = value; OnPropertyChanged("联系电话"); }
        }

        private string _身份证号;
        public string 身份证号
        {
            get { return _身份证号; }
            set { _身份证号 = value; OnPropertyChanged("身份证号"); }
        }

        /// <summary>
        /// This is a non-nullable DateTime, so a birth date that was never set reads as
        /// DateTime.MinValue.
        /// </summary>
        private DateTime _出生日期;
        public DateTime 出生日期
        {
            get { return _出生日期; }
            set { _出生日期 = value; OnPropertyChanged("出生日期"); }
        }

        /// <summary>
        /// The three permission flags are independent and each defaults to false until set.
        /// </summary>
        private bool _采购管理权;
        public bool 采购管理权
        {
            get { return _采购管理权; }
            set { _采购管理权 = value; OnPropertyChanged("采购管理权"); }
        }

        private bool _销售管理权;
        public bool 销售管理权
        {
            get { return _销售管理权; }
            set { _销售管理权 = value; OnPropertyChanged("销售管理权"); }
        }

        private bool _库存管理权;
        public bool 库存管理权
        {
            get { return _库存管理权; }
            set { _库存管理权 = value; OnPropertyChanged("库存管理权"); }
        }

        /// <summary>
        /// This is 0 until assigned.
        /// </summary>
        private int _员工ID;
        public int 员工ID
        {
            get { return _员工ID; }
            set { _员工ID = value; OnPropertyChanged("员工ID"); }
        }
    }
}
