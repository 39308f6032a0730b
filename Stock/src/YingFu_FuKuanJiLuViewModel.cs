/*
 * Lists one supplier's payment records between 开始日期 and 结束日期, replacing the whole collection on
 * each refresh. A void checks the operator's right, asks for confirmation, voids the record and
 * then reloads the list.
 */
using Business;
using Frame;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// One supplier's payment records in a date range (default: the last month); a record can be voided.
    /// </summary>
    public class YingFu_FuKuanJiLuViewModel : ViewModelBase
    {
        private int _供应商ID;
        public int 供应商ID
        {
            get { return _供应商ID; }
            set { _供应商ID = value; OnPropertyChanged("供应商ID"); }
        }

        private DateTime _开始日期, _结束日期;
        public DateTime 开始日期 { get { return _开始日期; } set { _开始日期 = value; OnPropertyChanged("开始日期"); } }
        public DateTime 结束日期 { get { return _结束日期; } set { _结束日期 = value; OnPropertyChanged("结束日期"); } }

        private ObservableCollection<Supplier_Yingfu_Query> _FuKuanJiLus;
        public ObservableCollection<Supplier_Yingfu_Query> FuKuanJiLus
        {
            get { return _FuKuanJiLus; }
            set { _FuKuanJiLus = value; OnPropertyChanged("FuKuanJiLus"); }
        }

        public ICommand RefreshJiLu_Command => new Command<object>(obj =>
        {
            var rs = Biz_所有业务.finance_应收应付.Query_应付记录查询(开始日期, 结束日期, 供应商ID);
            if (!string.IsNullOrEmpty(rs.ErrorMessage))
            {
                Toast(rs.ErrorMessage);
                return;
            }
            // There is no paging: every refresh rebuilds the collection from the full result.
            FuKuanJiLus = new ObservableCollection<Supplier_Yingfu_Query>(rs.Result_Data);
            if (FuKuanJiLus.Count == 0)
            {
                Toast("没有更多数据");
            }
        });

        public ICommand ZuoFei_Command => new Command<int>(async 付款记录ID =>
        {
            // The right is checked before the confirmation is shown, so an operator without it
            // never sees the prompt.
            if (!Biz_所有业务.sys_操作员.isHaveRight_业务_财务记录作废权())
            {
                Toast("没有财务记录作废权，不能作废");
                return;
            }
            if (!await ShowConfirmAsync("确定作废此付款记录吗?", "提示", "确定", "取消"))
            {
                return;
            }
            var rs = Biz_所有业务.finance_应收应付.Set_供应商应付款记录_作废(付款记录ID);
            if (!string.IsNullOrEmpty(rs.ErrorMessage))
            {
                Toast(rs.ErrorMessage);
                return;
            }
            Toast("作废成功");
            // Reloads with the same supplier and dates, so the voided record's new state appears.
            RefreshJiLu_Command.Execute(null);
        });

        /// <summary>
        /// Expects the supplier ID as a boxed int.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            // null stops here, before the supplier and dates are set, and nothing is loaded.
            if (navigationData == null)
            {
                Toast("数据为空，请重新打开窗口");
                return;
            }
            // An unboxing cast, so navigationData must be a boxed int.
            供应商ID = (int)navigationData;
            // Starts one calendar month before today's date. AddMonths clamps to the last day of a
            // shorter month.
            开始日期 = DateTime.Now.Date.AddMonths(-1);
            结束日期 = DateTime.Now.Date;
            RefreshJiLu_Command.Execute(null);
        }
    }
}
