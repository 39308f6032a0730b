/*
 * Backs a paged goods list: RefreshGoods_Command queries the goods business layer with the
 * keyword, shelf-state and brand filters, and it either restarts at page 1 or appends the next
 * page. InitializeAsync builds both filter lists before the first query, because the query
 * compares the current choices with their first entries. Column choices sit in two static strings,
 * are saved per view-model type, and are changed through the SelectedColumn dialog, which answers
 * with a "SelectDgvColumn" message. Messages from the goods editor and from the column dialog
 * reload the list, and closing the page drops both subscriptions.
 */
using Acr.UserDialogs;
using Business;
using Frame;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// Paged goods master list filtered by keyword (a scanned code may be passed in), shelf state
    /// and brand, with a column chooser and the goods editor.
    /// </summary>
    public class GoodsManagerViewModel : ListViewModelBase
    {
        #region 属性
        /// <summary>
        /// Static, so all instances share the same comma-separated column names; InitializeAsync
        /// rewrites both each time a page opens.
        /// </summary>
        public static string AllColumnNames { get; set; } = "";
        public static string SelectedColumnNames { get; set; } = "";

        /// <summary>
        /// Next page to request, counted from 1. A reload resets it to 1, and it goes up by one
        /// only after a page returns rows.
        /// </summary>
        private int _页号;
        public int 页号
        {
            get => _页号;
            set { _页号 = value; OnPropertyChanged(nameof(页号)); }
        }

        private ObservableCollection<GoodsQuery> _GoodsQueries;
        public ObservableCollection<GoodsQuery> GoodsQueries
        {
            get => _GoodsQueries;
            set { _GoodsQueries = value; OnPropertyChanged(nameof(GoodsQueries)); }
        }

        private string _搜索关键字;
        public string 搜索关键字
        {
            get => _搜索关键字;
            set { _搜索关键字 = value; OnPropertyChanged(nameof(搜索关键字)); }
        }

        private ObservableCollection<string> _下架状态s;
        public ObservableCollection<string> 下架状态s
        {
            get => _下架状态s;
            set { _下架状态s = value; OnPropertyChanged(nameof(下架状态s)); }
        }

        private string _下架状态_Now;
        public string 下架状态_Now
        {
            get => _下架状态_Now;
            set { _下架状态_Now = value; OnPropertyChanged(nameof(下架状态_Now)); }
        }

        private ObservableCollection<SmallItems> _品牌s;
        public ObservableCollection<SmallItems> 品牌s
        {
            get => _品牌s;
            set { _品牌s = value; OnPropertyChanged(nameof(品牌s)); }
        }

        private SmallItems _品牌_Now;
        public SmallItems 品牌_Now
        {
            get => _品牌_Now;
            set { _品牌_Now = value; OnPropertyChanged(nameof(品牌_Now)); }
        }

        /// <summary>
        /// Set when a query returns no rows and cleared when one returns rows; a failed query
        /// leaves it unchanged.
        /// </summary>
        private bool _IsLoadAll;
        public bool IsLoadAll
        {
            get => _IsLoadAll;
            set { _IsLoadAll = value; OnPropertyChanged(nameof(IsLoadAll)); }
        }
        #endregion

        #region 命令
        /// <summary>
        /// false reloads from page 1; true appends the next page. The first entry of each filter
        /// ("全部") sends an empty filter.
        /// </summary>
        public ICommand RefreshGoods_Command => new Command<bool>(is追加 =>
        {
            // A reload starts again at page 1 with a new empty collection, while an append keeps
            // both.
            if (!is追加)
            {
                页号 = 1;
                GoodsQueries = new ObservableCollection<GoodsQuery>();
            }
            // After the first page 页号 is 2. If that page came back short there is nothing more, so
            // an append returns here without a query: with 页长 20 and 12 rows loaded, 12 < 20 stops
            // it. Later pages are not checked this way and stop through an empty result instead.
            if (页号 == 2 && GoodsQueries.Count < global_Set.Instance.页长)
            {
                return;
            }
            // A null choice is treated like the first entry, and a brand is sent by its 名称.
            string 下架状态 = (下架状态_Now == null || 下架状态_Now == 下架状态s[0]) ? "" : 下架状态_Now;
            string 品牌 = (品牌_Now == null || 品牌_Now == 品牌s[0]) ? "" : 品牌_Now.名称;
            BizResult<IList<GoodsQuery>> rs = Biz_所有业务.doc_商品.Query_商品管理(搜索关键字, 下架状态, 品牌, 页号, global_Set.Instance.页长);
            // On an error the page number, the rows and IsLoadAll stay as they were.
            if (!string.IsNullOrEmpty(rs.ErrorMessage))
            {
                Toast(rs.ErrorMessage);
                return;
            }
            // An empty page leaves 页号 where it is, so the next append asks for the same page
            // again.
            if (rs.Result_Data == null || rs.Result_Data.Count == 0)
            {
                IsLoadAll = true;
            }
            else
            {
                ToolHepler.AddRange(GoodsQueries, rs.Result_Data);
                页号++;
                IsLoadAll = false;
            }
            // Only a list that is still empty gets this toast; an append that finds nothing below
            // loaded rows stays silent.
            if (GoodsQueries.Count == 0)
            {
                Toast("没有更多数据");
            }
        });

        public ICommand SearchGoods_Command => new Command<object>(obj =>
        {
            MessagingCenter.Send(this, "search");
        });

        public ICommand EditGoods_Command => new Command<object>(async obj =>
        {
            // A null parameter is ignored. Any other parameter must be a GoodsQuery, and its 商品ID
            // opens the editor.
            if (obj == null) return;
            await Service_导航.ShowWindows(typeof(EditGoodsViewModel), ((GoodsQuery)obj).商品ID, false, "编辑商品");
        });

        public ICommand RefreshCustomColumn_Command => new Command<object>(async obj =>
        {
            // The dialog gets this type so that its "SelectDgvColumn" reply can be matched to this
            // page in do_注册消息.
            await Service_导航.ShowDialog(new SelectedColumn(AllColumnNames, SelectedColumnNames, this.GetType()));
        });
        #endregion

        /// <summary>
        /// A string parameter is a scanned barcode and becomes the first search keyword.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            AllColumnNames = "品牌,分类,单位,售价,特价,备注,拼音码,分类编号,商家编码,商品折扣,积分金额,预警下限,库存数量,最低限价,普通限价,默认进价,是否已停用,是否特价商品,是否计算库存,是否启用序列号";
            // The first open stores a narrower default column set.
            if (!global_Set.Instance.NoFirstOpenGoods)
            {
                // Stored under the full type name, which is also the key read below and written
                // when columns are chosen.
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), "品牌,单位,售价,库存数量");
            }
            // Later opens read the saved choice; if none was saved, every column is shown.
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);
            // The column strings pass through the base-class properties around
            // base.InitializeAsync, and whatever the base leaves there is copied back into the
            // statics.
            BaseAllColumnNames = AllColumnNames;
            BaseSelectedColumnNames = SelectedColumnNames;
            base.InitializeAsync(navigationData);
            AllColumnNames = BaseAllColumnNames;
            SelectedColumnNames = BaseSelectedColumnNames;
            this.SetListViewRowHeight();
            // Set only after the default was stored, so later opens keep the saved choice.
            global_Set.Instance.NoFirstOpenGoods = true;

            IsShowCreate = true;
            IsShowQuery = true;
            IsShowMenu = true;

            // Navigation data that is not a string leaves the keyword null.
            搜索关键字 = navigationData as string;

            // Both filter lists must exist before the first refresh below, because it reads their
            // first entries.
            下架状态s = new ObservableCollection<string>() { "全部", "未下架", "已下架" };
            下架状态_Now = 下架状态s[0];

            品牌s = new ObservableCollection<SmallItems>();
            品牌s.Add(new SmallItems("全部", SmallItemsType.商品品牌.ToString()));
            var brands = Biz_所有业务.doc_小资料.Query_小资料(SmallItemsType.商品品牌, "");
            // If the brands fail to load, the list holds only "全部" and the page still opens.
            if (!string.IsNullOrEmpty(brands.ErrorMessage))
            {
                Toast(brands.ErrorMessage);
            }
            else if (brands.Result_Data != null)
            {
                ToolHepler.AddRange(品牌s, brands.Result_Data);
            }
            品牌_Now = 品牌s[0];

            // Subscribed here and removed again in OnEvent_关闭页.
            do_注册消息();
            RefreshGoods_Command.Execute(false);

            // The view attaches its paging handler when this arrives, after the first page.
            new Task(() =>
            {
                // Runs as a separate task that waits two seconds before sending.
                Thread.Sleep(2000);
                MessagingCenter.Send(this, "InitEvent");
            }).Start();
        }

        public override async void OnEvent_执行新增命令()
        {
            await Service_导航.ShowWindows(typeof(EditGoodsViewModel), null, false, "新增商品");
        }

        public override void OnEvent_执行查询命令()
        {
            MessagingCenter.Send(this, "search");
        }

        public override void OnEvent_请求弹出菜单列表()
        {
            // The only menu entry opens the column dialog; that command does not read the
            // SelectedColumnNames passed to it.
            Service_对话框.ActionSheet(this.GetType(), "",
                new ActionSheetOption("自定义列", () => { RefreshCustomColumn_Command.Execute(SelectedColumnNames); }));
        }

        public override bool OnEvent_关闭页()
        {
            // Unsubscribing first means a closed page no longer reloads on editor or column
            // messages.
            do_注销消息();
            return base.OnEvent_关闭页();
        }

        #region 消息
        private void do_注册消息()
        {
            MessagingCenter.Subscribe<EditGoodsViewModel>(this, "RefreshGoods", sender =>
            {
                // Scrolls to the top before the reload from page 1 replaces the rows.
                MessagingCenter.Send(this, "ScrollTop");
                RefreshGoods_Command.Execute(false);
            });
            MessagingCenter.Subscribe<SelectedColumn, string>(this, "SelectDgvColumn", (sender, arg) =>
            {
                // The dialog is shared, so replies meant for another window type are dropped.
                if (sender.parentWindowType != this.GetType()) return;
                SelectedColumnNames = arg;
                // Mirrors the new choice into the base properties and recomputes the row height,
                // then saves it under the type key before reloading.
                BaseAllColumnNames = AllColumnNames;
                BaseSelectedColumnNames = SelectedColumnNames;
                this.SetListViewRowHeight();
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), arg);
                MessagingCenter.Send(this, "ScrollTop");
                RefreshGoods_Command.Execute(false);
            });
        }

        private void do_注销消息()
        {
            // The type arguments and names must match do_注册消息 exactly, or nothing is removed.
            MessagingCenter.Unsubscribe<EditGoodsViewModel>(this, "RefreshGoods");
            MessagingCenter.Unsubscribe<SelectedColumn, string>(this, "SelectDgvColumn");
        }
        #endregion
    }
}
