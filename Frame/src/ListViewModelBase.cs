using System;
using System.Linq;

namespace Frame
{
    /// <summary>
    /// 列表查询页的基类：可选显示列，行高随显示列数变化
    /// </summary>
    public abstract class ListViewModelBase : ViewModelBase
    {
        private string _BaseAllColumnNames, _BaseSelectedColumnNames;
        private int _rowHeight;

        public string BaseAllColumnNames
        {
            get { return _BaseAllColumnNames; }
            set { _BaseAllColumnNames = value; OnPropertyChanged("BaseAllColumnNames"); }
        }

        public string BaseSelectedColumnNames
        {
            get { return _BaseSelectedColumnNames; }
            set { _BaseSelectedColumnNames = value; OnPropertyChanged("BaseSelectedColumnNames"); }
        }

        public int rowHeight
        {
            get { return _rowHeight; }
            set { _rowHeight = value; OnPropertyChanged("rowHeight"); }
        }

        /// <summary>
        /// A row is its 32-high title plus padding, then the chosen columns two to a line, each
        /// line 36 high (30 label + margins).
        /// </summary>
        public override void SetListViewRowHeight()
        {
            int count = (BaseSelectedColumnNames ?? "").Split(',').Count(s => s.Trim() != "");
            rowHeight = 50 + (count + 1) / 2 * 36;
        }
    }
}
