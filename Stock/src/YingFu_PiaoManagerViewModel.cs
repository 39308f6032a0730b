/*
 * Lists one supplier's slips in 已入库 state that still carry a nonzero 欠款额, lets the user pay the
 * ticked ones, and releases the supplier's 应付 busy state when the page closes. InitializeAsync
 * takes the SupplierChoose passed in by the supplier list and fills piaoIns page by page.
 * FuKuan_Command sends the ticked slips to the payment page, while the text menu opens the
 * supplier's payment records by 供应商ID. The busy state set by the supplier list stays in force
 * until the close handler clears it.
 */
using Business;
using Frame;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// One supplier's approved purchase slips that still owe money; pays the selected ones and clears the supplier's
    /// busy lock on close.
    /// </summary>
    public class YingFu_PiaoManagerViewModel : ViewModelBase
    {
        private ObservableCollection<Query_PiaoIn> _piaoIns;
        public ObservableCollection<Query_PiaoIn> piaoIns
        {
            get { return _piaoIns; }
            set { _piaoIns = value; OnPropertyChanged("piaoIns"); }
        }

        private SupplierChoose _supplier;
        public SupplierChoose supplier
        {
            get { return _supplier; }
            set { _supplier = value; OnPropertyChanged("supplier"); }
        }

        public ICommand FuKuan_Command => new Command<object>(async obj =>
        {
            // is选中 is flipped by the view's row tap; piaoIns is still null when InitializeAsync
            // returned before loading.
            var selected = piaoIns?.Where(p => p.is选中).ToList();
            if (selected == null || selected.Count == 0)
            {
                Toast("当前没有选中票，请选中要付款的票再付款");
                return;
            }
            var init = new YingFu_FuKuanViewModel.InitParameter
            {
                supplier = supplier,
                qianKuanList = selected.Select(p => (Query_PiaoIn)p.Clone()).ToList(),
            };
            // Navigation data is the InitParameter carrying the supplier and the chosen slips.
            await Service_导航.ShowWindows(typeof(YingFu_FuKuanViewModel), init, false, "应付票付款");
        });

        /// <summary>
        /// Reads every approved slip of the supplier's name, page by page, and keeps the supplier's own that owe money.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            IsShowTextMenu = true;
            MenuText = "付款纪录";
            supplier = navigationData as SupplierChoose;
            if (supplier == null)
            {
                return;
            }
            piaoIns = new ObservableCollection<Query_PiaoIn>();
            for (int 页号 = 1; ; 页号++)
            {
                var rs = Biz_所有业务.libIn_查询.Query_采购单查询(DateTime.MinValue, DateTime.MinValue, Enum_PiaoInState.已入库, Enum_PiaoIn入库方式.全部, 0, supplier.名称, 页号, global_Set.Instance.页长);
                if (!string.IsNullOrEmpty(rs.ErrorMessage))
                {
                    Toast(rs.ErrorMessage);
                    // An error on a later page stops the loop and keeps the rows already added
                    // from earlier pages.
                    return;
                }
                piaoIns.AddRange(rs.Result_Data.Where(p => p.供应商ID == supplier.供应商ID && p.欠款额 != 0));
                // With 页长 20, pages of 20 and 20 rows go on; a page of 7 ends the loop with 47
                // read. A last page of exactly 20 costs one more query that returns fewer rows.
                if (rs.Result_Data.Count < global_Set.Instance.页长)
                {
                    break;
                }
            }
        }

        public override bool OnEvent_关闭页()
        {
            if (supplier != null)
            {
                // The clear call takes only the type and this machine's 本机号, not the supplier ID.
                var rs = Biz_所有业务.sys_忙状态.Clear_供应商忙状态(BusyStateCustomerSupplierType.应付, global_Set.Instance.benJiHao);
                if (!string.IsNullOrEmpty(rs.ErrorMessage))
                {
                    Toast(rs.ErrorMessage);
                    // Returning false keeps the page open, so the user can retry closing.
                    return false;
                }
            }
            return base.OnEvent_关闭页();
        }

        public async override void OnEvent_执行文字命令()
        {
            if (supplier == null) return;
            // Navigation data is the supplier ID as an int.
            await Service_导航.ShowWindows(typeof(YingFu_FuKuanJiLuViewModel), supplier.供应商ID, false, "付款纪录");
        }
    }
}
