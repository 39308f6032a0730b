/*
 * Lists unfinished stocktake sheets (PanDian) and drives their creation and editing through
 * dialogs that reply over MessagingCenter. InitializeAsync subscribes to the messages and loads
 * the list, and closing the page unsubscribes them. To create a sheet, the add command opens
 * ChoosePanDianCreateTypeModel. Its "CreatePanDianType" reply creates the sheet, reloads the list
 * and opens ChoosePanDianLibViewModel, whose "ChoosePanDianLib" reply opens
 * PianDianEditorViewModel. A "RefreshPanDian" message from the editor or from
 * PanDianShenHeViewModel reloads the list.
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
    public class PanDianMangerViewModel : ViewModelBase
    {
        private ObservableCollection<Business.PanDian> _PanDians;
        public ICommand AddPanDian_Command
        {
            get
            {
                // Each read of the property builds a new Command, and the string parameter is
                // ignored.
                return new Command<string>(async msg =>
                {
                    await Service_导航.ShowDialog(typeof(ChoosePanDianCreateTypeModel), null, "盘点方式");
                });
            }
        }
        public ICommand EditPiao_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                {
                    // The parameter must be a PanDian, so any other type throws at this cast.
                    PanDian 选中盘点单 = (PanDian)obj;
                    open_盘点单编辑(选中盘点单.盘点ID);
                });
            }
        }


        public ObservableCollection<PanDian> PanDians
        {
            get
            {
                return _PanDians;
            }
            set
            {
                _PanDians = value;
                OnPropertyChanged("PanDians");
            }
        }

        public override void InitializeAsync(object obj)
        {
            try
            {
                do_注册消息订阅();
                refreshData();
            }
            finally
            {
                // The finally block clears IsBusy even when subscribing or loading throws.
                IsBusy = false;
            }
        }

        private void refreshData()
        {
            // Assigning a new collection raises the PanDians change notification, so the bindings
            // switch to it. When the query reports an error, the list stays empty.
            PanDians = new ObservableCollection<PanDian>();
            BizResult<IList<PanDian>> 查询 = Biz_所有业务.nowLib_盘点.Query_未完成盘点单();
            if (!string.IsNullOrEmpty(查询.ErrorMessage))
            {
                Toast(查询.ErrorMessage);
                return;
            }
            // A null or empty result leaves the collection empty without an error.
            if (查询.Result_Data != null && 查询.Result_Data.Count != 0)
            {
                ToolHepler.AddRange(PanDians, 查询.Result_Data);
            }
        }

        private void open_盘点单编辑(int 盘点单ID)
        {
            // The discard starts the dialog without awaiting it, so this method returns at once
            // and the dialog's result arrives later as a "ChoosePanDianLib" message.
            _ = Service_导航.ShowDialog(typeof(ChoosePanDianLibViewModel), 盘点单ID, "选择仓库");
        }

        public override bool OnEvent_关闭页()
        {
            // Unsubscribing before the base close stops the handlers from reloading a closed page.
            // These calls must match each subscription's sender type and message name.
            do_注销消息订阅();
            return base.OnEvent_关闭页();
        }

        private void do_注销消息订阅()
        {
            MessagingCenter.Unsubscribe<ChoosePanDianCreateTypeModel, ChoosePanDianCreateTypeModel.Result>(this, "CreatePanDianType");
            MessagingCenter.Unsubscribe<ChoosePanDianLibViewModel, ChoosePanDianLibViewModel.Result>(this, "ChoosePanDianLib");
            MessagingCenter.Unsubscribe<PianDianEditorViewModel>(this, "RefreshPanDian");
            MessagingCenter.Unsubscribe<PanDianShenHeViewModel>(this, "RefreshPanDian");
        }

        private void do_注册消息订阅()
        {
            // MessagingCenter keys subscriptions by sender type, so each view model that sends
            // "RefreshPanDian" needs its own subscription. These handlers have no await, so they
            // run synchronously.
            MessagingCenter.Subscribe<PanDianShenHeViewModel>(this, "RefreshPanDian", async delegate (PanDianShenHeViewModel sender)
            {
                refreshData();
            });
            MessagingCenter.Subscribe<PianDianEditorViewModel>(this, "RefreshPanDian", async delegate (PianDianEditorViewModel sender)
            {
                refreshData();
            });
            MessagingCenter.Subscribe<ChoosePanDianLibViewModel, ChoosePanDianLibViewModel.Result>(this, "ChoosePanDianLib", async delegate (ChoosePanDianLibViewModel sender, ChoosePanDianLibViewModel.Result arg)
            {
                if (arg == null)
                {
                    base.Toast("传入参数为空");
                    return;
                }
                ChoosePanDianLibViewModel.Result result = arg;
                Service_导航.ShowWindows(typeof(PianDianEditorViewModel), result, false, "盘点详情");
            });
            MessagingCenter.Subscribe<ChoosePanDianCreateTypeModel, ChoosePanDianCreateTypeModel.Result>(this, "CreatePanDianType", async delegate (ChoosePanDianCreateTypeModel sender, ChoosePanDianCreateTypeModel.Result arg)
            {
                if (arg == null)
                {
                    base.Toast("传入创建盘点单参数为空");
                    return;
                }
                ChoosePanDianCreateTypeModel.Result result = arg;
                // On success, Result_Data holds the ID of the new sheet, and that ID is passed to
                // open_盘点单编辑 below.
                BizResult<int> 创建 = Business.Biz_所有业务.nowLib_盘点.Create_盘点单(result.是否区分供应商, result.是否区分批号, global_Set.Instance.ChainModeLibID);
                if (!string.IsNullOrEmpty(创建.ErrorMessage))
                {
                    base.Toast(创建.ErrorMessage);
                    return;
                }
                else
                {
                    // The list is reloaded before the next dialog opens, so the new sheet is
                    // already listed.
                    refreshData();
                    open_盘点单编辑(创建.Result_Data);
                }
            });
        }

    }
}
