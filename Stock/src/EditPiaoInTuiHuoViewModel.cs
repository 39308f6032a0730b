/*
 * Backs the page that edits one 采购退货 ticket and its line items (帐). InitializeAsync loads
 * defaults, applies an existing ticket if one is passed, and then subscribes to MessagingCenter
 * replies from the child pages: supplier picker, goods picker, line editor and payment page. Each
 * command first checks Is草稿票, so only draft tickets can be changed. Auditing saves the ticket,
 * reloads it and opens the payment page; that page's "AuditPiaoInTuiHuo" reply calls ShenHe_票 and
 * clears the busy state. Closing the page, deleting the draft or finishing an audit unsubscribes
 * the handlers, and closing a draft saves it, or deletes it if it has no lines.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;
using System.Collections.ObjectModel;
using Acr.UserDialogs;
using System.Threading.Tasks;
using Frame;
using Business;

namespace Stock
{
    /// <summary>
    /// Holds the header and lines of one ticket. Is_新增票 is passed to Save_票 as is是否新增 and is
    /// cleared after the first successful save. inPiaoInfo carries the stored ticket ID used by
    /// later saves and by deletion.
    /// </summary>
    public class EditPiaoInTuiHuoViewModel : ViewModelBase
    {
        #region 字段
        private bool _Is_新增票;
        private SupplierQuery _supplier;
        private Employee _employeNow;
        private ObservableCollection<Employee> _employes;
        private Lib _lib;
        private ObservableCollection<Lib> _libs;
        private DateTime _piaoDate;
        private ObservableCollection<Query_ZhangIn> _inZhangInfos;
        private decimal _品种数;
        private decimal _入库金额;
        /// <summary>
        /// Null until an existing ticket is loaded or the first save succeeds. After a first save
        /// it holds only 入库票ID.
        /// </summary>
        private PiaoIn _inPiaoInfo;
        private bool _Is草稿票;
        private bool _IsEnabled日期;
        private bool _IsEnabled仓库;
        #endregion 字段

        #region ICommand
        /// <summary>
        /// 选择供应商
        /// </summary>
        public ICommand ChooseSupplier_Command
        {
            get
            {
                // The getter builds a new Command each time it is read, so no instance is shared
                // between bindings.
                return new Command(async (obj) =>
                {
                    if( Is草稿票 == false )
                    {
                        Toast("只有草稿才允许编辑");
                        return;
                    }
                    // The chosen supplier is not returned here. It comes back through the
                    // "SelectSupplier" message handled in do_接收消息_选中供应商_删除帐_更新帐_审核收款.
                    await Service_导航.ShowDialog(typeof( SelectSupplierViewModel ), null, "选择供应商");
                });
            }
        }

        /// <summary>
        /// 添加商品
        /// </summary>
        public ICommand AddGoods_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    if( Is草稿票 == false )
                    {
                        Toast("只有草稿才允许编辑");
                        return;
                    }
                    // The warehouse and supplier must both be set because they are handed to the
                    // goods picker as parameters.
                    if( Lib == null )
                    {
                        Toast("请选择仓库");
                        return;
                    }
                    if( Supplier == null )
                    {
                        Toast("请选择供应商");
                        return;
                    }
                    //传参
                    SelectGoodsViewModel.InLibInitparameter company = new SelectGoodsViewModel.InLibInitparameter();
                    company.仓库ID = Lib.仓库ID;
                    company.供应商 = Supplier;
                    company.选择商品类型 = Choose_GoodsState.采购退货;
                    // The picked goods come back as a "SaveZhangIn" message whose sender is
                    // SelectGoodsViewModel, carrying an ObservableCollection of lines.
                    await Service_导航.ShowWindows(typeof( SelectGoodsViewModel ), company, false, "选择商品");
                });
            }
        }

        /// <summary>
        /// 审核票
        /// </summary>
        public ICommand AuditPiao_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    if( Is草稿票 == false )
                    {
                        Toast("只有草稿才允许编辑");
                        return;
                    }
                    // The right check runs only after the draft check, so a non-draft ticket
                    // always gets the draft message.
                    if( ( Biz_所有业务.sys_操作员.isHaveRight_业务_单据审核权() == false ) )
                    {
                        Toast("没有单据审核权，不能审核");
                        return;
                    }
                    // The loading dialog is disposed by the using block inside the task, so it
                    // closes on every return path of the task body.
                    var progress = UserDialogs.Instance.Loading("加载中···", null, null, true);
                    // The work runs on a started Task, off the UI thread, so every UI change below
                    // is posted through MainThread.BeginInvokeOnMainThread.
                    Task task = new Task(async () =>
                    {
                        using( progress )
                        {
                            // The ticket is saved as Enum_SaveType.保存 with the current Is_新增票
                            // flag. On success, Result_Data is the stored ticket ID, which the
                            // reload below uses.
                            BizResult<int> result_save = do_检查票帐_保存票帐_更新绑定属性(Enum_SaveType.保存, Is_新增票);//保存票帐必须在前，否则查询票帐会失败
                            if( !string.IsNullOrEmpty(result_save.ErrorMessage) )
                            {
                                Toast(result_save.ErrorMessage);
                                return;
                            }
                            // Reloading from the store supplies the supplier's 预付款 and the stored
                            // 入库金额 for the payment parameters.
                            BizResult<Query_PiaoIn_ByID> result = Biz_所有业务.libIn_查询.Query_一张采购票(result_save.Result_Data);
                            if( !string.IsNullOrEmpty(result.ErrorMessage) )
                            {
                                Toast(result.ErrorMessage);
                                return;
                            }

                            //先转换
                            PiaoIn piaoInfo = result.Result_Data.piao;
                            // Rebinds the page to the reloaded ticket, including Is草稿票 from its
                            // 票状态 and recomputed totals.
                            MainThread.BeginInvokeOnMainThread(() => Do_更新界面_公共属性(result.Result_Data));

                            //打开付款窗口
                            收付款_窗口传参 付款实始化 = new 收付款_窗口传参();
                            // The payment parameters hold exactly one 收付款_采购销售票 entry whose amount
                            // equals the ticket's 入库金额. The audit handler rejects any reply whose
                            // 票付款明细 does not have length 1.
                            付款实始化.关联单位ID = result.Result_Data.supplier.供应商ID;
                            付款实始化.单位名称 = result.Result_Data.supplier.名称;
                            付款实始化.预收付金额 = result.Result_Data.supplier.预付款;
                            付款实始化.总应收付金额 = piaoInfo.入库金额;
                            付款实始化.Add票(new 收付款_采购销售票() { 收付款金额 = piaoInfo.入库金额, 票ID = piaoInfo.入库票ID });
                            //启动主线程执行
                            MainThread.BeginInvokeOnMainThread(async () =>
                            {
                                // The payment page's result arrives as the "AuditPiaoInTuiHuo"
                                // message, not as a return value here.
                                await Service_导航.ShowWindows(typeof (PayInLibTuiHuoViewModel), 付款实始化, false, "采购退货付款");
                            });
                        }
                    });
                    task.Start();
                });
            }
        }

        /// <summary>
        /// 编辑帐
        /// </summary>
        public ICommand EditZhangIn_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    if( Is草稿票 == false )
                    {
                        Toast("只有草稿才允许编辑");
                        return;
                    }
                    // Cloning lets the dialog edit a separate copy, so the row shown in the list
                    // changes only when a "SaveZhangIn" reply replaces it.
                    Query_ZhangIn info1 = ( Query_ZhangIn )( ( Query_ZhangIn )obj ).Clone();
                    if( info1 == null )
                    {
                        Toast("编辑帐失败,传参为空?");
                        return;
                    }
                    // The editor replies with "SaveZhangIn" for a changed line or "DeleteZhangIn"
                    // for a removal.
                    await Service_导航.ShowDialog(typeof( EditZhangInTuiHuoViewModel ), info1, "采购退货商品编辑");
                });
            }
        }

        /// <summary>
        /// 删除帐
        /// </summary>
        public ICommand DeleteZhangIn_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    if( Is草稿票 == false )
                    {
                        Toast("只有草稿才允许删除");
                        return;
                    }
                    // obj comes either from a row's button or from the "DeleteZhangIn" handler,
                    // which runs this command directly.
                    Query_ZhangIn info1 = obj as Query_ZhangIn;
                    if( info1 != null )
                    {
                        // The index is found on a copy of the list and then used on InZhangInfos
                        // itself, which relies on both having the same order.
                        int index = Biz_所有业务.libIn_查询.getIndex(new List<Query_ZhangIn>(InZhangInfos), info1);
                        if( index >= 0 )
                        {
                            InZhangInfos.RemoveAt(index);
                            do_刷新下方合计信息();
                        }
                    }

                    // Runs even when obj is not a Query_ZhangIn. Once the last line is removed,
                    // the warehouse picker becomes editable again.
                    IsEnabled仓库 = is允许编辑仓库();
                });
            }
        }
        #endregion ICommand
        #region 属性

        // 是否是新增票
        public bool Is_新增票
        {
            get
            {
                return _Is_新增票;
            }

            set
            {
                _Is_新增票 = value;
                OnPropertyChanged("Is_新增票");
            }
        }
        /// <summary>
        /// 供应商
        /// </summary>
        public SupplierQuery Supplier
        {
            get
            {
                return _supplier;
            }
            set
            {
                _supplier = value;
                OnPropertyChanged("Supplier");
            }
        }

        /// <summary>
        /// 经办人
        /// </summary>
        public Employee EmployeNow
        {
            get
            {
                return _employeNow;
            }
            set
            {
                _employeNow = value;
                OnPropertyChanged("EmployeNow");
            }
        }

        /// <summary>
        /// 员工列表
        /// </summary>
        public ObservableCollection<Employee> Employes
        {
            get
            {
                return _employes;
            }
            set
            {
                _employes = value;
                OnPropertyChanged("Employes");
            }
        }

        /// <summary>
        /// 当前选择的仓库
        /// </summary>
        public Lib Lib
        {
            get
            {
                return _lib;
            }
            set
            {
                _lib = value;
                OnPropertyChanged("Lib");
            }
        }

        /// <summary>
        /// 仓库列表
        /// </summary>
        public ObservableCollection<Lib> Libs
        {
            get
            {
                return _libs;
            }
            set
            {
                _libs = value;
                OnPropertyChanged("Libs");
            }
        }

        /// <summary>
        /// 票日期
        /// </summary>
        public DateTime PiaoDate
        {
            get
            {
                return _piaoDate;
            }
            set
            {
                _piaoDate = value;

                OnPropertyChanged("PiaoDate");
            }
        }

        /// <summary>
        /// 入库帐
        /// </summary>
        public ObservableCollection<Query_ZhangIn> InZhangInfos
        {
            get
            {
                return _inZhangInfos;
            }
            set
            {
                _inZhangInfos = value;

                OnPropertyChanged("InZhangInfos");
            }
        }

        /// <summary>
        /// 品种数
        /// </summary>
        public decimal 品种数
        {
            get
            {
                return _品种数;
            }

            set
            {
                _品种数 = value;

                OnPropertyChanged("品种数");
            }
        }

        /// <summary>
        /// 入库金额
        /// </summary>
        public decimal 入库金额
        {
            get
            {
                return _入库金额;
            }

            set
            {
                _入库金额 = value;

                OnPropertyChanged("入库金额");
            }
        }

        /// <summary>
        /// 保存完成后的采购票信息
        /// </summary>
        public PiaoIn inPiaoInfo
        {
            get
            {
                return _inPiaoInfo;
            }

            set
            {
                _inPiaoInfo = value;

                OnPropertyChanged("inPiaoInfo");
            }
        }

        /// <summary>
        /// 是否是草稿票
        /// </summary>
        public bool Is草稿票
        {
            get
            {
                return _Is草稿票;
            }

            // False makes every command reject edits. It is set true only for new tickets in
            // InitializeAsync, from 票状态 in Do_更新界面_公共属性, and false after a successful audit.
            set
            {
                _Is草稿票 = value;

                OnPropertyChanged("Is草稿票");
            }
        }

        /// <summary>
        /// 是否允许编辑日期
        /// </summary>
        public bool IsEnabled日期
        {
            get
            {
                return _IsEnabled日期;
            }

            set
            {
                _IsEnabled日期 = value;
                OnPropertyChanged("IsEnabled日期");
            }
        }

        /// <summary>
        /// 是否允许编辑仓库
        /// </summary>
        public bool IsEnabled仓库
        {
            get
            {
                return _IsEnabled仓库;
            }

            set
            {
                _IsEnabled仓库 = value;
                OnPropertyChanged("IsEnabled仓库");
            }
        }
        #endregion 属性
        #region 构造函数
        /// <summary>
        /// Loads defaults in order: supplier, buyers, warehouses, date, then the navigation data. A
        /// lookup error toasts and returns early, which also skips the message subscriptions at the
        /// end.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            try
            {
                // The date can be edited only by an operator with the date-change right.
                IsEnabled日期 = Biz_所有业务.sys_操作员.isHaveRight_业务_日期修改权();
                IsEnabled仓库 = true;

                //1.获取默认供应商
                BizResult<SupplierChoose> result_supplier = Biz_所有业务.doc_供应商.Query_默认供应商();
                if( !string.IsNullOrEmpty(result_supplier.ErrorMessage) )
                {
                    Toast(result_supplier.ErrorMessage);
                    return;
                }
                // Without a default supplier, Supplier stays null, and adding goods or saving will
                // ask for one.
                if( result_supplier.Result_Data != null )
                {
                    Supplier = Biz_所有业务.doc_供应商.ConvertToSupplierQuery(result_supplier.Result_Data);
                }
                //2.获取所有员工
                BizResult<IList<Employee>> result_employes = Biz_所有业务.doc_员工.Query_员工(EmployeeType.采购员);
                if( !string.IsNullOrEmpty(result_employes.ErrorMessage) )
                {
                    Toast(result_employes.ErrorMessage);
                    return;
                }
                Employes = new ObservableCollection<Employee>(result_employes.Result_Data);
                if( Employes != null && Employes.Count > 0 )
                {
                    // The first buyer returned becomes the default handler.
                    EmployeNow = Employes[0];
                }
                //3.获取仓库
                Libs = new ObservableCollection<Lib>(Biz_所有业务.doc_仓库.Query_非停用(global_Set.Instance.libList));
                if( Libs != null && Libs.Count > 0 )
                {
                    Lib = Libs[0];
                }
                // A nonzero ChainModeLibID overrides the first-warehouse default with that
                // warehouse and locks the picker.
                if( global_Set.Instance.ChainModeLibID != 0 )
                {
                    IsEnabled仓库 = false;
                    Lib = Biz_所有业务.doc_仓库.Query_仓库_By仓库ID(Libs, global_Set.Instance.ChainModeLibID);
                }
                PiaoDate = DateTime.Now.Date;

                //不是null，说明是修改
                if( navigationData != null && navigationData.GetType() == typeof( Query_PiaoIn_ByID ) )
                {
                    Is_新增票 = false;
                    IsShowMenu = true;
                    // This may set IsShowMenu again from the loaded 票状态, so a non-draft ticket
                    // ends with the menu hidden.
                    Do_更新界面_公共属性(( Query_PiaoIn_ByID )navigationData);
                }
                else
                if( navigationData == null )
                {
                    Is_新增票 = Is草稿票 = true;
                    IsShowMenu = false;//只有修改的时候如果是草稿才显示菜单删除草稿票

                }
                // Handlers are registered only after the page state is loaded, so replies never
                // see half-initialised properties.
                do_接收消息_选中供应商_删除帐_更新帐_审核收款();
            }
            finally
            {
                // Clears the busy flag on every path, including the early returns above.
                IsBusy = false;
            }
        }
        #endregion 构造函数

        #region ViewModelBase虚函数
        public override void OnEvent_请求弹出菜单列表()
        {
            // The sheet has a single action, deleting the draft.
            Service_对话框.ActionSheet(this.GetType(), "",
          new ActionSheetOption("删除草稿票", async () =>
          {
              // Confirmation comes before the draft check, so a non-draft ticket is refused only
              // after the user confirms.
              if( await ShowConfirmAsync("确认删除票吗?", "提示", "确认", "取消") == false )
              {
                  return;
              }
              if( Is草稿票 == false )
              {
                  Toast("已审核的票不允许删除");
                  return;
              }
              // do_删除票帐 returns an empty string on success, or when nothing is stored yet. Any
              // other text is an error to show.
              string result = do_删除票帐();
              if( !string.IsNullOrEmpty(result) )
              {
                  Toast(result);
                  return;
              }
              // Unsubscribing before the window closes stops the child-page replies from reaching
              // this instance.
              do_注销消息_选中供应商_删除帐_更新帐_审核收款();
              await Service_导航.CloseWindows();
              MessagingCenter.Send(this, "RefreshPiaoInTuiHuoNew");
          }, null));
        }

        /// <summary>
        /// 退出页面操作
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            // Returns false only when deleting or saving the draft reports an error. On those
            // paths the message subscriptions stay registered.
            try
            {
                IsBusy = true;
                //草稿票类型在关闭窗口的时候自动保存票
                if( Is草稿票 )
                {
                    // An empty draft is deleted rather than saved, because saving rejects an empty
                    // line list with "没有采购商品".
                    if( InZhangInfos == null || InZhangInfos.Count == 0 )
                    {
                        String result = do_删除票帐();
                        if( !string.IsNullOrEmpty(result) )
                        {
                            Toast(result);
                            return false;
                        }
                        return true;
                    }
                    else
                    {
                        // Closing saves as Enum_SaveType.保存为草稿, so the ticket stays a draft.
                        BizResult<int> result = do_检查票帐_保存票帐_更新绑定属性(Enum_SaveType.保存为草稿, Is_新增票);
                        if( !string.IsNullOrEmpty(result.ErrorMessage) )
                        {
                            Toast(result.ErrorMessage);
                            return false;
                        }
                        //消息传递:刷新采购未完成票列表.
                        //先传递，因为接下来关闭窗口可能需要一点时间（付款窗口绑定的采购单等）
                        MessagingCenter.Send(this, "RefreshPiaoInTuiHuoNew");
                    }
                }
                //主窗口很少发送操作，一般显示都已更新显示完成,有的话，前面已经处理了
                do_注销消息_选中供应商_删除帐_更新帐_审核收款();
                return true;
            }
            catch( Exception e )
            {
                // An exception is logged and the method still reaches the final return true.
                AppLog.Write("关闭采购单编辑窗口出错:" + e.Message, false);
            }
            finally
            {
                IsBusy = false;
            }
            return true;
        }
        #endregion ViewModelBase虚函数

        #region 业务函数
        /// <summary>
        /// 在修改采购入库单时绑定数据，只要InZhangInfos复制的时候是浅拷贝，增删改都不会影响
        /// </summary>
        public bool is允许编辑仓库()
        {
            // The warehouse may change only while no lines exist. For example, 0 lines gives true
            // and 1 line gives false.
            if( InZhangInfos == null || InZhangInfos.Count == 0 )
            {
                return true;
            }
            return false;
        }

        private void Do_更新界面_公共属性(Query_PiaoIn_ByID allInfo)
        {
            inPiaoInfo = allInfo.piao;
            // The list is rebuilt before IsEnabled仓库 is computed, so the warehouse lock reflects
            // the loaded lines.
            InZhangInfos = new ObservableCollection<Query_ZhangIn>(new List<Query_ZhangIn>(allInfo.zhang));//浅拷贝，分离父子修改
                                                                                                            //绑定仓库在绑定库存帐前面，以便绑定库存帐的时候检查仓库是否已绑定，如果已绑定则不允许修改仓库。配合下面的is允许编辑仓库函数使用
            IsEnabled仓库 = is允许编辑仓库();

            Supplier = allInfo.supplier;
            // The handler is matched by the stored 采购员 name within the loaded buyer list.
            EmployeNow = Biz_所有业务.doc_员工.get_员工_By_姓名(new List<Employee>(Employes), inPiaoInfo.采购员);
            Lib = Biz_所有业务.doc_仓库.get_仓库_By_仓库ID(Libs, inPiaoInfo.仓库ID);
            PiaoDate = inPiaoInfo.日期;
            // Only a 票状态 exactly equal to "草稿" counts as a draft, and the delete menu is shown
            // only for drafts.
            Is草稿票 = inPiaoInfo.票状态 == "草稿" ? true : false;
            IsShowMenu = Is草稿票;

            // A non-draft ticket locks the date and warehouse even when the operator has the date
            // right.
            if( Is草稿票 == false )
            {
                IsEnabled日期 = false;
                IsEnabled仓库 = false;
            }

            // Totals are recomputed from the freshly bound lines.
            do_刷新下方合计信息();
        }

        /// <summary>
        /// 增删改查帐后，刷新：品种数，合计金额
        /// </summary>
        private void do_刷新下方合计信息()
        {
            // 品种数 is the row count, so two rows of the same item count as 2.
            品种数 = InZhangInfos.Count;
            // The total is computed by get_总入库金额 over a copy of the current rows.
            入库金额 = Biz_所有业务.libIn_查询.get_总入库金额(new List<Query_ZhangIn>(InZhangInfos));
        }

        /// <summary>
        /// 注销主窗口的消息
        /// </summary>
        private void do_注销消息_选中供应商_删除帐_更新帐_审核收款()
        {
            // Each Unsubscribe names the same sender and argument types as its Subscribe.
            // "SaveZhangIn" is registered twice and told apart only by the sender type.
            MessagingCenter.Unsubscribe<SelectSupplierViewModel, SupplierChoose>(this, "SelectSupplier");//选择供应商
            MessagingCenter.Unsubscribe<EditZhangInTuiHuoViewModel, Query_ZhangIn>(this, "DeleteZhangIn");//删除帐
            MessagingCenter.Unsubscribe<SelectGoodsViewModel, ObservableCollection<Query_ZhangIn>>(this, "SaveZhangIn");//添加帐
            MessagingCenter.Unsubscribe<EditZhangInTuiHuoViewModel, Query_ZhangIn>(this, "SaveZhangIn");//更新帐
            MessagingCenter.Unsubscribe<PayInLibTuiHuoViewModel, 审核收付款>(this, "AuditPiaoInTuiHuo");//审核收款
        }

        /// <summary>
        /// 主窗口接收消息
        /// </summary>
        private void do_接收消息_选中供应商_删除帐_更新帐_审核收款()
        {
            // The picker sends only a SupplierChoose, so the handler re-queries the supplier by
            // 供应商ID to get the full record.
            MessagingCenter.Subscribe<SelectSupplierViewModel, SupplierChoose>(this, "SelectSupplier",
                async (SelectSupplierViewModel sender, SupplierChoose arg) =>
            {
                if( arg == null )
                {
                    return;
                }
                // On a lookup error, the supplier already shown is kept.
                BizResult<Business.SupplierAndType> result = Biz_所有业务.doc_供应商.Query_Supplier_byID(arg.供应商ID);
                if( !string.IsNullOrEmpty(result.ErrorMessage) )
                {
                    Service_对话框.Toast(result.ErrorMessage);
                    return;
                }
                // Result_Data is read only after a lookup without an error message.
                Supplier = Biz_所有业务.doc_供应商.ConvertToSupplierQuery(result.Result_Data.supplier);
            }, null);

            // Routing through DeleteZhangIn_Command reuses its draft check, row removal, totals
            // refresh and warehouse unlock.
            MessagingCenter.Subscribe<EditZhangInTuiHuoViewModel, Query_ZhangIn>(this, "DeleteZhangIn",
                async (EditZhangInTuiHuoViewModel sender, Query_ZhangIn arg) =>
                {
                    if( arg == null )
                    {
                        Toast("传入采购明细错误");
                        return;
                    }
                    DeleteZhangIn_Command.Execute(arg);
                }, null);

            // A single line from the editor replaces the matching row if one exists, or is
            // appended otherwise.
            MessagingCenter.Subscribe<EditZhangInTuiHuoViewModel, Query_ZhangIn>(this, "SaveZhangIn",
                async (EditZhangInTuiHuoViewModel sender, Query_ZhangIn arg) =>
                {
                    if( arg == null || arg.GetType() != typeof( Query_ZhangIn ) )
                    {
                        Toast("传入参数失败");
                        return;
                    }
                    Query_ZhangIn zhang = arg as Query_ZhangIn;
                    if( InZhangInfos == null )
                    {
                        InZhangInfos = new ObservableCollection<Query_ZhangIn>();
                    }
                    if( Biz_所有业务.libIn_查询.is帐存在列表中(new List<Query_ZhangIn>(InZhangInfos), zhang) )
                    {
                        int index = Biz_所有业务.libIn_查询.getIndex(new List<Query_ZhangIn>(InZhangInfos), zhang);
                        // A line reported as present but not found by getIndex is treated as a
                        // failed save, and the list is left unchanged.
                        if( index < 0 )
                        {
                            Toast("保存采购明细失败");
                            return;
                        }
                        InZhangInfos[index] = zhang;
                    }
                    else
                    {
                        InZhangInfos.Add(zhang);
                    }
                    do_刷新下方合计信息();
                }, null);

            // Each picked line is appended if no matching row exists, or replaces the matching
            // row.
            MessagingCenter.Subscribe<SelectGoodsViewModel, ObservableCollection<Query_ZhangIn>>(this, "SaveZhangIn",
                async (SelectGoodsViewModel sender, ObservableCollection<Query_ZhangIn> arg) =>
                {
                    if( arg == null )
                    {
                        Toast("传入采购明细错误");
                        return;
                    }
                    ObservableCollection<Query_ZhangIn> zhangList = arg;
                    if( zhangList.Count < 1 )
                    {
                        return;
                    }
                    foreach( Query_ZhangIn info in zhangList )
                    {
                        if( InZhangInfos == null || InZhangInfos.Count == 0 || !Biz_所有业务.libIn_查询.is帐存在列表中(new List<Query_ZhangIn>(InZhangInfos), info) )
                        {
                            //增
                            if( InZhangInfos == null )
                            {
                                InZhangInfos = new ObservableCollection<Query_ZhangIn>();
                            }
                            InZhangInfos.Add(info);
                        }
                        else
                        {
                            //改
                            int index_改 = Biz_所有业务.libIn_查询.getIndex(InZhangInfos, info);
                            if( index_改 < 0 )
                            {
                                // Returning here stops the loop. Rows applied earlier stay in the
                                // list, but the totals and warehouse lock are not refreshed.
                                Toast("获取更新帐信息失败");
                                return;
                            }
                            InZhangInfos[index_改] = info;
                        }
                    }
                    // Adding lines locks the warehouse, so the lines stay tied to the warehouse
                    // they were picked for.
                    IsEnabled仓库 = is允许编辑仓库();
                    do_刷新下方合计信息();
                }, null);

            // Handles the payment page's confirmation. It turns the payment details into a
            // Buy_ShouFuKuan and audits the ticket off the UI thread.
            MessagingCenter.Subscribe<PayInLibTuiHuoViewModel, 审核收付款>(this, "AuditPiaoInTuiHuo", async (PayInLibTuiHuoViewModel sender, 审核收付款 arg) =>
            {
                if( arg == null || arg.GetType() != typeof( 审核收付款 ) )
                {
                    Toast("审核参数错误");
                    return;
                }
                var progress = UserDialogs.Instance.Loading("加载中···", null, null, true);
                Task task = new Task(async () =>
                {
                    using( progress )
                    {
                        审核收付款 temp = arg as 审核收付款;
                        // Exactly one ticket entry is required, matching the single entry added in
                        // AuditPiao_Command.
                        if( temp.票付款明细 == null || temp.票付款明细.Length != 1 )
                        {
                            Toast("审核参数错误");
                            return;
                        }
                        //转换
                        Buy_ShouFuKuan coon = new Buy_ShouFuKuan();
                        coon.总金额 = temp.金额;
                        coon.优惠额 = temp.优惠额;
                        coon.备注 = temp.备注;
                        coon.日期 = temp.日期;
                        // Both 收款人 and 付款人 are filled from the reply's 付款人.
                        coon.收款人 = temp.付款人;
                        coon.付款人 = temp.付款人;
                        ShouFuKuan_MingXi paymingxi = new ShouFuKuan_MingXi();
                        paymingxi.付款方式 = temp.付款方式;
                        paymingxi.资产分类ID = temp.资产分类ID;
                        paymingxi.金额 = temp.金额;
                        paymingxi.优惠额 = temp.优惠额;
                        // 使用预付款 is set from whether the chosen payment method and asset class form
                        // the supplier prepayment asset.
                        paymingxi.使用预付款 = Biz_所有业务.finance_资金管理.is供应商预付款(new FinanceZiChan
                        {
                            名称 = paymingxi.付款方式,
                            资产分类ID = paymingxi.资产分类ID,
                        });
                        coon.Add_收付款明细(paymingxi);
                        // The ticket ID comes from the single payment entry. benJiHao identifies
                        // this machine to the audit.
                        BizResult<bool> result = Biz_所有业务.libIn_编辑.ShenHe_票(temp.票付款明细[0].票ID, coon, global_Set.Instance.benJiHao);
                        if( !string.IsNullOrEmpty(result.ErrorMessage) )
                        {
                            Toast(result.ErrorMessage);
                            return;
                        }
                        // A false result with no error message is still treated as a failed audit.
                        if( result.Result_Data == false )
                        {
                            Toast("审核采购票失败");
                            return;
                        }
                        // Clearing the draft flag only after a successful audit means a later
                        // close skips the autosave branch.
                        Is草稿票 = false;
                        Toast("审核采购票成功");

                        // Releases this machine's busy mark on the ticket. If this fails, the
                        // toast returns before the lists are refreshed and the window is closed.
                        BizResult<bool> result_busy = Biz_所有业务.sys_忙状态.Clear_票(BusyStatePiaoType.采购退货, global_Set.Instance.benJiHao, temp.票付款明细[0].票ID);
                        if( !string.IsNullOrEmpty(result_busy.ErrorMessage) )
                        {
                            Toast(result_busy.ErrorMessage);
                            return;
                        }
                        // Both the new-ticket and old-ticket lists are told to refresh.
                        MessagingCenter.Send(this, "RefreshPiaoInTuiHuoNew");
                        MessagingCenter.Send(this, "RefreshPiaoInTuiHuoOld");
                        // Handlers are removed before the window closes, so no late reply reaches
                        // this instance.
                        do_注销消息_选中供应商_删除帐_更新帐_审核收款();
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            await Service_导航.CloseWindows();
                        });
                    }
                });
                task.Start();
            }, null);
        }

        /// <summary>
        /// 编辑态单据菜单中选择删除票，编辑态窗口关闭前判断是否存在采购帐，不存在则删除票。
        /// </summary>
        private string do_删除票帐()
        {
            // A null inPiaoInfo or an ID of 0 means nothing is stored, so there is nothing to
            // delete and success is reported.
            if( inPiaoInfo != null && inPiaoInfo.入库票ID != 0 )
            {
                BizResult<bool> result = Biz_所有业务.libIn_编辑.Delete_票(inPiaoInfo.入库票ID);
                if( !string.IsNullOrEmpty(result.ErrorMessage) )
                {
                    return result.ErrorMessage;
                }
                if( result.Result_Data == false )
                {
                    // A false result without a message is reported with a fixed error text.
                    return "删除草稿票失败";
                }
            }
            return "";
        }

        /// <summary>
        /// 在点保存以及关闭窗口的时候调用
        /// </summary>
        private BizResult<int> do_检查票帐_保存票帐_更新绑定属性(Enum_SaveType savetype, bool is是否新增)
        {
            //1.检查是否有修改权限
            if( Is草稿票 == false )
            {
                // Checks run in this order: draft, supplier, warehouse, lines. The first failure
                // is returned as ErrorMessage and nothing is saved.
                return new BizResult<int>("只读状态，不允许保存");
            }

            //2.检查单据提交的内容是否合法
            if( Supplier == null )
            {
                return new BizResult<int>("请选择供应商");
            }
            if( Lib == null )
            {
                return new BizResult<int>("请选择仓库");
            }
            if( InZhangInfos == null || InZhangInfos.Count == 0 )
            {
                return new BizResult<int>("没有采购商品");
            }

            //3.保存数据
            SavePiaoIn piao = new SavePiaoIn
            {
                入库票ID = inPiaoInfo == null ? 0 : inPiaoInfo.入库票ID,
                供应商ID = Supplier.供应商ID,
                入库方式 = Enum_PiaoIn入库方式.不需要审核入库.ToString(),
                仓库ID = Lib.仓库ID,
                日期 = PiaoDate,
                操作员 = global_Set.Instance.nowOperator.姓名,
                采购员 = EmployeNow == null ? "" : EmployeNow.姓名,
                品种数 = InZhangInfos.Count,
                入库金额 = Biz_所有业务.libIn_查询.get_总入库金额(new List<Query_ZhangIn>(InZhangInfos)),
            };
            // The header was filled from bound properties, with 入库票ID 0 when no ticket is stored
            // yet and 采购员 blank when no handler is chosen. 品种数 and 入库金额 are recomputed from the
            // rows. Each row is now copied field by field into a SaveZhangIn.
            IList<SaveZhangIn> zhangs = new List<SaveZhangIn>();
            foreach( Query_ZhangIn info1 in InZhangInfos )
            {
                //转换账
                SaveZhangIn zhang = new SaveZhangIn
                {
                    入库帐ID = info1.入库帐ID,
                    商品ID = info1.商品ID,
                    数量 = info1.数量,
                    进价 = info1.进价,
                    金额 = info1.金额,
                    批号 = info1.批号,
                    有效期 = info1.有效期,
                    帐备注 = info1.帐备注,
                    帐供应商ID = info1.帐供应商ID,
                };
                zhangs.Add(zhang);
            }
            // Save_票 returns the ticket ID through this ref argument. An ID left at 0 is reported
            // as "保存失败" before any error message is looked at.
            int id = 0;
            BizResult<int> saveResult = Biz_所有业务.libIn_编辑.Save_票(piao, zhangs, savetype, is是否新增, global_Set.Instance.benJiHao, ref id);
            if( id == 0 )
            {
                return new BizResult<int>("保存失败");
            }
            if( !string.IsNullOrEmpty(saveResult.ErrorMessage) )
            {
                return new BizResult<int>(saveResult.ErrorMessage);
            }
            //4.更新绑定变量
            //仓库信息
            //没有不再触发改变的后续事件，因为入库完后关闭窗口了。如果入库完后还不关闭窗口则需要在这里触发改变的后续事件
            //将服务器端生成的票ID返回客服端
            if( inPiaoInfo == null )
            {
                // A first save creates inPiaoInfo holding only the new ID. For example, a new
                // ticket sent with ID 0 that comes back as 57 is saved or deleted later under 57.
                inPiaoInfo = new PiaoIn();
                inPiaoInfo.入库票ID = saveResult.Result_Data;
            }
            // After any successful save, the next Save_票 call passes is是否新增 as false.
            Is_新增票 = false;
            return new BizResult<int>(saveResult.Result_Data);
        }
        #endregion 业务函数
    }
}
