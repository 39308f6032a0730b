/*
 * Lists Lib items filtered by the pinYiMa text and passes on the one the user picks. On
 * initialization, and on each refresh command, Libs is replaced with a new collection and filled
 * from the business query. Picking an item awaits the dialog closing, then publishes the item
 * through MessagingCenter under "SelectLib".
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class SelectLibViewModel : ViewModelBase
    {
        #region 绑定变量

        ObservableCollection<Lib> _Libs;
        /// <summary>
        /// Each read of this property builds a new Command; the parameter it passes is ignored by
        /// RefreshLibAsync.
        /// </summary>
        public ICommand RefreshLib_Command => new Command<object>(async (info) => { await RefreshLibAsync(info); });

        public ICommand SelectedLib_Command => new Command<object>(async (info) => { await SelectedLibAsync(info); });

        public ObservableCollection<Lib> Libs
        {
            get
            {
                return _Libs;
            }
            set
            {
                _Libs = value;
                OnPropertyChanged("Libs");
            }
        }

        string _pinYiMa;
        public string pinYiMa//绑定的属性
        {
            get { return _pinYiMa; }
            set
            {
                _pinYiMa = value;
                OnPropertyChanged("pinYiMa");
            }
        }
        #endregion
        #region View通讯
        public override void InitializeAsync(object navigationData)
        {
            // The task is not awaited; the refresh has no awaits inside, so it finishes before
            // this returns.
            RefreshLibAsync();
        }
        #endregion

        #region 函数



        private async Task RefreshLibAsync(object obj = null)
        {
            // The old list is dropped first, so an error toast leaves the list empty.
            this.Libs = new ObservableCollection<Lib>();


            // This turns a null filter into an empty string, so the query never receives null.
            if (pinYiMa == null)
            {
                pinYiMa = "";
            }

            var biz = Biz_所有业务.doc_仓库.Query_仓库(Lib_State.正常, pinYiMa);
            if (!string.IsNullOrEmpty(biz.ErrorMessage))
            {
                Toast(biz.ErrorMessage);
                return;
            }

            var id = biz.Result_Data;
            // A null result leaves the new collection empty.
            if (id != null)
                ToolHepler.AddRange(Libs, id);
        }


        private async Task SelectedLibAsync(object obj)
        {
            // The cast throws if the command parameter is not a Lib.
            var statement = (Lib)obj;

            // The dialog close is awaited before sending, so subscribers get the item only after
            // the dialog is gone.
            await Service_导航.CloseDialog();

            MessagingCenter.Send<SelectLibViewModel, Lib>(this, "SelectLib", statement);
        }
        #endregion
    }
}
