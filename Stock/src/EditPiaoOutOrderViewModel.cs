/*
 * Drives the screen that creates or edits one sales order ticket, holding its customer,
 * salesperson, dates, note and line items for binding. InitializeAsync loads the salespeople and a
 * default customer, optionally loads an existing ticket, and registers message subscriptions. The
 * goods-selection, customer-selection and line-editing screens report back through those messages,
 * and each handler merges the result into OutZhangInfos before recomputing the totals. While Is草稿票
 * is set, commands allow adding, editing and removing lines, choosing a customer, auditing (a
 * final save followed by ShenHe_票) or deleting. Closing the page saves a draft that has lines,
 * deletes a draft that has none, and then removes the subscriptions.
 */
using Business;
using Frame;
using System.Collections.Generic;
using System.Xml.Serialization;
using Xamarin.Forms;
using System.Threading.Tasks;
using Acr.UserDialogs;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System;
using Xamarin.Essentials;
using SkiaSharp;

namespace Stock
{
    /// <summary>
    /// Most commands return early unless Is草稿票 is true, so that one flag decides whether the screen
    /// acts as an editor or as a read-only view of an audited ticket.
    /// </summary>
    class EditPiaoOutOrderViewModel : ViewModelBase
    {
        


        /// <summary>
        /// Passed to Save as is是否新增. It is true only when InitializeAsync gets null navigation
        /// data, and becomes false after a successful Save or when an existing ticket is loaded.
        /// </summary>
        private bool _Is_新增票;
        public bool Is_新增票
        {
            get {
                return _Is_新增票; 
            } 
            set 
            { 
                _Is_新增票 = value;
                OnPropertyChanged("Is_新增票");
            }
        }


        /// <summary>
        /// Starts as the default customer from Query_默认顾客. showPiao replaces it with a new
        /// CustomerQuery carrying only 顾客ID and 顾客名称, and the "SelectCustomer" message replaces it
        /// with the picked customer.
        /// </summary>
        private CustomerQuery _customer;
        public CustomerQuery Customer
        {
            get
            {
                return _customer;
            }
            set
            {
                _customer = value;
                OnPropertyChanged("Customer");
            }
        }



        /// <summary>
        /// Salespeople of type 业务员. SwitchCustomer falls back to Employes[0], and showPiao searches
        /// this list for the stored 经办人.
        /// </summary>
        private ObservableCollection<Employee> _employes;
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



        private Employee _employeNow;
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
        /// Only showPiao assigns this in this class, so a new ticket keeps default(DateTime) unless
        /// the bound view changes it.
        /// </summary>
        private DateTime _交货日期;
        public DateTime 交货日期
        {
            get
            {
                return _交货日期;
            }
            set
            {
                _交货日期 = value;
                OnPropertyChanged("交货日期");
            }
        }


        private string _备注;
        public string 备注
        {
            get
            {
                return _备注;
            }
            set
            {
                _备注 = value;
                OnPropertyChanged("备注");
            }
        }



        /// <summary>
        /// True for a new ticket, or for a loaded ticket whose 状态 is exactly "草稿"; any other status
        /// makes the screen read-only.
        /// </summary>
        private bool _Is草稿票;
        public bool Is草稿票
        {
            get
            {
                return _Is草稿票;
            }
            set
            {
                _Is草稿票 = value;
                OnPropertyChanged("Is草稿票");
            }
        }



        /// <summary>
        /// Null for a new ticket until the first successful Save, which creates a stub holding only
        /// 订单票ID. An ID of 0 means nothing is stored yet, so Delete_票 skips the server call and
        /// CancelAuditPiao_Command does nothing.
        /// </summary>
        private PiaoOutOrder _piaoOutOrder;
        public PiaoOutOrder piaoOutOrder
        {
            get
            {
                return _piaoOutOrder;
            }
            set
            {
                _piaoOutOrder = value;
                OnPropertyChanged("piaoOutOrder");
            }
        }


