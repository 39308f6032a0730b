/*
 * Pages through sales-order totals per goods, filtered by dates, keyword, warehouse and order
 * state, and opens the matching order lines when a row is tapped. InitializeAsync picks the
 * columns, sets the default filters and loads page 1. RefreshZhangAsync either restarts or
 * appends, tracking 页号 and IsLoadAll. A tapped row becomes an InitParameter for
 * QueryZhangOutOrderDetailViewModel. Column choices arrive through MessagingCenter, are stored
 * under this type's name and trigger a reload from page 1; the subscription ends when the page
 * closes.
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
    //销售订单明细查询：按商品汇总
    public class QueryZhangOutOrderViewModel : ListViewModelBase
    {
        /// <summary>
        /// Despite its name, this runs RefreshZhangAsync; the bool is is追加, with false for a reload
        /// and true for the next page.
        /// </summary>
        public ICommand RefreshPiao_Command
        {
            get
            {
                return new Command<bool>(async (bool obj) =>
                {
                    await this.RefreshZhangAsync(obj);
                });
            }
        }

        /// <summary>
        /// Opens the column dialog tagged with this type, which the SelectDgvColumn handler later
        /// checks.
        /// </summary>
        public ICommand RefreshCustomColumn_Command
        {
            get
            {
                return new Command<object>(async (object info) =>
                {
                    await Service_导航.ShowDialog(new SelectedColumn(AllColumnNames, SelectedColumnNames, this.GetType()));
                });
            }
        }

        /// <summary>
        /// Each read returns a new Command; the argument is the tapped row and goes to QueryDetial.
        /// </summary>
        public ICommand QueryDetial_Command
        {
            get
            {
                return new Command<object>(async (object msg) =>
                {
                    await this.QueryDetial(msg);
                });
            }
        }

        /// <summary>
        /// Static, so all instances share them; InitializeAsync assigns both on every open.
        /// </summary>
        public static string AllColumnNames { get; set; } = "";
        public static string SelectedColumnNames { get; set; } = "";

        private ObservableCollection<string> _PiaoStates;
        /// <summary>
        /// Names of the PiaoOutOrderState members, filled in InitializeAsync.
        /// </summary>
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
        /// <summary>
        /// Must hold one of the PiaoStates names, because RefreshZhangAsync and QueryDetial convert
        /// it back with GetEnum.
        /// </summary>
        public string Now_PiaoState
        {
            get => _Now_PiaoState;
            set
            {
                _Now_PiaoState = value;
                OnPropertyChanged(nameof(Now_PiaoState));
            }
        }

        private int _页号;
        /// <summary>
        /// Next page to request: reset to 1 on reload and raised only when a page brings rows.
        /// </summary>
        public int 页号
        {
            get => _页号;
            set
            {
                _页号 = value;
                OnPropertyChanged(nameof(页号));
            }
        }

        private ObservableCollection<Query_ZhangOutOrder_HuiZong> _zhangOutQueries;
        /// <summary>
        /// Null after a reload request until the next query succeeds; pages are appended to this
        /// one collection.
        /// </summary>
        public ObservableCollection<Query_ZhangOutOrder_HuiZong> zhangOutQueries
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
        /// <summary>
        /// Never assigned in this class, so it starts as null and is passed to the summary query as
        /// it stands.
        /// </summary>
        public string 关键字
        {
            get => _关键字;
            set
            {
                _关键字 = value;
                OnPropertyChanged(nameof(关键字));
            }
        }

        private bool _IsLoadAll;
        /// <summary>
        /// Set true when a query returns no rows, false when it adds some.
        /// </summary>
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
        /// <summary>
        /// Holds the 全部 entry with 仓库ID 0 first, then every warehouse in
        /// global_Set.Instance.libList.
        /// </summary>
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
        /// <summary>
        /// Its 仓库ID filters the summary query; QueryDetial takes the warehouse from the tapped row
        /// instead.
        /// </summary>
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
        /// <summary>
        /// Turned off when the warehouse is fixed by rights or chain mode.
        /// </summary>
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
            AllColumnNames = "品牌,单位,数量,条码,拼音码,订单总额,商家编码,商品备注";

            // The first open stores a shorter default column set under this type's name.
            if (!global_Set.Instance.NoFirstOpenZhangOutOrder)
            {
                // Written only while the first-open flag is unset, so a set the user saved later
                // is not replaced.
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), "单位,数量,订单总额");
            }

            IsEnabled仓库 = true;

            // With nothing stored under the type name, all columns in AllColumnNames are shown.
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);
            // Passed to the base class before its InitializeAsync and read back after, so
            // adjustments made there end up in the static properties.
            BaseAllColumnNames = AllColumnNames;
            BaseSelectedColumnNames = SelectedColumnNames;
            base.InitializeAsync(navigationData);
            AllColumnNames = BaseAllColumnNames;
            SelectedColumnNames = BaseSelectedColumnNames;
            this.SetListViewRowHeight();

            // Set after the default is stored; from now on only the user's choices change the
            // stored set.
            global_Set.Instance.NoFirstOpenZhangOutOrder = true;

            this.IsShowMenu = true;

            // Together with the null list below, this makes the later append request fetch page 1.
            页号 = 1;
            zhangOutQueries = null;

            PiaoStates = new ObservableCollection<string>(ToolHepler.GetListFromEnum(typeof(PiaoOutOrderState)));
            Now_PiaoState = PiaoOutOrderState.已审核.ToString();

            // Opening on day D sets the range from midnight of D-1 to midnight of D.
            开始日期 = DateTime.Now.Date.AddDays(-1);
            结束日期 = DateTime.Now.Date;

            libs = new ObservableCollection<Lib>();
            libs.Add(new Lib() { 仓库名称 = "全部", 仓库ID = 0 });
            ToolHepler.AddRange<Lib>(libs, global_Set.Instance.libList);
            lib_Now = libs[0];

            // Without the all-warehouse right, or in chain mode, the warehouse is fixed.
            if (Biz_所有业务.sys_操作员.isHaveRight_业务_全仓库查询权() == false || global_Set.Instance.ChainModeLibID != 0)
            {
                IsEnabled仓库 = false;
                // Replaces the 全部 default with the warehouse found for ChainModeLibID in libs.
                lib_Now = Biz_所有业务.doc_仓库.Query_仓库_By仓库ID(libs, global_Set.Instance.ChainModeLibID);
            }

            // An append request gives the first load, since 页号 is 1 and the list is null.
            this.RefreshZhangAsync(true);

            // Replies from column dialogs opened by other screens are ignored.
            MessagingCenter.Subscribe<SelectedColumn, string>(this, "SelectDgvColumn", (SelectedColumn sender, string arg) =>
            {
                if (sender.parentWindowType != this.GetType())
                {
                    return;
                }
                SelectedColumnNames = arg;
                BaseAllColumnNames = AllColumnNames;
                BaseSelectedColumnNames = SelectedColumnNames;
                this.SetListViewRowHeight();
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), arg);

                // Tells listeners to scroll back to the top before the list is rebuilt.
                MessagingCenter.Send(this, "ScrollTop");
                // false restarts at page 1 so the new columns apply to a fresh list.
                this.RefreshPiao_Command.Execute(false);
            }, null);
        }

        /// <summary>
        /// false reloads from page 1; true appends the next page. 页号 advances only when a page
        /// returns rows.
        /// </summary>
        private async Task RefreshZhangAsync(bool is追加)
        {
            if (is追加 == false)
            {
                页号 = 1;
                zhangOutQueries = null;
            }

            // A first page shorter than 页长 means there is nothing more to fetch.
            if (页号 == 2 && zhangOutQueries != null && zhangOutQueries.Count < global_Set.Instance.页长)
            {
                return;
            }
            // Converts the selected state name back to its enum value for the query.
            PiaoOutOrderState state = ToolHepler.GetEnum<PiaoOutOrderState>(Now_PiaoState);
            BizResult<IList<Query_ZhangOutOrder_HuiZong>> result = Biz_所有业务.libOut_订单.Query_销售订单汇总(
                开始日期, 结束日期, 关键字, this.lib_Now.仓库ID, 页号, global_Set.Instance.页长, state);
            if (string.IsNullOrEmpty(result.ErrorMessage) == false)
            {
                this.Toast(result.ErrorMessage);
                return;
            }

            if (zhangOutQueries == null)
            {
                zhangOutQueries = new ObservableCollection<Query_ZhangOutOrder_HuiZong>();
            }
            if (result.Result_Data == null || result.Result_Data.Count == 0)
            {
                // An empty page leaves 页号 unchanged, so a later append asks for the same page
                // again.
                IsLoadAll = true;
            }
            else
            {
                ToolHepler.AddRange<Query_ZhangOutOrder_HuiZong>(this.zhangOutQueries, result.Result_Data);
                // Example with 页长 20: a first page of 20 rows sets 页号 to 2, and the next append
                // fetches page 2; with 8 rows the guard above stops further queries.
                页号 += 1;
                IsLoadAll = false;
            }
            // Zero only when no rows have been loaded at all, because appending never removes
            // rows.
            if (zhangOutQueries.Count == 0)
            {
                this.Toast("没有更多数据");
            }
        }

        /// <summary>
        /// Opens the order lines of one goods with the same dates and state as this list.
        /// </summary>
        private async Task QueryDetial(object obj)
        {
            // Only an exact Query_ZhangOutOrder_HuiZong opens details; null or other items are
            // ignored.
            if (obj == null || obj.GetType() != typeof(Query_ZhangOutOrder_HuiZong))
            {
                return;
            }

            Query_ZhangOutOrder_HuiZong zhang = (Query_ZhangOutOrder_HuiZong)obj;
            QueryZhangOutOrderDetailViewModel.InitParameter parameter = new QueryZhangOutOrderDetailViewModel.InitParameter();
            parameter.商品ID = zhang.商品ID;
            parameter.开始日期 = this.开始日期;
            parameter.结束日期 = this.结束日期;
            // Taken from the row, so the detail lists the warehouse of that total even when
            // lib_Now is 全部.
            parameter.仓库ID = zhang.仓库ID;
            parameter.票状态 = ToolHepler.GetEnum<PiaoOutOrderState>(Now_PiaoState);
            await Service_导航.ShowWindows(typeof(QueryZhangOutOrderDetailViewModel), parameter, false, "订单明细详情");
        }

        public override void OnEvent_请求弹出菜单列表()
        {
            Service_对话框.ActionSheet(this.GetType(), "",
                    new ActionSheetOption("自定义列", () => { RefreshCustomColumn_Command.Execute(SelectedColumnNames); })
                    );
        }

        public override bool OnEvent_关闭页()
        {
            // The handler was registered with this instance as subscriber; removing it stops
            // reloads after the page is closed.
            MessagingCenter.Unsubscribe<SelectedColumn, string>(this, "SelectDgvColumn");
            return base.OnEvent_关闭页();
        }
    }
}
