/*
 * Shows the list of bank (payment method) assets and keeps it current. Opening the page subscribes
 * to the "RefreshBank" message from EditBankViewModel and runs the refresh command, which reloads
 * the list from the asset service. Selecting an entry opens EditBankViewModel with that entry's
 * category ID, and adding opens it with null instead. Closing the page removes the subscription.
 */
using Acr.UserDialogs;
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class BankManagerViewModel : ViewModelBase
    {
        #region 属性
        ObservableCollection<Finance_ZiChan> _FinanceZiChans;

        #endregion

        #region 命令定义

        /// <summary>
        /// 刷新银行(付款方式)
        /// </summary>
        public ICommand RefreshBank_Command => new Command(async obj =>
        {
            var Result = Biz_所有业务.finance_资金管理.Query_资产(ZiChanType.银行, "");

            // A non-empty error message shows a toast and returns, leaving the current list as it
            // was.
            if (!string.IsNullOrEmpty(Result.ErrorMessage))
            {
                Toast(Result.ErrorMessage);
                return;
            }

            // The collection is created only on the first refresh and reused after that, so bound
            // views keep the same instance.
            if(FinanceZiChans == null)
            {
                FinanceZiChans = new ObservableCollection<Finance_ZiChan>();
            }

            FinanceZiChans.Clear();

            // Null or empty data leaves the list cleared.
            if (Result.Result_Data != null && Result.Result_Data.Count > 0)
                FinanceZiChans.AddRange(Result.Result_Data);
        });


        /// <summary>
        /// 查询银行(付款方式)明细
        /// </summary>
        public ICommand QueryBankDetail_Command => new Command(async obj =>
        {
            if (obj == null)
                return;

            // The parameter must be a Finance_ZiChan, or the cast throws InvalidCastException.
            var _bankinfo = (Finance_ZiChan)obj;

            await Service_导航.ShowDialog(typeof(EditBankViewModel), _bankinfo.资产分类ID, "编辑银行(付款方式)");
        });


        /// <summary>
        /// 新增银行(付款方式)
        /// </summary>
        public ICommand AddBank_Command => new Command(async obj =>
        {
            await Service_导航.ShowDialog(typeof(EditBankViewModel), null, $"新增银行(付款方式)");
        });

        #endregion
        #region 获取\设置 属性值
        public ObservableCollection<Finance_ZiChan> FinanceZiChans
        {
            get { return _FinanceZiChans; }
            set
            {
                _FinanceZiChans = value;
                OnPropertyChanged("FinanceZiChans");
            }
        }

        #endregion

        #region 系统方法
        public override void InitializeAsync(object navigationData)
        {
            do_注册消息();

            // Each read of the property builds a new Command, so this runs a fresh instance.
            RefreshBank_Command.Execute(null);
        }

        public void do_注销消息()
        {
            Xamarin.Forms.MessagingCenter.Unsubscribe<EditBankViewModel>(this, "RefreshBank");
        }

        public void do_注册消息()
        {
            // When EditBankViewModel sends "RefreshBank", the list is reloaded.
            Xamarin.Forms.MessagingCenter.Subscribe<EditBankViewModel>(this, "RefreshBank", async (sender) =>
            {
                RefreshBank_Command.Execute(null);
            });
        }

        #endregion
        public override bool OnEvent_关闭页()
        {
            // Unsubscribing here stops a closed page from reloading on later messages.
            do_注销消息();

            return base.OnEvent_关闭页();
        }
    }
}