        /// <summary>
        /// Can stay null for a new ticket until the first line arrives; the message handlers create
        /// it on demand.
        /// </summary>
        private ObservableCollection<QueryZhangOutOrder> _outZhangInfos;
        public ObservableCollection<QueryZhangOutOrder> OutZhangInfos
        {
            get
            {
                return _outZhangInfos;
            }
            set
            {
                _outZhangInfos = value;
                OnPropertyChanged("OutZhangInfos");
            }
        }



        /// <summary>
        /// Both totals come only from refresh_合计: 品种数 is the number of rows, not the summed
        /// quantity. For example, two rows with quantities 3 and 5 give 2. Save sends 品种数 as it
        /// stood after the last refresh.
        /// </summary>
        private int _品种数;
        public int 品种数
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



        private decimal _金额;
        public decimal 金额
        {
            get
            {
                return _金额;
            }
            set
            {
                _金额 = value;
                OnPropertyChanged("金额");
            }
        }



        //选择顾客
        public ICommand ChooseCustomer_Command
        {
            get
            {
                // The customer can change only while the ticket has no lines. The chosen customer
                // comes back through the "SelectCustomer" message, not as a return value.
                return new Command<object>(async obj =>
                {
                    if (!Is草稿票)
                    {
                        return;
                    }
                    if (OutZhangInfos != null&&OutZhangInfos.Count>0)
                    {
                        Toast("有销售明细不允许切换顾客");
                        return;
                    }
                    
                    
                    await Service_导航.ShowDialog(typeof(SelectCustomerViewModel));
                });
            }
        }

        //审核票
        public ICommand AuditPiao_Command
        {
            get
            {
                return new Command<object>(async obj =>
                {
                    // The dialog is disposed by the using block inside the task, so it closes on
                    // every exit path, including the early returns.
                    IProgressDialog progress = Acr.UserDialogs.UserDialogs.Instance.Loading("加载中···");
                    // The body runs on a separately started Task. The final navigation is
                    // therefore posted back with MainThread.BeginInvokeOnMainThread.
                    var task = new Task(async () =>
                    {
                        using (progress)
                        {
                            //判断是否是草稿票
                            if (!Is草稿票)
                            {
                                return;
                            }

                            if (!Biz_所有业务.sys_操作员.isHaveRight_业务_单据审核权())
                            {
                                Toast("没有单据审核权，不能审核");
                                return;
                            }
                            
                            //先保存
                            BizResult<int> save_result = Save(Enum_SaveType.生成正式单, Is_新增票);
                            if (!string.IsNullOrEmpty(save_result.ErrorMessage))
                            {
                                Toast(save_result.ErrorMessage);
                                return;
                            }
                            // A zero ID means the save did not go through. This includes
                            // validation failures, which Save reports with an empty message and 0,
                            // so the user sees both the validation toast and this one.
                            if (save_result.Result_Data == 0)
                            {
                                Toast("保存草稿票失败");
                                return;
                            }
                            if (!await ShowConfirmAsync("确定审核吗?", ""))
                            {
                                return;
                            }
                            //审核
                            if (!ShenHe_票(save_result.Result_Data))
                            {
                                return;
                            }

                            //通知进出票列表界面刷新
                            MessagingCenter.Send<EditPiaoOutOrderViewModel>(this, "RefreshPiaoOutNew");

                            // CloseWindows runs on the UI thread because this code is inside the
                            // background Task.
                            MainThread.BeginInvokeOnMainThread(async () =>
                            {
                                await Service_导航.CloseWindows();
                            });
                        }
                    });
                    task.Start();
                });
            }
        }

        //查看或编辑销售订单明细
        public ICommand EditGoods_Command
        {
            get
            {
                return new Command<object>(async obj =>
                {
                    if (!Is草稿票)
                    {
                        return;
                    }
                    //传入的参数不为拆分对象类型直接返回
                    if (obj == null || obj.GetType() != typeof(QueryZhangOutOrder))
                    {
                        return;
                    }

                    EditZhangOutOrderViewModel.EditZhangOutOrderParameter p 
                        = new EditZhangOutOrderViewModel.EditZhangOutOrderParameter();
                    // The dialog gets a clone, so the displayed row is untouched until the edited
                    // row comes back through the "SaveZhangOutOrder" message from
                    // EditZhangOutOrderViewModel.
                    p.zhangOutOrder = (QueryZhangOutOrder)((QueryZhangOutOrder)obj).Clone();
                    
                    p.顾客ID = Customer.顾客ID;
                    await Service_导航.ShowDialog(typeof(EditZhangOutOrderViewModel),p);
                    
                });
            }
        }

