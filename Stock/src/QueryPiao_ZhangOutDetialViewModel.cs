/*
 * A view model for a paged list of sales-ticket detail rows, filtered by an InitParameter passed
 * in at navigation. InitializeAsync sets up the column lists, which are saved per view-model type
 * in Base_GlobalSet, stores the parameter and loads the first page. RefreshPiaoAsync asks the
 * business layer for one page at a time, appends the rows and advances 页号. A MessagingCenter
 * subscription to "SelectDgvColumn" applies new column choices and reloads the list. OnEvent_关闭页
 * removes that subscription.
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
    public class QueryPiao_ZhangOutDetialViewModel : Frame.ListViewModelBase
    {
        ObservableCollection<ZhangOutQueryHuiZong_MingXi> _zhangOutQuery_PiaoOuts;
        int _页号;
        InitParameter _queryParameter;

        /// <summary>
        /// Every get builds a new Command. An argument of true loads the next page and appends it;
        /// false clears the list and starts again at page 1.
        /// </summary>
        public ICommand RefreshPiao_Command { get => new Command<bool>(async (obj) => { await RefreshPiaoAsync(obj); }); }
        /// <summary>
        /// Reloads the saved selection, keyed by the full type name, before the dialog opens, so
        /// the dialog starts from the stored column choice.
        /// </summary>
        public ICommand OpenDialog_SetDgv_Command { get => new Command<object>(async (info) => { SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);await Service_导航.ShowDialog(new SelectedColumn(AllColumnNames, SelectedColumnNames, this.GetType())); }); }

        /// <summary>
        /// 销售票信息
        /// </summary>
        public ObservableCollection<ZhangOutQueryHuiZong_MingXi> zhangOutQuery_PiaoOuts { get => _zhangOutQuery_PiaoOuts; set { _zhangOutQuery_PiaoOuts = value; this.OnPropertyChanged(); } }
        /// <summary>
        /// 当前页号
        /// </summary>
        public int 页号 { get => _页号; set { _页号 = value; this.OnPropertyChanged(); } }
        /// <summary>
        /// 上层传入的搜索参数
        /// </summary>
        public InitParameter queryParameter { get => _queryParameter; set { _queryParameter = value; this.OnPropertyChanged(); } }


        /// <summary>
        /// Static, so every instance of this view model shares these values.
        /// </summary>
        public static string AllColumnNames { get; set; } = "";
        public static string SelectedColumnNames { get; set; } = "";

        public class InitParameter
        {
            public DateTime 开始日期;
            public DateTime 结束日期;
            public int 商品ID;
            public int 仓库ID;
            public PiaoOut_ZhuangTai 票状态;
            public PiaoOut_XiaoShouFangShi 销售方式;
        }

        public override void InitializeAsync(object navigationData)
        {
            AllColumnNames = "票号,时间,数量,单位,售价,销售额,利润,成本,仓库名称";
            // On the first open, a default of six columns is stored. Later opens read whatever
            // selection was saved.
            if (!global_Set.Instance.NoFirstOpenZhangOutDetail)
            {
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), "票号,时间,数量,单位,售价,销售额");
            }
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);
            this.BaseAllColumnNames = AllColumnNames; this.BaseSelectedColumnNames = SelectedColumnNames;
            base.InitializeAsync(navigationData);
            AllColumnNames = this.BaseAllColumnNames; SelectedColumnNames = this.BaseSelectedColumnNames;
            SetListViewRowHeight();

            global_Set.Instance.NoFirstOpenZhangOutDetail = true;
            this.IsShowMenu = true;
            queryParameter = null;
            页号 = 1;
            if (navigationData != null && navigationData.GetType() == typeof(InitParameter))
            {
                queryParameter = (InitParameter)navigationData;
                // Not awaited. The first page loads while initialisation carries on.
                RefreshPiaoAsync(true);
            }

            //监听选择列
            MessagingCenter.Subscribe<SelectedColumn, string>(this, "SelectDgvColumn", (sender, arg) =>
            {
                // Ignores column dialogs that were opened for a different view-model type.
                if (sender.parentWindowType != this.GetType()) { return; }
                SelectedColumnNames = arg;
                //重新刷新界面
                this.BaseAllColumnNames = AllColumnNames; this.BaseSelectedColumnNames = SelectedColumnNames;
                SetListViewRowHeight();
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), arg);
                RefreshPiao_Command.Execute(false);
            });

            //延时发送初始化事件
            Task t = new Task(() =>
            {
                // Runs on a background task. It waits two seconds, then sends "InitEvent".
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
                // A non-append refresh drops the current rows and restarts paging.
                zhangOutQuery_PiaoOuts = null;
                页号 = 1;
            }
            // When page 2 is next and page 1 returned fewer than 页长 rows, there is no more data.
            // For example, with 页长 20 and 15 rows loaded, nothing is queried. This check runs only
            // when 页号 is 2.
            if (页号 == 2 && zhangOutQuery_PiaoOuts != null && zhangOutQuery_PiaoOuts.Count < global_Set.Instance.页长) { return; }//当加载过程中数据不能加载

            var lib = Biz_所有业务.libOut_查询.Query_销售明汇总_明细(queryParameter.开始日期, queryParameter.结束日期, queryParameter.商品ID, queryParameter.仓库ID, 页号, global_Set.Instance.页长, queryParameter.票状态, queryParameter.销售方式);
            // On an error, a toast is shown and the existing rows stay as they are.
            if (!string.IsNullOrEmpty(lib.ErrorMessage)) { base.Toast(lib.ErrorMessage); return; }

            // Creates an empty collection so the list is bound to a collection even when no rows
            // come back.
            if (zhangOutQuery_PiaoOuts == null) { zhangOutQuery_PiaoOuts = new ObservableCollection<ZhangOutQueryHuiZong_MingXi>(); }
            if (lib.Result_Data != null && lib.Result_Data.Count > 0)
            {
                ToolHepler.AddRange(zhangOutQuery_PiaoOuts, lib.Result_Data);
                // The page number only moves forward when rows were returned, so an empty result
                // makes the next call ask for the same page again.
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
            // Removes the subscription made in InitializeAsync, so the column handler stops
            // running once the page is closed.
            MessagingCenter.Unsubscribe<SelectedColumn, string>(this, "SelectDgvColumn");
            return base.OnEvent_关闭页();
        }
    }
}
