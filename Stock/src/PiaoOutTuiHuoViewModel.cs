/*
 * View model for a page with two paged lists of PiaoOutQuery rows, both queried for
 * PiaoOut_XiaoShouFangShi.销售退货. Draft rows come from Query_草稿单 into Piaoinfo_News, and rows for
 * the single day QueryDateTime_old come from Query_审核单 into Piaoinfo_Olds. Each refresh command
 * either restarts its list at page 1 or appends the next page. Editing a row first sets a busy
 * state through sys_忙状态 and loads the full record, then opens EditPiaoOutTuiHuoViewModel. That
 * editor's RefreshPiaoOutNew and RefreshPiaoOutOld messages reload the lists; they are subscribed
 * in InitializeAsync and unsubscribed when the page closes.
 */
using System;
using System.Collections.Generic;
using Business;
using Frame;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using System.Threading;
using System.Windows;
using System.Threading.Tasks;
using Acr.UserDialogs;

namespace Stock
{
    class PiaoOutTuiHuoViewModel : ViewModelBase
    {

        private ObservableCollection<PiaoOutQuery> _piaoinfo_News;
        private ObservableCollection<PiaoOutQuery> _piaoinfo_Olds;
        /// <summary>
        /// Next 1-based page to request; each load that returns rows increments it.
        /// </summary>
        private int _pageNumber_News;
        private int _pageNumber_Olds;
        /// <summary>
        /// Day passed to Query_审核单; it starts at DateTime.Now and moves by whole days through the
        /// Next/Previous commands.
        /// </summary>
        private DateTime _queryDateTime_old;
        
        public ICommand AddPiao_Command
        {
            get
            {
                // A new Command is built on every get; it opens the editor with null navigation
                // data, unlike EditPiao_Command, which passes a loaded record.
                return new Command<string>(async (string msg) =>
                {
                    await Service_导航.ShowWindows(typeof(EditPiaoOutTuiHuoViewModel), null, false, "销售退货");
                });
            }
        }

        public ICommand EditPiao_Command
        {
            get
            {
                return new Command<object>(async (object obj) =>
                {
                    // Only a PiaoOutQuery argument does anything; null or any other type makes the
                    // command a no-op.
                    if (obj != null && (obj.GetType() == typeof(PiaoOutQuery)))
                    {
                        PiaoOutQuery piao = (PiaoOutQuery)obj;

                        BizResult<PiaoOutZhangOutCustomerQuery> r = null;
                        // For 已收款 the record is loaded before Set_票 marks it busy; an error from
                        // either call, or a false result from Set_票, stops before the editor
                        // opens.
                        if (piao.票状态.Equals(PiaoOut_ZhuangTai.已收款.ToString()))
                        {
                            r = Biz_所有业务.libOut_查询.Query_一张销售单(piao.销售票ID);
                            if (!string.IsNullOrEmpty(r.ErrorMessage))
                            {
                                base.Toast(r.ErrorMessage);
                                return;
                            }

                            BizResult<bool> b = Biz_所有业务.sys_忙状态.Set_票(BusyStatePiaoType.销售单, global_Set.Instance.benJiHao, piao.销售票ID);
                            if (!string.IsNullOrEmpty(b.ErrorMessage))
                            {
                                base.Toast(b.ErrorMessage);
                                return;
                            }
                            else if (!b.Result_Data)
                            {
                                base.Toast("设置忙状态失败");
                                return;
                            }
                        }

                        // For 草稿 the order is reversed: Set_票是否被打开 is checked first, a false
                        // result shows 这张票已经被打开 and stops, and only then is the record loaded.
                        if (piao.票状态.Equals(PiaoOut_ZhuangTai.草稿.ToString()))
                        {

                            BizResult<bool> b = Biz_所有业务.sys_忙状态.Set_票是否被打开(BusyStatePiaoType.销售单, global_Set.Instance.benJiHao, piao.销售票ID);
                            if (!string.IsNullOrEmpty(b.ErrorMessage))
                            {
                                base.Toast(b.ErrorMessage);
                                return;
                            }
                            else if (!b.Result_Data)
                            {
                                base.Toast("这张票已经被打开");
                                return;
                            }

                            r = Biz_所有业务.libOut_查询.Query_一张销售单(piao.销售票ID);
                            if (!string.IsNullOrEmpty(r.ErrorMessage))
                            {
                                base.Toast(r.ErrorMessage);
                                return;
                            }
                        }

                        // The loaded PiaoOutZhangOutCustomerQuery becomes the editor's navigation
                        // data.
                        await Service_导航.ShowWindows(typeof(EditPiaoOutTuiHuoViewModel), r.Result_Data, false, "销售退货");
                    }
                });
            }
        }