        //添加商品
        public ICommand AddGoods_Command
        {
            get
            {
                return new Command<object>(async obj =>
                {
                    if (!Is草稿票)
                    {
                        return;
                    }
                    //不能直接添加，应该先检查先顾客是否选择，只有选择后才可以继续操作
                    if (Customer== null)
                    {
                        Toast("请先选择顾客");
                        return;
                    }
                    

                    PiaoOutSelectGoodsViewModel.Initparameter p
                    = new PiaoOutSelectGoodsViewModel.Initparameter();
                    p.选择商品类型 = PiaoOutSelectGoodsViewModel.SelectGoodsType.销售订单;
                    
                    p.顾客ID = Customer.顾客ID;
                    // The picked goods are not returned here. They arrive through the
                    // "SaveZhangOutOrder" message sent by OrderSelectGoodsViewModel.
                    await Service_导航.ShowWindows(typeof(OrderSelectGoodsViewModel),p, false, "选择商品");
                });
            }
        }
        
        //删除商品，销售订单也可以进行删除操作
        public ICommand DeleteGoods_Command
        {
            get
            {
                return new Command<object>(async obj =>
                {
                    if (!Is草稿票)
                    {
                        return;
                    }
                  
                   
                    if (obj == null || obj.GetType() != typeof(QueryZhangOutOrder))
                    {
                        return;
                    }
                    // The row is located by Guid in a copy of the list. The argument may be a
                    // clone coming from the edit dialog rather than the stored instance, and
                    // removal needs the stored one.
                    QueryZhangOutOrder s = Biz_所有业务.libOut_订单.get_By_GUID(
                        new List<QueryZhangOutOrder>(OutZhangInfos), 
                        ((QueryZhangOutOrder)obj).Guid);
                    if (s != null)
                    {
                        OutZhangInfos.Remove(s);
                    }
                    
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
                return new Command<object>(async obj =>
                {
                    if (!Is草稿票)
                    {
                        return;
                    }
                    if (!await ShowConfirmAsync("确认删除票吗?", "提示", "确认", "取消"))
                    {
                        return;
                    }
                    // For a ticket never stored, Delete_票 reports true without calling the server,
                    // so the window still closes and the lists are told to refresh.
                    if (Delete_票().Result_Data)
                    {
                        MessagingCenter.Send<EditPiaoOutOrderViewModel>(this, "RefreshPiaoOutNew");
                        await Service_导航.CloseWindows();
                    }
                });
            }
        }


        //反审核票
        public ICommand CancelAuditPiao_Command
        {
            get
            {
                return new Command<object>(async obj =>
                {
                    // Reverse audit applies only to an audited ticket that has a stored ID.
                    if (Is草稿票)
                    {
                        return;
                    }
                    if (piaoOutOrder.订单票ID == 0)
                    {
                        return;
                    }
                    if (!Biz_所有业务.sys_操作员.isHaveRight_业务_单据反审核权())
                    {
                        Toast("没有单据反审核权,不能反审核");
                        return;
                    }
                    if (!await ShowConfirmAsync("确定反审核吗?", ""))
                    {
                        return;
                    }
                    

                    //反审核
                    BizResult<bool> result = Biz_所有业务.libOut_订单.FanShenHe_票(piaoOutOrder.订单票ID);
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }

                    //通知进出票列表界面刷新
                    MessagingCenter.Send<EditPiaoOutOrderViewModel>(this, "RefreshPiaoOutNew");
                    MessagingCenter.Send<EditPiaoOutOrderViewModel>(this, "RefreshPiaoOutOld");
                    ClosingWindows_Command.Execute(null);
                });
            }
        }



        private bool _IsEnabled日期;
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


        //入口参数来显示销售订单票
        public override void InitializeAsync(object navigationData)
        {
            //先确定修改日期权限
            IsEnabled日期 = Biz_所有业务.sys_操作员.isHaveRight_业务_日期修改权();


            //读取员工信息
            //业务员 
            BizResult<IList<Employee>> employeResult = Biz_所有业务.doc_员工.Query_员工(EmployeeType.业务员);
            if (!string.IsNullOrEmpty(employeResult.ErrorMessage))
            {
                Toast(employeResult.ErrorMessage);
                return;
            }
            Employes = new ObservableCollection<Employee>(employeResult.Result_Data);
            if (Employes != null && Employes.Count > 0)
            {
                EmployeNow = Employes[0];
            }


            //读取顾客信息
            SwitchCustomer();

            BizResult<CustomerQuery> customerResult = Biz_所有业务.doc_顾客.Query_默认顾客();
            if (!string.IsNullOrEmpty(customerResult.ErrorMessage))
            {
                Toast(customerResult.ErrorMessage);
                return;
            }


            // For an existing ticket, showPiao overwrites this default customer with the ticket's
            // own customer.
            Customer = customerResult.Result_Data;
            //为Null说明是新增票
            if (navigationData != null && navigationData.GetType() == typeof(Query_PiaoOutOrder_ByID))
            {
                Is_新增票 = false;
                IsShowMenu = true;
                showPiao((Query_PiaoOutOrder_ByID)navigationData);
            }
            else if (navigationData == null)
            {
                // A new ticket starts as a draft with the menu hidden. The first successful Save
                // turns the menu on.
                Is_新增票 = Is草稿票 = true;
                IsShowMenu = false;
            }

            // Registered last; every subscription here is removed again by 注销消息订阅 in OnEvent_关闭页.
            注册消息订阅();
        }

        private void showPiao(Query_PiaoOutOrder_ByID piaoOutOrderZhangOutOrder)
        {
            PiaoOutOrder s = piaoOutOrderZhangOutOrder.piaoOutOrder;

            // Only the ID and name are copied, so 默认业务员 stays unset on this customer object.
            Customer = new CustomerQuery();
            Customer.顾客ID = piaoOutOrderZhangOutOrder.customer.顾客ID;
            Customer.顾客名称 = piaoOutOrderZhangOutOrder.customer.顾客名称;

            // If the stored 经办人 is not in the current salesperson list, EmployeNow keeps
            // Employes[0], set earlier in InitializeAsync.
            Employee result = Biz_所有业务.doc_员工.Query_员工(new List<Employee>(Employes), s.经办人);
            if (result != null)
            {
                EmployeNow = result;
            }

            备注 = s.备注;


            Is草稿票 = s.状态 == "草稿" ? true : false;
            if (!Is草稿票)
            {
                // An audited ticket disables date editing even when the operator holds the
                // date-change right.
                IsEnabled日期 = false;
            }
            交货日期 = s.交货日期;
            OutZhangInfos = new ObservableCollection<QueryZhangOutOrder>(
                piaoOutOrderZhangOutOrder.zhangOutOrder);
            // Assigned after the lines, so a later Save reuses this ticket's 订单票ID instead of
            // creating a new ticket.
            piaoOutOrder = s;
            refresh_合计();

        }



        //关闭页面
        public override bool OnEvent_关闭页()
        {
            //草稿票保存，正式票就强制关闭
            if (Is草稿票)
            {
                // Returning false keeps the page open whenever saving fails. The subscriptions
                // then stay registered, so the user can keep working.
                if (OutZhangInfos != null && OutZhangInfos.Count > 0)
                {
                    // Closing saves only as a draft (只生成草稿单). Final saving happens only through
                    // AuditPiao_Command.
                    BizResult<int> result = Save(Enum_SaveType.只生成草稿单, Is_新增票);
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return false;
                    }
                    if (result.Result_Data == 0)
                    {
                        Toast("保存草稿票失败");
                        return false;
                    }
                }
                else
                {
                    //销售订单明细为空则删除销售订单票

                    if (!Delete_票().Result_Data)
                    {
                        return false;
                    }
                }

                MessagingCenter.Send<EditPiaoOutOrderViewModel>(this, "RefreshPiaoOutNew");
            }

            // Reached for audited tickets without any save, and for drafts after a successful save
            // or delete.
            注销消息订阅();
            return true;
        }

