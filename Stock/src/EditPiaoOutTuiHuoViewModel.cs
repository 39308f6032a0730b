/*
 * Drives the screen that creates, edits, audits and reverse-audits one sales-return ticket and its
 * lines. Commands open customer, goods and line-edit dialogs, and those dialogs answer through
 * MessagingCenter messages that are subscribed in do_注册消息 and update OutZhangInfos and the totals.
 * Is草稿票 gates every editing command, outpiao carries the stored ticket ID once Save succeeds, and
 * Is_新增票 tells Save_票 whether to insert or update. Auditing takes two steps: AuditPiao_Command
 * saves, marks the ticket busy, reloads it and opens the payment window, and the
 * "AuditPiaoOutTuiHuo" reply then audits the ticket, clears the busy mark and closes.
 * Subscriptions are removed on close, on delete and after a successful audit.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Business;
using Business.公共;
using Frame;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// Holds the state of one return ticket: header fields, the editable line list and the derived
    /// totals, plus the flags that decide whether editing is allowed.
    /// </summary>
    public class EditPiaoOutTuiHuoViewModel : ViewModelBase
    {
        /// <summary>
        /// The chosen customer does not come back from ShowDialog; it arrives through the
        /// "SelectCustomer" message, whose handler sets Customer and calls SwitchCustomer to pick
        /// the matching salesperson.
        /// </summary>
        public ICommand ChooseCustomer_Command
        {
            // Each read of this property builds a new Command, so bindings that read it again get
            // a fresh instance.
            get { return new Command(async (obj) =>
            {
                if (!Is草稿票)
                    return;

                // Switching is refused as soon as any line exists, so every line on the ticket
                // belongs to the customer that was current when it was added.
                if(OutZhangInfos != null && OutZhangInfos.Count != 0)
                {
                    Toast("有销售明细不允许切换顾客");
                    return;
                }

                await Service_导航.ShowDialog(typeof(SelectCustomerViewModel), null, "");
            }); }
        }

        /// <summary>
        /// Audit is split: this command saves the draft, sets the busy mark, reloads the ticket and
        /// opens the payment window, and the real audit runs later in the "AuditPiaoOutTuiHuo"
        /// handler once payment is entered.
        /// </summary>
        public ICommand AuditPiao_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    if (!Is草稿票)
                        return;

                    //检查操作员是否审核权
                    if (!Biz_所有业务.sys_操作员.isHaveRight_业务_单据审核权())
                    {
                        Toast("没有单据审核权，不能审核");
                        return;
                    }

                    // The loading indicator is disposed by the using block below, so it closes on
                    // every early return inside the background work as well as on success.
                    var progress = UserDialogs.Instance.Loading("加载中···", null, null, true);

                    // The save, busy-mark and reload calls run on a separate task started at the
                    // end of the command; the window navigation is sent back to the main thread
                    // further down.
                    Task t = new Task(async () =>
                    {
                        using (progress)
                        {
                            //先保存票
                            BizResult<int> re = Save(Enum_SaveType.审核保存, Is_新增票);
                            if (!String.IsNullOrEmpty(re.ErrorMessage))
                            {
                                Toast(re.ErrorMessage);
                                return;
                            }

                            if (re.Result_Data == 0)
                            {
                                Toast("保存草稿票失败");
                                return;
                            }


                            //设置忙状态
                            BizResult<bool> re1 = Biz_所有业务.sys_忙状态.Set_票(BusyStatePiaoType.销售票, global_Set.Instance.benJiHao, re.Result_Data);
                            if (!String.IsNullOrEmpty(re1.ErrorMessage))
                            {
                                Toast(re1.ErrorMessage);
                                return;
                            }
                            if (!re1.Result_Data)
                            {
                                Toast("设置票忙状态失败");
                                return;
                            }


                            //重新获取销售票帐
                            BizResult<PiaoOutZhangOutCustomerQuery> re3 = Biz_所有业务.libOut_查询.Query_一张销售单(re.Result_Data);
                            if (!String.IsNullOrEmpty(re3.ErrorMessage))
                            {
                                Toast(re3.ErrorMessage);
                                return;
                            }
                            show_票帐(re3.Result_Data);


                            //进入销售收款
                            收付款_窗口传参 付款实始化 = new 收付款_窗口传参();
                            付款实始化.关联单位ID = re3.Result_Data.piao.顾客ID;
                            付款实始化.单位名称 = re3.Result_Data.customer.顾客名称;
                            付款实始化.预收付金额 = re3.Result_Data.customer.预收款;
                            付款实始化.总应收付金额 = re3.Result_Data.piao.销售金额;
                            付款实始化.Add票(new 收付款_采购销售票
                            {
                                收付款金额 = re3.Result_Data.piao.销售金额,
                                票ID = re3.Result_Data.piao.销售票ID
                            });

                            // Navigation has to happen on the UI thread because this code runs
                            // inside the background task.
                            MainThread.BeginInvokeOnMainThread(async () =>
                            {
                                // PayOutLibTuiHuoViewModel answers with a Sale_ShouKuan through
                                // the "AuditPiaoOutTuiHuo" message handled in do_注册消息.
                                await Service_导航.ShowWindows(typeof(PayOutLibTuiHuoViewModel), 付款实始化, false, "销售退货收款");
                            });
                        }
                    });

                    t.Start();
                });
            }
        }

        /// <summary>
        /// 编辑销售商品
        /// </summary>
        public ICommand EditGoods_Command
        {
            get
            {
                return new Command(async (obj)=>
                {
                    if (!Is草稿票)
                        return;

                    // The exact-type comparison rejects both null and any subclass of
                    // ZhangOutQuery.
                    if (obj == null || obj.GetType() != typeof(ZhangOutQuery))
                        return;

                    EditZhangOutTuiHuoViewModel.EditZhangOutParameter e = new EditZhangOutTuiHuoViewModel.EditZhangOutParameter();
                    // The dialog receives the Clone() result rather than the listed row; the
                    // edited line returns through the "EditZhangOut" message and replaces the row
                    // that has the same Guid.
                    e.zhangOut = (ZhangOutQuery)((ZhangOutQuery)obj).Clone();
                    e.顾客ID = Customer.顾客ID;
                    await Service_导航.ShowDialog(typeof(EditZhangOutTuiHuoViewModel), e, "");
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
                    if (!Is草稿票)
                        return;

                    // The customer ID is sent to the goods picker, so a customer must be chosen
                    // first.
                    if (Customer == null)
                    {
                        Toast("请先选择顾客");
                        return;
                    }

                    // LibNow is normally set in InitializeAsync to the last entry of Libs, so this
                    // only triggers if it was cleared.
                    if (LibNow == null)
                    {
                        Toast("请选择仓库");
                        return;
                    }

                    PiaoOutSelectGoodsViewModel.Initparameter e = new PiaoOutSelectGoodsViewModel.Initparameter();
                    // The warehouse ID sent to the picker is fixed at 0 rather than taken from
                    // LibNow.
                    e.仓库ID = 0;
                    e.顾客ID = Customer.顾客ID;
                    e.选择商品类型 = PiaoOutSelectGoodsViewModel.SelectGoodsType.销售退货;
                    // The selected lines come back as a whole collection through the
                    // "EditZhangOut" message from PiaoOutSelectGoodsViewModel, where new Guids are
                    // appended and known ones replaced.
                    await Service_导航.ShowWindows(typeof(PiaoOutSelectGoodsViewModel), e, false, "选择商品");
                });
            }
        }

        /// <summary>
        /// 删除销售商品
        /// </summary>
        public ICommand DeleteGoods_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    if (!Is草稿票)
                        return;

                    if (obj == null || obj.GetType() != typeof(ZhangOutQuery))
                        return;

                    // The row is found by Guid instead of by reference because delete requests can
                    // arrive from the edit dialog holding a cloned line, which would not match any
                    // listed object.
                    ZhangOutQuery zhangOutQuery = Biz_所有业务.libOut_查询.get_By_GUID(new List<ZhangOutQuery>(OutZhangInfos), ((ZhangOutQuery)obj).Guid);
                    if (zhangOutQuery != null)
                        OutZhangInfos.Remove(zhangOutQuery);

                    // Totals are recomputed even when no matching row was found.
                    refresh_合计();
                });
            }
        }

        //删除草稿票 
        public ICommand DeletePiao_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    if (!Is草稿票)
                        return;

                    // Deletion happens only after the user confirms; cancelling leaves the draft
                    // untouched.
                    bool re = await ShowConfirmAsync("确认删除票吗?", "提示", "确认", "取消");
                    if (!re)
                        return;

                    

                    // Delete_票 also returns true for a ticket that was never saved (no ID), so an
                    // unsaved draft simply closes after the refresh message and unsubscribing.
                    if (Delete_票().Result_Data)
                    {
                        MessagingCenter.Send(this, "RefreshPiaoOutNew");
                        do_注销消息();
                        await Service_导航.CloseWindows();
                    }


                });
            }
        }

        //取消审核票
        public ICommand CancelAuditPiao_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    if (Is草稿票)
                        return;

                    if (outpiao.销售票ID == 0)
                        return;

                    //检查操作员是否反审核权
                    if (!Biz_所有业务.sys_操作员.isHaveRight_业务_单据反审核权())
                    {
                        Toast("没有单据反审核权,不能反审核");
                        return;
                    }

                    bool re = await ShowConfirmAsync("确定反审核吗?", "提示", "确定", "取消");
                    if (!re)
                        return;

                    // Reverse audit runs against the stored ticket ID; only an error message stops
                    // the flow, the boolean result is not checked.
                    BizResult<bool> re2 = Biz_所有业务.libOut_编辑.FanShenHe_票(outpiao.销售票ID);
                    if (!String.IsNullOrEmpty(re2.ErrorMessage))
                    {
                        Toast(re2.ErrorMessage);
                        return;
                    }

                    // Three refresh messages go out so the main screen and the lists of new and
                    // old tickets reload before this window closes.
                    MessagingCenter.Send(this, "RefreshMainFromPiaoOutTuiHuo");
                    MessagingCenter.Send(this, "RefreshPiaoOutNew");
                    MessagingCenter.Send(this, "RefreshPiaoOutOld");

                    base.ClosingWindows_Command.Execute(null);
                });
            }
        }


        public ICommand Print_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // Printing needs a loaded ticket and at least one line; a new ticket has no
                    // outpiao until its first save.
                    if (outpiao == null || OutZhangInfos == null || OutZhangInfos.Count == 0)
                    {
                        Toast("销售票帐错误，不能打印");
                        return;
                    }

                    if (global_Set.Instance.printerConfig == null)
                    {
                        Toast("请先设置打印机");
                        return;
                    }

                    // Change given is cash received minus amount due: with 收银 100.00 and 收款额 86.50
                    // the printed 找零 is 13.50.
                    decimal 找零 = outpiao.收银 - outpiao.收款额;
                    DataType dataType = new DataType();

                    PrintUntil printUntil = null;
                    printUntil = new PrintUntil(global_Set.Instance.printerConfig);

                    printUntil.addItem("日期", outpiao.日期.ToString());
                    printUntil.addItem("票号", outpiao.票号);
                    printUntil.addItem("顾客", Customer.顾客名称);

                    //添加销售品种
                    foreach (ZhangOutQuery zhangOut in OutZhangInfos)
                    {
                        ZhangOutQuery sale_Zhangou = (ZhangOutQuery)zhangOut;
                        // A missing barcode is replaced with "无" on the listed line itself, so the
                        // line keeps that value after printing.
                        if (sale_Zhangou.条码 == null)
                            sale_Zhangou.条码 = "无";

                        printUntil.addItem(sale_Zhangou.品名, sale_Zhangou.卖价, sale_Zhangou.数量, sale_Zhangou.单位, sale_Zhangou.条码);
                    }

                    // These rows each pass two label/value pairs, giving the footer of totals,
                    // discount, amounts due and paid, change, points, cashier and advance balance.
                    printUntil.addItem("合计", dataType.string_from_decimal(outpiao.销售金额) + "元", "抹零", dataType.string_from_decimal(outpiao.优惠额) + "元");
                    printUntil.addItem("应收", dataType.string_from_decimal(outpiao.收款额) + "元", "实收", dataType.string_from_decimal(outpiao.收银) + "元");
                    printUntil.addItem("找零", dataType.string_from_decimal(找零) + "元", "积分", dataType.string_from_decimal(outpiao.本次积分));
                    printUntil.addItem("收款员", outpiao.收款员, "预收款余额", dataType.string_from_decimal(Customer.预收款) + "元");


                    Toast("正在打印请稍等...");


                    // Print returns the formatted text, which is handed with the printer settings
                    // to the platform IDevice; when no IDevice is registered nothing is sent.
                    string re = printUntil.Print();
                    IDevice device = ToolHepler.Get_接口对应的实例<IDevice>();


                    if (device != null)
                        await device.GetBlueList(global_Set.Instance.printerConfig, re);

                });
            }
        }

        #region 属性

        /// <summary>
        /// 是否是新增票
        /// </summary>
        public bool Is_新增票
        {
            get { return _Is_新增票; }
            // True for a ticket created in this view until its first successful Save; passed to
            // Save_票 to choose between insert and update.
            set { _Is_新增票 = value; OnPropertyChanged("Is_新增票"); }
        }
        bool _Is_新增票;

        /// <summary>
        /// 销售日期
        /// </summary>
        public DateTime PiaoDate
        {
            get { return _PiaoDate; }
            set { _PiaoDate = value; OnPropertyChanged("PiaoDate"); }
        }
        DateTime _PiaoDate;

        /// <summary>
        /// 当前顾客
        /// </summary>
        public CustomerQuery Customer
        {
            get { return _customer; }
            set { _customer = value; OnPropertyChanged("Customer"); }
        }
        CustomerQuery _customer;

        /// <summary>
        /// 员工列表
        /// </summary>
        public ObservableCollection<Employee> Employes
        {
            get { return _employes; }
            set { _employes = value; OnPropertyChanged("Employes"); }
        }
        ObservableCollection<Employee> _employes;

        /// <summary>
        /// 当前员工
        /// </summary>
        public Employee EmployeNow
        {
            get { return _employeNow; }
            set { _employeNow = value; OnPropertyChanged("EmployeNow"); }
        }
        Employee _employeNow;

        /// <summary>
        /// 所有仓库
        /// </summary>
        public ObservableCollection<Lib> Libs
        {
            get { return _libs; }
            set { _libs = value; OnPropertyChanged("Libs"); }
        }
        ObservableCollection<Lib> _libs;

        /// <summary>
        /// 当前仓库
        /// </summary>
        public Lib LibNow
        {
            get { return _libNow; }
            set { _libNow = value; OnPropertyChanged("LibNow"); }
        }
        Lib _libNow;

        /// <summary>
        /// 备注
        /// </summary>
        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged("备注"); }
        }
        string _备注;

        /// <summary>
        /// 销售票
        /// </summary>
        public PiaoOut outpiao
        {
            // Null for a new ticket until Save creates one holding only the returned ticket ID;
            // replaced by the stored ticket in show_票帐.
            get { return _outpiao; }
            set { _outpiao = value; OnPropertyChanged("outpiao"); }
        }
        PiaoOut _outpiao;

        /// <summary>
        /// 是否是草稿单
        /// </summary>
        public bool Is草稿票
        {
            // False means the ticket is read-only: editing commands and Save return early, and the
            // menu offers reverse audit instead of delete.
            get { return _Is草稿票; }
            set { _Is草稿票 = value; OnPropertyChanged("Is草稿票"); }
        }
        bool _Is草稿票;

        /// <summary>
        /// 销售票帐信息
        /// </summary>
        public ObservableCollection<ZhangOutQuery> OutZhangInfos
        {
            // May be null on a new ticket until the first line is added; the message handlers
            // create it when needed.
            get { return _outZhangInfos; }
            set { _outZhangInfos = value; OnPropertyChanged("OutZhangInfos"); }
        }
        ObservableCollection<ZhangOutQuery> _outZhangInfos;

        /// <summary>
        /// 日期时否可编辑
        /// </summary>
        public bool IsEnabled日期
        {
            // Starts from the operator's date-change right and is forced off when an audited
            // ticket is loaded.
            get { return _IsEnabled日期; }
            set { _IsEnabled日期 = value; OnPropertyChanged("IsEnabled日期"); }
        }
        bool _IsEnabled日期;

        /// <summary>
        /// 仓库是否可编辑
        /// </summary>
        public bool IsEnabled仓库
        {
            get { return _IsEnabled仓库; }
            set { _IsEnabled仓库 = value; OnPropertyChanged("IsEnabled仓库"); }
        }
        bool _IsEnabled仓库;

        /// <summary>
        /// 品种数
        /// </summary>
        public int 品种数
        {
            // Maintained by refresh_合计 from the line list; not meant to be set elsewhere.
            get { return _品种数; }
            set { _品种数 = value; OnPropertyChanged("品种数"); }
        }
        int _品种数;

        /// <summary>
        /// 金额
        /// </summary>
        public decimal 金额
        {
            get { return _金额; }
            set { _金额 = value; OnPropertyChanged("金额"); }
        }
        decimal _金额;
        #endregion

        #region 功能区

        /// <summary>
        /// Order matters: employees and warehouses must be loaded before show_票帐 looks up the
        /// ticket's salesperson and warehouse, and the default customer loaded here is replaced by
        /// the ticket's customer when a ticket is passed in.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            IsEnabled日期 = Biz_所有业务.sys_操作员.isHaveRight_业务_日期修改权();
            IsEnabled仓库 = true;


            //获取员工
            var re1 = Biz_所有业务.doc_员工.Query_员工(EmployeeType.销售员);
            // An error here returns before the warehouses, default customer, ticket loading and
            // message registration below.
            if (!String.IsNullOrEmpty(re1.ErrorMessage))
            {
                Toast(re1.ErrorMessage);
                return;
            }
            Employes = new ObservableCollection<Employee>(re1.Result_Data);
            if (Employes != null && Employes.Count != 0)
                EmployeNow = Employes[0];


            //切换顾客
            SwitchCustomer();


            //获取仓库
            Libs = new ObservableCollection<Lib>(Biz_所有业务.doc_仓库.Query_非停用(global_Set.Instance.libList));
            if (Libs == null)
                Libs = new ObservableCollection<Lib>();
            // A synthetic "(全部仓库)" entry with ID 0 is appended last and becomes the default: with
            // two active warehouses Libs has three entries and LibNow is Libs[2].
            Libs.Add(new Lib { 仓库名称 = "(全部仓库)", 仓库ID = 0 });
            if (Libs != null && Libs.Count != 0)
                LibNow = Libs[Libs.Count - 1];

            
            
            // In chain mode the warehouse is fixed to the configured ID and the picker is locked.
            if(global_Set.Instance.ChainModeLibID != 0 )
            {
                IsEnabled仓库 = false;
                LibNow = Biz_所有业务.doc_仓库.Query_仓库_By仓库ID(Libs, global_Set.Instance.ChainModeLibID);
            }

            PiaoDate = DateTime.Now.Date;


            //默认顾客
            BizResult<CustomerQuery> re2 = Biz_所有业务.doc_顾客.Query_默认顾客();
            if (!String.IsNullOrEmpty(re2.ErrorMessage))
            {
                Toast(re2.ErrorMessage);
                return;
            }
            Customer = re2.Result_Data;


            //票帐传入
            if (navigationData != null && navigationData.GetType() == typeof(PiaoOutZhangOutCustomerQuery))
            {
                Is_新增票 = false;
                IsShowMenu = true;
                show_票帐((PiaoOutZhangOutCustomerQuery)navigationData);
                
            }
            //新增票
            else if(navigationData == null)
            {
                Is_新增票 = true;
                Is草稿票 = true;
                IsShowMenu = false;

            }


            // Subscriptions are registered last, so the handlers always see the loaded lists and
            // ticket.
            do_注册消息();
        }

        /// <summary>
        /// For a draft with no lines the stored draft is deleted, for a draft with lines it is
        /// saved as a draft; either failure returns false and skips unsubscribing.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            if (Is草稿票)
            {
                if (OutZhangInfos == null || OutZhangInfos.Count == 0)
                {
                    bool result = Delete_票().Result_Data;
                    if (!result)
                        return false;
                }
                else
                {
                    //保存草稿票
                    BizResult<int> re = Save(Enum_SaveType.草稿, Is_新增票);
                    if (!String.IsNullOrEmpty(re.ErrorMessage))
                    {
                        Toast(re.ErrorMessage);
                        return false;
                    }


                    if (re.Result_Data == 0)
                    {
                        Toast("保存草稿票失败");
                        return false;
                    }
                }

                MessagingCenter.Send(this, "RefreshPiaoOutNew");
            }
            


            

            do_注销消息();
            return true;
        }

        /// <summary>
        /// The menu offers print plus either draft deletion or reverse audit, chosen by the draft
        /// flag at the moment it is opened.
        /// </summary>
        public override void OnEvent_请求弹出菜单列表()
        {
            if (Is草稿票)
            {
                //弹出菜单
                Service_对话框.ActionSheet(GetType(), "", new ActionSheetOption("打印", async () =>
                {
                    Print_Command.Execute(null);
                }), new ActionSheetOption("删除草稿", async () =>
                {
                    DeletePiao_Command.Execute(null);
                }));
            }
            else
            {
                Service_对话框.ActionSheet(GetType(), "", new ActionSheetOption("打印", async () =>
                {
                    Print_Command.Execute(null);
                }), new ActionSheetOption("反审核", async () =>
                {
                    CancelAuditPiao_Command.Execute(null);
                }));
            }
        }
        #endregion

        #region 功能函数

        /// <summary>
        /// Checks are made in order and the first failure wins, so a missing customer is reported
        /// before missing lines, date or warehouse.
        /// </summary>
        BizResult<bool> isSave()
        {
            if (Customer == null)
                return new BizResult<bool>("请选择顾客", false);

            if (OutZhangInfos == null || OutZhangInfos.Count == 0)
                return new BizResult<bool>("请添加销售明细", false);

            if (PiaoDate == DateTime.MinValue)
                return new BizResult<bool>("请选择日期", false);

            if (LibNow == null)
                return new BizResult<bool>("请选择仓库");

            return new BizResult<bool>(true);
        }

        /// <summary>
        /// 按保存类型保存票，返回销售票ID
        /// </summary>
        /// <param name="savetype"></param>
        /// <param name="is是否新增"></param>
        BizResult<int> Save(Enum_SaveType savetype, bool is是否新增)
        {
            // Read-only tickets are refused with an error message and ID 0.
            if (!Is草稿票)
                return new BizResult<int>("只读状态，不允许保存", 0);

            BizResult<bool> re = isSave();
            if (!String.IsNullOrEmpty(re.ErrorMessage))
            {
                Toast(re.ErrorMessage);
                return new BizResult<int>(0);
            }
            if (!re.Result_Data)
            {
                Toast("不能保存草稿单");
                return new BizResult<int>(0);
            }


            SavePiaoOut savePiaoOut = new SavePiaoOut();
            // A ticket ID of 0 means the ticket is not yet stored.
            savePiaoOut.销售票ID = outpiao == null ? 0 : outpiao.销售票ID;
            savePiaoOut.销售方式 = "销售退货";
            savePiaoOut.日期 = PiaoDate;
            savePiaoOut.操作员 = global_Set.Instance.nowOperator.姓名;
            savePiaoOut.业务员 = EmployeNow == null ? "" : EmployeNow.姓名;
            savePiaoOut.备注 = 备注;
            // 强制仓库ID carries the chain-mode warehouse (0 outside chain mode), while 退入仓库ID is the
            // selected warehouse and can be 0 for the "(全部仓库)" entry.
            savePiaoOut.强制仓库ID = global_Set.Instance.ChainModeLibID;
            savePiaoOut.退入仓库ID = LibNow.仓库ID;
            savePiaoOut.顾客ID = Customer.顾客ID;
            // The variety count sent with the header is the number of lines, which matches what
            // refresh_合计 shows.
            savePiaoOut.品种数 = OutZhangInfos.Count;

            IList<SaveZhangOut> saveZhangOuts = new List<SaveZhangOut>();
            // Each line is copied field by field into a SaveZhangOut; fields not listed here are
            // not sent.
            foreach (var zhangoutitem in OutZhangInfos)
            {
                SaveZhangOut saveZhangOut = new SaveZhangOut();
                saveZhangOut.销售帐ID = zhangoutitem.销售帐ID;
                saveZhangOut.仓库ID = zhangoutitem.仓库ID;
                saveZhangOut.利润 = zhangoutitem.利润;
                saveZhangOut.卖价 = zhangoutitem.卖价;
                saveZhangOut.商品ID = zhangoutitem.商品ID;
                saveZhangOut.帐备注 = zhangoutitem.帐备注;
                saveZhangOut.序列号 = zhangoutitem.序列号;
                saveZhangOut.成本金额 = zhangoutitem.成本金额;
                saveZhangOut.批号 = zhangoutitem.批号;
                saveZhangOut.折扣 = zhangoutitem.折扣;
                saveZhangOut.数量 = zhangoutitem.数量;
                saveZhangOut.有效期 = zhangoutitem.有效期;
                saveZhangOut.赠品标志 = zhangoutitem.赠品标志;
                saveZhangOut.进价 = zhangoutitem.进价;
                saveZhangOut.销售金额 = zhangoutitem.销售金额;
                saveZhangOut.帐供应商ID = zhangoutitem.帐供应商ID;

                saveZhangOuts.Add(saveZhangOut);
            }

            int biaoIdneed = 0;
            // Save_票 also reports an ID through biaoIdneed; a zero there is treated as failure
            // before the error message is checked.
            BizResult<int> re2 = Biz_所有业务.libOut_编辑.Save_票(savePiaoOut, saveZhangOuts, savetype, is是否新增, global_Set.Instance.benJiHao, ref biaoIdneed);

            if (biaoIdneed == 0)
            {
                Toast("");
                return new BizResult<int>(0);
            }

            // A store error also closes the window.
            if (!String.IsNullOrEmpty(re2.ErrorMessage))
            {
                Toast(re2.ErrorMessage);
                Service_导航.CloseWindows();
                return new BizResult<int>(0);
            }

            // After a successful save the ticket counts as existing, and outpiao is created if
            // needed so later saves, deletion and audit use the returned ID.
            Is_新增票 = false;
            IsShowMenu = true;

            if (outpiao == null)
            {
                outpiao = new PiaoOut();
                outpiao.销售票ID = re2.Result_Data;
            }

            return re2;
        }



        /// <summary>
        /// 注销消息
        /// </summary>
        void do_注销消息()
        {
            // Removes the subscriptions made in do_注册消息; it runs before the window closes so a
            // closed view stops reacting to dialog replies.
            MessagingCenter.Unsubscribe<SelectCustomerViewModel, CustomerQuery>(this, "SelectCustomer");
            MessagingCenter.Unsubscribe<EditZhangOutTuiHuoViewModel, ZhangOutQuery>(this, "DeleteZhangOut");
            MessagingCenter.Unsubscribe<EditZhangOutTuiHuoViewModel, ZhangOutQuery>(this, "EditZhangOut");
            MessagingCenter.Unsubscribe<PayOutLibTuiHuoViewModel, Sale_ShouKuan>(this, "AuditPiaoOutTuiHuo");
            MessagingCenter.Unsubscribe<PiaoOutSelectGoodsViewModel, ZhangOutQuery>(this, "EditZhangOut");
        }

        /// <summary>
        /// 注册消息
        /// </summary>
        void do_注册消息()
        {
            // Lines selected in the goods picker are merged by Guid: for two incoming lines where
            // one Guid is already listed, that row is replaced in place and the other is appended.
            MessagingCenter.Subscribe<PiaoOutSelectGoodsViewModel, ObservableCollection<ZhangOutQuery>>(this, "EditZhangOut", async (PiaoOutSelectGoodsViewModel sender, ObservableCollection<ZhangOutQuery> arg) =>
            {
                //先检查参数合理性
                if (arg == null)
                {
                    Toast("传入明细错误");
                    return;
                }

                var zhangOutQuerys = arg;
                if (zhangOutQuerys.Count < 1)
                    return;

                foreach (ZhangOutQuery zhangOutQuery in zhangOutQuerys)
                {
                    // A line is appended when the list is missing or empty or holds no line with
                    // the same Guid; otherwise it replaces the existing row.
                    if (OutZhangInfos == null || OutZhangInfos.Count == 0 || !Biz_所有业务.libOut_查询.Is包含(new List<ZhangOutQuery>(OutZhangInfos), zhangOutQuery.Guid))
                    {
                        if (OutZhangInfos == null)
                            OutZhangInfos = new ObservableCollection<ZhangOutQuery>();

                        OutZhangInfos.Add(zhangOutQuery);
                    }
                    else
                    {
                        //说明已经存在并返回了对应的更新帐信息
                        //更新替换该帐
                        int indexnow = Biz_所有业务.libOut_查询.GetIndex(OutZhangInfos, zhangOutQuery);
                        // A failed index lookup stops the loop, so lines handled earlier stay
                        // applied and the totals are not refreshed.
                        if (indexnow < 0)
                        {
                            Toast("获取更新帐信息失败");
                            return;
                        }
                        OutZhangInfos[indexnow] = zhangOutQuery;
                    }
                }

                refresh_合计();
            },null);

            // A chosen customer replaces Customer and SwitchCustomer then selects that customer's
            // salesperson.
            MessagingCenter.Subscribe<SelectCustomerViewModel, CustomerQuery>(this, "SelectCustomer", async (SelectCustomerViewModel sender, CustomerQuery arg) =>
            {
                Customer = arg;
                SwitchCustomer();
            }, null);

            // Deletions from the edit dialog go through DeleteGoods_Command, so they are ignored
            // once the ticket is no longer a draft.
            MessagingCenter.Subscribe<EditZhangOutTuiHuoViewModel, ZhangOutQuery>(this, "DeleteZhangOut", (EditZhangOutTuiHuoViewModel sender, ZhangOutQuery arg) =>
            {
                if (OutZhangInfos == null)
                    return;

                if (arg == null || arg.GetType() != typeof(ZhangOutQuery))
                {
                    Toast("传入参数失败");
                    return;
                }

                DeleteGoods_Command.Execute(arg);
            },null);

            // An edited line replaces the row with the same Guid, or is appended when no row has
            // that Guid.
            MessagingCenter.Subscribe<EditZhangOutTuiHuoViewModel, ZhangOutQuery>(this, "EditZhangOut", async (EditZhangOutTuiHuoViewModel sender, ZhangOutQuery arg) =>
            {

                if (arg == null || arg.GetType() != typeof(ZhangOutQuery))
                {
                    Toast("传入参数失败");
                    return;
                }


                ZhangOutQuery zhangout = (ZhangOutQuery)arg;

                if (OutZhangInfos == null)
                    OutZhangInfos = new ObservableCollection<ZhangOutQuery>();

                List<ZhangOutQuery> zhangOutQuerys = new List<ZhangOutQuery>();
                zhangOutQuerys.AddRange(OutZhangInfos);

                if (Biz_所有业务.libOut_查询.Is包含(new List<ZhangOutQuery>(OutZhangInfos), zhangout.Guid))
                {
                    int indexnow = Biz_所有业务.libOut_查询.GetIndex(new List<ZhangOutQuery>(OutZhangInfos), zhangout);

                    if (indexnow < 0)
                    {
                        Toast("保存销售明细失败");
                        return;
                    }
                    OutZhangInfos[indexnow] = zhangout;
                }
                else
                {
                    OutZhangInfos.Add(zhangout);
                }

                refresh_合计();
            },null);


            // The payment reply completes the audit: the ticket date overrides the payment date,
            // then ShenHe_票 audits the stored ticket with that payment.
            MessagingCenter.Subscribe<PayOutLibTuiHuoViewModel, Sale_ShouKuan>(this, "AuditPiaoOutTuiHuo", async (PayOutLibTuiHuoViewModel sender, Sale_ShouKuan arg) =>
            {
                if (arg == null || arg.GetType() != typeof(Sale_ShouKuan))
                    return;

                Sale_ShouKuan shouKuan = (Sale_ShouKuan)arg;
                shouKuan.日期 = PiaoDate;

                BizResult<bool> re = Biz_所有业务.libOut_编辑.ShenHe_票(outpiao.销售票ID, shouKuan, global_Set.Instance.benJiHao);

                if (!String.IsNullOrEmpty(re.ErrorMessage))
                {
                    Toast(re.ErrorMessage);
                    return;
                }
                if (!re.Result_Data)
                {
                    Toast("审核销售单失败");
                    return;
                }

                Toast("审核销售票成功");

                // The ticket becomes read-only once the audit succeeds, even if clearing the busy
                // mark below fails and the window stays open.
                Is草稿票 = false;

                //取消忙状态
                BizResult<bool> re1 = Biz_所有业务.sys_忙状态.Clear_票(BusyStatePiaoType.销售票, global_Set.Instance.benJiHao, outpiao.销售票ID);
                if (!String.IsNullOrEmpty(re1.ErrorMessage))
                {
                    Toast(re1.ErrorMessage);
                    return;
                }
                if (!re1.Result_Data)
                {
                    Toast("取消忙状态失败");
                    return;
                }

                MessagingCenter.Send(this, "RefreshMainFromPiaoOutTuiHuo");
                MessagingCenter.Send(this, "RefreshPiaoOutNew");
                MessagingCenter.Send(this, "RefreshPiaoOutOld");

                // Subscriptions are removed before closing; the close itself does not save because
                // the ticket is no longer a draft.
                do_注销消息();

                await Service_导航.CloseWindows();
            }, null);
        }





        bool show_票帐(PiaoOutZhangOutCustomerQuery piaoOutZhangOut)
        {
            PiaoOut PiaoOut_Now = piaoOutZhangOut.piao;

            // Only the customer's ID, name and advance balance are copied from the ticket, so other
            // customer fields start empty on a loaded ticket.
            Customer = new CustomerQuery();
            //原来所属顾客ID
            Customer.顾客ID = piaoOutZhangOut.customer.顾客ID;
            Customer.顾客名称 = piaoOutZhangOut.customer.顾客名称;
            Customer.预收款 = piaoOutZhangOut.customer.预收款;

            //加载员工
            Employee employee = Biz_所有业务.doc_员工.get_员工_By_姓名(new List<Employee>(Employes), PiaoOut_Now.业务员);
            if (employee != null)
                EmployeNow = employee;

            // The warehouse is matched by ID against Libs; when none matches, LibNow keeps the
            // "(全部仓库)" default.
            Lib lib = Biz_所有业务.doc_仓库.get_仓库_By_仓库ID(new List<Lib>(Libs), PiaoOut_Now.仓库ID);
            if (lib != null)
                LibNow = lib;
            备注 = PiaoOut_Now.备注;

            // Only the status text "草稿" makes the ticket editable; any other status makes it
            // read-only and locks date and warehouse.
            Is草稿票 = PiaoOut_Now.票状态 == "草稿" ? true : false;

            Is草稿票 = PiaoOut_Now.票状态 == "草稿" ? true : false;
            if (!Is草稿票)
            {
                IsEnabled日期 = false;
                IsEnabled仓库 = false;
            }

            PiaoDate = PiaoOut_Now.日期;

            // The lines are placed in a new collection, so later edits change this view's list and
            // not the list in the passed object.
            OutZhangInfos = new ObservableCollection<ZhangOutQuery>(piaoOutZhangOut.zhang);

            outpiao = PiaoOut_Now;

            refresh_合计();
            return true;
        }

        /// <summary>
        /// 删除草稿
        /// </summary>
        /// <returns></returns>
        BizResult<bool> Delete_票()
        {
            // Only a stored ticket is deleted; a ticket without an ID reports success without
            // calling the store.
            if (outpiao != null && outpiao.销售票ID != 0)
            {
                BizResult<bool> re2 = Biz_所有业务.libOut_编辑.Delete_票(outpiao.销售票ID);
                if (!String.IsNullOrEmpty(re2.ErrorMessage))
                {
                    Toast(re2.ErrorMessage);
                    return new BizResult<bool>(false);
                }
                if (!re2.Result_Data)
                {
                    Toast("删除草稿票失败");
                    return new BizResult<bool>(false);
                }
                else
                {
                    //清除忙状态
                    BizResult<bool> re3 = Biz_所有业务.sys_忙状态.Clear_票(BusyStatePiaoType.销售票, global_Set.Instance.benJiHao, outpiao.销售票ID);
                    if (!String.IsNullOrEmpty(re3.ErrorMessage))
                    {
                        Toast(re3.ErrorMessage);
                        return new BizResult<bool>(false);
                    }

                    return new BizResult<bool>(true);
                }
            }
            else
            {
                return new BizResult<bool>(true);
            }
        }

        /// <summary>
        /// 刷新合计
        /// </summary>
        void refresh_合计()
        {
            // Totals are reset first so a null line list shows 0 varieties and 0 amount.
            品种数 = 0;
            金额 = 0;

            if (OutZhangInfos != null)
            {
                //品种数
                品种数 = OutZhangInfos.Count;

                //金额
                金额 = Biz_所有业务.libOut_查询.get_总销售额(new List<ZhangOutQuery>(OutZhangInfos));
            }
        }

        /// <summary>
        /// 切换顾客
        /// </summary>
        void SwitchCustomer()
        {
            // With no customer the salesperson is left unchanged.
            if (Customer == null)
                return;

            //切换业务员
            Employee employee = Biz_所有业务.doc_员工.get_员工_By_姓名(Employes, Customer.默认业务员);
            if (employee == null || Customer.顾客名称.Equals("默认顾客"))
            {
                EmployeNow = Employes[0];
            }
            else
            {
                EmployeNow = employee;
            }
        }
        #endregion
    }
}
