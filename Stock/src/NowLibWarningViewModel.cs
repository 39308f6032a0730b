/*
 * Drives a paged stock-warning list. The refresh command queries one page of warning rows using
 * the query condition, the current page number and the global page length, appends them to the
 * bound collection and advances the page. Other commands show totals in an action sheet and open a
 * dialog for choosing visible columns. InitializeAsync restores the saved column choice, loads the
 * first page on the UI thread behind a loading indicator, and subscribes to column-change messages
 * that save the choice and reload. Closing the page removes that subscription.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Frame;
using System.Threading.Tasks;
using System.Windows.Input;
using Business;
using Acr.UserDialogs;

namespace Stock
{
    public class NowLibWarningViewModel : ListViewModelBase
    {
        #region 实体属性
        //页号
        int _页号;
        //查询条件
        string _查询条件;
        //获取数据集合
        ObservableCollection<NowLibYuJing> _NowLibWarnings;
        #endregion

        #region 静态属性
        //可操作列
        public static string AllColumnNames { get; set; } = "";
        //选择操作列
        public static string SelectedColumnNames { get; set; } = "";

        #endregion

        #region 命令刷新
        //刷新命令
        public ICommand RefreshWarnings_Command => new Command<bool>(async (is追加数据) =>
        {
            // Passing false reloads from scratch: page 1 and an empty collection. Passing true
            // appends the next page.
            if (!is追加数据)
            {
                页号 = 1;
                NowLibWarnings = new ObservableCollection<NowLibYuJing>();
            }
            // If page 1 returned fewer rows than a page length, there is nothing more to fetch.
            // Example: with a page length of 20 and 12 rows loaded, 页号 is 2 and 12 < 20, so no
            // further query is made.
            if (页号 == 2 && NowLibWarnings != null && NowLibWarnings.Count < global_Set.Instance.页长) return;
            var rs = Biz_所有业务.nowLib_查询.库存预警_查询(查询条件, 页号, global_Set.Instance.页长);
            if (!string.IsNullOrEmpty(rs.ErrorMessage))
            {
                Toast(rs.ErrorMessage);
                return;
            }
            // The page number only advances when rows came back, so an empty result leaves the
            // same page to be asked for again.
            if (rs.Result_Data != null && rs.Result_Data.Count > 0)
            {
                ToolHepler.AddRange(this.NowLibWarnings, rs.Result_Data);
                页号++;
            }
        });
        #endregion

        #region 命令对话框
        public ICommand OpenDialog_HeJi_Command => new Command<object>((info) =>
        {
            var rs = Biz_所有业务.nowLib_查询.库存预警_查询_合计(查询条件);
            if (!string.IsNullOrEmpty(rs.ErrorMessage))
            {
                Toast(rs.ErrorMessage);
                return;
            }
            // The format 0.## prints at most two decimals, for example 3 as "3" and 12.5 as
            // "12.5".
            var 总条数记录 = $"总条数:{rs.Result_Data.总条数:0.##}";
            var 库存数量记录 = $"库存数量:{rs.Result_Data.库存数量:0.##}";
            
            ActionSheet("合计信息", new ActionSheetOption(总条数记录), new ActionSheetOption(库存数量记录));
        });
        #endregion

        #region 命令-设置列表天窗
        //设置列表列
        public ICommand OpenDialog_SetDgv_Command => new Command<object>(async (info) =>
        {
            // The saved column list is keyed by the full type name and falls back to every column
            // when nothing has been saved.
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(GetType().ToString(), AllColumnNames);
            await Service_导航.ShowDialog(new SelectedColumn(AllColumnNames, SelectedColumnNames,this.GetType()));
        });

        #endregion

        #region 实体属性
        //页号
        public int 页号
        {
            get => _页号;
            set { _页号 = value; OnPropertyChanged(); }
        }
        //查询条件
        public string 查询条件
        {
            get => _查询条件;
            set { _查询条件 = value; OnPropertyChanged(); }
        }
        //获取数据集合
        public ObservableCollection<NowLibYuJing> NowLibWarnings
        {
            get => _NowLibWarnings;
            set { _NowLibWarnings = value; OnPropertyChanged(); }
        }
        #endregion

        #region 事件 - 开始，结束
        public override void InitializeAsync(object navigationData)
        {
            AllColumnNames = "规格,单位,库存数量,预警下限,分类,品牌,商品备注,条码,拼音码";
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);
            // The column lists are copied into the base properties before base initialization and
            // read back afterwards, so the statics pick up whatever base initialization leaves in
            // them.
            BaseAllColumnNames = AllColumnNames;
            BaseSelectedColumnNames = SelectedColumnNames;

            base.InitializeAsync(navigationData);

            AllColumnNames= BaseAllColumnNames;
            SelectedColumnNames= BaseSelectedColumnNames;
            this.SetListViewRowHeight();

            // This writes the field directly, so no property-change notification is raised.
            _页号 = 1;
            //进入页菜单显示
            IsShowMenu = true;

            var progress = UserDialogs.Instance.Loading("加载中···");
            // The first page load is posted to the UI thread from another task; disposing the
            // progress dialog closes the loading indicator.
            var t=new Task(async()=> 
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The command body has no await, so the query and append finish before the
                    // loading indicator is disposed.
                    using (progress)
                    {
                        RefreshWarnings_Command.Execute(false);
                    }
                });
            });
            t.Start();

            MessagingCenter.Subscribe<SelectedColumn, string>(this,"SelectDgvColumn", (sender, arg) =>
            {
                // Column selections made for other view model types are ignored.
                if (sender.parentWindowType != this.GetType()) return;
                SelectedColumnNames = arg;
                BaseAllColumnNames = AllColumnNames;
                BaseSelectedColumnNames = SelectedColumnNames;
                this.SetListViewRowHeight();
                // Storing under the type name lets the next InitializeAsync or column dialog
                // restore this choice.
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), arg);
                // The list is scrolled to the top and then reloaded from page 1 with the new
                // columns.
                MessagingCenter.Send(this, "ScrollTop");
                RefreshWarnings_Command.Execute(false);
            }); ;

            Task task = new Task(() =>
            {
                // This blocks a worker thread for two seconds before InitEvent is sent.
                System.Threading.Thread.Sleep(2000);
                MessagingCenter.Send(this, "InitEvent");
            });
            task.Start();
        }
        public override void OnEvent_请求弹出菜单列表()
        {
            Service_对话框.ActionSheet(GetType(), "", 
                new ActionSheetOption("查询库存", () =>
                    {
                        MessagingCenter.Send(this, "NowLibWarningSearch");
                    }),
                new ActionSheetOption("合计信息", () =>
                    {
                        OpenDialog_HeJi_Command.Execute(null);
                    }),
                new ActionSheetOption("自定义列", () => { OpenDialog_SetDgv_Command.Execute(SelectedColumnNames); }));
        }
        public override bool OnEvent_关闭页()
        {
            // After this, column selections no longer reach a page that has been closed.
            MessagingCenter.Unsubscribe<SelectedColumn, string>(this, "SelectDgvColumn");
            return base.OnEvent_关闭页();
        }

        #endregion
    }
}