        public override void OnEvent_请求弹出菜单列表()
        {
            
            //是草稿票才能进行删除操作
            if (Is草稿票)
            {

                // A draft offers only 删除 and an audited ticket offers only 反审核. The return below
                // keeps the second sheet from also being shown.
                Service_对话框.ActionSheet(this.GetType(), "",
                    new ActionSheetOption("删除", async () =>
                    {
                        DeletePiao_Command.Execute(null);
                    }, null));
                return;
            }

            Service_对话框.ActionSheet(this.GetType(), "",
                    new ActionSheetOption("反审核", async () =>
                    {
                        CancelAuditPiao_Command.Execute(null);
                    }, null));
        }

        //注册各个消息
        private void 注册消息订阅()
        {
            //销售订单选择商品结果
            MessagingCenter.Subscribe<OrderSelectGoodsViewModel, ObservableCollection<QueryZhangOutOrder>>(
                this, "SaveZhangOutOrder",
                async (sender, arg) =>
                {
                    if (arg == null)
                    {
                        Toast("传入明细错误");
                        return;
                    }
                    ObservableCollection<QueryZhangOutOrder> result = arg;
                    

                    // An empty batch is ignored and the totals are not recomputed.
                    if (result.Count < 1)
                    {
                        return;
                    }
                    foreach (QueryZhangOutOrder item in result)
                    {
                        

                        //集合=null，集合为空，是否包含，如果以上情况，添加一行
                        if (OutZhangInfos == null
                            || OutZhangInfos.Count == 0
                            || !Biz_所有业务.libOut_订单.is包含(new List<QueryZhangOutOrder>(OutZhangInfos), item))
                        {
                            if (OutZhangInfos == null)
                            {
                                OutZhangInfos =
                                    new System.Collections.ObjectModel.ObservableCollection<Business.QueryZhangOutOrder>();
                            }


                            OutZhangInfos.Add(item);
                        }
                        else
                        {
                            int index = Biz_所有业务.libOut_订单.getIndex(new List<QueryZhangOutOrder>(OutZhangInfos), item);
                            if (index < 0)
                            {
                                Toast("获取更新帐信息失败");
                                // Returning here skips refresh_合计, while rows merged earlier in
                                // the loop remain in the list.
                                return;
                            }
                            // Assigning by index raises a Replace change, so the bound list row
                            // refreshes.
                            OutZhangInfos[index] = item;
                        }
                    }

                    refresh_合计();

                }
                );

            //选择顾客
            MessagingCenter.Subscribe<SelectCustomerViewModel, CustomerQuery>(this,"SelectCustomer",
                async (sender, arg) =>
                {
                    Customer = arg;
                    // The salesperson is re-chosen from the new customer's 默认业务员.
                    SwitchCustomer();

                }
                );
            //删除单行销售明细
            MessagingCenter.Subscribe<EditZhangOutOrderViewModel, QueryZhangOutOrder>(this, "DeleteZhangOut",
                (sender, arg) =>
                {
                    if (OutZhangInfos == null)
                    {
                        return;
                    }
                    if (arg == null || arg.GetType() != typeof(QueryZhangOutOrder))
                    {
                        Toast("传入参数失败");
                        return;
                    }
                    // Routed through DeleteGoods_Command, which does nothing on a non-draft
                    // ticket.
                    DeleteGoods_Command.Execute(arg);
                }
                );



            //更新单行销售明细
            MessagingCenter.Subscribe<EditZhangOutOrderViewModel, QueryZhangOutOrder>(this, "SaveZhangOutOrder",
                async (sender, arg) =>
                {
                    if (arg == null || arg.GetType() != typeof(QueryZhangOutOrder))
                    {
                        Toast("传入参数失败");
                        return;
                    }
                    QueryZhangOutOrder 接收 = arg;



                    //内存处理
                    if (OutZhangInfos == null)
                    {
                        OutZhangInfos = new ObservableCollection<QueryZhangOutOrder>();
                    }
                    List<QueryZhangOutOrder> 原 = new List<QueryZhangOutOrder>();
                    原.AddRange(OutZhangInfos);
                    
                    // An edited row replaces its existing match, and a row with no match is
                    // appended, so saving an unmatched row adds it.
                    if (Biz_所有业务.libOut_订单.is包含(new List<QueryZhangOutOrder>(OutZhangInfos), 接收))
                    {
                        int index = Biz_所有业务.libOut_订单.getIndex(new List<QueryZhangOutOrder>(OutZhangInfos), 接收);
                        if (index < 0)
                        {
                            Toast("保存销售明细失败");
                            return;
                        }
                        //集合需要更新浏览器界面
                        OutZhangInfos[index] = 接收;
                    }
                    else
                    {
                        OutZhangInfos.Add(接收);
                    }

                    refresh_合计();


                }
                );
        }

