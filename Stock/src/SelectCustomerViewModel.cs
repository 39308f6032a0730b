/*
 * A dialog view model for searching customers by the pinYiMa text and picking one. Refresh passes
 * that text to Query_开票选择顾客, shows any error as a toast and fills Customers. Selecting sends the
 * chosen CustomerQuery over MessagingCenter as "SelectCustomer", then closes the dialog through
 * Service_导航.
 */
using Business;
using Frame;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class SelectCustomerViewModel : ViewModelBase
    {
        private ObservableCollection<CustomerQuery> _customers;
        private string _pinYiMa;

        /// <summary>
        /// Each get builds a new Command, and RefreshCustomerAsync ignores the argument it is
        /// given.
        /// </summary>
        public ICommand RefreshCustomer_Command
        {
            get
            {
                return new Command<object>(async (info) =>
                {
                    await RefreshCustomerAsync(info);
                });
            }
        }


        public ICommand SelectedCustomer_Command
        {
            get
            {
                return new Command<object>(async (info) =>
                {
                    await SelectedCustomerAsync(info);
                });
            }
        }

        public ObservableCollection<CustomerQuery> Customers
        {
            get => _customers;
            set
            {

                _customers = value;
                OnPropertyChanged("Customers");

            }
        }

        public string pinYiMa
        {
            get => _pinYiMa;
            set
            {
                _pinYiMa = value;
                OnPropertyChanged("pinYiMa");

            }
        }

        /// <summary>
        /// Clearing the text and list means a reopened dialog shows no earlier results.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            pinYiMa = "";
            Customers = null;
        }

        private async Task RefreshCustomerAsync(object obj = null)
        {
            // The list is emptied before the query, so an error or zero rows leaves an empty list,
            // not stale results.
            Customers = new ObservableCollection<CustomerQuery>();
            var result = Biz_所有业务.doc_顾客.Query_开票选择顾客(pinYiMa);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            if (result.Result_Data != null && result.Result_Data.Count > 0)
            {
                Customers = new ObservableCollection<CustomerQuery>(result.Result_Data);
            }

        }

        private async Task SelectedCustomerAsync(object obj)
        {
            // A direct cast, so a non-CustomerQuery argument throws.
            var customer = (CustomerQuery)obj;
            // Receivers must subscribe with this sender type and message name, and they are
            // notified before the dialog closes.
            MessagingCenter.Send<SelectCustomerViewModel, CustomerQuery>(this, "SelectCustomer", customer);
            await Service_导航.CloseDialog();
        }
    }
}
