/*
 * Lists purchase receipts (采购单) for the chosen filters, one page at a time, and shows their totals
 * on request. InitializeAsync sets up the column settings, the filter choices and the warehouse
 * list, then loads the first page through RefreshPiao_Command. It also subscribes to
 * "SelectDgvColumn" messages, which come from the column dialog opened by
 * OpenDialog_SetDgv_Command; each accepted message saves the new columns and reloads from page 1.
 * Both query commands read Lib_Now.仓库ID, so they rely on InitializeAsync having set Lib_Now first.
 * OnEvent_关闭页 removes the message subscription.
 */
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Business;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 采购单查询 ViewModel
    /// </summary>
    public class QueryPiaoInViewModel : ListViewModelBase
    {
        #region OpenWindows_Detial_Command
        /// <summary>
        /// 打开明细:传入Query_PiaoIn
        /// </summary>
        public ICommand OpenWindows_Detial_Command
        {
            get
            {
                return new Command<object>(async info =>
                {
                    // The exact type is compared, so an object of a type derived from Query_PiaoIn
                    // is ignored just like null.
                    if (info == null || info.GetType() != typeof(Query_PiaoIn))
                    {
                        return;
                    }
                    Query_PiaoIn piaoInQuery = (Query_PiaoIn)info;

                    // New-product receipts that are still 未审核 are stopped here with a toast; any
                    // other combination of flag and state opens the detail page.
                    if (piaoInQuery.新商品标志 != 0 && piaoInQuery.票状态 == Enum_PiaoInState.未审核.ToString())
                    {
                        Toast("新品入库审核后可查看");
                        return;
                    }

                    await Service_导航.ShowWindows(typeof(QueryPiaoInDetialViewModel), piaoInQuery.入库票ID, false, "采购单详情");
                });
            }
        }
        #endregion

        #region RefreshPiao_Command
        /// <summary>
        /// 刷新采购单列表
        /// </summary>
        public ICommand RefreshPiao_Command
        {
            get
            {
                // True appends the next page to the list; false starts again from page 1 with a
                // new collection. For example, after two pages 页号 is 3: Execute(true) asks for
                // page 3, while Execute(false) resets 页号 to 1 and asks for page 1.
                return new Command<bool>(async is追加数据 =>
                {
                    if (!is追加数据)
                    {
                        页号 = 1;
                        this.piaoInQueries = new ObservableCollection<Query_PiaoIn>();
                    }

                    // The page number is read before the call, because 页号 is only increased after
                    // a non-empty result.
                    int params页号 = 页号;
                    // The selected filter strings are turned back into enum values, and the page
                    // length comes from the global settings. This call is synchronous even though
                    // the lambda is async.
                    BizResult<IList<Query_PiaoIn>> bizResult = Biz_所有业务.libIn_查询.Query_采购单查询(开始日期, 结束日期, ToolHepler.GetEnum<Enum_PiaoInState>(票状态_Now), ToolHepler.GetEnum<Enum_PiaoIn入库方式>(入库方式_Now), Lib_Now.仓库ID, 供应商名称, params页号, global_Set.Instance.页长);
                    // On an error the list keeps its rows and 页号 does not change, so the same page
                    // can be asked for again.
                    if (!string.IsNullOrEmpty(bizResult.ErrorMessage))
                    {
                        this.Toast(bizResult.ErrorMessage);
                        return;
                    }
                    if (this.piaoInQueries == null)
                    {
                        this.piaoInQueries = new ObservableCollection<Query_PiaoIn>();
                    }

                    IList<Query_PiaoIn> piaoInQuery = bizResult.Result_Data;

                    // A non-empty page is added and moves 页号 forward. An empty page sets IsLoadAll
                    // instead and leaves 页号 as it is, so a later append asks for the same page
                    // again.
                    if (piaoInQuery != null && piaoInQuery.Count != 0)
                    {
                        ToolHepler.AddRange(piaoInQueries, piaoInQuery);
                        页号 += 1;
                        IsLoadAll = false;
                    }
                    else
                    {
                        IsLoadAll = true;
                    }

                    // The toast checks the whole list, not the last page, so it only shows when
                    // nothing at all has been loaded.
                    if (piaoInQueries.Count == 0)
                    {
                        this.Toast("没有更多数据");
                    }

                    // This only awaits a task that is already complete, so the lambda contains an
                    // await.
                    await Task.FromResult(true);
                });
            }
        }
        #endregion

        #region OpenDialog_HeJi_Command
        /// <summary>
        /// 显示合计信息
        /// </summary>
        public ICommand OpenDialog_HeJi_Command
        {
            get
            {
                return new Command<object>(info =>
                {
                    // It uses the same filters as the list query but with no page number or page
                    // length, so the totals cover all matching receipts.
                    BizResult<Query_PiaoIn_HeJi> bizResult = Biz_所有业务.libIn_查询.Query_采购单查询_合计(开始日期, 结束日期, ToolHepler.GetEnum<Enum_PiaoInState>(票状态_Now), ToolHepler.GetEnum<Enum_PiaoIn入库方式>(入库方式_Now), Lib_Now.仓库ID, 供应商名称, null);
                    if (!string.IsNullOrEmpty(bizResult.ErrorMessage))
                    {
                        Toast(bizResult.ErrorMessage);
                        return;
                    }
                    Query_PiaoIn_HeJi piaoIn_Doc = bizResult.Result_Data;
                    // With "0.##", values show at most two decimals and no trailing zeros: 12.50
                    // becomes "12.5" and 3 becomes "3".
                    string s1 = "总品种数:" + piaoIn_Doc.总品种数.ToString("0.##");
                    string s2 = "入库总金额:" + piaoIn_Doc.入库总金额.ToString("0.##");
                    string s3 = "总欠款额:" + piaoIn_Doc.总欠款额.ToString("0.##");
                    string s4 = "优惠总金额:" + piaoIn_Doc.优惠总金额.ToString("0.##");
                    string s5 = "付款总额:" + piaoIn_Doc.付款总额.ToString("0.##");
                    // 优惠总金额 (s4) is only shown when the operator has 进价利润查看权; without it, the
                    // sheet shows the other four lines.
                    if (!Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权())
                    {
                        ActionSheet("合计信息", new ActionSheetOption(s1),
                         new ActionSheetOption(s2),
                         new ActionSheetOption(s3),
                         new ActionSheetOption(s5));
                    }
                    else
                    {
                        ActionSheet("合计信息", new ActionSheetOption(s1),
                        new ActionSheetOption(s2),
                        new ActionSheetOption(s3),
                        new ActionSheetOption(s4),
                        new ActionSheetOption(s5));
                    }
                });
            }
        }
        #endregion

        #region OpenDialog_SetDgv_Command
        /// <summary>
        /// 显示列设置界面
        /// </summary>
        public ICommand OpenDialog_SetDgv_Command
        {
            get
            {
                return new Command<object>(async info =>
                {
                    // The saved column list is stored under this type's full name. If nothing is
                    // saved, all columns are used.
                    SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);

                    // The dialog receives this type so the message handler in InitializeAsync can
                    // ignore results meant for other windows.
                    await Service_导航.ShowDialog(new SelectedColumn(AllColumnNames, SelectedColumnNames, this.GetType()));
                });
            }
        }

        #endregion

        #region 绑定属性
        private ObservableCollection<Query_PiaoIn> _piaoInQueries;

        public ObservableCollection<Query_PiaoIn> piaoInQueries
        {
            get { return _piaoInQueries; }
            set
            {
                _piaoInQueries = value;
                OnPropertyChanged("piaoInQueries");
            }
        }

        /// <summary>
        /// These are static, so every instance of this view model shares them. InitializeAsync and
        /// the column message handler overwrite them.
        /// </summary>
        public static string AllColumnNames { get; set; } = "";

        public static string SelectedColumnNames { get; set; } = "";

        private bool _IsLoadAll;

        public bool IsLoadAll
        {
            get { return _IsLoadAll; }
            set
            {
                _IsLoadAll = value;
                OnPropertyChanged("IsLoadAll");
            }
        }

        private string _供应商名称;
        /// <summary>
        /// 供应商名称
        /// </summary>
        public string 供应商名称
        {
            get { return _供应商名称; }
            set
            {
                _供应商名称 = value;
                OnPropertyChanged("供应商名称");
            }
        }

        private DateTime _开始日期;
        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime 开始日期
        {
            get { return _开始日期; }
            set
            {
                _开始日期 = value;
                OnPropertyChanged("开始日期");
            }
        }
        private DateTime _结束日期;
        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime 结束日期
        {
            get { return _结束日期; }
            set
            {
                _结束日期 = value;
                OnPropertyChanged("结束日期");
            }
        }
        private int _页号;
        /// <summary>
        /// 页号
        /// </summary>
        public int 页号
        {
            get { return _页号; }
            set
            {
                _页号 = value;
                OnPropertyChanged("页号");
            }
        }
        private ObservableCollection<string> _入库方式s;
        /// <summary>
        /// 入库方式s
        /// </summary>
        public ObservableCollection<string> 入库方式s
        {
            get { return _入库方式s; }
            set
            {
                _入库方式s = value;
                OnPropertyChanged("入库方式s");
            }
        }
        private string _入库方式_Now;
        /// <summary>
        /// 入库方式_Now
        /// </summary>
        public string 入库方式_Now
        {
            get { return _入库方式_Now; }
            set
            {
                _入库方式_Now = value;
                OnPropertyChanged("入库方式_Now");
            }
        }
        private ObservableCollection<string> _票状态s;
        /// <summary>
        /// 票状态s
        /// </summary>
        public ObservableCollection<string> 票状态s
        {
            get { return _票状态s; }
            set
            {
                _票状态s = value;
                OnPropertyChanged("票状态s");
            }
        }
        private string _票状态_Now;
        /// <summary>
        /// 票状态_Now
        /// </summary>
        public string 票状态_Now
        {
            get { return _票状态_Now; }
            set
            {
                _票状态_Now = value;
                OnPropertyChanged("票状态_Now");
            }
        }
        private ObservableCollection<Lib> _Libs;

        public ObservableCollection<Lib> Libs
        {
            get { return _Libs; }
            set
            {
                _Libs = value;
                OnPropertyChanged("Libs");
            }
        }
        private Lib _Lib_Now;

        public Lib Lib_Now
        {
            get { return _Lib_Now; }
            set
            {
                _Lib_Now = value;
                OnPropertyChanged("Lib_Now");
            }
        }
        private bool _IsEnabled仓库;
        public bool IsEnabled仓库
        {
            get { return _IsEnabled仓库; }
            set
            {
                _IsEnabled仓库 = value;
                OnPropertyChanged("IsEnabled仓库");
            }
        }
        #endregion

        #region 默认
        public override void InitializeAsync(object navigationData)
        {
            // Comma-separated names of every column the list can show.
            AllColumnNames = "日期,票号,地址,品种数,入库额,付款额,优惠额,欠款额,操作员,付款方式,仓库";
            // The first time the page opens, a default subset of columns is saved. The flag is set
            // further down, so later opens keep whatever the user chose.
            if (!global_Set.Instance.NoFirstOpenPiaoIn)
            {
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), "日期,票号,品种数,入库额,欠款额,付款方式");
            }

            IsEnabled仓库 = true;
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);
            // The values go through the base class and are read back after base.InitializeAsync,
            // so whatever the base leaves in them is what this page uses.
            base.BaseAllColumnNames = AllColumnNames;
            base.BaseSelectedColumnNames = SelectedColumnNames;
            base.InitializeAsync(navigationData);
            AllColumnNames = base.BaseAllColumnNames;
            SelectedColumnNames = base.BaseSelectedColumnNames;

            SetListViewRowHeight();
            global_Set.Instance.NoFirstOpenPiaoIn = true;

            IsShowMenu = true;
            this.piaoInQueries = new ObservableCollection<Query_PiaoIn>();
            入库方式s = new ObservableCollection<string>(ToolHepler.GetListFromEnum(typeof(Enum_PiaoIn入库方式)));
            入库方式_Now = Enum_PiaoIn入库方式.正常入库.ToString();
            票状态s = new ObservableCollection<string>(ToolHepler.GetListFromEnum(typeof(Enum_PiaoInState)));
            票状态_Now = Enum_PiaoInState.已审核.ToString();
            Libs = new ObservableCollection<Lib>();
            // A "全部" entry with 仓库ID 0 is placed first, ahead of the configured warehouses, and is
            // the default choice.
            Libs.Add(new Lib() { 仓库名称 = "全部", 仓库ID = 0 });
            ToolHepler.AddRange(Libs, global_Set.Instance.libList);
            Lib_Now = Libs[0];
                // Both dates are midnight values. Opened on the 10th, the range runs from midnight
                // on the 3rd to midnight on the 10th.
                开始日期 = DateTime.Now.Date.AddDays(-7);
                结束日期 = DateTime.Now.Date;
                页号 = 1;

                // The warehouse picker is locked when the operator lacks 全仓库查询权, or when
                // ChainModeLibID is not 0. In that case Lib_Now is looked up in Libs by
                // ChainModeLibID.
                if (!Biz_所有业务.sys_操作员.isHaveRight_业务_全仓库查询权() || global_Set.Instance.ChainModeLibID != 0)
                {
                    IsEnabled仓库 = false;
                    Lib_Now = Biz_所有业务.doc_仓库.Query_仓库_By仓库ID(Libs, global_Set.Instance.ChainModeLibID);
                }

                // Appending here works like a fresh load, because 页号 is already 1 and the
                // collection was just created.
                RefreshPiao_Command.Execute(true);
                MessagingCenter.Subscribe<SelectedColumn, string>(this, "SelectDgvColumn", (sender, arg) =>
                {
                    // Column dialogs opened by other window types send the same message, so only
                    // results for this type are used.
                    if (sender.parentWindowType != this.GetType())
                    {
                        return;
                    }
                    SelectedColumnNames = arg;
                    base.BaseAllColumnNames = AllColumnNames;
                    base.BaseSelectedColumnNames = SelectedColumnNames;
                    SetListViewRowHeight();
                    Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), arg);
                    // The list reloads from page 1 (false) after the row height has been adjusted
                    // for the new column choice.
                    RefreshPiao_Command.Execute(false);

                });
        }

        public override void OnEvent_请求弹出菜单列表()
        {
            // The page menu offers the totals sheet and the column setup dialog.
            Service_对话框.ActionSheet(GetType(), "", new ActionSheetOption("合计信息", () =>
              {
                  OpenDialog_HeJi_Command.Execute(null);
              }), new ActionSheetOption("自定义列", () =>
              {
                  OpenDialog_SetDgv_Command.Execute(SelectedColumnNames);
              }));
        }
        /// <summary>
        /// 关闭页
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            // Without this, a closed page would keep reacting to later column messages from pages
            // of the same type.
            MessagingCenter.Unsubscribe<SelectedColumn, string>(this, "SelectDgvColumn");
            return base.OnEvent_关闭页();
        }
        #endregion
    }
}
