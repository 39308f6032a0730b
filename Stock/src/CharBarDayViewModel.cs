/*
 * Builds three daily bar-chart series (sales, visitor count and profit) for the view that binds to
 * this view model. InitializeAsync sets the permission flag, the chart width from the screen and
 * the query date to now. RefreshData_Command then queries the daily sales report for that date and
 * turns each report row into one column in each series. The series are exposed as Data_Shape
 * properties whose setters raise property-changed notifications, so bound charts redraw when a new
 * shape is assigned.
 */
using Acr.UserDialogs;
using Business;
using Frame;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    public class CharBarDayViewModel : ViewModelBase
    {
        private bool _is进价利润查看权 = false;
        private DateTime _日期;
        private Data_Shape _DataShape_日利润额;
        private Data_Shape _DataShape_日销售额;
        private Data_Shape _DataShape_日来客量;
        private int _xWidth;

        public ICommand RefreshData_Command
        {
            get
            {
                // Each read of this property returns a new Command. The query uses whatever 日期
                // holds when the command runs, not when the command was created.
                return new Command(async (obj) =>
                {
                    BizResult<IList<DaySaleReport>> biz = Biz_所有业务.query_综合查询.日销售统计_查询(日期, 0);
                    // On a non-empty error message the user sees a toast, and all three series
                    // keep their previous shapes.
                    if (!string.IsNullOrEmpty(biz.ErrorMessage))
                    {
                        Toast(biz.ErrorMessage);
                        return;
                    }

                    // The local names do not match their contents. Judging by the titles and by
                    // what is added below, the first temp holds sales, the second holds visitor
                    // count (客单) and the third holds profit. Each is later assigned to the
                    // property whose name matches its title.
                    Data_Shape DataShape_Temp_日利润额 = new Data_Shape();
                    Data_Shape DataShape_Temp_日销售额 = new Data_Shape();
                    Data_Shape DataShape_Temp_日来客量 = new Data_Shape();
                    DataShape_Temp_日利润额.MyTitle = "日销售额";
                    DataShape_Temp_日销售额.MyTitle = "日来客量";
                    DataShape_Temp_日来客量.MyTitle = "日利润额";
                    DataShape_Temp_日利润额.Shaps = new ObservableCollection<Shap_Column>();
                    DataShape_Temp_日销售额.Shaps = new ObservableCollection<Shap_Column>();
                    DataShape_Temp_日来客量.Shaps = new ObservableCollection<Shap_Column>();

                    // These are RGB colours, one per series: sales, visitor count and profit, in
                    // that order.
                    DataShape_Temp_日利润额.ShapColor = new SKColor(95,131,227);
                    DataShape_Temp_日销售额.ShapColor = new SKColor(206, 64, 186);
                    DataShape_Temp_日来客量.ShapColor = new SKColor(254, 172, 0);

                    IList<DaySaleReport> list_日毛利单 = biz.Result_Data;

                    ObservableCollection<float> data_x = new ObservableCollection<float>();
                    ObservableCollection<float> data_y = new ObservableCollection<float>();
                    ObservableCollection<float> data_z = new ObservableCollection<float>();
                    for (int i = 0; i < list_日毛利单.Count; i++)
                    {
                        DaySaleReport Item = list_日毛利单[i];
                        data_x.Add(DataTypeParse.float_from_obj(Item.销售额));
                        data_y.Add(DataTypeParse.float_from_obj(Item.客单));
                        data_z.Add(DataTypeParse.float_from_obj(Item.利润));

                        float profit = DataTypeParse.float_from_obj(Item.利润);
                        float rMoney = DataTypeParse.float_from_obj(Item.销售额);
                        float vol = DataTypeParse.float_from_obj(Item.客单);

                        // Each column is labelled with the day of the month followed by 日, so a
                        // row dated the 5th gives "5日". All three series get the same labels in
                        // the order of the report list.
                        Shap_Column Item_Day_Profit = new Shap_Column()
                        {
                            ScaleValue_x = Item.日期.Day + "日",
                            Value = profit
                        };

                        Shap_Column Item_Day_RMoney = new Shap_Column()
                        {
                            ScaleValue_x = Item.日期.Day + "日",
                            Value = rMoney
                        };
                        Shap_Column Item_Day_Vol = new Shap_Column()
                        {
                            ScaleValue_x = Item.日期.Day + "日",
                            Value = vol
                        };

                        DataShape_Temp_日利润额.Shaps.Add(Item_Day_RMoney);
                        DataShape_Temp_日销售额.Shaps.Add(Item_Day_Vol);
                        DataShape_Temp_日来客量.Shaps.Add(Item_Day_Profit);
                    }

                    // The shapes are filled completely before being published, so a bound chart
                    // never sees a half-built series. Each assignment raises its own change
                    // notification.
                    DataShape_日销售额 = DataShape_Temp_日利润额;
                    DataShape_日来客量 = DataShape_Temp_日销售额;
                    DataShape_日利润额 = DataShape_Temp_日来客量;
                });
            }
        }
        public bool is进价利润查看权
        {
            get
            {
                return _is进价利润查看权;
            }
            set
            {
                _is进价利润查看权 = value;
                OnPropertyChanged("is进价利润查看权");
            }
        }
        public DateTime 日期
        {
            get
            {
                return _日期;
            }
            set
            {
                _日期 = value;
                OnPropertyChanged("日期");
            }
        }
        public Data_Shape DataShape_日利润额
        {
            get
            {
                return _DataShape_日利润额;
            }
            set
            {
                _DataShape_日利润额 = value;
                OnPropertyChanged("DataShape_日利润额");
            }
        }
        public Data_Shape DataShape_日销售额
        {
            get
            {
                return _DataShape_日销售额;
            }
            set
            {
                _DataShape_日销售额 = value;
                OnPropertyChanged("DataShape_日销售额");
            }
        }
        public Data_Shape DataShape_日来客量
        {
            get
            {
                return _DataShape_日来客量;
            }
            set
            {
                _DataShape_日来客量 = value;
                OnPropertyChanged("DataShape_日来客量");
            }
        }
        public int xWidth
        {
            get
            {
                return _xWidth;
            }
            set
            {
                _xWidth = value;
                OnPropertyChanged("xWidth");
            }
        }

        public override void InitializeAsync(object navigationData)
        {
            // The profit-viewing flag comes from the current operator's rights and is exposed with
            // change notification.
            is进价利润查看权 = Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权();
            // Math.Round with zero digits rounds to the nearest integer and sends halves to the
            // even neighbour, so a width of 411.4 gives 411 and 410.5 gives 410.
            xWidth = (int)Math.Round(App.ScreenWidth, 0);
            // This only sets the date; no chart data is loaded until RefreshData_Command runs.
            日期 = DateTime.Now;
        }
    }
}
