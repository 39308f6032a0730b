/*
 * Loads the fields from the passed type or sets defaults, keeps the discount in range as the user
 * types, and on save or confirmed delete sends "RefreshCustomerType" before closing the dialog. A
 * new type keeps 0 in _顾客类型ID, which goes to the save call unchanged.
 */
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// Dialog to add (null parameter) or edit/delete (a CustomerType) one customer category. The
    /// discount is edited as a percentage and stored as a fraction (95 -> 0.95).
    /// </summary>
    public class EditCustomerTypeViewModel : ViewModelBase
    {
        /// <summary>
        /// Zero for a new type, otherwise the edited type's ID; used by both save and delete.
        /// </summary>
        private int _顾客类型ID;
        private string _Str类型名称;
        private decimal _dec折扣;
        private string _Str备注;
        private bool _IsShowDelete;

        public ICommand SaveCustomerType_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                {
                    // A fresh object is built from the fields, so the object passed in at opening
                    // is not modified here.
                    CustomerType customerType = new CustomerType();
                    customerType.顾客类型ID = _顾客类型ID;
                    customerType.类型名称 = Str类型名称;
                    // Percent to fraction: 85 becomes 0.85.
                    customerType.折扣 = dec折扣 / 100;
                    customerType.备注 = Str备注;

                    var result = Biz_所有业务.doc_顾客.Save_CustomerType(customerType);
                    // On error the dialog stays open with the entered values.
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        this.Toast(result.ErrorMessage);
                        return;
                    }

                    // Listeners are notified before the dialog closes.
                    MessagingCenter.Send(this, "RefreshCustomerType");
                    await Service_导航.CloseDialog();
                });
            }
        }

        public ICommand DeleteCustomerType_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                {
                    // Nothing is deleted unless the user confirms.
                    if (!await ShowConfirmAsync("确认删除吗?", "提示", "确认", "取消"))
                    {
                        return;
                    }
                    var result = Biz_所有业务.doc_顾客.Delete_CustomerType(_顾客类型ID);
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        this.Toast(result.ErrorMessage);
                        return;
                    }

                    MessagingCenter.Send(this, "RefreshCustomerType");
                    await Service_导航.CloseDialog();
                });
            }
        }

        /// <summary>
        /// Keeps the typed discount within 0..100 percent.
        /// </summary>
        public ICommand TextChanged_Command
        {
            get
            {
                return new Command<object>((obj) =>
                {
                    // Out-of-range input is reported and clamped: 120 becomes 100, -5 becomes 0.
                    if (dec折扣 > 100)
                    {
                        Toast("折扣不能大于100%");
                        dec折扣 = 100;
                    }
                    else if (dec折扣 < 0)
                    {
                        Toast("折扣不能小于0");
                        dec折扣 = 0;
                    }
                });
            }
        }

        public string Str类型名称 { get => _Str类型名称; set { _Str类型名称 = value; OnPropertyChanged("Str类型名称"); } }
        public decimal dec折扣 { get => _dec折扣; set { _dec折扣 = value; OnPropertyChanged("dec折扣"); } }
        public string Str备注 { get => _Str备注; set { _Str备注 = value; OnPropertyChanged("Str备注"); } }
        public bool IsShowDelete { get => _IsShowDelete; set { _IsShowDelete = value; OnPropertyChanged("IsShowDelete"); } }

        public override void InitializeAsync(object obj)
        {
            if (obj == null)
            {
                // 新增: full price by default.
                dec折扣 = 100;
                IsShowDelete = false;
                return;
            }

            CustomerType customerType = (CustomerType)obj;
            _顾客类型ID = customerType.顾客类型ID;
            Str类型名称 = customerType.类型名称;
            // Fraction to percent for editing: 0.9 shows as 90.
            dec折扣 = customerType.折扣 * 100;
            Str备注 = customerType.备注;
            // Delete is offered only for an existing type.
            IsShowDelete = true;
        }
    }
}
