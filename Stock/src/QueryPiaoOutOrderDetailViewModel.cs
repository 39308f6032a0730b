/*
 * Shows every line of one sales order, with a user-chosen column set. Navigation must pass a
 * PiaoOutOrder; QueryPiaoOutOrderViewModel does this when an order row is tapped. InitializeAsync
 * reads the stored column choice for this type, takes the order ID, loads all lines in one query
 * and listens for column-dialog replies. A reply saves the new set, scrolls to the top and
 * reloads. Closing the page ends the subscription.
 */
using Acr.UserDialogs;
using Business;
using Frame;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 销售订单详情：一张订单的全部帐
    /// </summary>
    public class QueryPiaoOutOrderDetailViewModel : ListViewModelBase
    {
        /// <summary>
        /// Null before the first successful load; each load replaces the collection as a whole.
        /// </summary>
        ObservableCollection<QueryZhangOutOrder> _zhangInQueryByPiaoIDs;
        /// <summary>
        /// Zero means no order was passed in, and RefreshPiaoAsync then does nothing.
        /// </summary>
        int _订单票ID;

        /// <summary>
        /// A new Command is built on every read; its bool becomes is追加.
        /// </summary>
        public ICommand RefreshPiao_Command { get => new Command<bool>(async (obj) => { await RefreshPiaoAsync(obj); }); }
        public ICommand OpenDialog_SetDgv_Command { get => new Command<object>(async (info) => { await Service_导航.ShowDialog(new SelectedColumn(AllColumnNames, SelectedColumnNames, this.GetType())); }); }

        /// <summary>
        /// 订单帐
        /// </summary>
        public ObservableCollection<QueryZhangOutOrder> zhangInQueryByPiaoIDs { get => _zhangInQueryByPiaoIDs; set { _zhangInQueryByPiaoIDs = value; this.OnPropertyChanged(); } }

        /// <summary>
        /// Shared by all instances because they are static; InitializeAsync sets them afresh on
        /// every open.
        /// </summary>
        public static string AllColumnNames { get; set; } = "";
        public static string SelectedColumnNames { get; set; } = "";

        public override void InitializeAsync(object navigationData)
        {
            AllColumnNames = "单位,数量,售价,品牌,状态,条码,帐备注,订单总额,商品备注";
            if (!global_Set.Instance.NoFirstOpenPiaoOutOrderDetail)
            {
                // The first open stores a shorter default column set under this type's name.
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), "单位,数量,售价,订单总额");
            }
            // Falls back to the full AllColumnNames list when no comma-separated set is stored
            // under this type's name.
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);
            // Handed to the base class before its InitializeAsync and copied back afterwards, so
            // adjustments made there are not lost.
            this.BaseAllColumnNames = AllColumnNames; this.BaseSelectedColumnNames = SelectedColumnNames;
            base.InitializeAsync(navigationData);
            AllColumnNames = this.BaseAllColumnNames; SelectedColumnNames = this.BaseSelectedColumnNames;
            SetListViewRowHeight();

            // Written after the default so that later opens read the user's saved set instead of
            // overwriting it.
            global_Set.Instance.NoFirstOpenPiaoOutOrderDetail = true;
            this.IsShowMenu = true;
            // A PiaoOutOrder of exactly this type is required; anything else leaves the ID at zero
            // and nothing loads.
            if (navigationData != null && navigationData.GetType() == typeof(PiaoOutOrder))
            {
                _订单票ID = ((PiaoOutOrder)navigationData).订单票ID;
                RefreshPiaoAsync(false);
            }

            MessagingCenter.Subscribe<SelectedColumn, string>(this, "SelectDgvColumn", (sender, arg) =>
            {
                // Replies from column dialogs opened by other screens are ignored.
                if (sender.parentWindowType != this.GetType()) { return; }
                SelectedColumnNames = arg;
                this.BaseAllColumnNames = AllColumnNames; this.BaseSelectedColumnNames = SelectedColumnNames;
                SetListViewRowHeight();
                // Persisting under the type name lets the next InitializeAsync pick this set up
                // through GetValueOrDefault.
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), arg);
                MessagingCenter.Send(this, "ScrollTop");
                // Passes false because an append request is refused once the list holds data.
                RefreshPiao_Command.Execute(false);
            });
        }

        /// <summary>
        /// The order's lines all come in one reply, so appending after the first load has nothing
        /// more to fetch.
        /// </summary>
        async Task RefreshPiaoAsync(bool is追加)
        {
            if (_订单票ID == 0) { return; }
            if (is追加 && zhangInQueryByPiaoIDs != null) { return; }

            var piao = Biz_所有业务.libOut_订单.Query_一张销售订单(_订单票ID);
            // Leaves the existing list untouched and only shows the message when the query reports
            // an error.
            if (!string.IsNullOrEmpty(piao.ErrorMessage)) { base.Toast(piao.ErrorMessage); return; }

            zhangInQueryByPiaoIDs = new ObservableCollection<QueryZhangOutOrder>(piao.Result_Data.zhangOutOrder);
        }

        public override void OnEvent_请求弹出菜单列表()
        {
            Service_对话框.ActionSheet(this.GetType(), "", new[] {
                new ActionSheetOption("自定义列",() =>
               {
                   OpenDialog_SetDgv_Command.Execute(SelectedColumnNames);
               })
            });
        }

        public override bool OnEvent_关闭页()
        {
            // Stops this instance from handling column replies once the page is closed.
            MessagingCenter.Unsubscribe<SelectedColumn, string>(this, "SelectDgvColumn");
            return base.OnEvent_关闭页();
        }
    }
}
