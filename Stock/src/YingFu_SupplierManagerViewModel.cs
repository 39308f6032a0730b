/*
 * Pages suppliers from 供应商管理查询, filtered by 搜索关键字 and the chosen condition string.
 * RefreshSupplier_Command either starts over at page 1 or appends the next page, and 页号 always
 * holds the next page to fetch. Selecting a supplier sets the 应付 busy state for this machine
 * before the slip page opens. InitializeAsync fills the two conditions, subscribes to the payment
 * page's "RefreshSupplier" message and loads page 1; closing unsubscribes.
 */
using System.Collections.ObjectModel;
using Business;
using Frame;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 应付管理: suppliers with what is owed to them (应付额), at first only those owed something. A supplier is held
    /// busy while their owed purchase slips are open; a payment there reloads this list.
    /// </summary>
    public class YingFu_SupplierManagerViewModel : ViewModelBase
    {
        #region 属性
        /// <summary>
        /// Next page to request; it only moves after a page that returned rows.
        /// </summary>
        private int _页号;
        public int 页号
        {
            get { return _页号; }
            set { _页号 = value; OnPropertyChanged("页号"); }
        }

        private ObservableCollection<SupplierChoose> _suppliers;
        public ObservableCollection<SupplierChoose> suppliers
        {
            get { return _suppliers; }
            set { _suppliers = value; OnPropertyChanged("suppliers"); }
        }

        private string _搜索关键字;
        public string 搜索关键字
        {
            get { return _搜索关键字; }
            set { _搜索关键字 = value; OnPropertyChanged("搜索关键字"); }
        }

        private string _应付款查询条件_Now;
        public string 应付款查询条件_Now
        {
            get { return _应付款查询条件_Now; }
            set { _应付款查询条件_Now = value; OnPropertyChanged("应付款查询条件_Now"); }
        }

        private ObservableCollection<string> _应付款查询条件;
        public ObservableCollection<string> 应付款查询条件
        {
            get { return _应付款查询条件; }
            set { _应付款查询条件 = value; OnPropertyChanged("应付款查询条件"); }
        }
        #endregion

        /// <summary>
        /// false reloads from page 1, true appends the next page.
        /// </summary>
        public ICommand RefreshSupplier_Command => new Command<bool>(is追加页 =>
        {
            // Before the first load suppliers is null, so even an append request starts over at
            // page 1.
            if (suppliers == null || !is追加页)
            {
                页号 = 1;
                suppliers = new ObservableCollection<SupplierChoose>();
            }
            // The condition goes to the query as its display text.
            var rs = Biz_所有业务.doc_供应商.供应商管理查询(搜索关键字, 页号, 应付款查询条件_Now);
            if (!string.IsNullOrEmpty(rs.ErrorMessage))
            {
                Toast(rs.ErrorMessage);
                return;
            }
            if (rs.Result_Data != null && rs.Result_Data.Count > 0)
            {
                suppliers.AddRange(rs.Result_Data);
                // Example: after pages 1 and 2, 页号 is 3; an empty page 3 leaves it at 3, so the
                // next scroll asks for page 3 again.
                页号++;
            }
            // The toast fires only when the whole list is empty, not when an appended page added
            // nothing.
            if (suppliers.Count == 0)
            {
                Toast("没有更多数据");
            }
        });

        public ICommand SelectSupplier_Command => new Command<object>(async obj =>
        {
            if (!(obj is SupplierChoose supplier))
            {
                return;
            }
            // The lock is taken before navigating; the slip page's close handler clears it.
            var bs = Biz_所有业务.sys_忙状态.Set_供应商忙状态(BusyStateCustomerSupplierType.应付, global_Set.Instance.benJiHao, supplier.供应商ID);
            if (!string.IsNullOrEmpty(bs.ErrorMessage))
            {
                Toast(bs.ErrorMessage);
                return;
            }
            // A false result with no error message means the lock was not taken.
            if (!bs.Result_Data)
            {
                Toast("设置忙状态失败");
                return;
            }
            await Service_导航.ShowWindows(typeof(YingFu_PiaoManagerViewModel), supplier, false, "应付票据");
        });

        public override void InitializeAsync(object navigationData)
        {
            IsShowQuery = true;
            应付款查询条件 = new ObservableCollection<string> { "显示有应付款的供应商", "显示全部供应商" };
            应付款查询条件_Now = 应付款查询条件[0];
            // A payment elsewhere reloads the list from page 1.
            MessagingCenter.Subscribe<YingFu_FuKuanViewModel>(this, "RefreshSupplier", sender => RefreshSupplier_Command.Execute(false));
            RefreshSupplier_Command.Execute(false);
        }

        public override bool OnEvent_关闭页()
        {
            MessagingCenter.Unsubscribe<YingFu_FuKuanViewModel>(this, "RefreshSupplier");
            return base.OnEvent_关闭页();
        }

        /// <summary>
        /// The title bar's query icon asks the view for the search condition.
        /// </summary>
        public override void OnEvent_执行查询命令()
        {
            MessagingCenter.Send(this, "SearchCond");
        }
    }
}