        private void 注销消息订阅()
        {
            // Unsubscribing must repeat the exact sender and argument types used in 注册消息订阅,
            // otherwise the handler stays attached.
            MessagingCenter.Unsubscribe<OrderSelectGoodsViewModel, ObservableCollection<Business.QueryZhangOutOrder>>(this, "SaveZhangOutOrder");
            MessagingCenter.Unsubscribe<SelectCustomerViewModel, Business.CustomerQuery>(this, "SelectCustomer"
                );
            MessagingCenter.Unsubscribe<EditZhangOutOrderViewModel, QueryZhangOutOrder>(this, "DeleteZhangOut"
                );
            MessagingCenter.Unsubscribe<EditZhangOutOrderViewModel, QueryZhangOutOrder>(this, "SaveZhangOutOrder");
        }


        /// <summary>
        /// Approves the saved order, then clears this device's busy mark for it. If approval fails,
        /// the busy mark is left as it is. Returns whether the approval succeeded.
        /// </summary>
        private bool ShenHe_票(int 票ID)
        {
            BizResult<bool> saveresult = Biz_所有业务.libOut_订单.ShenHe_票(票ID,global_Set.Instance.benJiHao);
            if (!string.IsNullOrEmpty(saveresult.ErrorMessage))
            {
                Toast(saveresult.ErrorMessage);
                return false;
            }

            if (!saveresult.Result_Data)
            {
                Toast("审核失败");
                return false;
            }

            //投单清除忙状态
            BizResult<bool> qingchuResult = Biz_所有业务.sys_忙状态.Clear_票(
                BusyStatePiaoType.销售订单, global_Set.Instance.benJiHao, 票ID);
            if (!string.IsNullOrEmpty(qingchuResult.ErrorMessage))
            {
                Toast(qingchuResult.ErrorMessage);
            }
            return true;
        }

