/*
 * View model for a stock summary screen: it holds a date range, a warehouse list with a current
 * selection, a permission flag and eight decimal totals, and every property raises a change
 * notification when set. InitializeAsync fills in the defaults and then runs RefreshData_Command.
 * That command queries the business layer with the current range and warehouse ID and copies the
 * first result row into the totals. A returned error message is shown as a toast instead, and the
 * totals keep their previous values.
 */
using Acr.UserDialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    public class JinXiaoCunViewModel : Frame.ViewModelBase
    {
        private DateTime _开始日期;

        private DateTime _结束日期;

        private ObservableCollection<Business.Lib> _Libs;

        private Business.Lib _Lib_Now;
        private bool _is_进价利润查看权;
        private decimal _采购金额;
        private decimal _成本金额;
        private decimal _利润;
        private decimal _销售金额;
        private decimal _采购退货;
        private decimal _销售退货;
        private decimal _报损报溢;
        private decimal _调库金额;
        private bool _IsEnabled门店;



        /// <summary>
        /// The getter builds a new Command on every access, and the lambda reads the dates and
        /// selection when it runs, not when the command is built.
        /// </summary>
        public ICommand RefreshData_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    // Reads Lib_Now.仓库ID, so a warehouse must be selected before the command runs;
                    // InitializeAsync sets Lib_Now first for this reason.
                    var result = Business.Biz_所有业务.query_综合查询.进销存统计_查询(this.开始日期, this.结束日期, this.Lib_Now.仓库ID);

                    // Any non-empty message stops the refresh before any total is assigned, so the
                    // screen keeps showing the last successful figures.
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }

                    // The summary comes from the first row only; any later rows are ignored.
                    var item = result.Result_Data[0];

                    // Each assignment goes through its property setter, so bound fields update one
                    // at a time as they are copied.
                    this.报损报溢 = item.报损报溢;
                    this.调库金额 = item.调库金额;
                    this.采购退货 = item.采购退货;
                    this.采购金额 = item.采购金额;
                    this.销售退货 = item.销售退货;
                    this.销售金额 = item.销售金额;
                    this.成本金额 = item.成本金额;
                    this.利润 = item.利润;
                });
            }
        }

        public DateTime 开始日期
        {
            get { return _开始日期; }
            set
            {
                _开始日期 = value;
                OnPropertyChanged("开始日期");
            }
        }

        public DateTime 结束日期
        {
            get { return _结束日期; }
            set
            {
                _结束日期 = value;
                OnPropertyChanged("结束日期");
            }
        }



        #region 仓库

        public ObservableCollection<Business.Lib> Libs
        {
            get { return _Libs; }
            set
            {
                _Libs = value;
                OnPropertyChanged("Libs");
            }
        }

        public Business.Lib Lib_Now
        {
            get { return _Lib_Now; }
            set
            {
                _Lib_Now = value;
                OnPropertyChanged("Lib_Now");
            }
        }

        #endregion

        /// <summary>
        /// Set once in InitializeAsync from the current operator's right check.
        /// </summary>
        public bool Is_进价利润查看权
        {
            get { return this._is_进价利润查看权; }
            set
            {
                this._is_进价利润查看权 = value;
                OnPropertyChanged("Is_进价利润查看权");
            }
        }

        public decimal 采购金额
        {
            get { return this._采购金额; }
            set
            {
                this._采购金额 = value;
                OnPropertyChanged("采购金额");
            }
        }

        public decimal 成本金额
        {
            get { return _成本金额; }
            set
            {
                this._成本金额 = value;
                OnPropertyChanged("成本金额");
            }
        }

        public decimal 利润
        {
            get { return _利润; }
            set
            {
                this._利润 = value;
                OnPropertyChanged("利润");
            }
        }

        public decimal 销售金额
        {
            get { return _销售金额; }
            set
            {
                this._销售金额 = value;
                OnPropertyChanged("销售金额");
            }
        }

        public decimal 采购退货
        {
            get { return _采购退货; }
            set
            {
                this._采购退货 = value;
                OnPropertyChanged("采购退货");
            }
        }

        public decimal 销售退货
        {
            get { return _销售退货; }
            set
            {
                this._销售退货 = value;
                OnPropertyChanged("销售退货");
            }
        }

        public decimal 报损报溢
        {
            get { return _报损报溢; }
            set
            {
                this._报损报溢 = value;
                OnPropertyChanged("报损报溢");
            }
        }

        public decimal 调库金额
        {
            get { return _调库金额; }
            set
            {
                this._调库金额 = value;
                OnPropertyChanged("调库金额");
            }
        }



        public bool IsEnabled门店
        {
            get => this._IsEnabled门店;
            set
            {
                this._IsEnabled门店 = value;
                OnPropertyChanged("IsEnabled门店");
            }
        }






        /// <summary>
        /// The order matters: the list and its first entry must exist before Lib_Now is set, and
        /// Lib_Now must be set before the command executes.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            this.Is_进价利润查看权 = Business.Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权();
            // Start is midnight one month back, end is the current time of day, e.g. at 15 March
            // 14:30 the range is 15 February 00:00 to 15 March 14:30.
            this.开始日期 = DateTime.Now.Date.AddMonths(-1);
            this.结束日期 = DateTime.Now;
            this.Libs = new ObservableCollection<Business.Lib>();
            // The "全部" entry with ID 0 always comes first, and ID 0 is what the query receives
            // while it is selected.
            this.Libs.Add(new Business.Lib { 仓库名称 = "全部", 仓库ID = 0 });

            // A null or empty global list leaves "全部" as the only choice.
            if (Frame.global_Set.Instance.libList != null && Frame.global_Set.Instance.libList.Count > 0)
            {
                Frame.ToolHepler.AddRange(this.Libs, Frame.global_Set.Instance.libList);
            }

            this.Lib_Now = this.Libs[0];
            // Runs immediately, so the totals load for the default range and the "全部" entry
            // without user action.
            this.RefreshData_Command.Execute(null);
        }
    }
}
