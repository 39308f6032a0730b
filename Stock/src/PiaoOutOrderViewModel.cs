/*
 * Lists sales orders in two paged collections: drafts of any date, and approved orders for the
 * single day held in QueryDateTime_old. InitializeAsync sets that day to today, resets both page
 * numbers to 1, loads the first page of drafts and subscribes to refresh messages from the edit
 * screen. After a two-second delay it sends InitEvent to the view. Each refresh command either
 * restarts at page 1 with its list cleared, or appends the next page, and it advances the page
 * number only when rows arrive. Opening an order first passes a busy-state step, then loads the
 * full order and navigates to the edit screen. Closing the page removes the two subscriptions.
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
    /// 销售订单列表：草稿单与某一天的已审核订单，编辑页保存后按消息刷新
    /// </summary>
    class PiaoOutOrderViewModel : ViewModelBase
    {
        /// <summary>
        /// Drafts shown in the first list. The field is null until a page with rows arrives, and a
        /// non-append refresh sets it back to null.
        /// </summary>
        private ObservableCollection<PiaoOutOrder> _piaoinfo_News;
        private ObservableCollection<PiaoOutOrder> _piaoinfo_Olds;
        /// <summary>
        /// The next draft page to request. It starts at 1 and rises by one for each non-empty page,
        /// so after pages 1 and 2 both return rows it holds 3.
        /// </summary>
        private int _pageNumber_News;
        private int _pageNumber_Olds;
        /// <summary>
        /// The one day whose approved orders are listed. InitializeAsync sets it to the date part
        /// of now, and the previous and next commands shift it by whole days.
        /// </summary>
        private DateTime _queryDateTime_old;

        /// <summary>
        /// Opens the edit screen with null navigation data; the string parameter is not used.
        /// </summary>
        public ICommand AddPiao_Command
        {
            get
            {
                return new Command<string>(async (string msg) =>
                {
                    await Service_导航.ShowWindows(typeof(EditPiaoOutOrderViewModel), null, false, "销售订单");
                });
            }
        }

        public ICommand EditPiao_Command
        {
            get
            {
                return new Command<object>(async (object obj) =>
                {
                    // The exact-type test turns away null, other types and any subclass of
                    // PiaoOutOrder.
                    if (obj == null || obj.GetType() != typeof(PiaoOutOrder))
                    {
                        return;
                    }
                    PiaoOutOrder piao = (PiaoOutOrder)obj;

                    // A draft is claimed for this device before it opens; an approved order is
                    // only checked for being open elsewhere.
                    BizResult<bool> b;
                    if (piao.状态 == PiaoOutOrderState.草稿.ToString())
                    {
                        b = Biz_所有业务.sys_忙状态.Set_票(BusyStatePiaoType.销售订单, global_Set.Instance.benJiHao, piao.订单票ID);
                        // ErrorMessage is checked before Result_Data, so a failed call shows its
                        // own text rather than the generic failure message.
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
                        // For non-draft states nothing is claimed; a false result is reported as
                        // the order being open on another device.
                        b = Biz_所有业务.sys_忙状态.Set_票是否被打开(BusyStatePiaoType.销售订单, global_Set.Instance.benJiHao, piao.订单票ID);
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

                    // The full order is read only after the busy-state step has passed; if this
                    // read reports an error, a toast is shown and no screen opens.
                    BizResult<Query_PiaoOutOrder_ByID> r = Biz_所有业务.libOut_订单.Query_一张销售订单(piao.订单票ID);
                    if (!string.IsNullOrEmpty(r.ErrorMessage))
                    {
                        base.Toast(r.ErrorMessage);
                        return;
                    }
                    // The loaded Query_PiaoOutOrder_ByID becomes the edit screen's navigation
                    // data.
                    await Service_导航.ShowWindows(typeof(EditPiaoOutOrderViewModel), r.Result_Data, false, "销售订单");
                });
            }
        }

        public ICommand RefreshPiaoOld_Command
        {
            get
            {
                // false restarts from page 1 with the list cleared; true appends the page that
                // PageNumber_Olds names.
                return new Command<bool>(async (bool is_读取下一个分页的数据) =>
                {
                    if (!is_读取下一个分页的数据)
                    {
                        PageNumber_Olds = 1;
                        // The list is set to null rather than emptied, so if the first page comes
                        // back empty the view is left with no collection at all.
                        Piaoinfo_Olds = null;
                    }

                    // Start and end are both QueryDateTime_old, so only that one day is asked for.
                    // The page length comes from global_Set.Instance.页长.
                    BizResult<IList<PiaoOutOrder>> result = Biz_所有业务.libOut_订单.Query_销售订单(QueryDateTime_old, QueryDateTime_old, global_Set.Instance.ChainModeLibID, PageNumber_Olds, global_Set.Instance.页长, PiaoOutOrderState.已审核);
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        base.Toast(result.ErrorMessage);
                        return;
                    }

                    IList<PiaoOutOrder> list = result.Result_Data;
                    // Example with 页长 20: a restart reads page 1, appends its rows and sets
                    // PageNumber_Olds to 2. An append then reads page 2; if that page is empty the
                    // number stays 2, and the next append asks for page 2 again.
                    if (list != null && list.Count > 0)
                    {
                        if (Piaoinfo_Olds == null)
                        {
                            Piaoinfo_Olds = new ObservableCollection<PiaoOutOrder>();
                        }
                        ToolHepler.AddRange(Piaoinfo_Olds, list);
                        ++PageNumber_Olds;
                    }
                    // This is the lambda's only await and it is already complete, so the command's
                    // work runs synchronously inside Execute.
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
                    if (!is_读取下一个分页的数据)
                    {
                        // The draft list restarts the same way as the approved list: page 1 and a
                        // null collection.
                        PageNumber_News = 1;
                        Piaoinfo_News = null;
                    }

                    // Drafts are listed whatever their date.
                    BizResult<IList<PiaoOutOrder>> r = Biz_所有业务.libOut_订单.Query_销售订单(DateTime.MinValue, DateTime.MinValue, global_Set.Instance.ChainModeLibID, PageNumber_News, global_Set.Instance.页长, PiaoOutOrderState.草稿);
                    if (!string.IsNullOrEmpty(r.ErrorMessage))
                    {
                        base.Toast(r.ErrorMessage);
                        return;
                    }

                    IList<PiaoOutOrder> list = r.Result_Data;
                    // The page number rises only when rows arrive, so an empty page is asked for
                    // again on the next append.
                    if (list != null && list.Count > 0)
                    {
                        if (Piaoinfo_News == null)
                        {
                            Piaoinfo_News = new ObservableCollection<PiaoOutOrder>();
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
                    // Moves the day back by one. Like the next command, it only sets the property
                    // and queries nothing itself.
                    QueryDateTime_old = QueryDateTime_old.AddDays(-1);
                    await Task.FromResult(true);
                });
            }
        }

        /// <summary>
        /// The setter raises PropertyChanged on every assignment, including null, so a restart
        /// replaces the bound collection rather than editing it in place.
        /// </summary>
        public ObservableCollection<PiaoOutOrder> Piaoinfo_News
        {
            get { return _piaoinfo_News; }
            set
            {
                _piaoinfo_News = value;
                OnPropertyChanged("Piaoinfo_News");
            }
        }

        public ObservableCollection<PiaoOutOrder> Piaoinfo_Olds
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
        /// Removes the edit-screen subscriptions before the base close logic runs, so a closed page
        /// no longer reloads or sends scroll messages.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            do_注销消息订阅();
            return base.OnEvent_关闭页();
        }

        public override void InitializeAsync(object navigationData)
        {
            // Only the date part is kept, so the approved query works on a whole day.
            QueryDateTime_old = DateTime.Now.Date;
            PageNumber_News = 1;
            PageNumber_Olds = 1;
            // Only the draft list is loaded here; this method does not load the approved list.
            RefreshPiaoNew_Command.Execute(false);
            do_注册消息订阅();

            // The view attaches its paging and date handlers when InitEvent arrives.
            Task task = new Task(() =>
            {
                // The sleep runs inside the started task, so InitializeAsync returns without
                // waiting for InitEvent to be sent.
                Thread.Sleep(2000);
                MessagingCenter.Send<PiaoOutOrderViewModel>(this, "InitEvent");
            });
            task.Start();
        }

        private void do_注销消息订阅()
        {
            MessagingCenter.Unsubscribe<EditPiaoOutOrderViewModel>(this, "RefreshPiaoOutOld");
            MessagingCenter.Unsubscribe<EditPiaoOutOrderViewModel>(this, "RefreshPiaoOutNew");
        }

        private void do_注册消息订阅()
        {
            // Each message first asks the view to scroll that list to the top, then reloads it
            // from page 1; the sender argument is not used.
            MessagingCenter.Subscribe<EditPiaoOutOrderViewModel>(this, "RefreshPiaoOutNew", (EditPiaoOutOrderViewModel sender) =>
            {
                MessagingCenter.Send<PiaoOutOrderViewModel>(this, "NewScrollTop");
                RefreshPiaoNew_Command.Execute(false);
            });
            MessagingCenter.Subscribe<EditPiaoOutOrderViewModel>(this, "RefreshPiaoOutOld", (EditPiaoOutOrderViewModel sender) =>
            {
                MessagingCenter.Send<PiaoOutOrderViewModel>(this, "OldScrollTop");
                RefreshPiaoOld_Command.Execute(false);
            });
        }
    }
}