        //检测票是否可以保存
        private BizResult<bool> isSave()
        {
            // A ticket can be saved only when it has a customer and at least one line.
            if (Customer == null)
            {
                return new BizResult<bool>("请选择顾客", false);
            }
            //检测商品销售数
            if (OutZhangInfos == null || OutZhangInfos.Count == 0)
            {
                return new BizResult<bool>("请添加销售订单明细", false);
            }


            return new BizResult<bool>(true);
        }


        //保存票
        private BizResult<int> Save(Enum_SaveType savetype, bool is是否新增)
        {
            if (!Is草稿票)
            {
                // This is the only rejection here that carries a message; the validation failures
                // below toast and return 0 with no message.
                return new BizResult<int>("只读状态，不允许保存", 0);
            }

            BizResult<bool> isSaveResult = isSave();
            if (!string.IsNullOrEmpty(isSaveResult.ErrorMessage))
            {
                Toast(isSaveResult.ErrorMessage);
                return new BizResult<int>(0);
            }
            if (!isSaveResult.Result_Data)
            {
                Toast("不能保存草稿单");
                return new BizResult<int>(0);
            }

            //组织保存的票
            SavePiaoOutOrder p = new SavePiaoOutOrder();

            // An ID of 0 marks a ticket not yet stored. After the first save, the stub created
            // below supplies the real ID.
            p.订单票ID = piaoOutOrder == null ? 0 : piaoOutOrder.订单票ID;

            p.顾客ID = Customer.顾客ID;
            p.交货日期 = 交货日期;
            // Only the date part of the current time is recorded.
            p.录入日期 = DateTime.Now.Date;
            p.品种数 = 品种数;
            p.备注 = 备注;
            p.操作员 = global_Set.Instance.nowOperator.姓名;
            // Without a chosen salesperson, an empty name is sent.
            p.经办人 = EmployeNow == null ? "" : EmployeNow.姓名;


            //重组zhang
            IList<SaveZhangOutOrder> z = new List<SaveZhangOutOrder>();
            // Each row is mapped field by field. Only the ID, goods, price, note, quantity and
            // discount are sent, and totals are left to the business layer.
            for (int i = 0; i < OutZhangInfos.Count; i++)
            {
                QueryZhangOutOrder a = OutZhangInfos[i];
                SaveZhangOutOrder zz = new SaveZhangOutOrder();

                zz.订单帐ID = a.订单帐ID;
                zz.商品ID = a.商品ID;
                zz.售价 = a.售价;
                zz.帐备注 = a.帐备注;
                zz.数量 = a.数量;
                zz.折扣 = a.折扣;

                z.Add(zz);
            }


            BizResult<int> result = Biz_所有业务.libOut_订单.Save_票(p, z, savetype, is是否新增,
                global_Set.Instance.benJiHao);

            
            // A failed save returns as it is, without changing Is_新增票, IsShowMenu or piaoOutOrder.
            if (!string.IsNullOrEmpty(result.ErrorMessage) || result.Result_Data == 0)
            {
                return result;
            }

            // After a successful save call, later saves treat the order as existing and the menu is shown.
            Is_新增票 = false;
            IsShowMenu = true;
            // An already loaded piaoOutOrder is kept as it is, because its ID already matches the
            // saved ticket.
            if (piaoOutOrder == null)
            {
                piaoOutOrder = new PiaoOutOrder();
                piaoOutOrder.订单票ID = result.Result_Data;
            }

            return result;
        }

