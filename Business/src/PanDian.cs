/*
 * Stores one record keyed by 盘点ID with start and finish dates, difference figures, a remark and
 * three int settings, each raising PropertyChanged when assigned. The class holds no logic, so
 * 差异数量 and 差异金额 are whatever the caller assigns.
 */
using System;

namespace Business
{
    public  class PanDian : Xamarin.Forms.BindableObject
    {
        int _盘点ID;
        /// <summary>
        /// 盘点ID
        /// </summary>
        public int 盘点ID
        {
            get { return _盘点ID; }
            set { _盘点ID = value; OnPropertyChanged("盘点ID"); }
        }

        DateTime _开始日期;
        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime 开始日期
        {
            get { return _开始日期; }
            set { _开始日期 = value; OnPropertyChanged("开始日期"); }
        }

        /// <summary>
        /// 完成日期 is non-nullable, so before it is assigned it reads DateTime.MinValue, which is
        /// earlier than or equal to any assigned 开始日期.
        /// </summary>
        DateTime _完成日期;
        /// <summary>
        /// 完成日期
        /// </summary>
        public DateTime 完成日期
        {
            get { return _完成日期; }
            set { _完成日期 = value; OnPropertyChanged("完成日期"); }
        }

        decimal _差异数量;
        /// <summary>
        /// 差异数量
        /// </summary>
        public decimal 差异数量
        {
            get { return _差异数量; }
            set { _差异数量 = value; OnPropertyChanged("差异数量"); }
        }

        decimal _差异金额;
        /// <summary>
        /// 差异金额
        /// </summary>
        public decimal 差异金额
        {
            get { return _差异金额; }
            set { _差异金额 = value; OnPropertyChanged("差异金额"); }
        }

        /// <summary>
        /// 盘点结束 is an int, not a bool; the class accepts any value, for example 2 or -1, so readers
        /// decide how to treat values they do not expect.
        /// </summary>
        int _盘点结束;
        /// <summary>
        /// 盘点结束
        /// </summary>
        public int 盘点结束
        {
            get { return _盘点结束; }
            set { _盘点结束 = value; OnPropertyChanged("盘点结束"); }
        }

        string _备注;
        /// <summary>
        /// 备注
        /// </summary>
        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged("备注"); }
        }

        int _区分批号;
        /// <summary>
        /// 区分批号
        /// </summary>
        public int 区分批号
        {
            get { return _区分批号; }
            set { _区分批号 = value; OnPropertyChanged("区分批号"); }
        }

        /// <summary>
        /// 区分批号 and 区分供应商 are ints like 盘点结束 and read 0 until assigned.
        /// </summary>
        int _区分供应商;
        /// <summary>
        /// 区分供应商
        /// </summary>
        public int 区分供应商
        {
            get { return _区分供应商; }
            set { _区分供应商 = value; OnPropertyChanged("区分供应商"); }
        }
    }
}
