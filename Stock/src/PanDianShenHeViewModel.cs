/*
 * Loads stock-count detail rows for the 盘点单ID and 仓库ID passed in an InitParameter, keeps only rows
 * whose 差异数量 is nonzero, and exposes them for binding. ShenHe_Command sends those IDs to
 * ShenHe_盘点单; on success it broadcasts "RefreshPanDian" and closes two windows. InitializeAsync
 * must run first, because it assigns init, which the command needs. Both the load and the 审核 call
 * run synchronously inside a started Task, behind a loading dialog. When the page closes, the is审核
 * flag decides whether "CancelDianDetailEditor" is sent.
 */
using Acr.UserDialogs;
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class PanDianShenHeViewModel : ViewModelBase
    {
        /// <summary>
        /// Replacing the whole collection through the property raises PropertyChanged, so bound
        /// views pick up the new rows.
        /// </summary>
        ObservableCollection<QueryPanDianDetail> _PanDianDeails;
        public ObservableCollection<QueryPanDianDetail> PanDianDeails
        {
            get
            {
                return _PanDianDeails;
            }
            set
            {
                _PanDianDeails = value;
                OnPropertyChanged(nameof(PanDianDeails));
            }
        }
        /// <summary>
        /// Set true when a 审核 call starts and reset to false only when Result_Data comes back
        /// false; OnEvent_关闭页 reads it.
        /// </summary>
        bool is审核 = false;
        public InitParameter init { get; set; }
        public class InitParameter
        {
            public Int32 盘点单ID { get; set; }
            public Int32 仓库ID { get; set; }
        }
        public ICommand ShenHe_Command
        {
            get
            {
                return new Command<string>(async (msg) =>
                {
                    // init is assigned inside InitializeAsync's background task, so it stays null
                    // until that task has run.
                    if (this.init == null)
                    {
                        this.Toast("参数初始化失败,请退出重新打开审核窗口");
                        return;
                    }
                    // The dialog is disposed by the using block inside the task, so it closes on
                    // every return path.
                    var progress = UserDialogs.Instance.Loading("审核中···");
                    var t = new Task(async () =>
                            {
                                using (progress)
                                {
                                     is审核= true;
                                    // Errors are reported through ErrorMessage first; a non-empty
                                    // message ends the task before Result_Data is checked.
                                    var rs = Biz_所有业务.nowLib_盘点.ShenHe_盘点单(this.init.盘点单ID, this.init.仓库ID);
                                    if (!string.IsNullOrEmpty(rs.ErrorMessage))
                                    {
                                        this.Toast(rs.ErrorMessage);
                                        return;
                                    }
                                    if (!rs.Result_Data)
                                    {
                                        is审核 = false;
                                        this.Toast("修改库存失败");
                                        return;
                                    }
                                    // Messaging and navigation are marshalled to the main thread;
                                    // the two CloseWindows calls close two windows.
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        MessagingCenter.Send(this, "RefreshPanDian");
                                        Service_导航.CloseWindows();
                                        Service_导航.CloseWindows();
                                    });
                                }
                            });
                    // Start returns at once, so the command finishes before the 审核 result is
                    // known.
                    t.Start();
                });
            }
        }
        public override void InitializeAsync(object obj)
        {
            try
            {
                if (obj != null)
                {
                    var progress = UserDialogs.Instance.Loading("加载中···");
                    var t = new Task(() =>
                            {
                                using (progress)
                                {
                                    // obj is cast directly to InitParameter, so callers must pass
                                    // that type.
                                    this.init = (InitParameter)obj;
                                    var rs = Biz_所有业务.nowLib_盘点.Query_盘点明细(this.init.盘点单ID, this.init.仓库ID);
                                    if (!string.IsNullOrEmpty(rs.ErrorMessage))
                                    {
                                        this.Toast(rs.ErrorMessage);
                                        return;
                                    }
                                    IList<QueryPanDianDetail> _PanDianDeails = rs.Result_Data;
                                    // Rows with 差异数量 of 3, 0 and -2 leave only the 3 and -2 rows.
                                    _PanDianDeails = _PanDianDeails.Where(item => item.差异数量 != 0).ToList();

                                    if (_PanDianDeails != null)
                                    {
                                        this.PanDianDeails = new ObservableCollection<QueryPanDianDetail>(_PanDianDeails);
                                    }
                                }
                            });
                    t.Start();
                }

            }
            catch (Exception ex)
            {
                this.Toast(ex.Message);
            }
            finally
            {
                // IsBusy is cleared as soon as the task is started, not when loading ends.
                this.IsBusy = false;
            }

        }
        public override bool OnEvent_关闭页()
        {
            // A page closed without a started 审核 broadcasts "CancelDianDetailEditor"; the base
            // implementation still supplies the return value.
            if (!is审核) 
            {
                MessagingCenter.Send(this, "CancelDianDetailEditor");
            }
            return base.OnEvent_关闭页();
        }
    }
}
