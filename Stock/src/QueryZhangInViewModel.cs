/*
 * A view model for a paged, filterable list of Query_ZhangIn_HuiZong rows fetched from
 * Biz_所有业务.libIn_查询, filtered by date range, keyword, warehouse, 票状态 and 入库方式. InitializeAsync
 * sets the filters and column choices, then starts the first load. RefreshPiaoAsync either
 * restarts at page 1 or appends the next page, and tracks 页号 and IsLoadAll. The menu opens a
 * totals sheet, which uses the same filters but no paging, or a column picker. The picker reports
 * back through MessagingCenter, and its choice is stored in Base_GlobalSet under this type's full
 * name. Tapping a row opens QueryZhangInDetialViewModel with the current filters.
 */
using Acr.UserDialogs;
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class QueryZhangInViewModel : ListViewModelBase
    {
        #region Command
        /// <summary>
        /// Each read of a command property builds a new Command. The same holds for the other
        /// commands below.
        /// </summary>
        public ICommand QueryDetial_Command
        {
            get
            {
                return new Command<object>(async msg =>
               {
                   await QueryDetialAsync(msg);
               });
            }
        }
        public ICommand RefreshPiao_Command
        {
            get
            {
                return new Command<bool>(async info =>
                {
                    await RefreshPiaoAsync(info);
                });
            }
        }
        public ICommand OpenDialog_SetDgv_Command
        {
            get
            {
                return new Command<object>(async info =>
                {
                    // Reloads the saved choice before opening the dialog, so it shows what was
                    // last persisted for this type.
                    SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(GetType().ToString(), AllColumnNames);
                    await Service_导航.ShowDialog(new SelectedColumn(AllColumnNames, SelectedColumnNames, base.GetType()));
                });
            }
        }
        public ICommand OpenDialog_HeJi_Command
        {
            get
            {
                return new Command<object>(info =>
               {
                   // Runs the same filters as RefreshPiaoAsync, but with no page number or page
                   // length, so the totals cover every matching row.
                   var result = Biz_所有业务.libIn_查询.Query_采购明细_汇总_合计(开始日期, 结束日期, 搜索关键字, Lib_Now.仓库ID, ToolHepler.GetEnum<Enum_PiaoInState>(票状态_Now), ToolHepler.GetEnum<Enum_PiaoIn入库方式>(入库方式_Now));
                   if (!string.IsNullOrEmpty(result.ErrorMessage))
                   {
                       Toast(result.ErrorMessage);
                       return;
                   }
                   // "0.##" drops trailing zeros, so 12.50 shows as "12.5" and 3 shows as "3".
                   var 总数量 = $"总数量{result.Result_Data.总数量.ToString("0.##")}";
                   var 总金额 = $"总金额{result.Result_Data.总金额.ToString("0.##")}";

                   // The amount line is shown only to operators who hold the price/profit right.
                   // Everyone else sees only the quantity.
                   if (Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权())
                       ActionSheet("合计信息", new ActionSheetOption(总数量), new ActionSheetOption(总金额));
                   else
                       ActionSheet("合计信息", new ActionSheetOption(总数量));
               });
            }
        }
        #endregion

        #region 变量
        /// <summary>
        /// These are static, so every instance of this view model shares them.
        /// </summary>
        public static string AllColumnNames { get; set; } = "";
        public static string SelectedColumnNames { get; set; } = "";

        #region 变量_绑定的视图显示Xml
        private int _页号;
        public int 页号
        {
            get { return _页号; }
            set { _页号 = value; this.OnPropertyChanged("页号"); }
        }

        private ObservableCollection<Query_ZhangIn_HuiZong> _zhangInQueries;
        public ObservableCollection<Query_ZhangIn_HuiZong> zhangInQueries
        {
            get { return _zhangInQueries; }
            set { _zhangInQueries = value; this.OnPropertyChanged("zhangInQueries"); }
        }

        private ObservableCollection<string> _票状态s;
        public ObservableCollection<string> 票状态s
        {
            get { return _票状态s; }
            set { _票状态s = value; this.OnPropertyChanged("票状态s"); }
        }
        private string _票状态_Now;
        public string 票状态_Now
        {
            get { return _票状态_Now; }
            set { _票状态_Now = value; this.OnPropertyChanged("票状态_Now"); }
        }

        private ObservableCollection<string> _入库方式s;
        public ObservableCollection<string> 入库方式s
        {
            get { return _入库方式s; }
            set { _入库方式s = value; this.OnPropertyChanged("入库方式s"); }
        }
        private string _入库方式_Now;
        public string 入库方式_Now
        {
            get { return _入库方式_Now; }
            set { _入库方式_Now = value; this.OnPropertyChanged("入库方式_Now"); }
        }

        private DateTime _开始日期;
        public DateTime 开始日期
        {
            get { return _开始日期; }
            set { _开始日期 = value; this.OnPropertyChanged("开始日期"); }
        }

        private DateTime _结束日期;
        public DateTime 结束日期
        {
            get { return _结束日期; }
            set { _结束日期 = value; this.OnPropertyChanged("结束日期"); }
        }

        private string _搜索关键字;
        public string 搜索关键字
        {
            get { return _搜索关键字; }
            set { _搜索关键字 = value; this.OnPropertyChanged("搜索关键字"); }
        }



        private ObservableCollection<Lib> _Libs;
        public ObservableCollection<Lib> Libs
        {
            get { return _Libs; }
            set { _Libs = value; this.OnPropertyChanged("Libs"); }
        }

        private bool _IsLoadAll;
        public bool IsLoadAll
        {
            get { return _IsLoadAll; }
            set { _IsLoadAll = value; this.OnPropertyChanged("IsLoadAll"); }
        }

        private Lib _Lib_Now;
        public Lib Lib_Now
        {
            get { return _Lib_Now; }
            set { _Lib_Now = value; this.OnPropertyChanged("Lib_Now"); }
        }

        private bool _IsEnabled仓库;
        public bool IsEnabled仓库
        {
            get { return _IsEnabled仓库; }
            set { _IsEnabled仓库 = value; this.OnPropertyChanged("IsEnabled仓库"); }
        }
        #endregion
        #endregion



        public override void InitializeAsync(object navigationData)
        {
            // The full set of columns the picker offers.
            AllColumnNames = "单位,拼音码,品牌,条码,数量,金额,商家编码,商品备注";
            // On the very first open, this seeds the stored choice with a smaller default list.
            // After that, the user's saved choice is kept.
            if (!global_Set.Instance.NoFirstOpenZhangIn)
            {
                Base_GlobalSet._instant.AddOrUpdateValue(GetType().ToString(), "单位,品牌,数量,金额");
            }

            IsEnabled仓库 = true;

            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(GetType().ToString(), AllColumnNames);


            // Hands the column lists to the base class for its initialization, then copies back
            // whatever the base leaves in them.
            BaseAllColumnNames = AllColumnNames;
            BaseSelectedColumnNames = SelectedColumnNames;
            base.InitializeAsync(navigationData);
            AllColumnNames = BaseAllColumnNames;
            SelectedColumnNames = BaseSelectedColumnNames;

            this.SetListViewRowHeight();
            global_Set.Instance.NoFirstOpenZhangIn = true;
            zhangInQueries = new ObservableCollection<Query_ZhangIn_HuiZong>();
            // The default range runs from seven days ago up to today, both at midnight.
            开始日期 = DateTime.Now.Date.AddDays(-7);
            结束日期 = DateTime.Now.Date;

            Libs = new ObservableCollection<Lib>();
            // A synthetic entry with 仓库ID 0 is placed first, so Lib_Now starts on it.
            Libs.Add(new Lib { 仓库名称 = "全部", 仓库ID = 0 });
            ToolHepler.AddRange(Libs, global_Set.Instance.libList);
            Lib_Now = Libs[0];

            入库方式s = new ObservableCollection<string>(ToolHepler.GetListFromEnum(typeof(Enum_PiaoIn入库方式)));
            入库方式_Now = Enum_PiaoIn入库方式.全部.ToString();
            票状态s = new ObservableCollection<string>(ToolHepler.GetListFromEnum(typeof(Enum_PiaoInState)));
            票状态_Now = Enum_PiaoInState.审核.ToString();
            页号 = 1;

            // Without the all-warehouse query right, or in chain mode, the selector is locked to
            // the warehouse found for ChainModeLibID.
            if (!Biz_所有业务.sys_操作员.isHaveRight_业务_全仓库查询权() || global_Set.Instance.ChainModeLibID != 0)
            {
                IsEnabled仓库 = false;
                Lib_Now = Biz_所有业务.doc_仓库.Query_仓库_By仓库ID(Libs, global_Set.Instance.ChainModeLibID);
            }

            IsShowMenu = true;
            MessagingCenter.Subscribe<SelectedColumn, string>(this, "SelectDgvColumn", (sender, arg) =>
            {
                // Column dialogs opened by other window types also send this message, so only
                // those created with this type are handled.
                if (sender.parentWindowType != base.GetType())
                    return;
                SelectedColumnNames = arg;
                BaseAllColumnNames = AllColumnNames;
                BaseSelectedColumnNames = SelectedColumnNames;
                this.SetListViewRowHeight();
                Base_GlobalSet._instant.AddOrUpdateValue(GetType().ToString(), arg);
                // After a column change, the list scrolls to the top and reloads from page 1,
                // since RefreshPiao_Command runs with false.
                MessagingCenter.Send(this, "ScrollTop");
                RefreshPiao_Command.Execute(false);
            });

            // Not awaited. Because 页号 was just set to 1, this call loads the first page even
            // though it is in append mode.
            RefreshPiaoAsync(true);
            // Sends "InitEvent" from a background task about two seconds after initialization.
            new Task(() => { System.Threading.Thread.Sleep(2000); Xamarin.Forms.MessagingCenter.Send(this, "InitEvent"); }).Start();
        }

        public override void OnEvent_请求弹出菜单列表()
        {
            Service_对话框.ActionSheet(this.GetType(), "",
                new ActionSheetOption("合计信息", () =>
                {
                    OpenDialog_HeJi_Command.Execute(null);
                }),
                new ActionSheetOption("自定义列", () =>
                {
                    OpenDialog_SetDgv_Command.Execute(SelectedColumnNames);
                }));
        }
        #region 私有方法
        private async Task QueryDetialAsync(object obj)
        {
            // Requires the exact row type, so null and derived types are ignored.
            if (obj == null || obj.GetType() != typeof(Query_ZhangIn_HuiZong))
                return;
            var selected = (Query_ZhangIn_HuiZong)obj;

            var par = new QueryZhangInDetialViewModel.QueryParameter();
            par.开始日期 = 开始日期;
            par.结束日期 = 结束日期;
            // Product and warehouse come from the tapped row, not from Lib_Now. Dates, state and
            // method come from the current filters.
            par.商品ID = selected.商品ID;
            par.仓库ID = selected.仓库ID;
            par.票状态 = ToolHepler.GetEnum<Enum_PiaoInState>(票状态_Now);
            par.入库方式 = ToolHepler.GetEnum<Enum_PiaoIn入库方式>(入库方式_Now);
            await Service_导航.ShowWindows(typeof(QueryZhangInDetialViewModel), par, false, "采购明细详情");
        }


        /// <summary>
        /// With false, this restarts at page 1 on a fresh collection. With true, it appends page
        /// 页号. After each non-empty page, 页号 is advanced by one.
        /// </summary>
        private async Task RefreshPiaoAsync(bool is追加数据)
        {
            if (!is追加数据)
            {
                页号 = 1;
                zhangInQueries = new ObservableCollection<Query_ZhangIn_HuiZong>();
            }
            // Keeps the page number being requested, before 页号 is advanced below.
            var current页号 = 页号;
            // A short first page means nothing is left to fetch. For example, with 页长 20 and 15
            // rows after page 1, 页号 is 2 and the call returns without querying.
            if (页号 == 2 && zhangInQueries != null && zhangInQueries.Count < global_Set.Instance.页长)
            {
                return;
            }

            var result = Biz_所有业务.libIn_查询.Query_采购明细_汇总(开始日期, 结束日期, 搜索关键字, Lib_Now.仓库ID, current页号, global_Set.Instance.页长, ToolHepler.GetEnum<Enum_PiaoInState>(票状态_Now), ToolHepler.GetEnum<Enum_PiaoIn入库方式>(入库方式_Now));
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            if (zhangInQueries == null)
                zhangInQueries = new ObservableCollection<Query_ZhangIn_HuiZong>();
            // An empty or null page sets IsLoadAll and leaves 页号 unchanged. A page with rows adds
            // them and moves 页号 on.
            if (result.Result_Data != null && result.Result_Data.Count > 0)
            {
                ToolHepler.AddRange(zhangInQueries, result.Result_Data);
                页号 = 页号 + 1;
                IsLoadAll = false;
            }
            else
            {
                IsLoadAll = true;
            }

            // This toast appears only when the whole list is empty, not when a later page comes
            // back empty.
            if (zhangInQueries.Count == 0)
            {
                Toast("没有更多数据");
            }
        }
        #endregion
    }
}
