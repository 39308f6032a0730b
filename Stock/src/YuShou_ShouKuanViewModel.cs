/*
 * InitializeAsync takes the CustomerQuery, dates the entry today and loads the 顾客预收 payment
 * methods, choosing the first. ShouKuan_Command checks the customer, the method and a nonzero
 * amount in that order, and the first one that fails shows a toast and stops. After confirmation
 * it builds a 审核收付款 record, sends it as "GuKeYuShouShenHe" and closes the window. The close
 * handler clears the Customer busy state for this machine and refuses to close if that fails.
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
    /// <summary>
    /// Entry screen for one customer's prepayment. It checks the input, asks for confirmation and
    /// hands the record to the customer list through MessagingCenter, which posts it.
    /// </summary>
    public class YuShou_ShouKuanViewModel : ViewModelBase
    {
        #region 属性
        private ObservableCollection<FinanceZiChan> _收款方式s;
        public ObservableCollection<FinanceZiChan> 收款方式s
        {
            get { return _收款方式s; }
            set { _收款方式s = value; OnPropertyChanged("收款方式s"); }
        }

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

        private decimal _收款金额;
        public decimal 收款金额
        {
            get { return _收款金额; }
            set { _收款金额 = value; OnPropertyChanged("收款金额"); }
        }

        private string _收款人;
        public string 收款人
        {
            get { return _收款人; }
            set { _收款人 = value; OnPropertyChanged("收款人"); }
        }

        private string _付款人;
        public string 付款人
        {
            get { return _付款人; }
            set { _付款人 = value; OnPropertyChanged("付款人"); }
        }

        private string _备注;
        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged("备注"); }
        }

        /// <summary>
        /// Null when navigation data was missing or not exactly a CustomerQuery; the command then
        /// refuses to run.
        /// </summary>
        private CustomerQuery _customer;
        public CustomerQuery customer
        {
            get { return _customer; }
            set { _customer = value; OnPropertyChanged("customer"); }
        }

        public ICommand ShouKuan_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                {
                    if (customer == null)
                    {
                        Toast("顾客为空，不能审核");
                        return;
                    }

                    if (this.收款方式_Now == null)
                    {
                        Toast("请选择收款方式");
                        return;
                    }

                    // Only zero is rejected; a negative amount passes this check.
                    if (this.收款金额 == 0)
                    {
                        Toast("收款金额不能为零");
                        return;
                    }

                    // Cancelling leaves the page open with the input kept.
                    if (!await ShowConfirmAsync("确定收款吗?", "提示", "确定", "取消"))
                    {
                        return;
                    }

                    审核收付款 e = new 审核收付款();
                    e.顾客或供应商ID = customer.顾客ID;
                    e.资产分类ID = this.收款方式_Now.资产分类ID;
                    e.付款方式 = this.收款方式_Now.名称;
                    // Always fixed for a prepayment: 使用预付款 false and 优惠额 0.
                    e.使用预付款 = false;
                    e.顾客或供应商 = customer.顾客名称;
                    e.金额 = this.收款金额;
                    e.优惠额 = 0;
                    // 付款人, 收款人 and 备注 are passed as entered and may be null.
                    e.付款人 = this.付款人;
                    e.收款人 = this.收款人;
                    e.备注 = this.备注;
                    e.日期 = this.日期;

                    // The customer list posts the prepayment and then clears the busy lock.
                    MessagingCenter.Send<YuShou_ShouKuanViewModel, 审核收付款>(this, "GuKeYuShouShenHe", e);

                    await Service_导航.CloseWindows();
                });
            }
        }
        #endregion

        public override void InitializeAsync(object navigationData)
        {
            this.日期 = DateTime.Now.Date;
            // The check is on the exact type, so a subclass of CustomerQuery is not taken and
            // customer stays null.
            if (navigationData != null && navigationData.GetType() == typeof(CustomerQuery))
            {
                customer = (CustomerQuery)navigationData;

                // On error 收款方式s stays null and no method is chosen.
                BizResult<IList<FinanceZiChan>> res = Biz_所有业务.finance_资金管理.Query_收款方式(ShouKuanType.顾客预收, this.customer.顾客ID);
                if (!string.IsNullOrEmpty(res.ErrorMessage))
                {
                    Toast(res.ErrorMessage);
                    return;
                }
                this.收款方式s = new ObservableCollection<FinanceZiChan>(res.Result_Data);
                // With no methods, 收款方式_Now stays null and the command stops at its method check.
                if (this.收款方式s.Count > 0)
                {
                    this.收款方式_Now = this.收款方式s[0];
                }
            }
        }

        /// <summary>
        /// Leaving without collecting releases the customer; the page stays open if that fails.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            // The busy type is Customer and only this machine's 本机号 is passed, not the customer
            // ID.
            BizResult<bool> res = Biz_所有业务.sys_忙状态.Clear_顾客忙状态(BusyStateCustomerSupplierType.Customer, global_Set.Instance.benJiHao);
            if (!string.IsNullOrEmpty(res.ErrorMessage))
            {
                Toast(res.ErrorMessage);
                return false;
            }

            // A false result with no error message also keeps the page open.
            if (!res.Result_Data)
            {
                Toast("取消忙状态 失败");
                return false;
            }

            return base.OnEvent_关闭页();
        }
    }
}
