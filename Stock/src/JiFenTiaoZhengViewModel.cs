/*
 * Backs a dialog that edits a customer's 积分: InitializeAsync takes a Customer and sets CustomerID
 * and 顾客积分, the view fills TrimJiFen and 备注, and SaveTrimJiFen_Command passes these with the
 * current operator's 姓名 to ShenHe_积分调整. A non-empty ErrorMessage shows a toast and keeps the
 * dialog open; otherwise "RefreshJiFenGuanLi" is sent and the dialog closes.
 */
using Frame;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Business;

namespace Stock
{
    public class JiFenTiaoZhengViewModel : ViewModelBase
    {
        private int _CustomerID;
        private decimal _顾客积分;
        private decimal _TrimJiFen;
        private string _备注;

        public ICommand SaveTrimJiFen_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    // TrimJiFen is sent as entered; 顾客积分 is not part of this call.
                    var res = Biz_所有业务.libOut_编辑.ShenHe_积分调整(CustomerID, TrimJiFen, 备注, global_Set.Instance.nowOperator.姓名);
                    if(!string.IsNullOrEmpty(res.ErrorMessage))
                    {
                        Toast(res.ErrorMessage);
                        return;
                    }
                    // Sent only after the call returns no error, so subscribers to
                    // "RefreshJiFenGuanLi" reload, with this view model as sender.
                    MessagingCenter.Send<JiFenTiaoZhengViewModel>(this, "RefreshJiFenGuanLi");
                    await Service_导航.CloseDialog();

                });
            }
        }

        public ICommand CancelTrimJiFen_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    // Closes without saving or sending any message.
                    await Service_导航.CloseDialog();

                });
            }
        }

        /// <summary>
        /// 顾客id
        /// </summary>
        public int CustomerID
        {
            get => _CustomerID;
            set
            {
                _CustomerID = value;
                OnPropertyChanged(nameof(CustomerID));
            }
        }
        /// <summary>
        /// 目前积分
        /// </summary>
        public decimal 顾客积分
        {
            get => _顾客积分;
            set
            {
                _顾客积分 = value;
                OnPropertyChanged(nameof(顾客积分));
            }
        }

        /// <summary>
        /// 修改之后的积分
        /// </summary>
        public decimal TrimJiFen
        {
            get => _TrimJiFen;
            set
            {
                _TrimJiFen = value;
                OnPropertyChanged(nameof(TrimJiFen));
            }
        }
        public string 备注
        {
            get => _备注;
            set
            {
                _备注 = value;
                OnPropertyChanged(nameof(备注));
            }
        }

        public override void InitializeAsync(object obj)
        {
            // On null nothing is set, so on a fresh instance CustomerID stays 0.
            if (obj == null)
            {
                Toast("数据为空，请重新打开窗口");
                return;
            }
            // A non-null argument that is not a Customer throws InvalidCastException on this cast.
            CustomerID = ((Customer)obj).顾客ID;
            顾客积分 = ((Customer)obj).积分;
        }
    }
}
