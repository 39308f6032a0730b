/*
 * Loads monthly sales statistics for a chosen year and month and turns them into three bar-chart
 * series: sales amount, customer figure and profit. InitializeAsync fills the year and month
 * choice lists, sets the current year and month, and then runs RefreshData_Command once. The
 * command queries the business layer. On an error message it shows a toast and leaves the existing
 * series as they were. Otherwise it builds three new Data_Shape objects with one column per
 * returned record and assigns them to the bound properties, each of which raises a change
 * notification.
 */
using Business;
using Frame;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using static Business.Biz_所有业务;

namespace Stock
{
    public class CharBarMonthViewModel : ViewModelBase
    {
        public ICommand RefreshData_Command
        {
            get
            {
                // Each read of this property builds a new Command; the lambda is marked async but
                // awaits nothing, so the query and chart building run on the calling thread.
                return new Command<object>(async obj =>
                {
                    // The selected year and month are held as strings for the pickers and are
                    // parsed to ints only at query time.
                    BizResult<IList<MonthSaleReport>> result = query_综合查询.月销售统计_查询(DataTypeParse.int_from_obj(年份_Now), DataTypeParse.int_from_obj(月份_Now), 0);
                    // Returning here keeps the previously shown series, so a failed query leaves
                    // the last good charts on screen.
                    if ((!string.IsNullOrEmpty(result.ErrorMessage))) { base.Toast(result.ErrorMessage); return; }
                    Data_Shape dataShape月销售额 = new Data_Shape();
                    Data_Shape dataShape月来客量 = new Data_Shape();
                    Data_Shape dataShape月利润额 = new Data_Shape();
                    dataShape月销售额.MyTitle = "月销售额";
                    dataShape月来客量.MyTitle = "月来客量";
                    dataShape月利润额.MyTitle = "月利润额";
                    dataShape月销售额.Shaps = new ObservableCollection<Shap_Column>();
                    dataShape月来客量.Shaps = new ObservableCollection<Shap_Column>();
                    dataShape月利润额.Shaps = new ObservableCollection<Shap_Column>();
                    dataShape月销售额.ShapColor = new SKColor(95, 131, 227); //湖青色
                    dataShape月来客量.ShapColor = new SKColor(206, 64, 186); //深粉色
                    dataShape月利润额.ShapColor = new SKColor(254,172,0); //橙色
                    IList<MonthSaleReport> months = result.Result_Data;
                    ObservableCollection<float> months额 = new ObservableCollection<float>();
                    ObservableCollection<float> months客= new ObservableCollection<float>();
                    ObservableCollection<float> months润 = new ObservableCollection<float>();
                    // Each record adds one column to every series, all with the same x label, so
                    // the three charts stay aligned by index and have as many columns as there are
                    // records.
                    for (int i = 0; i < months.Count; i++)
                    {
                        MonthSaleReport month = months[i];
                        months额.Add(DataTypeParse.float_from_obj(month.销售额));
                        months客.Add(DataTypeParse.float_from_obj(month.客单));
                        months润.Add(DataTypeParse.float_from_obj(month.利润));
                       
                        float rundn = DataTypeParse.float_from_obj(month.利润);
                        float xEr = DataTypeParse.float_from_obj(month.销售额);
                        float qxd = DataTypeParse.float_from_obj(month.客单);
                        // The label is 年月 from index 5 onward plus "月"; a value whose first five
                        // characters are a year and a separator, followed by "07", gives "07月". A
                        // 年月 shorter than five characters makes Substring throw.
                        Shap_Column rundn_1 = new Shap_Column() { ScaleValue_x = month.年月.Substring(5) + "月", Value = rundn };
                        Shap_Column xEr_1 = new Shap_Column() { ScaleValue_x = month.年月.Substring(5) + "月", Value = xEr };
                        Shap_Column qxd_1 = new Shap_Column() { ScaleValue_x = month.年月.Substring(5) + "月", Value = qxd };
                        dataShape月销售额.Shaps.Add(xEr_1);
                        dataShape月来客量.Shaps.Add(qxd_1);
                        dataShape月利润额.Shaps.Add(rundn_1);
                    }
                    // The series are filled before they are assigned, so the view sees each
                    // finished series through one property change instead of one update per
                    // column.
                    DataShape_月销售额 = dataShape月销售额;
                    DataShape_月来客量 = dataShape月来客量;
                    DataShape_月利润额 = dataShape月利润额;
                });

            }
        }
     
