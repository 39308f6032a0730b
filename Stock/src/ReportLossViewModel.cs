/*
 * Runs a page with two paged lists of loss slips: drafts of any date, and slips in the 已入库 state
 * for one chosen day. Each list has its own page counter. A refresh with false resets to page 1
 * and clears the list. A refresh with true appends the next page, and the counter advances only
 * when a page returned rows. Opening a slip first claims or checks its busy state for this device,
 * then loads the full slip and navigates to the edit page. The edit page's message reloads the
 * drafts, and virtual members let the overflow list reuse all of this.
 */
using System;
using System.Collections.Generic;
using Business;
using Frame;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using System.Threading;
using System.Threading.Tasks;

namespace Stock
{
    /// <summary>
    /// 报损单列表：草稿单与某一天的审核单，编辑页保存后按消息刷新
    /// </summary>
    class ReportLossViewModel : ViewModelBase
    {
        /// <summary>
        /// Draft slips. A reload sets this to null, and it is created only when a page returns
        /// rows, so it stays null when there are no drafts.
        /// </summary>
        private ObservableCollection<Query_LossOverflow_Piao> _piaoinfo_News;
        private ObservableCollection<Query_LossOverflow_Piao> _piaoinfo_Olds;
        /// <summary>
        /// Next draft page to request. It is 1 after a reload and goes up only after a page that
        /// returned rows, so asking past the end requests the same page number again.
        /// </summary>
        private int _pageNumber_News;
        private int _pageNumber_Olds;
        /// <summary>
        /// The one day whose approved slips are listed. The query passes it as both start and end
        /// date. InitializeAsync sets it to today's date.
        /// </summary>
        private DateTime _queryDateTime_old;

        public ICommand AddPiao_Command
        {
            get
            {
                // Passes null as navigation data and ignores the msg argument.
                return new Command<string>(async (string msg) =>
                {
                    await Service_导航.ShowWindows(编辑页, null, false, 单据名称);
                });
            }
        }

        public ICommand EditPiao_Command
        {
            get
            {
                return new Command<object>(async (object obj) =>
                {
                    // The exact type comparison also rejects subclasses of
                    // Query_LossOverflow_Piao, not only other types.
                    if (obj == null || obj.GetType() != typeof(Query_LossOverflow_Piao))
                    {
                        return;
                    }
                    Query_LossOverflow_Piao piao = (Query_LossOverflow_Piao)obj;

                    // A draft is claimed for this device before it opens; an approved slip is
                    // only checked for being open elsewhere.
                    BizResult<bool> b;
                    // The state is compared as the enum member's name string.
                    if (piao.票状态 == Enum_PiaoInState.草稿.ToString())
                    {
                        // The busy entry is keyed by busy type, this device number and slip ID. An
                        // error message or a false result stops before the slip is loaded.
                        b = Biz_所有业务.sys_忙状态.Set_票(忙状态类型, global_Set.Instance.benJiHao, piao.入库票ID);
                        if (!string.IsNullOrEmpty(b.ErrorMessage))
                        {
                            base.Toast(b.ErrorMessage);
                            return;
                        }
                        if (!b.Result_Data)
                        {
                            base.Toast("设置忙状态失败");
                            return;
                        }
                    }
                    else
                    {
                        b = Biz_所有业务.sys_忙状态.Set_票是否被打开(忙状态类型, global_Set.Instance.benJiHao, piao.入库票ID);
                        if (!string.IsNullOrEmpty(b.ErrorMessage))
                        {
                            base.Toast(b.ErrorMessage);
                            return;
                        }
                        if (!b.Result_Data)
                        {
                            base.Toast("这张票已经被别人打开");
                            return;
                        }
                    }

                    // The full slip is loaded by ID only after the busy step has passed.
                    BizResult<Query_LossOverflow_ByID> r = Biz_所有业务.nowLib_报损报溢.Query_报损报溢单(piao.入库票ID);
                    if (!string.IsNullOrEmpty(r.ErrorMessage))
                    {
                        base.Toast(r.ErrorMessage);
                        return;
                    }
                    // The loaded slip object becomes the edit page's navigation data.
                    await Service_导航.ShowWindows(编辑页, r.Result_Data, false, 单据名称);
                });
            }
        }

        public ICommand RefreshPiaoOld_Command
        {
            get
            {
                return new Command<bool>(async (bool is_读取下一个分页的数据) =>
                {
                    // false starts again from page 1 with no collection; true keeps the collection
                    // and asks for PageNumber_Olds.
                    if (!is_读取下一个分页的数据)
                    {
                        PageNumber_Olds = 1;
                        Piaoinfo_Olds = null;
                    }

                    // Giving QueryDateTime_old as both start and end limits the result to that one
                    // day. The page size comes from the global 页长.
                    BizResult<IList<Query_LossOverflow_Piao>> result = Biz_所有业务.nowLib_报损报溢.Query_报损报溢单(QueryDateTime_old, QueryDateTime_old, Enum_PiaoInState.已入库, 入库方式, global_Set.Instance.ChainModeLibID, PageNumber_Olds, global_Set.Instance.页长);
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        base.Toast(result.ErrorMessage);
                        return;
                    }

                    IList<Query_LossOverflow_Piao> list = result.Result_Data;
                    // A null or empty page changes nothing. For example, if page 3 returns no
                    // rows, PageNumber_Olds stays 3 and the next append asks for page 3 again.
                    if (list != null && list.Count > 0)
                    {
                        if (Piaoinfo_Olds == null)
                        {
                            Piaoinfo_Olds = new ObservableCollection<Query_LossOverflow_Piao>();
                        }
                        ToolHepler.AddRange(Piaoinfo_Olds, list);
                        ++PageNumber_Olds;
                    }
                    // All the work above is synchronous; this await only lets the lambda be async.
                    await Task.FromResult(true);
                });
            }
        }

