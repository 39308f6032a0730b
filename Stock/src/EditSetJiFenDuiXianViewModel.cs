/*
 * Edits one points-redemption setting in a dialog. InitializeAsync fills the bound fields from the
 * passed record, or leaves them empty and hides delete. The two commands hand either the fields or
 * the stored ID to the business layer. On success either command broadcasts RefreshSetJiFen and
 * closes the dialog; on an error message it shows a toast and keeps the dialog open.
 */
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// Dialog to add (null parameter) or edit/delete (a JiFenDuiXian_Query) one points-redemption
    /// setting: what is handed out and how many points one unit costs.
    /// </summary>
    public class EditSetJiFenDuiXianViewModel : ViewModelBase
    {
        /// <summary>
        /// Key of the setting being edited. It is never bound to the view and stays 0 unless
        /// InitializeAsync received a record.
        /// </summary>
        private int _积分兑现ID;
        private string _兑现商品;
        private decimal _兑现积分;
        private string _备注;
        private bool _IsShowDelete;

        public ICommand SaveSetJiFen_Command
        {
            get
            {
                // Each read of the property builds a new Command. Its parameter is ignored, and
                // all values come from the bound properties.
                return new Command<object>(async (obj) =>
                {
                    JiFenDuiXian_Query setJiFen = new JiFenDuiXian_Query();
                    setJiFen.积分兑现ID = _积分兑现ID;
                    setJiFen.兑现商品 = 兑现商品;
                    setJiFen.兑现积分 = 兑现积分;
                    setJiFen.备注 = 备注;

                    var result = Biz_所有业务.libOut_编辑.Save_积分兑现设置(setJiFen);
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }
                    // Sent only after a save with an empty ErrorMessage, so listeners hear only
                    // about changes that succeeded.
                    MessagingCenter.Send(this, "RefreshSetJiFen");
                    await Service_导航.CloseDialog();
                });
            }
        }

        public ICommand DeleteSetJiFen_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                {
                    // Declining the confirmation returns before any call to the business layer.
                    if (!await ShowConfirmAsync("确认删除吗?", "提示", "确认", "取消"))
                    {
                        return;
                    }
                    var result = Biz_所有业务.libOut_编辑.Delete_积分兑现设置(_积分兑现ID);
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }
                    MessagingCenter.Send(this, "RefreshSetJiFen");
                    await Service_导航.CloseDialog();
                });
            }
        }

        public string 兑现商品 { get => _兑现商品; set { _兑现商品 = value; OnPropertyChanged(nameof(兑现商品)); } }
        public decimal 兑现积分 { get => _兑现积分; set { _兑现积分 = value; OnPropertyChanged(nameof(兑现积分)); } }
        public string 备注 { get => _备注; set { _备注 = value; OnPropertyChanged(nameof(备注)); } }
        public bool IsShowDelete { get => _IsShowDelete; set { _IsShowDelete = value; OnPropertyChanged(nameof(IsShowDelete)); } }

        public override void InitializeAsync(object obj)
        {
            if (obj == null)
            {
                IsShowDelete = false;
                return;
            }
            // A non-null argument is cast directly, so anything other than a JiFenDuiXian_Query
            // throws here.
            JiFenDuiXian_Query setJiFen = (JiFenDuiXian_Query)obj;
            _积分兑现ID = setJiFen.积分兑现ID;
            兑现商品 = setJiFen.兑现商品;
            兑现积分 = setJiFen.兑现积分;
            备注 = setJiFen.备注;
            IsShowDelete = true;
        }
    }
}
