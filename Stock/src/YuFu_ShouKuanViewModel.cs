/*
 * Collects a prepayment receipt for one supplier. InitializeAsync takes the SupplierChoose passed
 * as navigation data, loads that supplier's payment methods and preselects the first. The bound
 * fields 日期, 收款金额, 付款人, 收款人 and 备注 hold the rest of the entry. ShouKuan_Command checks these
 * values, asks for confirmation, packs them into a 审核收付款, publishes it through MessagingCenter
 * under "SupplierYuShouShenHe" and then closes the page. The posting itself is done by the
 * subscriber to that message, not here. Closing the page clears the busy state through
 * Clear_供应商忙状态.
 */
using System;
using System.Collections.Generic;

using Frame;
using Business;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class YuFu_ShouKuanViewModel : ViewModelBase
    {
        #region 属性
        private ObservableCollection<FinanceZiChan> _收款方式s;
        public ObservableCollection<FinanceZiChan> 收款方式s
        {
            get { return _收款方式s; }
            set { _收款方式s = value; OnPropertyChanged("收款方式s"); }
        }

        /// <summary>
        /// The chosen payment method. Its 资产分类ID and 名称 become the message's 资产分类ID and 付款方式, so it
        /// must be non-null before the command sends anything.
        /// </summary>
        private FinanceZiChan _收款方式_Now;
        public FinanceZiChan 收款方式_Now
        {
            get { return _收款方式_Now; }
            set { _收款方式_Now = value; OnPropertyChanged("收款方式_Now"); }
        }

        private DateTime _日期;
        public DateTime 日期
        {
            get { return _日期; }
            set { _日期 = value; OnPropertyChanged("日期"); }
        }

        public decimal _收款金额;
        public decimal 收款金额
        {
            get { return _收款金额; }
            set { _收款金额 = value; OnPropertyChanged("收款金额"); }
        }

        public string _收款人;
        public string 收款人
        {
            get { return _收款人; }
            set { _收款人 = value; OnPropertyChanged("收款人"); }
        }

        public string _付款人;
        public string 付款人
        {
            get { return _付款人; }
            set { _付款人 = value;OnPropertyChanged("付款人"); }
        }

        public string _备注;
        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged("备注"); }
        }

        /// <summary>
        /// Set only from navigation data in InitializeAsync. Its 供应商ID keys both the payment method
        /// query and the sent message.
        /// </summary>
        public SupplierChoose _supplier;
        public SupplierChoose supplier
        {
            get { return _supplier; }
            set {
                _supplier = value;
                this.OnPropertyChanged("supplier");
            }
        }

        /// <summary>
        /// Each read builds a new Command. The checks run in order: supplier, payment method,
        /// amount. The first one that fails shows a toast and returns before the confirmation
        /// dialog appears.
        /// </summary>
        public ICommand ShouKuan_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                  {
                      if (supplier == null)
                      {
                          Toast("供应商为空，不能审核");
                          return;
                      }

                      if (this.收款方式_Now == null)
                      {
                          Toast("请选择收款方式");
                          return;
                      }

                      if (this.收款金额 == 0)
                      {
                          Toast("收款金额不能为零");
                          return;
                      }

                      // A cancelled dialog returns without building or publishing the message, so
                      // the page stays open.
                      if (!await ShowConfirmAsync("确定收款吗?", "提示", "确定", "取消"))
                      {
                          return;
                      }

                      // The message is filled entirely from this page's state, and nothing here
                      // posts the receipt directly. The receipt is recorded only if some page is
                      // subscribed to "SupplierYuShouShenHe" with this sender type.
                      审核收付款 e = new 审核收付款();
                      e.顾客或供应商ID = supplier.供应商ID;
                      e.资产分类ID = this.收款方式_Now.资产分类ID;
                      e.付款方式 = this.收款方式_Now.名称;
                      // 使用预付款 and 优惠额 are fixed at false and 0, so this page never offers a
                      // discount or the use of a prepayment.
                      e.使用预付款 = false;
                      e.顾客或供应商 = supplier.名称;
                      e.金额 = this.收款金额;
                      e.优惠额 = 0;
                      e.付款人 = this.付款人;
                      e.收款人 = this.收款人;
                      e.备注 = this.备注;
                      e.日期 = this.日期;

                      //异步消息
                      MessagingCenter.Send<YuFu_ShouKuanViewModel, 审核收付款>(this, "SupplierYuShouShenHe", e);

                      //关闭页面
                      await Service_导航.CloseWindows();

                  });
            }
        }
        #endregion 

        /// <summary>
        /// 日期 is reset to today's date at midnight on every initialization, even when no supplier
        /// is passed. The type test is exact, so any other navigation data leaves supplier and
        /// 收款方式s unset, and the command then stops at its first check.
        /// </summary>
        public override  void InitializeAsync(object navigationData)
        {
            this.日期 = DateTime.Now.Date;
            if (navigationData != null && navigationData.GetType()== typeof(SupplierChoose))
            {
                supplier = (SupplierChoose)navigationData;

                BizResult<IList<FinanceZiChan>> res = Biz_所有业务.finance_资金管理.Query_付款方式(FuKuanType.供应商, this.supplier.供应商ID);
                // On a query error, the list and the selection stay unset, so the command will
                // stop at the payment method check.
                if (!string.IsNullOrEmpty(res.ErrorMessage))
                {
                    Toast(res.ErrorMessage);
                    return;
                }
                this.收款方式s = new ObservableCollection<FinanceZiChan>(res.Result_Data);
                // Preselecting the first entry lets the user confirm without touching the picker.
                // An empty result leaves 收款方式_Now null.
                if (this.收款方式s != null && this.收款方式s.Count > 0)
                {
                    this.收款方式_Now = this.收款方式s[0];
                }
            }
        }

        /// <summary>
        /// Clears this device's busy state for the 付款 type. If clearing reports an error or returns
        /// false, the method returns false and skips the base handling.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            //清除忙状态
            BizResult<bool> res = Biz_所有业务.sys_忙状态.Clear_供应商忙状态(BusyStateCustomerSupplierType.付款, global_Set.Instance.benJiHao);
            if (!string.IsNullOrEmpty(res.ErrorMessage))
            {
                Toast(res.ErrorMessage);
                return false;
            }

            if (!res.Result_Data)
            {
                Toast("取消忙状态 失败");
                return false;
            }

            return base.OnEvent_关闭页();
        }

        public override void OnEvent_请求弹出菜单列表()
        {
            base.OnEvent_请求弹出菜单列表();
        }
    }
}