        public ICommand RefreshPiaoNew_Command
        {
            get
            {
                return new Command<bool>(async (bool is_读取下一个分页的数据) =>
                {
                    // Same reset rule as the approved list, using the draft counter and
                    // collection.
                    if (!is_读取下一个分页的数据)
                    {
                        PageNumber_News = 1;
                        Piaoinfo_News = null;
                    }

                    // Drafts are listed whatever their date.
                    BizResult<IList<Query_LossOverflow_Piao>> r = Biz_所有业务.nowLib_报损报溢.Query_报损报溢单(DateTime.MinValue, DateTime.MinValue, Enum_PiaoInState.草稿, 入库方式, global_Set.Instance.ChainModeLibID, PageNumber_News, global_Set.Instance.页长);
                    if (!string.IsNullOrEmpty(r.ErrorMessage))
                    {
                        base.Toast(r.ErrorMessage);
                        return;
                    }

                    IList<Query_LossOverflow_Piao> list = r.Result_Data;
                    if (list != null && list.Count > 0)
                    {
                        if (Piaoinfo_News == null)
                        {
                            Piaoinfo_News = new ObservableCollection<Query_LossOverflow_Piao>();
                        }
                        ToolHepler.AddRange(Piaoinfo_News, list);
                        ++PageNumber_News;
                    }
                    await Task.FromResult(true);
                });
            }
        }

        public ICommand SetOldQueryDateTimeNext_Command
        {
            get
            {
                return new Command<object>(async (object obj) =>
                {
                    // The view's DateSelected handler reloads the approved list for the new day.
                    QueryDateTime_old = QueryDateTime_old.AddDays(1);
                    await Task.FromResult(true);
                });
            }
        }

        public ICommand SetOldQueryDateTimePrevious_Command
        {
            get
            {
                return new Command<object>(async (object obj) =>
                {
                    // Moves back one day. Like the next-day command, it only changes the date and
                    // does not query.
                    QueryDateTime_old = QueryDateTime_old.AddDays(-1);
                    await Task.FromResult(true);
                });
            }
        }

        public ObservableCollection<Query_LossOverflow_Piao> Piaoinfo_News
        {
            get { return _piaoinfo_News; }
            set
            {
                _piaoinfo_News = value;
                OnPropertyChanged("Piaoinfo_News");
            }
        }

        public ObservableCollection<Query_LossOverflow_Piao> Piaoinfo_Olds
        {
            get { return _piaoinfo_Olds; }
            set
            {
                _piaoinfo_Olds = value;
                OnPropertyChanged("Piaoinfo_Olds");
            }
        }

        public int PageNumber_News
        {
            get { return _pageNumber_News; }
            set
            {
                _pageNumber_News = value;
                OnPropertyChanged("PageNumber_News");
            }
        }

        public int PageNumber_Olds
        {
            get { return _pageNumber_Olds; }
            set
            {
                _pageNumber_Olds = value;
                OnPropertyChanged("PageNumber_Olds");
            }
        }

        public DateTime QueryDateTime_old
        {
            get { return _queryDateTime_old; }
            set
            {
                _queryDateTime_old = value;
                OnPropertyChanged("QueryDateTime_old");
            }
        }

        /// <summary>
        /// Unsubscribes before the base closes the page, so a later save on the edit page no longer
        /// reloads this list.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            do_注销消息订阅();
            return base.OnEvent_关闭页();
        }

        /// <summary>
        /// The date and both counters are set before the first draft query. The approved list is
        /// not queried here.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            QueryDateTime_old = DateTime.Now.Date;
            PageNumber_News = 1;
            PageNumber_Olds = 1;
            RefreshPiaoNew_Command.Execute(false);
            // The subscription is made after the first draft load has finished.
            do_注册消息订阅();

            // The view attaches its paging and date handlers when InitEvent arrives.
            Task task = new Task(() =>
            {
                // Waits a fixed two seconds on a background task, then sends InitEvent from that
                // task.
                Thread.Sleep(2000);
                Send("InitEvent");
            });
            task.Start();
        }

        /// <summary>
        /// 报溢单列表只换下面这些：编辑页、单据名称、忙状态类型、入库方式和消息
        /// </summary>
        protected virtual Type 编辑页 => typeof(EditLossViewModel);
        protected virtual string 单据名称 => "报损单";
        /// <summary>
        /// The overflow list overrides these four members.
        /// </summary>
        protected virtual BusyStatePiaoType 忙状态类型 => BusyStatePiaoType.报损报溢;
        protected virtual Enum_PiaoIn入库方式 入库方式 => Enum_PiaoIn入库方式.报损;

        /// <summary>
        /// 以本类的类型发出消息，页面按自己的视图模型类型订阅
        /// </summary>
        protected virtual void Send(string message)
        {
            // The generic sender type is inferred as ReportLossViewModel even when a subclass
            // calls this. That is why the overflow list overrides Send with its own copy.
            MessagingCenter.Send(this, message);
        }

        protected virtual void do_注销消息订阅()
        {
            // The sender type and message must match those in do_注册消息订阅, or the subscription stays
            // in place.
            MessagingCenter.Unsubscribe<EditLossViewModel>(this, "RefreshLossNew");
        }

        protected virtual void do_注册消息订阅()
        {
            // The edit page sends only this message, after a save, a delete or an audit; the
            // approved list reloads when its tab is shown.
            MessagingCenter.Subscribe<EditLossViewModel>(this, "RefreshLossNew", (EditLossViewModel sender) =>
            {
                // Scrolls the draft list to the top before reloading it from page 1.
                Send("NewScrollTop");
                RefreshPiaoNew_Command.Execute(false);
            });
        }
    }
}
