/*
 * Lists the purchase lines of one goods page by page, with a per-type column choice. The caller
 * passes a QueryParameter carrying dates, goods, warehouse, slip state and 入库方式; without one
 * nothing loads. RefreshPiaoAsync sends these with 页号 and 页长 to the purchase query and appends the
 * rows. QueryZhangInDetialView asks for the next page when the last row appears. Column-dialog
 * replies are saved under this type's name and reload from page 1, and the subscription is dropped
 * when the page closes.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class QueryZhangInDetialViewModel : Frame.ListViewModelBase
    {
        ObservableCollection<Query_ZhangIn_HuiZong_MingXi> _zhangInQuery_PiaoIns;
        int _页号;
        /// <summary>
        /// Null until navigation supplies a QueryParameter; RefreshPiaoAsync returns at once while
        /// it is null.
        /// </summary>
        QueryParameter _queryParameter;

        public ICommand RefreshPiao_Command { get => new Command<bool>(async (obj) => { await RefreshPiaoAsync(obj); }); }
        /// <summary>
        /// Re-reads the stored column set before opening the dialog, so the dialog starts from the
        /// last saved choice.
        /// </summary>
        public ICommand OpenDialog_SetDgv_Command { get => new Command<object>(async (info) => { SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);await Service_导航.ShowDialog(new SelectedColumn(AllColumnNames, SelectedColumnNames, this.GetType())); }); }

        /// <summary>
        /// 采购帐信息
        /// </summary>
        public ObservableCollection<Query_ZhangIn_HuiZong_MingXi> zhangInQuery_PiaoIns { get => _zhangInQuery_PiaoIns; set { _zhangInQuery_PiaoIns = value; this.OnPropertyChanged(); } }
        /// <summary>
        /// 当前页号
        /// </summary>
        public int 页号 { get => _页号; set { _页号 = value; this.OnPropertyChanged(); } }
        /// <summary>
        /// 上层传入的搜索参数
        /// </summary>
        public QueryParameter queryParameter { get => _queryParameter; set { _queryParameter = value; this.OnPropertyChanged(); } }


        public static string AllColumnNames { get; set; } = "";
        public static string SelectedColumnNames { get; set; } = "";

        /// <summary>
        /// Plain fields with no change notification; the object is read as a whole by
        /// RefreshPiaoAsync on every page request.
        /// </summary>
        public class QueryParameter
        {
            public DateTime 开始日期;
            public DateTime 结束日期;
            public int 商品ID;
            public int 仓库ID;
            public Enum_PiaoInState 票状态;
            public Enum_PiaoIn入库方式 入库方式;
        }

        public override void InitializeAsync(object navigationData)
        {
            AllColumnNames = "票号,日期,数量,单位,进价,金额,供应商,仓库名称";
            if (!global_Set.Instance.NoFirstOpenZhangInDetail)
            {
                // Only the first open writes this shorter set; later opens read whatever is stored
                // under the type name.
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), "票号,日期,数量,单位,进价,金额");
            }
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);
            this.BaseAllColumnNames = AllColumnNames; this.BaseSelectedColumnNames = SelectedColumnNames;
            base.InitializeAsync(navigationData);
            AllColumnNames = this.BaseAllColumnNames; SelectedColumnNames = this.BaseSelectedColumnNames;
            SetListViewRowHeight();

            global_Set.Instance.NoFirstOpenZhangInDetail = true;
            this.IsShowMenu = true;
            // Cleared before the type check, so navigation data of any other type leaves the list
            // unable to load.
            queryParameter = null;
            页号 = 1;
            if (navigationData != null && navigationData.GetType() == typeof(QueryParameter))
            {
                queryParameter = (QueryParameter)navigationData;
                // An append request loads page 1 here because 页号 was just reset to 1.
                RefreshPiaoAsync(true);
            }

            MessagingCenter.Subscribe<SelectedColumn, string>(this, "SelectDgvColumn", (sender, arg) =>
            {
                // Column dialogs opened for other screens send the same message, so their replies
                // are skipped.
                if (sender.parentWindowType != this.GetType()) { return; }
                SelectedColumnNames = arg;
                this.BaseAllColumnNames = AllColumnNames; this.BaseSelectedColumnNames = SelectedColumnNames;
                SetListViewRowHeight();
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), arg);
                // Unlike its sibling screens this handler sends no ScrollTop message; it only
                // reloads from page 1.
                RefreshPiao_Command.Execute(false);
            });

            // The task sleeps about two seconds on its own thread and then sends InitEvent with
            // this view model as sender.
            Task t = new Task(() =>
            {
                System.Threading.Thread.Sleep(2000);
                MessagingCenter.Send(this, "InitEvent");
            }); t.Start();
        }

        /// <summary>
        /// 刷新当前界面数据
        /// </summary>
        async Task RefreshPiaoAsync(bool is追加)
        {
            if (queryParameter == null) { return; }
            if (!is追加)
            {
                zhangInQuery_PiaoIns = null;
                页号 = 1;
            }
            // Example with 页长 20: a first page of 12 rows leaves 页号 at 2 with 12 < 20, so no more
            // queries follow; a full first page of 20 lets page 2 be requested.
            if (页号 == 2 && zhangInQuery_PiaoIns != null && zhangInQuery_PiaoIns.Count < global_Set.Instance.页长) { return; }//当加载过程中数据不能加载

            var lib = Biz_所有业务.libIn_查询.Query_采购明细_汇总_明细(queryParameter.开始日期, queryParameter.结束日期, queryParameter.商品ID, queryParameter.仓库ID, 页号, global_Set.Instance.页长, queryParameter.票状态, queryParameter.入库方式);
            if (!string.IsNullOrEmpty(lib.ErrorMessage)) { base.Toast(lib.ErrorMessage); return; }

            if (zhangInQuery_PiaoIns == null) { zhangInQuery_PiaoIns = new ObservableCollection<Query_ZhangIn_HuiZong_MingXi>(); }
            // An empty page leaves 页号 unchanged, and no IsLoadAll flag or toast is set here.
            if (lib.Result_Data != null && lib.Result_Data.Count > 0)
            {
                ToolHepler.AddRange(zhangInQuery_PiaoIns, lib.Result_Data);
                页号++;
            }
        }

        public override void OnEvent_请求弹出菜单列表()
        {
            Service_对话框.ActionSheet(this.GetType(), "", new[] {
                new Acr.UserDialogs.ActionSheetOption("自定义列",() =>
               {
                   OpenDialog_SetDgv_Command.Execute(SelectedColumnNames);
               })
            });
        }

        public override bool OnEvent_关闭页()
        {
            MessagingCenter.Unsubscribe<SelectedColumn, string>(this, "SelectDgvColumn");
            return base.OnEvent_关闭页();
        }
    }
}
