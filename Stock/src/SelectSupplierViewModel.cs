/*
 * Backs a supplier-picking dialog. A refresh command queries suppliers by the pinYiMa filter text
 * into an observable list. A select command closes the dialog and then sends the chosen supplier
 * through MessagingCenter under the "SelectSupplier" key. The list and filter properties raise
 * change notifications so bound views update.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Threading.Tasks;
using Xamarin.Forms;

using Acr.UserDialogs;

using Frame;

using Business;

namespace Stock
{
    public class SelectSupplierViewModel : ViewModelBase
    {
        private ObservableCollection<SupplierChoose> _suppliers;
        private string _pinYiMa;

        #region 界面命令
        public ICommand RefreshSupplier_Command
        {
            get
            {
                // Each read of this property builds a new Command around the async method, and
                // RefreshSupplierAsync does not use the parameter it passes on.
                return new Command(async (info) => await RefreshSupplierAsync(info));
            }
        }

        public ICommand SelectedSupplier_Command
        {
            get { return new Command(async (info) => await SelectedSupplierAsync(info)); }
        }
        #endregion

        public ObservableCollection<SupplierChoose> Suppliers
        {
            get
            {
                return _suppliers;
            }

            set
            {
                _suppliers = value;
                OnPropertyChanged("Suppliers");
            }
        }

        public string pinYiMa
        {
            get
            {
                return _pinYiMa;
            }
            set
            {
                _pinYiMa = value;
                OnPropertyChanged("pinYiMa");
            }
        }

        public override void InitializeAsync(object navigationData)
        {
            // Each initialization resets the state, so the dialog starts with no list and an empty
            // filter.
            Suppliers = null;
            pinYiMa = "";
        }

        private async Task RefreshSupplierAsync(object obj = null)
        {
            // The list is first replaced with an empty one, so after an error message, a null
            // result or zero rows the view shows nothing instead of the previous suppliers.
            Suppliers = new ObservableCollection<SupplierChoose>();

            BizResult<IList<SupplierChoose>> result = Biz_所有业务.doc_供应商.Query_开单选择供应商(pinYiMa);
            if (!String.IsNullOrEmpty(result.ErrorMessage))
            {
                this.Toast(result.ErrorMessage);
                return;
            }

            if (null != result.Result_Data)
            {
                if (result.Result_Data.Count > 0)
                {
                    Suppliers = new ObservableCollection<SupplierChoose>(result.Result_Data);
                }
            }
        }

        private async Task SelectedSupplierAsync(object obj)
        {
            SupplierChoose supplier = (SupplierChoose)obj;

            // The message is sent only after the dialog close has been awaited.
            await Service_导航.CloseDialog();
 
            MessagingCenter.Send<SelectSupplierViewModel, SupplierChoose>(this, "SelectSupplier", supplier);
        }
    }
}