        private bool _is进价利润查看权;
        private Data_Shape _DataShape_月利润额;
        private Data_Shape _DataShape_月销售额;
        private Data_Shape _DataShape_月来客量;
        private string _年份_Now;
        private ObservableCollection<string> _年份s;
        private string _月份_Now;
        private ObservableCollection<string> _月份s;
        private List<string> _labels;
        public bool is进价利润查看权
        {
            get { return _is进价利润查看权; }
            set
            {
                _is进价利润查看权 = value;
                OnPropertyChanged("is进价利润查看权");
            }
        }
        public Data_Shape DataShape_月利润额
        {
            get { return _DataShape_月利润额; }
            set
            {
                _DataShape_月利润额 = value;
                OnPropertyChanged("DataShape_月利润额");
            }
        }
        public Data_Shape DataShape_月销售额
        {
            get { return _DataShape_月销售额; }
            set
            {
                _DataShape_月销售额 = value;
                OnPropertyChanged("DataShape_月销售额");
            }
        }
        public Data_Shape DataShape_月来客量
        {
            get { return _DataShape_月来客量; }
            set
            {
                _DataShape_月来客量 = value;
                OnPropertyChanged("DataShape_月来客量");
            }
        }
        public string 年份_Now
        {
            get { return _年份_Now; }
            set
            {
                _年份_Now = value;
                OnPropertyChanged("年份_Now");
            }
        }
        public ObservableCollection<string> 年份s
        {
            get { return _年份s; }
            set
            {
                _年份s = value;
                OnPropertyChanged("年份s");
            }
        }

        public string 月份_Now
        {
            get { return _月份_Now; }
            set
            {
                _月份_Now = value;
                OnPropertyChanged("月份_Now");
            }
        }
        public ObservableCollection<string> 月份s
        {
            get { return _月份s; }
            set
            {
                _月份s = value;
                OnPropertyChanged("月份s");
            }
        }
        public List<string> labels
        {
            get { return _labels; }
            set { _labels = value; OnPropertyChanged("labels"); }
        }
        /// <summary>
        /// Reading Month before 月份_Now is set throws a NullReferenceException, because ToString is
        /// called on a null string.
        /// </summary>
        public string Month
        {
            get { return 月份_Now.ToString(); }
            set { this.月份_Now = value; }
        }

        public override void InitializeAsync(object navigationData)
        {
            is进价利润查看权 = Business.Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权();
            年份s = new ObservableCollection<string>();
            // Twenty entries, newest first: the current year down to nineteen years earlier.
            for (int i = 0; i < 20; i++)
            {
                年份s.Add((DateTime.Now.Year - i).ToString());
            }
            月份s = new ObservableCollection<string>();
            // Months are "1" to "12" with no leading zero, which matches
            // DateTime.Now.Month.ToString() below, so the current month is found in this list.
            for (int i = 0; i<12; i++)
            {
                月份s.Add((i + 1).ToString());
            }
            this.labels = new List<string>();

            // The month is held before the year is set, because the year picker's handler
            // queries at once and reads both; the month picker is then told of it.
            this._月份_Now = DateTime.Now.Month.ToString();
            this.年份_Now = DateTime.Now.Year.ToString();
            this.月份_Now = _月份_Now;
            // Runs the first query for the current year and month so the charts are filled when
            // the page opens.
            this.RefreshData_Command.Execute(null);
        }
    }
}
