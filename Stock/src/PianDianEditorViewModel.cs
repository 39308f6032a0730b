/*
 * Drives the editing of a counting list for one 盘点单ID and 仓库ID. InitializeAsync loads the detail
 * rows and resets their counts, and it registers two message subscriptions. Goods are found by
 * typed words or a camera scan through ChooseGoods: one match is picked at once, and several open
 * a chooser whose pick comes back as the "ChoosePanDianDetail" message. Confirm_Command adds the
 * entered amount to the picked row. Save_盘点单 sends only rows marked is编辑过. It runs before the
 * ShenHe page opens, and it runs on close while is允许盘点 is true.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Frame;
using Business;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// The selected row is editpanDianDetail and the amount being entered is 盘点数量. Both are cleared
    /// after each confirm.
    /// </summary>
    public class PianDianEditorViewModel : ViewModelBase
    {
        private QueryPanDianDetail _editpanDianDetail;
        private string _searchWords;
        private int _盘点单ID;
        private int _仓库ID;
        private decimal _盘点数量;

        /// <summary>
        /// Starts true. ShenHe_Command sets it to false, and the "CancelDianDetailEditor" message
        /// sets it back. OnEvent_关闭页 saves only while it is true.
        /// </summary>
        private bool _is允许盘点 = true;
        private Lib _Lib_Now;
        private ObservableCollection<QueryPanDianDetail> _PanDianDeails;

        /// <summary>
        /// Each command property builds a new Command on every read, because the getter is
        /// expression-bodied. The string argument is ignored, and the bound searchWords property is
        /// searched instead.
        /// </summary>
        public ICommand QueryGoods_Command => new Command<string>( async msg => 
        {
            ChooseGoods( searchWords );
        });

        public ICommand ScanGoods_Command => new Command<string>( async msg => 
        {
            // When no IDevice instance is found, the permission check is skipped and the scan page
            // still opens.
            IDevice device = ToolHepler.Get_接口对应的实例<IDevice>();
            if ( device != null && !device.GrantedCamera() )
            {
                Service_对话框.Toast( "缺少摄像头权限，请打开权限" );
                return;    
            }
            CustomScanPage popupViewModel = new CustomScanPage();
            // The scan result reaches ScanPage_MyOnScanResult, which runs the same search as a
            // typed query.
            popupViewModel.MyOnScanResult += ScanPage_MyOnScanResult;
            await Service_导航.ShowWindows( popupViewModel );
        });

        public ICommand ShenHe_Command => new Command<string>( async msg => 
        {
            // If saving fails, the review page does not open and counting stays allowed.
            if ( Save_盘点单() == false )
            {
                return;   
            }
            // Counting is turned off before navigation, so closing this page later does not save
            // again unless the review page sends "CancelDianDetailEditor".
            is允许盘点 = false;
            PanDianShenHeViewModel.InitParameter initParameter = new PanDianShenHeViewModel.InitParameter();
            initParameter.仓库ID = this.仓库ID;
            initParameter.盘点单ID = this.盘点单ID;
            Service_导航.ShowWindows( typeof( PanDianShenHeViewModel ), initParameter, false, "盘点单审" );
        });

        public ICommand QueryPanDianDetail_Command => new Command<string>( async msg => 
        {
            // Only rows that have been confirmed at least once are passed to the detail list page.
            IList<QueryPanDianDetail> queryPanDianDetails = PanDianDeails.Where( item => item.is编辑过 ).ToList();
            if ( (queryPanDianDetails == null) || (queryPanDianDetails.Count == 0) )
            {
                Toast( "没有盘过点商品，不用查看" );
                return;   
            }
            Service_导航.ShowWindows( typeof( PanDianDetailQueryListViewModel ), queryPanDianDetails, false, "盘点明细");
        });

        public ICommand Confirm_Command => new Command<string>( async msg => 
        {
            if ( editpanDianDetail == null )
            {
                return;   
            }
            // A zero entry is ignored. A negative entry is not rejected, and it lowers the row's
            // count.
            if ( 盘点数量 == 0M )
            {
                return;   
            }
            // Every row with the same Guid as the selected one is updated. For example, 库存数量 10,
            // an existing 盘点数量 3 and an entry of 4 give 盘点数量 7 and 差异数量 3.
            foreach ( QueryPanDianDetail queryPanDianDetail in PanDianDeails )
            {
                if ( queryPanDianDetail.Guid != editpanDianDetail.Guid )
                {
                    continue;   
                }
                queryPanDianDetail.盘点数量 += this.盘点数量;
                queryPanDianDetail.差异数量 = queryPanDianDetail.库存数量 - queryPanDianDetail.盘点数量;
                queryPanDianDetail.is编辑过 = true;
            }
            // The entry, selection and search box are cleared so the next confirm needs a new
            // pick.
            this.盘点数量 = 0M;
            this.editpanDianDetail = null;
            this.searchWords = "";
        });
        #region Property
        public QueryPanDianDetail editpanDianDetail
        {
            get => _editpanDianDetail;
            set
            {
                _editpanDianDetail = value;
                OnPropertyChanged( "editpanDianDetail" );
            }
        }

        public string searchWords
        {
            get => _searchWords;
            set
            {
                _searchWords = value;
                OnPropertyChanged( "searchWords" );
            }
        }

        public int 盘点单ID
        {
            get => _盘点单ID;
            set
            {
                _盘点单ID = value;
                OnPropertyChanged( "盘点单ID" );
            }
        }

        public int 仓库ID
        {
            get => _仓库ID;
            set
            {
                _仓库ID = value;
                OnPropertyChanged( "仓库ID" );
            }
        }

        public decimal 盘点数量
        {
            get => _盘点数量;
            set
            {
                _盘点数量 = value;
                OnPropertyChanged( "盘点数量" );
            }
        }

        public bool is允许盘点
        {
            get { return _is允许盘点; }
            set
            {
                _is允许盘点 = value;
                OnPropertyChanged( "is允许盘点" );
            }
        }

        public Lib Lib_Now
        {
            get => _Lib_Now;
            set
            {
                _Lib_Now = value;
                OnPropertyChanged( "Lib_Now" );
            }
        }

        public ObservableCollection<QueryPanDianDetail> PanDianDeails
        {
            get => _PanDianDeails;
            set
            {
                _PanDianDeails = value;
                OnPropertyChanged( "PanDianDeails" );
            }
        }

        #endregion

        /// <summary>
        /// Only an object whose exact type is ChoosePanDianLibViewModel.Result loads data. Any
        /// other argument leaves the list as it was. IsBusy is cleared whether loading succeeds,
        /// fails or throws.
        /// </summary>
        public override async void InitializeAsync( Object obj )
        {
            try
            {
                is允许盘点 = true;
                do_注册消息订阅();
                if ( obj != null
                    && ( obj.GetType() == typeof( ChoosePanDianLibViewModel.Result ) ) )
                {
                    ChoosePanDianLibViewModel.Result initParameter = (ChoosePanDianLibViewModel.Result) obj;
                    盘点单ID = initParameter.盘点单ID;
                    仓库ID = initParameter.仓库ID;
                    // The warehouse object is looked up in the global list by the 仓库ID just set.
                    Lib_Now = Biz_所有业务.doc_仓库.get_仓库_By_仓库ID( global_Set.Instance.libList, 仓库ID );
                    // The collection is created before the query. If the query reports an error,
                    // the page keeps an empty list.
                    PanDianDeails = new ObservableCollection<QueryPanDianDetail>();
                    BizResult<IList<QueryPanDianDetail>> bizResult = Biz_所有业务.nowLib_盘点.Query_盘点明细( 盘点单ID, 仓库ID );
                    if ( ( !String.IsNullOrEmpty( bizResult.ErrorMessage ) ) )
                    {
                        Toast( bizResult.ErrorMessage );
                        return;
                    }
                    IList<QueryPanDianDetail> queryPanDianDetails = bizResult.Result_Data;
                    if ( queryPanDianDetails != null )
                    {
                        foreach ( QueryPanDianDetail queryPanDianDetail in queryPanDianDetails )
                        {
                            // Counts from the query are discarded, so each editing session starts
                            // at zero and nothing is marked edited.
                            queryPanDianDetail.盘点数量 = 0M;
                            queryPanDianDetail.差异数量 = 0M;
                            queryPanDianDetail.is编辑过 = false;
                        }
                        PanDianDeails.AddRange( bizResult.Result_Data );
                    }
                }

            }
            catch ( Exception e )
            {
                Toast( e.Message );
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The scanned code is shown, placed in the search box, and searched like typed words.
        /// </summary>
        private async void ScanPage_MyOnScanResult( string code )
        {
            Service_对话框.Toast( "扫码返回值:" + code );
            this.searchWords = code;
            ChooseGoods( this.searchWords );
        }

        #region 选择商品
        /// <summary>
        /// A null search becomes an empty string. The matching happens in Query_盘点明细 over the rows
        /// already loaded. No match does nothing, and one match becomes the selection. Several
        /// matches open ChoosePanDianDetailViewModel, whose choice returns through the
        /// "ChoosePanDianDetail" subscription.
        /// </summary>
        private void ChooseGoods( string searchWords )
        {
            if ( searchWords == null )
            {
                searchWords = "";   
            }
            IList<QueryPanDianDetail> queryPanDianDetails = Biz_所有业务.nowLib_盘点.Query_盘点明细( PanDianDeails, searchWords );
            if ( queryPanDianDetails == null )
            {
                return;
            }
            if ( queryPanDianDetails.Count == 0 )
            {
                return;
            }
            if ( queryPanDianDetails.Count == 1 )
            {
                ShowPanDianDetail( queryPanDianDetails[0] );
                return;
            }
            Service_导航.ShowDialog( typeof( ChoosePanDianDetailViewModel ), queryPanDianDetails, "" );
        }
        #endregion
        /// <summary>
        /// A null row is ignored. The pending amount is zeroed first so an amount typed for the
        /// previous row is not confirmed against the new one.
        /// </summary>
        private void ShowPanDianDetail( QueryPanDianDetail queryPanDianDetail )
        {
            if ( queryPanDianDetail == null )
            {
                return;
            }
            this.盘点数量 = 0M;
            editpanDianDetail = queryPanDianDetail;
        }

        /// <summary>
        /// Returns false without sending "RefreshPanDian" or unsubscribing when the save fails.
        /// When counting is disabled, no save is attempted.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            if ( this.is允许盘点 )
            {
                if ( !Save_盘点单() )
                {
                    return false;  
                }
            }
            MessagingCenter.Send( this, "RefreshPanDian" );
            do_注销消息订阅();
            return base.OnEvent_关闭页();
        }

        /// <summary>
        /// Builds one PanDianSave per edited row, holding the supplier, goods, batch and
        /// accumulated count. With nothing edited, it returns true without calling the business
        /// layer. An error message is shown and yields false. Otherwise the business result
        /// decides, and the current operator's 姓名 is sent with the save.
        /// </summary>
        private bool Save_盘点单()
        {
            IList<PanDianSave> panDianSaves = PanDianDeails.Where( item => item.is编辑过 ).Select( item => new PanDianSave
            {
                供应商ID = item.供应商ID,
                商品ID = item.商品ID,
                批号 = item.批号,
                盘点数量 = item.盘点数量,
            } ).ToList();
            if ( ( panDianSaves == null ) || ( panDianSaves.Count == 0 ) )
            {
                return true;
            }
            Toast( "正在保存盘点信息..." );
            BizResult<Boolean> bizResult = Biz_所有业务.nowLib_盘点.Save_盘点单( 盘点单ID, 仓库ID, global_Set.Instance.nowOperator.姓名, panDianSaves );
            if ( ( !String.IsNullOrEmpty( bizResult.ErrorMessage ) ) )
            {
                Toast( bizResult.ErrorMessage );
                return false;
            }
            return bizResult.Result_Data;
        }

        /// <summary>
        /// Message names and type arguments must match those in do_注册消息订阅, or the subscriptions
        /// stay active after the page closes.
        /// </summary>
        private void do_注销消息订阅()
        {
            MessagingCenter.Unsubscribe<ChoosePanDianDetailViewModel, QueryPanDianDetail>( this, "ChoosePanDianDetail" );
            MessagingCenter.Unsubscribe<PanDianShenHeViewModel>( this, "CancelDianDetailEditor" );
        }

        private void do_注册消息订阅()
        {
            // Receives the row picked in the chooser dialog. A null choice is ignored.
            MessagingCenter.Subscribe<ChoosePanDianDetailViewModel, QueryPanDianDetail>( this, "ChoosePanDianDetail", async ( sender, arg ) =>
            {
                if ( arg == null )
                {
                    return;
                }
                QueryPanDianDetail queryPanDianDetail = arg;
                ShowPanDianDetail( queryPanDianDetail );
            });
            // Sent by the review page to allow counting again, so a later close saves edits.
            MessagingCenter.Subscribe<PanDianShenHeViewModel>( this, "CancelDianDetailEditor", async ( sender ) =>
            {
                is允许盘点 = true;
            });
        }

    }
}
