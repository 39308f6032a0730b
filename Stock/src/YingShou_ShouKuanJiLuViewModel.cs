/*
 * Shows one customer's receipt records between 开始日期 and 结束日期, fetched by Query_应收记录查询 in a single
 * call with no paging. InitializeAsync unboxes the customer ID, sets the range and runs
 * RefreshJiLu_Command. The command can be run again after the dates change, and it always replaces
 * the list rather than appending to it.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// One customer's receipt records in a date range (default: the last month).
    /// </summary>
    public class YingShou_ShouKuanJiLuViewModel : ViewModelBase
    {
        #region 属性
        private int _顾客ID;
        public int 顾客ID
        {
            get { return _顾客ID; }
            set { _顾客ID = value; OnPropertyChanged("顾客ID"); }
        }

        private DateTime _开始日期;
        public DateTime 开始日期
        {
            get { return _开始日期; }
            set { _开始日期 = value; OnPropertyChanged("开始日期"); }
        }

        private DateTime _结束日期;
        public DateTime 结束日期
        {
            get { return _结束日期; }
            set { _结束日期 = value; OnPropertyChanged("结束日期"); }
        }

        private ObservableCollection<Customer_YingShou_Query> _ShouKuanJiLus;
        public ObservableCollection<Customer_YingShou_Query> ShouKuanJiLus
        {
            get { return _ShouKuanJiLus; }
            set { _ShouKuanJiLus = value; OnPropertyChanged("ShouKuanJiLus"); }
        }
        #endregion

        public ICommand RefreshJiLu_Command => new Command<object>(obj =>
        {
            // The list is replaced before the query, so an error leaves it empty, not stale.
            ShouKuanJiLus = new ObservableCollection<Customer_YingShou_Query>();
            BizResult<IList<Customer_YingShou_Query>> rs = Biz_所有业务.finance_应收应付.Query_应收记录查询(开始日期, 结束日期, 顾客ID);
            if (!string.IsNullOrEmpty(rs.ErrorMessage))
            {
                Toast(rs.ErrorMessage);
                return;
            }
            if (rs.Result_Data != null && rs.Result_Data.Count > 0)
            {
                ToolHepler.AddRange(ShouKuanJiLus, rs.Result_Data);
            }
            else
            {
                Toast("没有更多数据");
            }
        });

        /// <summary>
        /// Expects the customer ID as a boxed int.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            // A title passed in by navigation is kept.
            if (string.IsNullOrEmpty(Title))
            {
                Title = "收款纪录";
            }
            if (navigationData == null)
            {
                Toast("数据为空，请重新打开窗口");
                return;
            }
            // A non-int value makes this unboxing cast throw.
            顾客ID = (int)navigationData;
            // AddMonths clamps the day, so on the 31st the range starts on the last day of a
            // shorter previous month.
            开始日期 = DateTime.Now.Date.AddMonths(-1);
            结束日期 = DateTime.Now.Date;
            RefreshJiLu_Command.Execute(null);
        }
    }
}
