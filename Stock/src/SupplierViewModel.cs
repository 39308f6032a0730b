/*
 * Runs a paged supplier list. RefreshSupplier_Command with false resets to page 1 with an empty
 * collection. With true it fetches page 页号 and appends it, raising 页号 only when rows came back and
 * setting IsLoadAll when none did. The chosen columns are stored per view model type in
 * Base_GlobalSet. They are copied into the base list view model around base.InitializeAsync and
 * replaced when the column dialog replies for this type. An editor save and a column change both
 * scroll to the top and reload from page 1. Both subscriptions are removed when the page closes.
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
    /// Paged supplier master list with a keyword search, column chooser and the supplier editor
    /// (title-bar + for a new one, a row tap for an existing one).
    /// </summary>
    public class SupplierViewModel : ListViewModelBase
    {
        #region 属性
        /// <summary>
        /// Static, so every SupplierViewModel instance shares these values. The column dialog
        /// receives both as arguments.
        /// </summary>
        public static string AllColumnNames { get; set; } = "";
        public static string SelectedColumnNames { get; set; } = "";

        /// <summary>
        /// Next page to request. It is 1 after a reload and goes up after each page that returned
        /// rows.
        /// </summary>
        private int _页号;
        public int 页号
        {
            get => _页号;
            set { _页号 = value; OnPropertyChanged(nameof(页号)); }
        }

        private ObservableCollection<SupplierChoose> _Suppliers;
        public ObservableCollection<SupplierChoose> Suppliers
        {
            get => _Suppliers;
            set { _Suppliers = value; OnPropertyChanged(nameof(Suppliers)); }
        }

        private string _关键字;
        public string 关键字
        {
            get => _关键字;
            set { _关键字 = value; OnPropertyChanged(nameof(关键字)); }
        }

        /// <summary>
        /// true after a fetch that returned no rows, false after one that did.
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
        /// false reloads from page 1; true appends the next page.
        /// </summary>
        public ICommand RefreshSupplier_Command => new Command<bool>(is追加 =>
        {
            if (!is追加)
            {
                页号 = 1;
                Suppliers = new ObservableCollection<SupplierChoose>();
            }
            // 页号 is 2 only after page 1 has returned rows. If that first page was shorter than 页长,
            // there is nothing more, so an append returns without a query. For example, with 页长 20
            // and 7 rows on page 1, the next append stops here. This check applies only at page 2.
            if (页号 == 2 && Suppliers.Count < global_Set.Instance.页长)
            {
                return;
            }
            // The search uses the keyword and the page number. The third argument is a fixed
            // string.
            BizResult<IList<SupplierChoose>> rs = Biz_所有业务.doc_供应商.供应商管理查询(关键字, 页号, "显示全部供应商");
            if (!string.IsNullOrEmpty(rs.ErrorMessage))
            {
                Toast(rs.ErrorMessage);
                return;
            }
            if (rs.Result_Data == null || rs.Result_Data.Count == 0)
            {
                IsLoadAll = true;
            }
            else
            {
                ToolHepler.AddRange(Suppliers, rs.Result_Data);
                页号++;
                IsLoadAll = false;
            }
            // Shows the toast only when the whole list is empty, not when an appended page comes
            // back empty.
            if (Suppliers.Count == 0)
            {
                Toast("没有更多数据");
            }
        });

        public ICommand EditSupplier_Command => new Command<object>(async obj =>
        {
            if (obj == null) return;
            // Casts the row to SupplierChoose and passes only its 供应商ID to the editor.
            await Service_导航.ShowWindows(typeof(EditSupplierViewModel), ((SupplierChoose)obj).供应商ID, false, "编辑供应商");
        });

        public ICommand RefreshCustomColumn_Command => new Command<object>(async obj =>
        {
            // The dialog gets this type as its parent type, and the SelectDgvColumn handler checks
            // that type on the reply.
            await Service_导航.ShowDialog(new SelectedColumn(AllColumnNames, SelectedColumnNames, this.GetType()));
        });
        #endregion

        public override void InitializeAsync(object navigationData)
        {
            AllColumnNames = "账号,税号,地址,联系人,应付额,预付款,已停用,联系电话,联系电话2,供应商分类,默认供应商,期初预付额,期初应付额,期初已付额,期初欠款额,期初优惠额,供应商备注,默认付款方式,最近采购日期";
            // The first open stores a narrower default column set.
            if (!global_Set.Instance.NoFirstOpenSupplier)
            {
                // On the first open, this stores the default columns under the type's full name.
                // NoFirstOpenSupplier is set further down, so this runs only once.
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), "联系人,联系电话,应付额,预付款");
            }
            // Falls back to all columns when nothing has been stored under this key.
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);
            // Copies the columns into the base before base.InitializeAsync, then reads back
            // whatever the base leaves in place.
            BaseAllColumnNames = AllColumnNames;
            BaseSelectedColumnNames = SelectedColumnNames;
            base.InitializeAsync(navigationData);
            AllColumnNames = BaseAllColumnNames;
            SelectedColumnNames = BaseSelectedColumnNames;
            this.SetListViewRowHeight();
            global_Set.Instance.NoFirstOpenSupplier = true;

            // Shows the title-bar create button and the menu button.
            IsShowCreate = true;
            IsShowMenu = true;

            do_注册消息();
            // Subscribes first, then loads page 1.
            RefreshSupplier_Command.Execute(false);

            // The view attaches its paging handler when this arrives, after the first page.
            new Task(() =>
            {
                Thread.Sleep(2000);
                MessagingCenter.Send(this, "InitEvent");
            }).Start();
        }

        public override async void OnEvent_执行新增命令()
        {
            await Service_导航.ShowWindows(typeof(EditSupplierViewModel), null, false, "新增供应商");
        }

        public override void OnEvent_请求弹出菜单列表()
        {
            // The menu has one entry, which opens the column chooser.
            Service_对话框.ActionSheet(this.GetType(), "",
                new ActionSheetOption("自定义列", () => { RefreshCustomColumn_Command.Execute(SelectedColumnNames); }));
        }

        public override bool OnEvent_关闭页()
        {
            do_注销消息();
            return base.OnEvent_关闭页();
        }

        #region 消息
        private void do_注册消息()
        {
            MessagingCenter.Subscribe<EditSupplierViewModel>(this, "RefreshSupplierList", sender =>
            {
                MessagingCenter.Send(this, "ScrollTop");
                RefreshSupplier_Command.Execute(false);
            });
            MessagingCenter.Subscribe<SelectedColumn, string>(this, "SelectDgvColumn", (sender, arg) =>
            {
                // The dialog may be shared with other list pages, so a reply is ignored unless
                // this type opened it.
                if (sender.parentWindowType != this.GetType()) return;
                SelectedColumnNames = arg;
                BaseAllColumnNames = AllColumnNames;
                BaseSelectedColumnNames = SelectedColumnNames;
                this.SetListViewRowHeight();
                // Saves the new choice under the same key that InitializeAsync reads.
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), arg);
                MessagingCenter.Send(this, "ScrollTop");
                RefreshSupplier_Command.Execute(false);
            });
        }

        private void do_注销消息()
        {
            MessagingCenter.Unsubscribe<EditSupplierViewModel>(this, "RefreshSupplierList");
            MessagingCenter.Unsubscribe<SelectedColumn, string>(this, "SelectDgvColumn");
        }
        #endregion
    }
}
