/*
 * Runs one keyword search at a time over four tabs. Goods, customers and suppliers are paged from
 * the server through the shared query helper, and functions are filtered locally from the menu
 * list and the operator's rights. SwitchType_Command sets the search hint and loads a tab only the
 * first time it is shown. Each refresh command either starts again with an empty list or appends
 * the next page. The select commands open the matching edit screen, or the chosen function's
 * screen. InitializeAsync opens on the goods tab.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// Global search from the home page: one keyword over goods, customers, suppliers (paged,
    /// from the server) and the functions the operator may open (local).
    /// </summary>
    public class QueryAllViewModel : ViewModelBase
    {
        #region 属性
        /// <summary>
        /// The tab last chosen through SwitchType_Command.
        /// </summary>
        private QueryAllType _类型_Now;
        /// <summary>
        /// The next page for each server-backed list. Each is reset to 1 by its refresh command and
        /// advanced through the ref parameter of query.
        /// </summary>
        private int _页号_商品, _页号_顾客, _页号_供应商;

        private string _搜索关键字;
        public string 搜索关键字
        {
            get { return _搜索关键字; }
            set { _搜索关键字 = value; OnPropertyChanged("搜索关键字"); }
        }

        private string _Placeholder;
        public string Placeholder
        {
            get { return _Placeholder; }
            set { _Placeholder = value; OnPropertyChanged("Placeholder"); }
        }

        private ObservableCollection<GoodsCustomerSupplier_Query> _GoodsQueries;
        public ObservableCollection<GoodsCustomerSupplier_Query> GoodsQueries
        {
            get { return _GoodsQueries; }
            set { _GoodsQueries = value; OnPropertyChanged("GoodsQueries"); }
        }

        private ObservableCollection<GoodsCustomerSupplier_Query> _CustomersQueries;
        public ObservableCollection<GoodsCustomerSupplier_Query> CustomersQueries
        {
            get { return _CustomersQueries; }
            set { _CustomersQueries = value; OnPropertyChanged("CustomersQueries"); }
        }

        private ObservableCollection<GoodsCustomerSupplier_Query> _Suppliers;
        public ObservableCollection<GoodsCustomerSupplier_Query> Suppliers
        {
            get { return _Suppliers; }
            set { _Suppliers = value; OnPropertyChanged("Suppliers"); }
        }

        private ObservableCollection<功能> _MenuButtons;
        public ObservableCollection<功能> MenuButtons
        {
            get { return _MenuButtons; }
            set { _MenuButtons = value; OnPropertyChanged("MenuButtons"); }
        }

        /// <summary>
        /// One row of the function list; Name is what the row shows.
        /// </summary>
        public class 功能
        {
            public string Name { get; set; }
            public MenuButtonRight menuButton { get; set; }
        }
        #endregion

        #region 命令
        /// <summary>
        /// A tab loads only while its collection is null, so switching back keeps the earlier
        /// results and keyword. Any value not listed, including 顾客, goes to the customer branch.
        /// </summary>
        public ICommand SwitchType_Command => new Command<QueryAllType>(type =>
        {
            _类型_Now = type;
            switch (type)
            {
                case QueryAllType.商品:
                    Placeholder = "品名/条码/拼音码";
                    if (GoodsQueries == null) Refresh商品_Command.Execute(false);
                    break;
                case QueryAllType.供应商:
                    Placeholder = "供应商名称/电话/拼音码";
                    if (Suppliers == null) Refresh供应商_Command.Execute(false);
                    break;
                case QueryAllType.功能:
                    Placeholder = "功能名称";
                    if (MenuButtons == null) Refresh功能_Command.Execute(false);
                    break;
                default:
                    Placeholder = "顾客名称/电话/拼音码";
                    if (CustomersQueries == null) Refresh顾客_Command.Execute(false);
                    break;
            }
        });

        /// <summary>
        /// A restart replaces the collection with an empty one, not null, so query always gets a
        /// list it can count and append to.
        /// </summary>
        public ICommand Refresh商品_Command => new Command<bool>(is追加 =>
        {
            if (!is追加)
            {
                _页号_商品 = 1;
                GoodsQueries = new ObservableCollection<GoodsCustomerSupplier_Query>();
            }
            query(GoodsQueries, GoodsCustomerSupplierType.商品, ref _页号_商品);
        });

        public ICommand Refresh顾客_Command => new Command<bool>(is追加 =>
        {
            if (!is追加)
            {
                _页号_顾客 = 1;
                CustomersQueries = new ObservableCollection<GoodsCustomerSupplier_Query>();
            }
            query(CustomersQueries, GoodsCustomerSupplierType.顾客, ref _页号_顾客);
        });

        public ICommand Refresh供应商_Command => new Command<bool>(is追加 =>
        {
            if (!is追加)
            {
                _页号_供应商 = 1;
                Suppliers = new ObservableCollection<GoodsCustomerSupplier_Query>();
            }
            query(Suppliers, GoodsCustomerSupplierType.供应商, ref _页号_供应商);
        });

        /// <summary>
        /// Functions the operator has the right to, whose title contains the keyword.
        /// </summary>
        public ICommand Refresh功能_Command => new Command<bool>(is追加 =>
        {
            // A null keyword becomes empty, and Contains with an empty string is true, so an empty
            // keyword lists every function that has a ViewModel.
            string kw = 搜索关键字 ?? "";
            // Entries with no ViewModel name are dropped. Title matching is an ordinal,
            // case-sensitive substring test.
            var list = global_Set.Instance.AllMenuButtonRight.Where(m => !string.IsNullOrEmpty(m.ViewModel) && m.Title.Contains(kw)).ToList();
            // The list is rebuilt whole each time and is追加 is ignored, so the function tab has no
            // paging.
            MenuButtons = new ObservableCollection<功能>(
                Biz_所有业务.sys_操作员.Get_操作员权限(list).Select(m => new 功能 { Name = m.Title, menuButton = m }));
            if (MenuButtons.Count == 0)
            {
                Toast("没有更多数据");
            }
        });

        public ICommand Select商品_Command => new Command<object>(async obj =>
        {
            // The type pattern turns away null and any other row type; the row's ID is the
            // navigation data.
            if (!(obj is GoodsCustomerSupplier_Query item)) return;
            await Service_导航.ShowWindows(typeof(EditGoodsViewModel), item.ID, false, "编辑商品");
        });

        public ICommand Select顾客_Command => new Command<object>(async obj =>
        {
            if (!(obj is GoodsCustomerSupplier_Query item)) return;
            await Service_导航.ShowWindows(typeof(EditCustomerViewModel), item.ID, false, "编辑顾客");
        });

        public ICommand Select供应商_Command => new Command<object>(async obj =>
        {
            if (!(obj is GoodsCustomerSupplier_Query item)) return;
            await Service_导航.ShowWindows(typeof(EditSupplierViewModel), item.ID, false, "编辑供应商");
        });

        /// <summary>
        /// Opens the function as its menu tile does; income and expense share one screen.
        /// </summary>
        public ICommand Select功能_Command => new Command<object>(async obj =>
        {
            if (!(obj is 功能 item)) return;
            MenuButtonRight menuButton = item.menuButton;
            global_Set.Instance.PageTitle = menuButton.Title;
            // The stored ViewModel name is resolved with Type.GetType. A null result shows a
            // not-implemented message, and no navigation takes place.
            Type type = Type.GetType(menuButton.ViewModel);
            if (type == null)
            {
                await ShowMessageAsync("暂未实现该功能：" + menuButton.Title, "提示", "确认");
                return;
            }
            // The title decides the navigation data: these two titles pass a JingYingFenLeiType
            // value, and every other function passes null.
            if (menuButton.Title.Equals("记收入"))
            {
                await Service_导航.ShowWindows(type, JingYingFenLeiType.收入, false, menuButton.Title);
            }
            else if (menuButton.Title.Equals("记支出"))
            {
                await Service_导航.ShowWindows(type, JingYingFenLeiType.支出, false, menuButton.Title);
            }
            else
            {
                await Service_导航.ShowWindows(type, null, false, menuButton.Title);
            }
        });
        #endregion

        public override void InitializeAsync(object navigationData)
        {
            // GoodsQueries is null at this point, so this loads the first goods page.
            SwitchType_Command.Execute(QueryAllType.商品);
        }

        /// <summary>
        /// Appends the next page to the list; the page number advances only when rows come back.
        /// </summary>
        private void query(ObservableCollection<GoodsCustomerSupplier_Query> list, GoodsCustomerSupplierType type, ref int 页号)
        {
            // At page 2, a first page shorter than 页长 means nothing more exists, so the server is
            // not asked. For example, with 页长 20 and 12 rows on page 1, an append stops here. The
            // check applies only at page 2.
            if (页号 == 2 && list.Count < global_Set.Instance.页长)
            {
                return;
            }
            // The keyword goes to the server as it stands and may be null.
            var rs = Biz_所有业务.query_综合查询.综合查询(搜索关键字, type, 页号, global_Set.Instance.页长);
            if (!string.IsNullOrEmpty(rs.ErrorMessage))
            {
                Toast(rs.ErrorMessage);
                return;
            }
            if (rs.Result_Data != null && rs.Result_Data.Count > 0)
            {
                ToolHepler.AddRange(list, rs.Result_Data);
                // Through ref, this advances the caller's page field; an empty reply leaves it
                // unchanged.
                页号++;
            }
            // The toast appears whenever the list is still empty, including a first search with no
            // matches.
            if (list.Count == 0)
            {
                Toast("没有更多数据");
            }
        }
    }
}
