/*
 * Shows a customer's outstanding receivable tickets and lets the operator collect payment on the
 * selected ones. InitializeAsync takes a CustomerQuery as navigation data and loads that
 * customer's unpaid tickets into piaoOuts. The payment command filters the selected tickets,
 * clones them and re-fetches the customer before opening the payment page with both. The text menu
 * opens the payment record page, and is shown only when the operator has that right. Closing the
 * page first clears this machine's busy state for the customer, and the page stays open if that
 * fails.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class YingShou_PiaoManagerViewModel : ViewModelBase
    {
        #region 变量

        /// <summary>
        /// Filled only in InitializeAsync, and stays null when the navigation data is not a
        /// CustomerQuery or the query returns no data.
        /// </summary>
        ObservableCollection<PiaoOutQuery> _piaoOuts = null;
        /// <summary>
        /// Set only from navigation data; while it is null, the payment command, the menu command
        /// and busy-state clearing all do nothing.
        /// </summary>
        CustomerQuery _customer = null;
        #endregion
        #region 属性
        /// <summary>
        /// Replacing the whole collection raises the change notification, so bindings pick up a
        /// newly loaded list.
        /// </summary>
        public ObservableCollection<PiaoOutQuery> piaoOuts
        {
            set
            {
                _piaoOuts = value;
                this.OnPropertyChanged("piaoOuts");
            }
            get
            {
                return _piaoOuts;
            }
        }
        public CustomerQuery customer
        {
            set
            {
                _customer = value;
                this.OnPropertyChanged("customer");
            }
            get
            {
                return _customer;
            }
        }
        #endregion
        #region 命令
        #region 收款
        public ICommand ShouKuan_Command
        {
            get
            {
                // Each read of this property builds a new Command instance.
                return new Xamarin.Forms.Command(async (obj) =>
                {
                    if (customer == null) return;

                    // An empty or missing list is reported to the user, but an empty selection
                    // below returns without a message.
                    if (piaoOuts == null || piaoOuts.Count == 0)
                    {
                        Toast("当前没有选中票，请选中要收款的票再收款");
                        return;
                    }
                    IList<PiaoOutQuery> selPiaoOutQuerys = Biz_所有业务.libOut_查询.Query_选中(new List<PiaoOutQuery>(piaoOuts));
                    if (selPiaoOutQuerys == null || selPiaoOutQuerys.Count == 0) return;

                    IList<PiaoOutQuery> qianKuan = new List<PiaoOutQuery>();
                    foreach (PiaoOutQuery query in selPiaoOutQuerys)
                    {
                        // The payment page receives copies made with Clone, not the instances held
                        // in piaoOuts.
                        qianKuan.Add((PiaoOutQuery)query.Clone());
                    }


                    //获得顾客信息
                    BizResult<CustomerAndCustomerType> result_顾客 = Biz_所有业务.doc_顾客.Query_顾客(customer.顾客ID);
                    // The error message is checked before the data, so a failed query never
                    // reaches Result_Data.
                    if (!string.IsNullOrEmpty(result_顾客.ErrorMessage))
                    {
                        Toast(result_顾客.ErrorMessage); return;
                    }
                    if (result_顾客.Result_Data.customer == null)
                    {
                        Toast("获取顾客信息失败"); return;
                    }

                    YingShou_ShouKuanViewModel.InitParameter init = new YingShou_ShouKuanViewModel.InitParameter();
                    init.customer = result_顾客.Result_Data.customer;
                    init.qianKuanList = qianKuan;

                    await Service_导航.ShowWindows(typeof(YingShou_ShouKuanViewModel), init, false, "应收票收款");

                });
            }
        }

        #endregion
        #endregion
        #region 初始化
        public override void InitializeAsync(Object navigationData)
        {
            if (Biz_所有业务.sys_操作员.isHaveRight_菜单_收款记录查询())//有收款记录查询权限才能看
            {
                this.IsShowTextMenu = true;
            }

            this.MenuText = "收款纪录";

            // The exact type is compared, so a subclass of CustomerQuery would be ignored and no
            // tickets would load.
            if (navigationData != null && navigationData.GetType() == typeof(CustomerQuery))
            {
                this.customer = (CustomerQuery)navigationData;
                BizResult<IList<PiaoOutQuery>> result = Biz_所有业务.libOut_查询.Query_欠款单(customer.顾客ID);
                if (!string.IsNullOrEmpty(result.ErrorMessage))
                {
                    // Returning here also skips 注册订阅消息.
                    Toast(result.ErrorMessage); return;
                }
                if (result.Result_Data != null)
                {
                    piaoOuts = new ObservableCollection<PiaoOutQuery>(result.Result_Data);
                }
            }

            注册订阅消息();
        }
        #endregion
        #region 关闭页面

        /// <summary>
        /// Returning false keeps the page open when the busy state could not be cleared.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            if (customer != null)
            {
                //清理忙状态
                BizResult<bool> result_忙 = Biz_所有业务.sys_忙状态.Clear_顾客忙状态(BusyStateCustomerSupplierType.应收票据, global_Set.Instance.benJiHao);
                if (!string.IsNullOrEmpty(result_忙.ErrorMessage))
                {
                    Toast(result_忙.ErrorMessage); return false;
                }
                if (!result_忙.Result_Data)
                {
                    Toast("清除忙状态失败"); return false;
                }
            }

            // Runs only once busy-state clearing has succeeded or was not needed.
            注销订阅消息();

            return base.OnEvent_关闭页();
        }
        #endregion
        #region 菜单事件
        public async override void OnEvent_执行文字命令()
        {
            if (customer == null) return;

            // Only the customer ID is passed to the record page.
            await Service_导航.ShowWindows(typeof(YingShou_ShouKuanJiLuViewModel), customer.顾客ID, false, "");
        }
        #endregion
        #region 订阅

        private void 注册订阅消息()
        {

        }
        private void 注销订阅消息()
        {

        }
        #endregion
    }
}
