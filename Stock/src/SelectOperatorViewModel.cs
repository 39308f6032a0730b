/*
 * Lists operators filtered by pinYiMa and reports the one picked. InitializeAsync clears the list
 * and the filter, then runs RefreshOperator_Command. Selecting an operator closes the dialog and
 * then publishes it over MessagingCenter under "SelectOperator", with this view model as the
 * sender.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    public class SelectOperatorViewModel : ViewModelBase
    {
        private ObservableCollection<Operator> _Operators;
        public ICommand RefreshOperator_Command
        {
            get
            {
                return new Command<object>(async (info) =>
                {
                    await RefreshOperatorAsync(info);
                });
            }
        }

        private string _pinYiMa;

        public ICommand SelectedOperator_Command
        {
            get
            {
                return new Command<object>(async (info) =>
                {
                    await SelectedOperatorAsync(info);
                });
            }
        }

        public ObservableCollection<Operator> Operators
        {
            get
            {
                return this._Operators;
            }
            set
            {
                this._Operators = value;
                this.OnPropertyChanged("Operators");
            }
        }

        public string pinYiMa
        {
            get
            {
                return this._pinYiMa;
            }
            set
            {
                this._pinYiMa = value;
                this.OnPropertyChanged("pinYiMa");
            }
        }

        public override void InitializeAsync(object navigationData)
        {
            Operators = null;
            pinYiMa = "";
            RefreshOperator_Command.Execute(null);
        }


        private async Task RefreshOperatorAsync(object obj = null)
        {
            // The list is emptied first, so after an error or an empty result it stays empty
            // rather than still showing the previous operators.
            Operators = new ObservableCollection<Operator>();
            // Queries with the current pinYiMa and Operator_停用.否. InitializeAsync sets pinYiMa to
            // an empty string before the first call.
            var res = Biz_所有业务.sys_操作员.Query_操作员(pinYiMa, Operator_停用.否);
            if (!string.IsNullOrEmpty(res.ErrorMessage))
            {
                this.Toast(res.ErrorMessage);
                return;
            }
            else
            {
                if (res.Result_Data != null && res.Result_Data.Count > 0)
                    Operators = new ObservableCollection<Operator>(res.Result_Data);
            }
        }

        private async Task SelectedOperatorAsync(object obj)
        {
            Operator Operator = obj as Operator;

            // The dialog closes before the message goes out. An obj that is not an Operator is
            // sent as null.
            await Service_导航.CloseDialog();

            MessagingCenter.Send(this, "SelectOperator", Operator);
        }

    }
}
