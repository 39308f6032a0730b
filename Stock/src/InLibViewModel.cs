/*
 * Shows a library's stock-in tickets as two paged lists, drafts ("new") and audited tickets for
 * one chosen day ("old"), and opens the edit page for a new or selected ticket. InitializeAsync
 * resets the paging state, loads the first draft page, subscribes to refresh messages and, two
 * seconds later, broadcasts "InitEvent". Each refresh command call appends one page. PageNumber_*
 * holds the next page to fetch and PiaoInfos_* holds the rows loaded so far. A refresh message
 * from the edit page sends a scroll-to-top message and then reloads that list from page 1.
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
    public class InLibViewModel : ViewModelBase
    {
        #region ====以下代码可以被代码生产器完成=========================

        /// <summary>
        /// Each read of this property builds a new Command. The string parameter is ignored, and
        /// null navigation data tells the edit page to start an empty ticket.
        /// </summary>
        public ICommand AddPiao_Command
        {
            get
            {
                return new Command<string>(async (msg) =>
                {
                    await Frame.Service_导航.ShowWindows(编辑页, null, false, 新票标题);
                });
            }
        }

        public ICommand EditPiao_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                {
                    // The parameter must be a Query_PiaoIn, or the cast throws.
                    Query_PiaoIn item = (Query_PiaoIn)obj;
                    // A draft must first be marked busy for this machine number. An audited ticket
                    // is only checked for whether someone else has it open. Any other status skips
                    // both checks and opens directly.
                    if (item.票状态 == "草稿")
                    {
                        BizResult<bool> rt0myc = Business.Biz_所有业务.sys_忙状态.Set_票(忙状态类型, global_Set.Instance.benJiHao, item.入库票ID);
                        // An error message from the call aborts the command before the ticket is
                        // loaded.
                        if (!string.IsNullOrEmpty(rt0myc.ErrorMessage))
                        {
                            Toast(rt0myc.ErrorMessage);
                            return;
                        }

                        if (!rt0myc.Result_Data)
                        {
                            Toast("设置忙状态失败");
                            return;
                        }
                    }
                    else if (item.票状态 == "已入库")
                    {
                        BizResult<bool> rt1 = Business.Biz_所有业务.sys_忙状态.Set_票是否被打开(忙状态类型, global_Set.Instance.benJiHao, item.入库票ID);
                        if (!string.IsNullOrEmpty(rt1.ErrorMessage))
                        {
                            Toast(rt1.ErrorMessage);
                            return;
                        }

                        if (!rt1.Result_Data)
                        {
                            Toast("这张票已经被别人打开");
                            return;
                        }
                    }
                    

                    // The full ticket is loaded by ID and passed to the edit page as navigation
                    // data, titled with 单据名称.
                    BizResult<Query_PiaoIn_ByID> rt2 = Business.Biz_所有业务.libIn_查询.Query_一张采购票(item.入库票ID);
                    if (!string.IsNullOrEmpty(rt2.ErrorMessage))
                    {
                        Toast(rt2.ErrorMessage);
                        return;
                    }

                    await Frame.Service_导航.ShowWindows(编辑页, rt2.Result_Data, false, 单据名称);
                });
            }
        }

        public ICommand RefreshPiaoOld_Command
        {
            get
            {
                // false reloads from page 1; true appends the next page.
                return new Command<bool>(async (is_追加读取一个分页的数据) =>
                {
                    if (is_追加读取一个分页的数据 == false)
                    {
                        PageNumber_old = 1;
                    }

                    // Unlike the draft command, the list is cleared on page 1 even when appending.
                    if (PageNumber_old == 1)
                    {
                        PiaoInfos_old = null;
                    }

                    // Stops when the first page came back short, so there can be no second page.
                    // With 页长 20 and 12 rows loaded, PageNumber_old is 2 and 12 < 20, so the
                    // command returns. This check runs only at page 2.
                    if (PageNumber_old == 2)
                    {
                        if (this.PiaoInfos_old != null && this.PiaoInfos_old.Count < global_Set.Instance.页长)
                        {
                            return;
                        }
                    }

                    // The audited query is filtered by QueryDateTime_old, so changing the date
                    // needs a reload (false) to show it.
                    BizResult<IList<Query_PiaoIn>> rt = Business.Biz_所有业务.libIn_查询.Query_审核单(this.libID, PageNumber_old, global_Set.Instance.页长, 入库方式, QueryDateTime_old);

                    if (!string.IsNullOrEmpty(rt.ErrorMessage))
                    {
                        Toast(rt.ErrorMessage);
                        return;
                    }

                    var xxx = rt.Result_Data;
                    // The page number advances only when rows arrive, so after an empty page the
                    // next append asks for the same page again.
                    if (xxx != null && xxx.Count != 0)
                    {
                        if (PiaoInfos_old == null)
                        {
                            PiaoInfos_old = new ObservableCollection<Query_PiaoIn>();
                        }

                        PiaoInfos_old.AddRange(xxx);
                        PageNumber_old++;
                    }

                    // This completed task is the lambda's only await, so all of the work runs
                    // synchronously inside Execute.
                    await Task.FromResult(true);
                });
            }
        }


        public ICommand RefreshPiaoNew_Command
        {
            get
            {
                return new Command<bool>(async (is_追加读取一个分页的数据) =>
                {
                    if (is_追加读取一个分页的数据 == false)
                    {
                        PageNumber_new = 1;
                    }

                    // Clearing happens only on a reload, so an append that starts from page 1
                    // keeps the current rows.
                    if (PageNumber_new == 1 && is_追加读取一个分页的数据 == false)
                    {
                        PiaoInfos_new = null;
                    }

                    if (PageNumber_new == 2)
                    {
                        if (this.PiaoInfos_new != null && this.PiaoInfos_new.Count < global_Set.Instance.页长)
                        {
                            return;
                        }
                    }

                    // This call reads the backing field directly, and its arguments are ordered
                    // library, mode, page, page length.
                    BizResult<IList<Query_PiaoIn>> rt = Business.Biz_所有业务.libIn_查询.Query_草稿单(this.libID, 入库方式, _pageNumber_new, global_Set.Instance.页长);

                    if (!string.IsNullOrEmpty(rt.ErrorMessage))
                    {
                        Toast(rt.ErrorMessage);
                        return;
                    }

                    var xxx = rt.Result_Data;
                    if (xxx != null && xxx.Count != 0)
                    {
                        if (PiaoInfos_new == null)
                        {
                            PiaoInfos_new = new ObservableCollection<Query_PiaoIn>();
                        }

                        PiaoInfos_new.AddRange(xxx);
                        PageNumber_new++;
                    }

                    await Task.FromResult(true);
                });
            }
        }

        /// <summary>
        /// Moves the audited-list date back one day. The list itself is not reloaded here.
        /// </summary>
        public ICommand setOldQueryDateTimePrevious_Command
        {
            get
            {
                return new Command<Object>(async (info) =>
                {
                    this.QueryDateTime_old = this.QueryDateTime_old.AddDays(-1);

                    await Task.FromResult(true);
                });
            }
        }

        /// <summary>
        /// Moves the audited-list date forward one day, also without reloading.
        /// </summary>
        public ICommand setOldQueryDateTimeNext_Command
        {
            get
            {
                return new Command<Object>(async (info) =>
                {
                    this.QueryDateTime_old = this.QueryDateTime_old.AddDays(1);
                    await Task.FromResult(true);
                });
            }
        }

        /// <summary>
        /// Null means no draft rows are loaded. The refresh commands create the collection on the
        /// first non-empty page and then append to that same instance.
        /// </summary>
        private ObservableCollection<Query_PiaoIn> _piaoInfos_new;
        public ObservableCollection<Query_PiaoIn> PiaoInfos_new
        {
            get
            {
                return this._piaoInfos_new;
            }
            set
            {
                this._piaoInfos_new = value;
                base.OnPropertyChanged("PiaoInfos_new");
            }
        }

        /// <summary>
        /// 1-based number of the next draft page to request.
        /// </summary>
        private int _pageNumber_new;
        public int PageNumber_new
        {
            get
            {
                return this._pageNumber_new;
            }
            set
            {
                this._pageNumber_new = value;
                base.OnPropertyChanged("PageNumber_new");
            }
        }

        /// <summary>
        /// Null means no audited rows are loaded, and it is filled the same way as the draft list.
        /// </summary>
        private ObservableCollection<Query_PiaoIn> _piaoInfos_old;
        public ObservableCollection<Query_PiaoIn> PiaoInfos_old
        {
            get
            {
                return this._piaoInfos_old;
            }
            set
            {
                this._piaoInfos_old = value;
                base.OnPropertyChanged("PiaoInfos_old");
            }
        }

        /// <summary>
        /// 1-based number of the next audited page to request.
        /// </summary>
        private int _pageNumber_old;
        public int PageNumber_old
        {
            get
            {
                return this._pageNumber_old;
            }
            set
            {
                this._pageNumber_old = value;
                base.OnPropertyChanged("PageNumber_old");
            }
        }

        /// <summary>
        /// Day whose audited tickets are listed. It is set to today's date at initialization.
        /// </summary>
        private DateTime _queryDateTime_old;
        public DateTime QueryDateTime_old
        {
            get
            {
                return this._queryDateTime_old;
            }
            set
            {
                this._queryDateTime_old = value;
                base.OnPropertyChanged("QueryDateTime_old");
            }
        }

        /// <summary>
        /// Library whose tickets are queried, taken from ChainModeLibID at initialization.
        /// </summary>
        private int _libID;
        public int libID
        {
            get
            {
                return this._libID;
            }
            set
            {
                this._libID = value;
                base.OnPropertyChanged("libID");
            }
        }
        #endregion

        #region =======自己编吧=============
        public override void InitializeAsync(object navigationData)
        {
            // Paging, date and library must be set before RefreshPiaoNew runs, because it reads
            // them. Only the draft list is loaded here.
            PageNumber_new = 1;
            PageNumber_old = 1;
            QueryDateTime_old = DateTime.Now.Date;
            PiaoInfos_new = null;
            PiaoInfos_old = null;
            this.libID = global_Set.Instance.ChainModeLibID;
            RefreshPiaoNew_Command.Execute(false);

            do_注册消息订阅();

            // Sleeps on a background task so the page is not blocked, then announces
            // initialization to subscribers.
            new Task(() =>
            {
                System.Threading.Thread.Sleep(2000);
                MessagingCenter.Send<InLibViewModel>(this, "InitEvent");
            }).Start();
        }

        public override bool OnEvent_关闭页()
        {
            // Subscriptions are removed before base closing, so no refresh messages reach this
            // instance after its page closes.
            do_注销消息订阅();

            return base.OnEvent_关闭页();
        }

        /// <summary>
        /// 采购退货单列表只换下面这些：编辑页、标题、忙状态类型、入库方式和编辑页的消息
        /// </summary>
        protected virtual Type 编辑页 => typeof(EditPiaoViewModel);
        protected virtual string 新票标题 => "采购入库";
        protected virtual string 单据名称 => "采购单";
        protected virtual BusyStatePiaoType 忙状态类型 => BusyStatePiaoType.采购入库;
        protected virtual Enum_PiaoIn入库方式 入库方式 => Enum_PiaoIn入库方式.采购入库;

        /// <summary>
        /// Listens only for messages sent by an EditPiaoViewModel: one refreshes the drafts, the
        /// other the audited list.
        /// </summary>
        protected virtual void do_注册消息订阅()
        {
            MessagingCenter.Subscribe<EditPiaoViewModel>(this, "RefreshPiaoInNew", (sender) => 刷新草稿单());
            MessagingCenter.Subscribe<EditPiaoViewModel>(this, "RefreshPiaoInOld", (sender) => 刷新审核单());
        }

        protected virtual void do_注销消息订阅()
        {
            MessagingCenter.Unsubscribe<EditPiaoViewModel>(this, "RefreshPiaoInNew");
            MessagingCenter.Unsubscribe<EditPiaoViewModel>(this, "RefreshPiaoInOld");
        }

        protected void 刷新草稿单()
        {
            // The view is asked to scroll to the top before the list is rebuilt from page 1.
            MessagingCenter.Send<InLibViewModel>(this, "NewScrollTop");
            this.RefreshPiaoNew_Command.Execute(false);
        }

        protected void 刷新审核单()
        {
            MessagingCenter.Send<InLibViewModel>(this, "OldScrollTop");
            this.RefreshPiaoOld_Command.Execute(false);
        }


        #endregion
    }
}