        public ICommand RefreshPiaoOld_Command
        {
            get
            {
                return new Command<bool>( async (bool is_读取下一个分页的数据) =>
                {
                    if (!is_读取下一个分页的数据)
                    {
                        // A false argument restarts paging: the counter returns to 1 and the list
                        // is cleared, so the result replaces the old rows instead of appending.
                        PageNumber_Olds = 1;
                        Piaoinfo_Olds = null;
                    }
                

                    // Fetches one page of global_Set.Instance.页长 rows for QueryDateTime_old; on an
                    // error the toast is shown and the list and counter stay unchanged.
                    BizResult<IList<PiaoOutQuery>> result = Biz_所有业务.libOut_查询.Query_审核单(QueryDateTime_old, 0, PiaoOut_XiaoShouFangShi.销售退货,PageNumber_Olds, global_Set.Instance.页长);
                    if (result.ErrorMessage != "")
                    {
                        base.Toast(result.ErrorMessage);
                        return;
                    }

                    IList<PiaoOutQuery> list = result.Result_Data;
                    if (list!=null)
                    {
                        // A null or empty page leaves the counter as is. If pages 1–3 return 20,
                        // 20 and 5 rows, the counter ends at 4, and the next load asks for page 4
                        // again each time until it yields rows.
                        if (list.Count>0)
                        {
                            // Created lazily because a restart sets the list to null.
                            if (Piaoinfo_Olds==null)
                            {
                                Piaoinfo_Olds = new ObservableCollection<PiaoOutQuery>();
                            }
                            ToolHepler.AddRange(Piaoinfo_Olds, list);
                            ++PageNumber_Olds;
                        }
                    }
                
                    // Only satisfies the async lambda; the query above is synchronous, so all work
                    // runs on the calling thread.
                    await Task.FromResult(true);
              
                }
                );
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
                        PageNumber_News = 1;                       
                    }
                    // Clearing here depends on the counter, not the argument, so a true call while
                    // on page 1 also clears Piaoinfo_News; InitializeAsync relies on this when it
                    // sets page 1 and executes with true.
                    if (PageNumber_News == 1)
                    {
                        Piaoinfo_News = null;
                    }

                    BizResult<IList<PiaoOutQuery>> r = Biz_所有业务.libOut_查询.Query_草稿单(0, PiaoOut_XiaoShouFangShi.销售退货, PageNumber_News, global_Set.Instance.页长);
                    if (!string.IsNullOrEmpty(r.ErrorMessage))
                    {
                        base.Toast(r.ErrorMessage);
                        return;
                    }

                    IList<PiaoOutQuery> list = r.Result_Data;
                    if (list != null)
                    {
                        if (list.Count > 0)
                        {
                            if (Piaoinfo_News == null)
                            {
                                Piaoinfo_News = new ObservableCollection<PiaoOutQuery>();
                            }
                            ToolHepler.AddRange(Piaoinfo_News, list);
                            ++PageNumber_News;
                        }
                    }
             
                    await Task.FromResult(true);
                 
                }
                );
            }
        }


        public ICommand SetOldQueryDateTimeNext_Command
        {
            get
            {
                return new Command<object>(async (object obj) =>
                {
                    // Only shifts the date; the old list keeps its rows until
                    // RefreshPiaoOld_Command runs again.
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
                    QueryDateTime_old = QueryDateTime_old.AddDays(-1);
                    await Task.FromResult(true);
                });
            }
        }

        /// <summary>
        /// Each setter replaces the stored value and raises OnPropertyChanged with the property
        /// name so bindings reread it.
        /// </summary>
        public ObservableCollection<PiaoOutQuery> Piaoinfo_News
        {
            get { return _piaoinfo_News; }
            set
            {
                _piaoinfo_News = value;
                OnPropertyChanged("Piaoinfo_News");
            }
        }

        public ObservableCollection<PiaoOutQuery> Piaoinfo_Olds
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
        /// Both refresh subscriptions are removed before the base close logic, so a closed page no
        /// longer reloads on editor messages.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            this.do_注销消息订阅();
            return base.OnEvent_关闭页();
        }

        /// <summary>
        /// Adds nothing to the base menu behaviour.
        /// </summary>
        public override void OnEvent_请求弹出菜单列表()
        {
            base.OnEvent_请求弹出菜单列表();
        }

        /// <summary>
        /// Sets the date to now and both counters to 1, subscribes, then loads the first draft
        /// page; the old list is not loaded here.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            QueryDateTime_old = DateTime.Now;
            PageNumber_News = 1;
            PageNumber_Olds = 1;
            this.do_注册消息订阅();
            RefreshPiaoNew_Command.Execute(true);
            do_注册消息订阅();

            // InitEvent is sent from a started Task after a 3000 ms sleep, so InitializeAsync
            // returns without waiting for it.
            Task task = new Task
            (
                () =>
                {
                    Thread.Sleep(3000);
                    MessagingCenter.Send<PiaoOutTuiHuoViewModel>(this, "InitEvent");//初始化完成！
                }
              );
            task.Start();
        }

        private void do_注销消息订阅()
        {
            MessagingCenter.Unsubscribe<EditPiaoOutTuiHuoViewModel>(this, "RefreshPiaoOutOld");
            MessagingCenter.Unsubscribe<EditPiaoOutTuiHuoViewModel>(this, "RefreshPiaoOutNew");
        }

        /// <summary>
        /// Each editor message first sends NewScrollTop or OldScrollTop, then reloads that list
        /// from page 1 through Execute(false).
        /// </summary>
        private void do_注册消息订阅()
        {
            MessagingCenter.Subscribe<EditPiaoOutTuiHuoViewModel>(this, "RefreshPiaoOutNew", (EditPiaoOutTuiHuoViewModel sender) =>
            {

                MessagingCenter.Send<PiaoOutTuiHuoViewModel>(this, "NewScrollTop");
                RefreshPiaoNew_Command.Execute(false);
            });//而且起到一个刷新的作用
            MessagingCenter.Subscribe<EditPiaoOutTuiHuoViewModel>(this, "RefreshPiaoOutOld", (EditPiaoOutTuiHuoViewModel sender) =>
            {
                MessagingCenter.Send<PiaoOutTuiHuoViewModel>(this, "OldScrollTop");
                RefreshPiaoOld_Command.Execute(false);

            });//而且起到一个刷新的作用
        }
    }
}