        //删除票
        private BizResult<bool> Delete_票()
        {
            // Without a stored ID there is nothing to delete, and this reports success.
            if (piaoOutOrder != null && piaoOutOrder.订单票ID != 0)
            {
                BizResult<bool> result = Biz_所有业务.libOut_订单.Delete_票(piaoOutOrder.订单票ID);
                if (!string.IsNullOrEmpty(result.ErrorMessage))
                {
                    Toast(result.ErrorMessage);
                    return new BizResult<bool>(false);
                }
                if (!result.Result_Data)
                {
                    Toast("删除草稿票失败");
                    return new BizResult<bool>(false);
                }

                //投单清除忙状态
                BizResult<bool> qingchuResult = Biz_所有业务.sys_忙状态.Clear_票(BusyStatePiaoType.销售订单,
                    global_Set.Instance.benJiHao, piaoOutOrder.订单票ID);
                // Unlike ShenHe_票, a failed busy-mark clear here makes the result false even
                // though the delete call already succeeded.
                if (!string.IsNullOrEmpty(qingchuResult.ErrorMessage))
                {
                    Toast(qingchuResult.ErrorMessage);
                    return new BizResult<bool>(false);
                }
                return new BizResult<bool>(true);
            }
            return new BizResult<bool>(true);
            
        }

        //刷新合计金额和合计品种数
        private void refresh_合计()
        {
            // Resetting first means a null collection shows zero totals. The amount itself is
            // computed by get_总订单金额 over a copy of the rows.
            品种数 = 0;
            金额 = 0;
            if (OutZhangInfos != null)
            {
                品种数 = OutZhangInfos.Count;
                金额 = Biz_所有业务.libOut_订单.get_总订单金额(new List<QueryZhangOutOrder>(OutZhangInfos));

            }
        }

        //切换顾客
        private void SwitchCustomer()
        {
            if (Customer == null)
            {
                return;
            }
            Employee result = Biz_所有业务.doc_员工.get_员工_By_姓名(new List<Employee>(Employes), Customer.默认业务员);
            // Falls back to the first salesperson when the customer's 默认业务员 is not in the list, or
            // when the customer is named "默认顾客".
            if (result == null|| Customer.顾客名称.Equals("默认顾客"))
            {
                //默认员工
                EmployeNow = Employes[0];
            }
            else
            {
                //顾客员工
                EmployeNow = result;
            }
        }
    }
}
