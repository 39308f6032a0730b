/*
 * Backs the funds page. InitializeAsync subscribes to "RefreshZiJinGuanLi" from the income/expense
 * and transfer pages and loads the balance overview. refresh资金 then reloads the extra figures only
 * while they are shown. The ledger rows load only when the 流水 tab is shown or the date changes,
 * and refresh全部 reloads them only once they have been loaded. Voiding a row needs the void right
 * and a confirmation, then refreshes everything. Closing removes both subscriptions.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// Funds screen: account balances (资金 tab), one day's ledger rows (流水 tab), and the entry
    /// points for income, expense and transfer records.
    /// </summary>
    public class ZiJinGuanLiViewModel : ViewModelBase
    {
        #region 属性
        /// <summary>
        /// Balance overview from Query_资金概述; set by refresh资金.
        /// </summary>
        private ZiJinGaiShu _zijingaishu;
        public ZiJinGaiShu zijingaishu
        {
            get { return _zijingaishu; }
            set { _zijingaishu = value; OnPropertyChanged("zijingaishu"); }
        }

        /// <summary>
        /// Extra figures from Query_资金明细; fetched only while IsShowMore is true.
        /// </summary>
        private ZiJinMingXi _zijinmingxi;
        public ZiJinMingXi zijinmingxi
        {
            get { return _zijinmingxi; }
            set { _zijinmingxi = value; OnPropertyChanged("zijinmingxi"); }
        }

        private bool _IsShowMore;
        public bool IsShowMore
        {
            get { return _IsShowMore; }
            set { _IsShowMore = value; OnPropertyChanged("IsShowMore"); }
        }

        /// <summary>
        /// Label of the show/hide toggle, kept in step with IsShowMore.
        /// </summary>
        private string _显示文字;
        public string 显示文字
        {
            get { return _显示文字; }
            set { _显示文字 = value; OnPropertyChanged("显示文字"); }
        }

        // Starts at today so binding the date picker raises no DateSelected reload.
        private DateTime _日期 = DateTime.Now.Date;
        public DateTime 日期
        {
            get { return _日期; }
            set { _日期 = value; OnPropertyChanged("日期"); }
        }

        /// <summary>
        /// Passed to the ledger query as its last argument; changing it does not reload the rows by
        /// itself.
        /// </summary>
        private bool _是否作废;
        public bool 是否作废
        {
            get { return _是否作废; }
            set { _是否作废 = value; OnPropertyChanged("是否作废"); }
        }

        /// <summary>
        /// Stays null until the 流水 tab first loads, which refresh全部 uses to tell whether the rows
        /// need reloading.
        /// </summary>
        private ObservableCollection<ZiJinLiuShui> _ZiJinLiuShuis;
        public ObservableCollection<ZiJinLiuShui> ZiJinLiuShuis
        {
            get { return _ZiJinLiuShuis; }
            set { _ZiJinLiuShuis = value; OnPropertyChanged("ZiJinLiuShuis"); }
        }
        #endregion

        #region 命令
        /// <summary>
        /// true = 资金 tab shown (balances reloaded), false = 流水 tab shown (rows reloaded).
        /// </summary>
        public ICommand SwitchZiJinLiuShui_Command => new Command<bool>(is资金 =>
        {
            if (is资金)
            {
                refresh资金();
            }
            else
            {
                RefreshZiJinLiuShui_Command.Execute(false);
            }
        });

        /// <summary>
        /// true toggles the extra figures; false only reloads them when they are shown.
        /// </summary>
        public ICommand RefreshZiJinMingXi_Command => new Command<bool>(is切换 =>
        {
            if (is切换)
            {
                IsShowMore = !IsShowMore;
                显示文字 = IsShowMore ? "收起更多信息" : "显示更多信息";
            }
            // refresh资金 sends false, so hidden figures are never fetched.
            if (!IsShowMore)
            {
                return;
            }
            var rs = Biz_所有业务.finance_资金管理.Query_资金明细();
            if (!string.IsNullOrEmpty(rs.ErrorMessage))
            {
                Toast(rs.ErrorMessage);
                return;
            }
            zijinmingxi = rs.Result_Data;
        });

        /// <summary>
        /// Loads every ledger row of the chosen day (all accounts), page by page.
        /// </summary>
        public ICommand RefreshZiJinLiuShui_Command => new Command<bool>(obj =>
        {
            // The list is replaced first, so a failing first page leaves it empty.
            ZiJinLiuShuis = new ObservableCollection<ZiJinLiuShui>();
            int 页号 = 1;
            while (true)
            {
                // Start and end are the same day, so only that day's rows come back.
                BizResult<IList<ZiJinLiuShui>> rs = Biz_所有业务.finance_资金管理.Query_资金流水(日期.Date, 日期.Date, 0, 页号, global_Set.Instance.页长, 是否作废);
                if (!string.IsNullOrEmpty(rs.ErrorMessage))
                {
                    // An error on a later page stops the load and keeps the rows added from
                    // earlier pages.
                    Toast(rs.ErrorMessage);
                    return;
                }
                // An empty page ends the loop; it follows when the previous page was exactly full.
                if (rs.Result_Data == null || rs.Result_Data.Count == 0)
                {
                    break;
                }
                ToolHepler.AddRange(ZiJinLiuShuis, rs.Result_Data);
                // With 页长 20, pages of 20 and 5 rows end the loop with 25 rows.
                if (rs.Result_Data.Count < global_Set.Instance.页长)
                {
                    break;
                }
                页号++;
            }
            if (ZiJinLiuShuis.Count == 0)
            {
                Toast("没有更多数据");
            }
        });

        // The date picker reloads the rows on its DateSelected event, so these only move the date.
        public ICommand SetOldQueryDateTimePrevious_Command => new Command<object>(async obj =>
        {
            日期 = 日期.AddDays(-1);
            await Task.FromResult(true);
        });

        public ICommand SetOldQueryDateTimeNext_Command => new Command<object>(async obj =>
        {
            日期 = 日期.AddDays(1);
            await Task.FromResult(true);
        });

        /// <summary>
        /// The command parameter is the ledger record's ID.
        /// </summary>
        public ICommand LiuShuiZuoFei_Command => new Command<int>(async 费用记录ID =>
        {
            // The right is checked before the dialog, so a user without it is never asked to
            // confirm.
            if (!Biz_所有业务.sys_操作员.isHaveRight_业务_财务记录作废权())
            {
                Toast("没有财务记录作废权，不能作废");
                return;
            }
            if (!await ShowConfirmAsync("确定作废此记录吗?", "提示", "确定", "取消"))
            {
                return;
            }
            var rs = Biz_所有业务.finance_资金管理.Cancel_流水作废(费用记录ID);
            if (!string.IsNullOrEmpty(rs.ErrorMessage))
            {
                Toast(rs.ErrorMessage);
                return;
            }
            // A false result with no error message means the record was not voided.
            if (!rs.Result_Data)
            {
                Toast("作废失败");
                return;
            }
            Toast("作废成功");
            // The void changes the balances as well as the row, so everything reloads.
            refresh全部();
        });

        public ICommand ShowLiuShuiDetail_Command => new Command<object>(async obj =>
        {
            if (obj == null)
            {
                return;
            }
            // The tapped row itself is the dialog's navigation data.
            await Service_导航.ShowDialog(typeof(LiuShuiDetailViewModel), obj, "流水详情");
        });

        public ICommand JiShouRuZhiChu_Command => new Command<JingYingFenLeiType>(async type =>
        {
            // Both record types open the same category list; only the title differs.
            await Service_导航.ShowWindows(typeof(JingYingFenLeiListViewModel), type, false, type == JingYingFenLeiType.收入 ? "记收入" : "记支出");
        });

        public ICommand JiLiuZhuan_Command => new Command<object>(async obj =>
        {
            await Service_导航.ShowDialog(typeof(JiLiuZhuanViewModel), null, "记流转");
        });
        #endregion

        public override void InitializeAsync(object navigationData)
        {
            IsShowMore = false;
            显示文字 = "显示更多信息";
            do_注册消息();
            // Opening loads only the balances; the rows wait for the 流水 tab.
            refresh资金();
        }

        public override bool OnEvent_关闭页()
        {
            do_注销消息();
            return base.OnEvent_关闭页();
        }

        private void refresh资金()
        {
            var rs = Biz_所有业务.finance_资金管理.Query_资金概述();
            if (!string.IsNullOrEmpty(rs.ErrorMessage))
            {
                Toast(rs.ErrorMessage);
                return;
            }
            zijingaishu = rs.Result_Data;
            // false reloads the extra figures without toggling them.
            RefreshZiJinMingXi_Command.Execute(false);
        }

        /// <summary>
        /// Balances, extra figures and the rows of the chosen day all change after a record is
        /// saved or voided.
        /// </summary>
        private void refresh全部()
        {
            refresh资金();
            // Rows never loaded are left alone, so a save on the 资金 tab does not fetch them.
            if (ZiJinLiuShuis != null)
            {
                RefreshZiJinLiuShui_Command.Execute(false);
            }
        }

        #region 消息
        private void do_注册消息()
        {
            // MessagingCenter matches by sender type, so each page that saves records needs its
            // own subscription under the same message name.
            MessagingCenter.Subscribe<IncomeOrPayViewModel>(this, "RefreshZiJinGuanLi", sender => refresh全部());
            MessagingCenter.Subscribe<JiLiuZhuanViewModel>(this, "RefreshZiJinGuanLi", sender => refresh全部());
        }

        private void do_注销消息()
        {
            // Both sender types must be removed here, or a closed page keeps reloading when those
            // pages save.
            MessagingCenter.Unsubscribe<IncomeOrPayViewModel>(this, "RefreshZiJinGuanLi");
            MessagingCenter.Unsubscribe<JiLiuZhuanViewModel>(this, "RefreshZiJinGuanLi");
        }
        #endregion
    }
}
