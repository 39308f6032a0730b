/*
 * Pages through summary rows from Query_销售明汇总, filtered by a date range, a keyword, a warehouse, a
 * ticket state and a sales mode, and lets the user open one row's details, show grand totals or
 * choose visible columns. InitializeAsync sets the filters, loads the first page and subscribes to
 * the column chooser's "SelectDgvColumn" message. After that, the view drives everything through
 * the four commands. RefreshZhangAsync and the totals and details methods all read the same filter
 * properties, so they query the same data set. The column choice is kept in the settings store
 * under this type's name, and the subscription is removed in OnEvent_关闭页.
 */
using Acr.UserDialogs;
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    //查询流水
    public class QueryZhangOutViewModel : ListViewModelBase
    {

        /// <summary>
        /// Each read of a command property builds a new Command instance. The bool argument is
        /// passed through: true appends the next page and false restarts from page one.
        /// </summary>
        public ICommand RefreshPiao_Command
        {
            get
            {
                return new Command<bool>(
                                                         async (bool obj) =>
                                                         {
                                                             await this.RefreshZhangAsync(obj);
                                                         }
                                                         );
            }
        }

        public ICommand RefreshCustomColumn_Command
        {
            get
            {
                return new Command<object>(

                    async (object info) =>
                    {
                        await this.RefreshCustomColumn(info);
                    });
            }
        }

        public ICommand RefreshPiaoHeJi_Command
        {
            get
            {
                return new Command<object>(
                     (object info) =>
                     {
                         this.RefreshPiaoHeJiAsync(info);
                     }
                     );
            }
        }

        public ICommand QueryDetial_Command
        {
            get
            {
                return new Command<object>(
                     async (object msg) =>
                     {
                         await this.QueryDetial(msg);

                     }
                     );
            }
        }


        private ObservableCollection<string> _XiaoShouFangShis;
        public ObservableCollection<string> XiaoShouFangShis
        {
            get => _XiaoShouFangShis;
            set
            {
                _XiaoShouFangShis = value;
                OnPropertyChanged(nameof(XiaoShouFangShis));
            }
        }


        private string _Now_XiaoShouFangShi;
        public string Now_XiaoShouFangShi
        {
            get => _Now_XiaoShouFangShi;
            set
            {
                _Now_XiaoShouFangShi = value;
                OnPropertyChanged(nameof(Now_XiaoShouFangShi));
            }
        }

        /// <summary>
        /// Both column lists are static, so every instance of this view model shares them. Each is
        /// a comma-separated list of column captions.
        /// </summary>
        public static string AllColumnNames { get; set; } = "";
        public static string SelectedColumnNames { get; set; } = "";


        private ObservableCollection<string> _PiaoStates;
        public ObservableCollection<string> PiaoStates
        {
            get => _PiaoStates;
            set
            {
                _PiaoStates = value;
                OnPropertyChanged(nameof(PiaoStates));
            }
        }

        private string _Now_PiaoState;
        public string Now_PiaoState
        {
            get => _Now_PiaoState;
            set
            {
                _Now_PiaoState = value;
                OnPropertyChanged(nameof(Now_PiaoState));
            }
        }



        /// <summary>
        /// Holds the number of the next page to request. It starts at 1 and only advances after a
        /// page comes back non-empty.
        /// </summary>
        private int _页号;
        public int 页号
        {
            get => _页号;
            set
            {
                _页号 = value;
                OnPropertyChanged(nameof(页号));
            }
        }

        private ObservableCollection<ZhangOutQueryHuiZong> _zhangOutQueries;
        public ObservableCollection<ZhangOutQueryHuiZong> zhangOutQueries
        {
            get => _zhangOutQueries;
            set
            {
                _zhangOutQueries = value;
                OnPropertyChanged(nameof(zhangOutQueries));
            }
        }



        private DateTime _开始日期;
        public DateTime 开始日期
        {
            get => _开始日期;
            set
            {
                _开始日期 = value;
                OnPropertyChanged(nameof(开始日期));
            }
        }


        private DateTime _结束日期;
        public DateTime 结束日期
        {
            get => _结束日期;
            set
            {
                _结束日期 = value;
                OnPropertyChanged(nameof(结束日期));
            }
        }


        private string _关键字;
        public string 关键字
        {
            get => _关键字;
            set
            {
                _关键字 = value;
                OnPropertyChanged(nameof(关键字));
            }
        }


        /// <summary>
        /// Set to true when a request returns no rows, signalling the list view that nothing more
        /// can be loaded.
        /// </summary>
        private bool _IsLoadAll;
        public bool IsLoadAll
        {
            get => _IsLoadAll;
            set
            {
                _IsLoadAll = value;
                OnPropertyChanged(nameof(IsLoadAll));
            }
        }


        private ObservableCollection<Lib> _libs;
        public ObservableCollection<Lib> libs
        {
            get => _libs;
            set
            {
                _libs = value;
                OnPropertyChanged(nameof(libs));
            }
        }


        private Lib _lib_Now;
        public Lib lib_Now
        {
            get => _lib_Now;
            set
            {
                _lib_Now = value;
                OnPropertyChanged(nameof(lib_Now));
            }
        }

        private bool _IsEnabled仓库;
        public bool IsEnabled仓库
        {
            get => _IsEnabled仓库;
            set
            {
                _IsEnabled仓库 = value;
                OnPropertyChanged(nameof(IsEnabled仓库));
            }
        }

        public override void InitializeAsync(object navigationData)
        {
            // Lists every column the chooser can offer, in display order.
            AllColumnNames = "日期,单位,品牌,数量,销售额,成本金额,利润,拼音码,商家编码,条码,商品备注";

            // On the first open only, a default column selection is stored under this type's full
            // name. The flag set further down keeps later opens from overwriting the user's
            // choice.
            if (!global_Set.Instance.NoFirstOpenZhangOut)
            {
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), "日期,单位,数量,销售金额");
            }

            IsEnabled仓库 = true;

            // Uses the stored selection, or all columns if nothing is stored under this key.
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);
            // The lists go to the base class through its Base properties around
            // base.InitializeAsync and are read back afterwards, so whatever the base leaves there
            // becomes the static value.
            BaseAllColumnNames = AllColumnNames;
            BaseSelectedColumnNames = SelectedColumnNames;
            base.InitializeAsync(navigationData);
            AllColumnNames = BaseAllColumnNames;
            SelectedColumnNames = BaseSelectedColumnNames;
            this.SetListViewRowHeight();

            global_Set.Instance.NoFirstOpenZhangOut = true;

            this.IsShowMenu = true;

            页号 = 1;
            zhangOutQueries = null;

            // Ticket state options are the names from the PiaoOut_ZhuangTai enum. The preselected
            // state is 销售单.
            PiaoStates = new ObservableCollection<string>(ToolHepler.GetListFromEnum(typeof(PiaoOut_ZhuangTai)));
            Now_PiaoState = PiaoOut_ZhuangTai.销售单.ToString();

            XiaoShouFangShis = new ObservableCollection<string>(ToolHepler.GetListFromEnum(typeof(PiaoOut_XiaoShouFangShi)));
            Now_XiaoShouFangShi = XiaoShouFangShis[0];

            // The default range runs from midnight yesterday to midnight today, because both
            // values come from DateTime.Now.Date.
            开始日期 = DateTime.Now.Date.AddDays(-1);
            结束日期 = DateTime.Now.Date;

            libs = new ObservableCollection<Lib>();
            // A "全部" entry with ID 0 is placed first, ahead of the configured warehouses, and
            // selected by default.
            libs.Add(new Lib() { 仓库名称 = "全部", 仓库ID = 0 });
            ToolHepler.AddRange<Lib>(libs, global_Set.Instance.libList);
            lib_Now = libs[0];

            // Without the all-warehouse permission, or when ChainModeLibID is non-zero, the picker
            // is locked to the warehouse whose ID equals ChainModeLibID.
            if (Biz_所有业务.sys_操作员.isHaveRight_业务_全仓库查询权() == false || global_Set.Instance.ChainModeLibID != 0)
            {
                IsEnabled仓库 = false;
                lib_Now = Biz_所有业务.doc_仓库.Query_仓库_By仓库ID(libs, global_Set.Instance.ChainModeLibID);
            }

            // Page number and list were just reset, so this appending call loads page one.
            this.RefreshZhangAsync(true);

            // The column chooser answers through this message. Its sender carries the type that
            // opened it, so other pages' choices are ignored.
            MessagingCenter.Subscribe<SelectedColumn, string>(this, "SelectDgvColumn", (SelectedColumn sender, string arg) =>
            {
                //判断是不是自己的消息
                if (sender.parentWindowType != this.GetType())
                {
                    return;
                }
                SelectedColumnNames = arg;
                BaseAllColumnNames = AllColumnNames;
                BaseSelectedColumnNames = SelectedColumnNames;
                this.SetListViewRowHeight();
                //把这个记起来
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), arg);

                // Scrolls to the top before reloading, then reloads from page one with the new
                // columns.
                MessagingCenter.Send(this, "ScrollTop");

                this.RefreshPiao_Command.Execute(false);

            }, null);


            // About two seconds after initialisation, a background task sends "InitEvent" to
            // whoever listens for it.
            new Task(() =>
            {
                Thread.Sleep(2000);
                MessagingCenter.Send(this, "InitEvent");

            }).Start();


        }


        /// <summary>
        /// With is追加 false, the list and page number are cleared first, so the result replaces the
        /// current rows instead of extending them.
        /// </summary>
        private async Task RefreshZhangAsync(bool is追加)
        {
            if (is追加 == false)
            {
                页号 = 1;
                zhangOutQueries = null;
            }

            PiaoOut_ZhuangTai state = ToolHepler.GetEnum<PiaoOut_ZhuangTai>(Now_PiaoState);
            PiaoOut_XiaoShouFangShi fs = ToolHepler.GetEnum<PiaoOut_XiaoShouFangShi>(Now_XiaoShouFangShi);
            // Stops once the first page came back shorter than a full page. For example, with 页长
            // 20 and 15 rows on page one, 页号 is now 2 and 15 < 20, so there is nothing further to
            // fetch.
            if (页号 == 2 && zhangOutQueries != null && zhangOutQueries.Count < global_Set.Instance.页长)
            {

                return;
            }
            // Requests page 页号 with 页长 rows per page, using the current filters and the selected
            // warehouse ID (0 for "全部").
            BizResult<IList<ZhangOutQueryHuiZong>> result = Biz_所有业务.libOut_查询.Query_销售明汇总(
                                开始日期
                              , 结束日期, 关键字, this.lib_Now.仓库ID, 页号, global_Set.Instance.页长, state, fs);
            // On an error message, a toast is shown and the list and page number stay as they
            // were.
            if (string.IsNullOrEmpty(result.ErrorMessage) == false)
            {
                this.Toast(result.ErrorMessage);
                return;
            }

            if (zhangOutQueries == null)
            {
                zhangOutQueries = new ObservableCollection<ZhangOutQueryHuiZong>();
            }
            // An empty page marks the list as fully loaded and leaves 页号 unchanged, so a later
            // append asks for the same page again.
            if (result.Result_Data == null || result.Result_Data.Count == 0)
            {
                IsLoadAll = true;
            }
            else
            {
                ToolHepler.AddRange<ZhangOutQueryHuiZong>(this.zhangOutQueries, result.Result_Data);
                页号 += 1;
                IsLoadAll = false;
            }
            // Shown only when no rows have been loaded at all, not when a later page is empty.
            if (zhangOutQueries.Count == 0)
            {
                this.Toast("没有更多数据");
            }
        }


        /// <summary>
        /// Acts only on objects whose runtime type is exactly ZhangOutQueryHuiZong. Null or any
        /// other type, including a subclass, returns without doing anything.
        /// </summary>
        private async Task QueryDetial(object obj)
        {
            if (obj == null || obj.GetType() != typeof(ZhangOutQueryHuiZong))
            {
                return;
            }

            ZhangOutQueryHuiZong zhang = (ZhangOutQueryHuiZong)obj;
            PiaoOut_ZhuangTai state = ToolHepler.GetEnum<PiaoOut_ZhuangTai>(Now_PiaoState);
            PiaoOut_XiaoShouFangShi fs = ToolHepler.GetEnum<PiaoOut_XiaoShouFangShi>(Now_XiaoShouFangShi);

            // The detail page receives the row's product and warehouse, together with this page's
            // date range, state and sales mode, so it narrows the same query down to one product.
            QueryPiao_ZhangOutDetialViewModel.InitParameter parameter = new QueryPiao_ZhangOutDetialViewModel.InitParameter();
            parameter.商品ID = zhang.商品ID;
            parameter.开始日期 = this.开始日期;
            parameter.结束日期 = this.结束日期;
            parameter.仓库ID = zhang.仓库ID;
            parameter.票状态 = state;
            parameter.销售方式 = fs;
            // Opens the detail view model as a window titled "销售单品详情".
            await Service_导航.ShowWindows(typeof(QueryPiao_ZhangOutDetialViewModel), parameter, false, "销售单品详情");
        }

        private async Task RefreshCustomColumn(object obj)
        {
            string SelectedColumns = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);
            // Opens the chooser with all columns, the current selection and this type. The user's
            // choice comes back through the "SelectDgvColumn" subscription, not through this
            // await.
            await Service_导航.ShowDialog(new SelectedColumn(AllColumnNames, SelectedColumnNames, this.GetType()));
        }

        public override void OnEvent_请求弹出菜单列表()
        {
            // The page menu offers two actions: the totals popup and the column chooser.
            Service_对话框.ActionSheet(this.GetType(), "",
                    new ActionSheetOption("合计信息", () => { RefreshPiaoHeJi_Command.Execute(null); }),
                    new ActionSheetOption("自定义列", () => { RefreshCustomColumn_Command.Execute(SelectedColumnNames); })
                    );

        }
        /// <summary>
        /// Runs the totals query synchronously with the same filters as the list, but without
        /// paging, so the figures cover every matching row.
        /// </summary>
        private void RefreshPiaoHeJiAsync(object obj)
        {
            PiaoOut_ZhuangTai state = ToolHepler.GetEnum<PiaoOut_ZhuangTai>(Now_PiaoState);
            PiaoOut_XiaoShouFangShi fs = ToolHepler.GetEnum<PiaoOut_XiaoShouFangShi>(Now_XiaoShouFangShi);
            BizResult<ZhangOutQueryHuiZong_HeJi> result = Biz_所有业务.libOut_查询.Query_销售明汇总_合计(开始日期, 结束日期, 关键字, this.lib_Now.仓库ID, state, fs);
            if (string.IsNullOrEmpty(result.ErrorMessage) == false)
            {
                this.Toast(result.ErrorMessage);
                return;
            }
            // The "0.##" format keeps at most two decimals and drops trailing zeros, so 12.345
            // shows as "12.35" and 5.00 as "5".
            string 总数量 = "总数量：" + result.Result_Data.总数量.ToString("0.##");
            string 销售总金额 = "销售总金额：" + result.Result_Data.销售总金额.ToString("0.##");
            string 成本总金额 = "成本总金额：" + result.Result_Data.成本总金额.ToString("0.##");
            string 总利润 = "总利润：" + result.Result_Data.总利润.ToString("0.##");

            // Cost and profit figures are shown only to operators with the purchase-price and
            // profit permission. Everyone else sees only quantity and sales amount.
            if (Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权())
            {
                this.ActionSheet(
                                  "合计信息",
                                   new ActionSheetOption(总数量, null),
                                   new ActionSheetOption(销售总金额, null),
                                   new ActionSheetOption(总利润, null),
                                   new ActionSheetOption(成本总金额, null)
                                   );
            }
            else
            {
                this.ActionSheet(
                                 "合计信息",
                                  new ActionSheetOption(总数量, null),
                                  new ActionSheetOption(销售总金额, null)
                                  );
            }
        }



        public override bool OnEvent_关闭页()
        {
            // Removes the column-chooser subscription so this closed view model no longer reacts
            // to or re-queries on those messages.
            MessagingCenter.Unsubscribe<SelectedColumn, string>(this, "SelectDgvColumn");
            return base.OnEvent_关闭页();
        }
    }
}
