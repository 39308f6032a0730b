/*
 * Opening sets up the column choice, the filter lists each led by a "全部" entry, the message
 * subscriptions and the first page, in that order. Paging state lives in 页号, the next page to
 * fetch, and IsLoadAll, set when a fetch returns nothing. The chosen columns are kept per
 * view-model type in Base_GlobalSet and copied into the base class's Base* properties before
 * SetListViewRowHeight is called. Edits and column choices come back through MessagingCenter, and
 * the subscriptions are removed when the page closes.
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
    /// Paged customer master list filtered by keyword, customer type and area, with a column
    /// chooser and the customer editor (title-bar + for a new one, a row tap for an existing one).
    /// </summary>
    public class CustomerViewModel : ListViewModelBase
    {
        #region 属性
        /// <summary>
        /// Static, so shared by every instance; both hold comma-separated column names.
        /// </summary>
        public static string AllColumnNames { get; set; } = "";
        public static string SelectedColumnNames { get; set; } = "";

        private int _页号;
        /// <summary>
        /// Next page to request, starting at 1; advanced only after a non-empty page.
        /// </summary>
        public int 页号
        {
            get => _页号;
            set { _页号 = value; OnPropertyChanged(nameof(页号)); }
        }

        private ObservableCollection<CustomerQuery> _CustomersQueries;
        public ObservableCollection<CustomerQuery> CustomersQueries
        {
            get => _CustomersQueries;
            set { _CustomersQueries = value; OnPropertyChanged(nameof(CustomersQueries)); }
        }

        private string _搜索关键词;
        public string 搜索关键词
        {
            get => _搜索关键词;
            set { _搜索关键词 = value; OnPropertyChanged(nameof(搜索关键词)); }
        }

        private ObservableCollection<CustomerType> _顾客类型s;
        public ObservableCollection<CustomerType> 顾客类型s
        {
            get => _顾客类型s;
            set { _顾客类型s = value; OnPropertyChanged(nameof(顾客类型s)); }
        }

        private CustomerType _顾客类型_Now;
        public CustomerType 顾客类型_Now
        {
            get => _顾客类型_Now;
            set { _顾客类型_Now = value; OnPropertyChanged(nameof(顾客类型_Now)); }
        }

        private ObservableCollection<SmallItems> _所属区域s;
        public ObservableCollection<SmallItems> 所属区域s
        {
            get => _所属区域s;
            set { _所属区域s = value; OnPropertyChanged(nameof(所属区域s)); }
        }

        private SmallItems _所属区域_Now;
        public SmallItems 所属区域_Now
        {
            get => _所属区域_Now;
            set { _所属区域_Now = value; OnPropertyChanged(nameof(所属区域_Now)); }
        }

        private bool _IsLoadAll;
        /// <summary>
        /// True once a request returned no rows; reset when a page arrives.
        /// </summary>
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
        public ICommand RefreshCustomers_Command => new Command<bool>(is追加 =>
        {
            // A fresh load resets to page 1 and swaps in a new collection rather than clearing the
            // old one.
            if (!is追加)
            {
                页号 = 1;
                CustomersQueries = new ObservableCollection<CustomerQuery>();
            }
            // 页号 2 here means exactly one page has been loaded; if it held fewer rows than the
            // page length there is nothing more, so no request is made. Example: page length 20,
            // first page 12 rows, and a further append returns at once.
            if (页号 == 2 && CustomersQueries.Count < global_Set.Instance.页长)
            {
                return;
            }
            string 顾客类型 = (顾客类型_Now == null || 顾客类型_Now.顾客类型ID == 0) ? "" : 顾客类型_Now.类型名称;
            // The area is compared by reference with the first list entry, so only that exact "全部"
            // object clears the filter.
            string 所属区域 = (所属区域_Now == null || 所属区域_Now == 所属区域s[0]) ? "" : 所属区域_Now.名称;
            BizResult<IList<CustomerQuery>> rs = Biz_所有业务.doc_顾客.Query_顾客管理(搜索关键词, 顾客类型, 所属区域, 页号, global_Set.Instance.页长);
            if (!string.IsNullOrEmpty(rs.ErrorMessage))
            {
                Toast(rs.ErrorMessage);
                return;
            }
            // An empty page marks the end without advancing 页号, so a later append asks for the
            // same page again.
            if (rs.Result_Data == null || rs.Result_Data.Count == 0)
            {
                IsLoadAll = true;
            }
            else
            {
                ToolHepler.AddRange(CustomersQueries, rs.Result_Data);
                页号++;
                IsLoadAll = false;
            }
            // Shown only when the whole list is empty, not when an append merely finds nothing
            // more.
            if (CustomersQueries.Count == 0)
            {
                Toast("没有更多数据");
            }
        });

        public ICommand SearchCustomer_Command => new Command<object>(obj =>
        {
            // Only sends the message; nothing else is done here.
            MessagingCenter.Send(this, "CustomerSearch");
        });

        public ICommand EditCustomer_Command => new Command<object>(async obj =>
        {
            // A null item, as from a cleared selection, is ignored.
            if (obj == null) return;
            await Service_导航.ShowWindows(typeof(EditCustomerViewModel), ((CustomerQuery)obj).顾客ID, false, "编辑顾客");
        });

        public ICommand RefreshCustomColumn_Command => new Command<object>(async obj =>
        {
            // The dialog gets all columns, the current choice and this type; the type lets the
            // SelectDgvColumn handler ignore replies meant for other lists.
            await Service_导航.ShowDialog(new SelectedColumn(AllColumnNames, SelectedColumnNames, this.GetType()));
        });
        #endregion

        public override void InitializeAsync(object navigationData)
        {
            AllColumnNames = "分类,积分,条码,应收额,预收款,已停用,顾客类型,联系电话,顾客备注,顾客地址,所属区域,期初应收额,期初预收额,是否允许欠款";
            // The first open stores a narrower default column set.
            if (!global_Set.Instance.NoFirstOpenCustomer)
            {
                // Keyed by this type's full name, so each list keeps its own column setting.
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), "顾客类型,联系电话,应收额,预收款");
            }
            // Falls back to all columns when no setting is stored.
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);
            // Copied into the base class before base initialisation and read back after it, so any
            // change the base makes to these values is kept here.
            BaseAllColumnNames = AllColumnNames;
            BaseSelectedColumnNames = SelectedColumnNames;
            base.InitializeAsync(navigationData);
            AllColumnNames = BaseAllColumnNames;
            SelectedColumnNames = BaseSelectedColumnNames;
            this.SetListViewRowHeight();
            // Set only after the default was written, so later opens keep the user's choice.
            global_Set.Instance.NoFirstOpenCustomer = true;

            IsShowCreate = true;
            IsShowMenu = true;

            顾客类型s = new ObservableCollection<CustomerType>();
            顾客类型s.Add(new CustomerType() { 类型名称 = "全部" });
            ToolHepler.AddRange(顾客类型s, global_Set.Instance.customerTypeList);
            顾客类型_Now = 顾客类型s[0];

            所属区域s = new ObservableCollection<SmallItems>();
            所属区域s.Add(new SmallItems("全部", SmallItemsType.所属区域.ToString()));
            var areas = Biz_所有业务.doc_小资料.Query_小资料(SmallItemsType.所属区域, "");
            // A failed area lookup only shows the error; the list still opens with just "全部".
            if (!string.IsNullOrEmpty(areas.ErrorMessage))
            {
                Toast(areas.ErrorMessage);
            }
            else if (areas.Result_Data != null)
            {
                ToolHepler.AddRange(所属区域s, areas.Result_Data);
            }
            所属区域_Now = 所属区域s[0];

            do_注册消息();
            // Runs synchronously, so the first page is loaded before the task below starts.
            RefreshCustomers_Command.Execute(false);

            // The view attaches its paging handler when this arrives, after the first page.
            new Task(() =>
            {
                // The message is sent from the background task after a fixed two-second wait.
                Thread.Sleep(2000);
                MessagingCenter.Send(this, "InitEvent");
            }).Start();
        }

        public override async void OnEvent_执行新增命令()
        {
            // Opens the editor without a customer ID, titled 新增顾客.
            await Service_导航.ShowWindows(typeof(EditCustomerViewModel), null, false, "新增顾客");
        }

        public override void OnEvent_请求弹出菜单列表()
        {
            // The menu holds only the column chooser, which opens the dialog through
            // RefreshCustomColumn_Command.
            Service_对话框.ActionSheet(this.GetType(), "",
                new ActionSheetOption("自定义列", () => { RefreshCustomColumn_Command.Execute(SelectedColumnNames); }));
        }

        public override bool OnEvent_关闭页()
        {
            // Unsubscribes first so the closed page no longer reacts to edits or column choices.
            do_注销消息();
            return base.OnEvent_关闭页();
        }

        #region 消息
        private void do_注册消息()
        {
            // After an edit the list scrolls to the top and reloads from page 1.
            MessagingCenter.Subscribe<EditCustomerViewModel>(this, "RefreshCustomer", sender =>
            {
                MessagingCenter.Send(this, "ScrollTop");
                RefreshCustomers_Command.Execute(false);
            });
            MessagingCenter.Subscribe<SelectedColumn, string>(this, "SelectDgvColumn", (sender, arg) =>
            {
                // The column dialog broadcasts to every subscriber; replies for another list type
                // are ignored.
                if (sender.parentWindowType != this.GetType()) return;
                SelectedColumnNames = arg;
                BaseAllColumnNames = AllColumnNames;
                BaseSelectedColumnNames = SelectedColumnNames;
                this.SetListViewRowHeight();
                // Saved under the same key read in InitializeAsync, so the choice survives
                // reopening.
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), arg);
                MessagingCenter.Send(this, "ScrollTop");
                RefreshCustomers_Command.Execute(false);
            });
        }

        private void do_注销消息()
        {
            MessagingCenter.Unsubscribe<EditCustomerViewModel>(this, "RefreshCustomer");
            MessagingCenter.Unsubscribe<SelectedColumn, string>(this, "SelectDgvColumn");
        }
        #endregion
    }
}
