/*
 * Loads the redemption settings for the customer passed in and works out the points used from the
 * chosen setting and the quantity. It checks that total against the customer's balance, then
 * submits the redemption through the business layer. On success it sends "RefreshJiFenGuanLi" and
 * closes the dialog; on failure it shows a toast and leaves the dialog open.
 */
using Frame;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using Business;

namespace Stock
{
    /// <summary>
    /// Dialog that redeems a customer's points for one redemption setting; the points used are
    /// the setting's points per unit times the quantity.
    /// </summary>
    public class JiFenDuiXianViewModel : ViewModelBase
    {
        private int _CustomerID;
        private decimal _顾客积分;
        private ObservableCollection<JiFenDuiXian_Query> _JiFenDuiXians;
        private JiFenDuiXian_Query _JiFenDuiXian_Now;
        private decimal _兑现数量;
        private decimal _使用积分;
        private string _备注;

        public ICommand JiFenChanged_Command
        {
            get
            {
                return new Command(obj =>
                {
                    // With 兑现积分 50 and 兑现数量 3 this gives 150; no selection gives 0.
                    使用积分 = JiFenDuiXian_Now == null ? 0 : JiFenDuiXian_Now.兑现积分 * 兑现数量;
                });
            }
        }

        public ICommand SaveJiFenDuiXian_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    if (JiFenDuiXian_Now == null)
                    {
                        Toast("请选择兑现商品");
                        return;
                    }
                    // Recomputed before the check so the total matches the current selection and
                    // quantity; a balance of 120 then rejects the 150 above.
                    JiFenChanged_Command.Execute(null);
                    if (使用积分 > 顾客积分)
                    {
                        Toast("顾客积分不足");
                        return;
                    }
                    // The current operator's 姓名 is recorded with the redemption.
                    var res = Biz_所有业务.libOut_编辑.ShenHe_积分兑现(CustomerID, JiFenDuiXian_Now.积分兑现ID, 兑现数量, 使用积分, 备注, global_Set.Instance.nowOperator.姓名);
                    if (!string.IsNullOrEmpty(res.ErrorMessage))
                    {
                        Toast(res.ErrorMessage);
                        return;
                    }
                    // Sent only after a successful submit, and then the dialog closes.
                    MessagingCenter.Send<JiFenDuiXianViewModel>(this, "RefreshJiFenGuanLi");
                    await Service_导航.CloseDialog();
                });
            }
        }

        public ICommand CancelJiFenDuiXian_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    await Service_导航.CloseDialog();
                });
            }
        }

        public int CustomerID { get => _CustomerID; set { _CustomerID = value; OnPropertyChanged(nameof(CustomerID)); } }
        public decimal 顾客积分 { get => _顾客积分; set { _顾客积分 = value; OnPropertyChanged(nameof(顾客积分)); } }
        public ObservableCollection<JiFenDuiXian_Query> JiFenDuiXians { get => _JiFenDuiXians; set { _JiFenDuiXians = value; OnPropertyChanged(nameof(JiFenDuiXians)); } }
        public JiFenDuiXian_Query JiFenDuiXian_Now { get => _JiFenDuiXian_Now; set { _JiFenDuiXian_Now = value; OnPropertyChanged(nameof(JiFenDuiXian_Now)); } }
        public decimal 兑现数量 { get => _兑现数量; set { _兑现数量 = value; OnPropertyChanged(nameof(兑现数量)); } }
        public decimal 使用积分 { get => _使用积分; set { _使用积分 = value; OnPropertyChanged(nameof(使用积分)); } }
        public string 备注 { get => _备注; set { _备注 = value; OnPropertyChanged(nameof(备注)); } }

        public override void InitializeAsync(object obj)
        {
            // The navigation data must be a Customer. A null value leaves the settings list unset
            // and loads nothing, and any other type fails at the cast.
            if (obj == null)
            {
                Toast("数据为空，请重新打开窗口");
                return;
            }
            CustomerID = ((Customer)obj).顾客ID;
            顾客积分 = ((Customer)obj).积分;

            JiFenDuiXians = new ObservableCollection<JiFenDuiXian_Query>();
            BizResult<IList<JiFenDuiXian_Query>> jifens = Biz_所有业务.libOut_查询.Query_JiFen("");
            // On an error the settings list stays empty.
            if (!string.IsNullOrEmpty(jifens.ErrorMessage))
            {
                Toast(jifens.ErrorMessage);
                return;
            }
            if (jifens.Result_Data != null && jifens.Result_Data.Count > 0)
            {
                ToolHepler.AddRange(JiFenDuiXians, jifens.Result_Data);
            }
        }
    }
}
