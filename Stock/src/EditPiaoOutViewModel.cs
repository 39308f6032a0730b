/*
 * Backs a Xamarin.Forms page that creates or edits one sales ticket, made of a header plus a list
 * of line items. InitializeAsync loads operators, warehouses and the default customer, then either
 * shows a ticket passed in or starts a new draft, and subscribes to MessagingCenter messages from
 * the customer picker, line editor, goods picker and payment window. Commands that change lines,
 * save or start an audit run only while Is草稿票 is true; copy and reverse-audit run only while it is
 * false. An audit saves the draft and opens the payment window, and that window's "AuditPiaoOut"
 * reply completes the audit and closes the page. Subscriptions are removed by do_注销消息, which runs
 * on delete, after an audit completes and in OnEvent_关闭页.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;
using Acr.UserDialogs;
using Frame;
using Business;
using Business.公共;
using static Business.Biz_所有业务;
using static Stock.EditZhangOutViewModel;
using static Stock.PiaoOutSelectGoodsViewModel;
using static Frame.Service_导航;
using static Frame.ToolHepler;

namespace Stock
{
    /// <summary>
    /// Is草稿票 and Is_新增票 together track the ticket's stage: a new unsaved draft has both true, a
    /// saved draft has only Is草稿票 true, and an audited ticket has both false.
    /// </summary>
    public class EditPiaoOutViewModel : ViewModelBase
    {
        #region ICommand
        #region 界面功能
        /// <summary>
        /// 选择顾客的命令，只有草稿状态下才能改变顾客
        /// </summary>
        public ICommand ChooseCustomer_Command { get => new Command(async obj =>
        {
            if (!Is草稿票) return;
            // Changing the customer is refused once any line exists, because every line was picked
            // with the current customer's ID passed to the goods picker and the line editor.
            if (OutZhangInfos != null && OutZhangInfos.Count != 0)
            {
                base.Toast("有销售明细不允许切换顾客");
                return;
            }
            // The chosen customer comes back through the "SelectCustomer" subscription, which sets
            // Customer and picks the salesperson again.
            await Service_导航.ShowDialog(typeof(SelectCustomerViewModel), null, "");
        }); }
        /// <summary>
        /// 审核收款命令
        /// </summary>
        public ICommand AuditPiao_Command { get => new Command(obj =>
        {
            if (!Is草稿票) return;
            if (!sys_操作员.isHaveRight_业务_单据审核权())
            {
                base.Toast("没有单据审核权，不能审核");
                return;
            }
            // The loading dialog is disposed by the using block inside the task, so it closes on
            // every return path of the audit work.
            var progress = Acr.UserDialogs.UserDialogs.Instance.Loading("加载中···");
            // The save, the permission check and the reload run on a separate task, and the steps
            // that touch bound properties or navigation are sent back to the main thread.
            var task = new Task(async () =>
            {
                using (progress)
                {
                    //1.先保存草稿票
                    var saleId = Save(Enum_SaveType.正常单据, Is_新增票);
                    // Save has already shown a toast for most of its failures and returns
                    // Result_Data 0 with no ErrorMessage, so both checks are needed. A successful
                    // first save clears Is_新增票, so a retried audit updates the same ticket instead
                    // of inserting it again.
                    if (!String.IsNullOrEmpty(saleId.ErrorMessage))
                    {
                        base.Toast(saleId.ErrorMessage);
                        return;
                    }
                    if (saleId.Result_Data == 0)
                    {
                        base.Toast("保存草稿票失败");
                        return;
                    }
                    //2.检查没进价销售权
                    if (!sys_操作员.isHaveRight_业务_低于进价销售权())
                    {
                        // Lines with 赠品标志 equal to 1 are exempt. For example, a line with 进价 10
                        // and 卖价 8 stops the audit for an operator without the below-cost right.
                        // The draft stays saved in that case.
                        foreach (var zhang in OutZhangInfos)
                        {
                            if (zhang.赠品标志 != 1)
                                if (zhang.进价 > zhang.卖价)
                                {
                                    base.Toast("没有低于进价销售权," + zhang.品名 + "的进价低于售价,不允许审核收款!");
                                    return;
                                }
                        }
                    }
                    //3.获取销售单
                    var piaoOutZhangOut = libOut_查询.Query_一张销售单(saleId.Result_Data);
                    if (!String.IsNullOrEmpty(piaoOutZhangOut.ErrorMessage))
                    {
                        base.Toast(piaoOutZhangOut.ErrorMessage);
                        return;
                    }
                    // show_票帐 assigns bound properties, so it runs on the main thread. This also
                    // puts the saved 销售票ID into outpiao.
                    MainThread.BeginInvokeOnMainThread(() => { show_票帐(piaoOutZhangOut.Result_Data); });
                    // The whole sale amount is due, and it is recorded as one ticket entry that
                    // covers all of 销售金额. The customer's prepaid balance is passed along with it.
                    var 付款实始化 = new 收付款_窗口传参();
                    付款实始化.关联单位ID = piaoOutZhangOut.Result_Data.piao.顾客ID;
                    付款实始化.单位名称 = piaoOutZhangOut.Result_Data.customer.顾客名称;
                    付款实始化.预收付金额 = piaoOutZhangOut.Result_Data.customer.预收款;
                    付款实始化.总应收付金额 = piaoOutZhangOut.Result_Data.piao.销售金额;
                    付款实始化.Add票(new 收付款_采购销售票()
                    {
                        收付款金额 = piaoOutZhangOut.Result_Data.piao.销售金额,
                        票ID = piaoOutZhangOut.Result_Data.piao.销售票ID,
                    });
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        // The audit is not finished here. It completes in the "AuditPiaoOut"
                        // subscription when the payment window replies.
                        await Service_导航.ShowWindows(typeof(PayOutLibViewModel), 付款实始化, false, "销售收款");
                    });
                }
            });
            task.Start();
        });  }
        /// <summary>
        /// 修改明细的命令
        /// </summary>
        public ICommand EditGoods_Command { get => new Command(async obj =>
        {
            if (!Is草稿票) return;
            // The exact type must match, so a subclass instance is ignored, just like null.
            if (obj == null || obj.GetType() != typeof(ZhangOutQuery)) return;
            var e = new EditZhangOutParameter();
            // A clone is edited so the listed line stays unchanged until the editor sends
            // "EditZhangOut", which then replaces the line at the index that matches its Guid.
            e.zhangOut = (ZhangOutQuery)((ZhangOutQuery)obj).Clone();
            e.顾客ID = Customer.顾客ID;
            await Service_导航.ShowDialog(typeof(EditZhangOutViewModel), e, "");
        }); }
        /// <summary>
        /// 增加明细进销售明细
        /// </summary>
        public ICommand AddGoods_Command { get => new Command(async obj =>
        {
            if (!Is草稿票) return;
            if (Customer == null)
            {
                base.Toast("请先选择顾客");
                return;
            }
            // LibNow is normally the "(全部仓库)" entry with 仓库ID 0 that InitializeAsync selects, so
            // this check only fails if nothing has been chosen.
            if (LibNow == null)
            {
                base.Toast("请选择仓库");
                return;
            }
            var s = new Initparameter();
            s.仓库ID = LibNow.仓库ID;
            s.顾客ID = Customer.顾客ID;
            s.选择商品类型 = SelectGoodsType.销售出库;
            // Picked lines come back as a collection on the goods picker's "EditZhangOut" message.
            await Service_导航.ShowWindows(typeof(PiaoOutSelectGoodsViewModel), s, false, "选择商品");
        });  }
        /// <summary>
        /// 删除明细的命令
        /// </summary>
        public ICommand DeleteGoods_Command { get => new Command(obj =>
        {
            if (!Is草稿票) return;
            if (obj == null || obj.GetType() != typeof(ZhangOutQuery)) return;
            // The line is looked up again by its Guid, so an object sent back by the line editor
            // still removes the line that is shown in the list.
            var e = libOut_查询.Get_ZhangOutQuery(new List<ZhangOutQuery>(this.OutZhangInfos), ((ZhangOutQuery)obj).Guid);
            if (e != null)
            {
                OutZhangInfos.Remove(e);
            }
            // Totals are refreshed even when no matching line was found.
            refresh_合计();
        }); }
        /// <summary>
        /// 删除票的命令
        /// </summary>
        public ICommand DeletePiao_Command { get => new Command(async obj =>
        {
            if (!Is草稿票) return;
            var add = await ShowConfirmAsync("确认删除票吗?", "提示", "确认", "取消");
            if (!add) return;
            // For a ticket that was never saved (no outpiao or ID 0), Delete_票 reports success
            // without calling the server, so the page just closes.
            var e = Delete_票();
            if (e.Result_Data)
            {
                MessagingCenter.Send(this, "RefreshPiaoOutNew");
                // Unsubscribing before the window closes stops this instance from handling any
                // more picker or payment messages.
                do_注销消息();
                await Frame.Service_导航.CloseWindows();
            }
        }); }
        /// <summary>
        /// 复制票的命令
        /// </summary>
        public ICommand CopyPiao_Command { get => new Command(async obj =>
        {
            // Only an audited ticket with a stored ID can be copied.
            if (Is草稿票) return;
            if (this.outpiao.销售票ID == 0) return;
            var add = await ShowConfirmAsync("确定复制当前票吗?", "提示", "确定", "取消");
            if (!add)
                return;
            // The copy is made under the logged-in operator's ID. It is not opened here; the list
            // is refreshed and this page closes.
            var copy = libOut_编辑.Copy_票(this.outpiao.销售票ID, global_Set.Instance.nowOperator.操作员ID);
            if (!String.IsNullOrEmpty(copy.ErrorMessage))
            {
                base.Toast(copy.ErrorMessage);
                return;
            }
            MessagingCenter.Send(this, "RefreshPiaoOutNew");
            ClosingWindows_Command.Execute(null);
        }); }
        /// <summary>
        /// 反审核票
        /// </summary>
        public ICommand CancelAuditPiao_Command { get => new Command(async obj =>
        {
            if (Is草稿票) return;
            if (this.outpiao.销售票ID == 0) return;
            if (!sys_操作员.isHaveRight_业务_单据反审核权())
            {
                base.Toast("没有单据反审核权,不能反审核");
                return;
            }
            var add = await ShowConfirmAsync("确定反审核吗?", "提示", "确定", "取消");
            if (!add)
                return;
            // Reversing the audit changes data in more than one list, so three refresh messages
            // are sent before the page closes.
            var 再添加 = libOut_编辑.FanShenHe_票(this.outpiao.销售票ID);
            if (!String.IsNullOrEmpty(再添加.ErrorMessage))
            {
                base.Toast(再添加.ErrorMessage);
                return;
            }
            MessagingCenter.Send(this, "RefreshMainFromPiaoOut");
            MessagingCenter.Send(this, "RefreshPiaoOutNew");
            MessagingCenter.Send(this, "RefreshPiaoOutOld");
            ClosingWindows_Command.Execute(null);
        }); }
        /// <summary>
        /// 打印票的命令
        /// </summary>
        public ICommand Print_Command { get => new Command(async obj =>
        {
            // Printing needs a loaded ticket with at least one line, so a new ticket that has not
            // been saved cannot be printed.
            if (outpiao == null || this.OutZhangInfos == null || this.OutZhangInfos.Count == 0)
            {
                base.Toast("销售票帐错误，不能打印");
                return;
            }
            if (global_Set.Instance.printerConfig == null)
            {
                base.Toast("请先设置打印机");
                return;
            }
            // The change is the tendered amount minus the amount due. For example, 收银 100 and 收款额
            // 86.5 print 13.5 as 找零.
            decimal 收银 = outpiao.收银 - outpiao.收款额;
            DataType 转换 = new DataType();
            PrintUntil printUntil = null;
            printUntil = new PrintUntil(global_Set.Instance.printerConfig);
            printUntil.addItem("日期", outpiao.日期.ToString());
            printUntil.addItem("票号", outpiao.票号);
            printUntil.addItem("顾客", this.Customer.顾客名称);
            foreach (var add in OutZhangInfos)
            {
                var item = (ZhangOutQuery)add;
                // This sets "无" on the line object in the bound list itself, not on a copy.
                if (item.条码 == null) item.条码 = "无";
                printUntil.addItem(item.品名, item.卖价, item.数量, item.单位, item.条码);
            }
            printUntil.addItem("合计", 转换.string_from_decimal(outpiao.销售金额) + "元", "抹零", 转换.string_from_decimal(outpiao.优惠额) + "元");
            printUntil.addItem("应收", 转换.string_from_decimal(outpiao.收款额) + "元", "实收", 转换.string_from_decimal(outpiao.收银) + "元");
            printUntil.addItem("找零", 转换.string_from_decimal(收银) + "元", "积分", 转换.string_from_decimal(outpiao.本次积分));
            printUntil.addItem("收款员", outpiao.收款员, "预收款余额", 转换.string_from_decimal(this.Customer.预收款) + "元");
            base.Toast("正在打印请稍等...");
            // The formatted output from Print is handed to whatever IDevice implementation is
            // registered; if none is, nothing is sent.
            var msg = printUntil.Print();
            IDevice bluetooth = Get_接口对应的实例<IDevice>();
            if (bluetooth != null)
                await bluetooth.GetBlueList(global_Set.Instance.printerConfig, msg);
        }); }
        #endregion
        #endregion

        #region 绑定的数据
        private DateTime _PiaoDate;
        /// <summary>
        /// 销售日期
        /// </summary>
        public DateTime PiaoDate
        {
            get { return _PiaoDate; }
            set { _PiaoDate = value; OnPropertyChanged("PiaoDate"); }
        }

        private CustomerQuery _customer;
        /// <summary>
        /// 顾客
        /// </summary>
        public CustomerQuery Customer
        {
            get { return _customer; }
            set { _customer = value; OnPropertyChanged("Customer"); }
        }
        /// <summary>
        /// 操作员列表
        /// </summary>
        private ObservableCollection<Employee> _employes;

        public ObservableCollection<Employee> Employes
        {
            get { return _employes; }
            set { _employes = value; OnPropertyChanged("Employes"); }
        }

        /// <summary>
        /// 当前操作员
        /// </summary>
        private Employee _employeNow;

        public Employee EmployeNow
        {
            get { return _employeNow; }
            set { _employeNow = value; OnPropertyChanged("EmployeNow"); }
        }

        private ObservableCollection<Lib> _libs;
        /// <summary>
        /// 仓库列表
        /// </summary>
        public ObservableCollection<Lib> Libs
        {
            get { return _libs; }
            set { _libs = value; OnPropertyChanged("Libs"); }
        }
        private Lib _libNow;

        public Lib LibNow
        {
            get { return _libNow; }
            set { _libNow = value; OnPropertyChanged("LibNow"); }
        }

        /// <summary>
        /// Gates every command and the menu choice. show_票帐 sets it from 票状态, a new ticket starts
        /// as true, and a completed audit sets it to false.
        /// </summary>
        private bool _Is草稿票;
        /// <summary>
        /// 是草稿票
        /// </summary>
        public bool Is草稿票
        {
            get { return _Is草稿票; }
            set { _Is草稿票 = value;OnPropertyChanged("Is草稿票"); }
        }
        /// <summary>
        /// show_票帐 can replace this with a new collection, so code must not keep a reference to an
        /// older one.
        /// </summary>
        private ObservableCollection<ZhangOutQuery> _outZhangInfos;

        public ObservableCollection<ZhangOutQuery> OutZhangInfos
        {
            get { return _outZhangInfos; }
            set { _outZhangInfos = value; OnPropertyChanged("OutZhangInfos"); }
        }
        /// <summary>
        /// Stays null for a new ticket until the first successful Save, which creates a PiaoOut
        /// that holds only the new 销售票ID.
        /// </summary>
        private PiaoOut _outpiao;

        public PiaoOut outpiao
        {
            get { return _outpiao; }
            set { _outpiao = value; OnPropertyChanged("outpiao"); }
        }

        private bool _IsEnabled日期;
        /// <summary>
        /// 是否允许键入日期
        /// </summary>
        public bool IsEnabled日期
        {
            get { return _IsEnabled日期; }
            set{ _IsEnabled日期 = value;OnPropertyChanged("IsEnabled日期"); }
        }

        /// <summary>
        /// Turned off in chain mode and for tickets that are not drafts.
        /// </summary>
        private bool _IsEnabled仓库;

        public bool IsEnabled仓库
        {
            get { return _IsEnabled仓库; }
            set { _IsEnabled仓库 = value;OnPropertyChanged("IsEnabled仓库"); }
        }
        /// <summary>
        /// 品种数 and 金额 are only ever set by refresh_合计, which runs after each change to the lines.
        /// </summary>
        private int _品种数;

        public int 品种数
        {
            get { return _品种数; }
            set { _品种数 = value; OnPropertyChanged("品种数"); }
        }
        private decimal _金额;

        public decimal 金额
        {
            get { return _金额; }
            set { _金额 = value; OnPropertyChanged("金额"); }
        }
        private string _备注;

        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged("备注"); }
        }
        /// <summary>
        /// Passed to the save call as the insert-or-update flag and cleared after the first
        /// successful save.
        /// </summary>
        private bool _Is_新增票;
        /// <summary>
        /// 是不是添加票
        /// </summary>
        public bool Is_新增票
        {
            get { return _Is_新增票; }
            set { _Is_新增票 = value; OnPropertyChanged("Is_新增票"); }
        }
        #endregion

        #region 实现的功能
        /// <summary>
        /// 刷新界面
        /// </summary>
        /// <param name="navigationData"></param>
        public override void InitializeAsync(object navigationData)
        {
            // Date editing depends on the operator's right, and show_票帐 turns it off again for
            // tickets that are not drafts.
            IsEnabled日期 = sys_操作员.isHaveRight_业务_日期修改权();
            IsEnabled仓库 = true;
            //加载操作员列表
            var getOper = doc_员工.Query_员工(EmployeeType.所有操作员);
            // Any early return here skips the subscriptions at the end, so the page then gets no
            // picker or payment messages.
            if (!String.IsNullOrEmpty(getOper.ErrorMessage))
            {
                base.Toast(getOper.ErrorMessage);
                return;
            }
            Employes = new ObservableCollection<Employee>(getOper.Result_Data);
            if (Employes != null && Employes.Count != 0)
            {
                EmployeNow = Employes[0];
            }
            // If Customer is still null at this point, SwitchCustomer returns at once.
            SwitchCustomer();
            Libs = new ObservableCollection<Lib>(doc_仓库.Query_非停用(global_Set.Instance.libList));
            if (Libs == null)
            {
                Libs = new ObservableCollection<Lib>();
            }
            // The all-warehouses entry with ID 0 is appended last, and the next step selects the
            // last entry, so it is the default choice.
            Libs.Add(new Lib()
            {
                仓库名称 = "(全部仓库)",
                仓库ID = 0,
            });
            if (Libs != null && Libs.Count != 0)
            {
                LibNow = Libs[Libs.Count - 1];
            }
            // In chain mode the warehouse is fixed to the configured ID and cannot be changed.
            if (global_Set.Instance.ChainModeLibID != 0)
            {
                IsEnabled仓库 = false;
                LibNow = doc_仓库.Query_仓库_By仓库ID(Libs, global_Set.Instance.ChainModeLibID);
            }
            PiaoDate = DateTime.Now.Date;
            var getMorenCustomer = doc_顾客.Query_默认顾客();
            if (!String.IsNullOrEmpty(getMorenCustomer.ErrorMessage))
            {
                base.Toast(getMorenCustomer.ErrorMessage);
                return;
            }
            // For a new ticket the default customer is set after SwitchCustomer has run, so
            // EmployeNow stays at the first operator.
            Customer = getMorenCustomer.Result_Data;
            // Only this exact type opens an existing ticket. Any other non-null argument leaves
            // both Is草稿票 and Is_新增票 false.
            if (navigationData!=null&&navigationData.GetType()==typeof(PiaoOutZhangOutCustomerQuery))
            {
                this.Is_新增票 = false;
                this.IsShowMenu = true;
                show_票帐((PiaoOutZhangOutCustomerQuery)(navigationData));
            }
            else if(navigationData==null)
            {
                // A new ticket is a draft, and its menu stays hidden until the first save turns
                // IsShowMenu on.
                Is_新增票 = Is草稿票 = true;
                IsShowMenu = false;
            }
            do_接收消息_选择供应商_删除帐_保存帐_审核收款();
        }
        /// <summary>
        /// 菜单列表
        /// </summary>
        public override void OnEvent_请求弹出菜单列表()
        {
            // Drafts offer print and delete. Audited tickets offer copy, print and reverse audit,
            // and each option calls the matching command.
            if (Is草稿票)
            {
                Service_对话框.ActionSheet(this.GetType(),"",new ActionSheetOption("打印",async ()=> 
                {
                    Print_Command.Execute(null);
                }), new ActionSheetOption("删除草稿", async () =>
                {
                    DeletePiao_Command.Execute(null);
                }));
            }
            else
            {
                Service_对话框.ActionSheet(this.GetType(), "", new ActionSheetOption("复制票", async () =>
                {
                    CopyPiao_Command.Execute(null);
                }), new ActionSheetOption("打印", async () =>
                {
                    Print_Command.Execute(null);
                }),new ActionSheetOption("反审核",async ()=> {
                    CancelAuditPiao_Command.Execute(null);
                }));
            }
        }
        /// <summary>
        /// 关闭页面
        /// </summary>
        /// <returns></returns>
        public override bool OnEvent_关闭页()
        {
            // Returning false keeps the page open. That happens when deleting an empty draft or
            // saving a non-empty draft fails.
            if (Is草稿票)
            {
                if (OutZhangInfos == null || OutZhangInfos.Count == 0)
                {
                    // A draft with no lines is deleted rather than saved. Save would refuse an
                    // empty list anyway.
                    if (!Delete_票().Result_Data)
                        return false;
                }
                else
                {
                    // A non-empty draft is saved with the 草稿 type each time the page closes, so
                    // edits are kept without an audit.
                    var save = Save(Enum_SaveType.草稿,Is_新增票);
                    if (!String.IsNullOrEmpty(save.ErrorMessage))
                    {
                        base.Toast(save.ErrorMessage);
                        return false;
                    }
                    if (save.Result_Data == 0)
                    {
                        base.Toast("保存草稿票失败");
                        return false;
                    }
                }
                MessagingCenter.Send(this, "RefreshPiaoOutNew");
            }
            do_注销消息();
            return true;
        }
        /// <summary>
        /// 显示一张销售票帐
        /// </summary>
        /// <param name="piaoOutZhangOut"></param>
        private bool show_票帐(PiaoOutZhangOutCustomerQuery piaoOutZhangOut)
        {
            // Fills every bound field from a loaded ticket. It is used when an existing ticket is
            // opened and again after the audit step saves and reloads.
            var piao = piaoOutZhangOut.piao;
            // A fresh customer object holds only ID, name and prepaid balance, so fields such as
            // the default salesperson are not carried over from the loaded ticket.
            Customer = new CustomerQuery();
            Customer.顾客ID = piaoOutZhangOut.customer.顾客ID;
            Customer.顾客名称 = piaoOutZhangOut.customer.顾客名称;
            Customer.预收款 = piaoOutZhangOut.customer.预收款;
            //如果操作员列表已到底账里的操作员，则选择查询出的操作员
            Employee iOperNow = doc_员工.get_员工_By_姓名(new List<Employee>(Employes), piao.业务员);
            // The salesperson is matched by name; if no operator has that name, the current choice
            // is kept.
            if (iOperNow != null)
                EmployeNow = iOperNow;
            Lib iLib = doc_仓库.get_仓库_By_仓库ID(new List<Lib>(Libs), piao.仓库ID);
            if (iLib != null)
                LibNow = iLib;
            备注 = piao.备注;
            // Only the exact status text "草稿" counts as a draft; any other status makes the page
            // read-only.
            Is草稿票 = (piao.票状态 == "草稿" ? true : false);
            if (!Is草稿票)
            {
                IsEnabled日期 = false;
                IsEnabled仓库 = false;
            }
            PiaoDate = piao.日期;
            // A new collection is made from the loaded lines, so later edits change this list and
            // not the query result.
            OutZhangInfos = new ObservableCollection<ZhangOutQuery>(piaoOutZhangOut.zhang);
            this.outpiao = piao;
            refresh_合计();
            return true;
        }
        /// <summary>
        /// 删除草稿票
        /// </summary>
        /// <returns></returns>
        private BizResult<bool> Delete_票()
        {
            // Only a ticket stored with a non-zero ID needs a server delete; otherwise the result
            // is true with nothing to do.
            if (this.outpiao != null && this.outpiao.销售票ID != 0)
            {
                var iDelPiao = libOut_编辑.Delete_票(this.outpiao.销售票ID);
                if (!String.IsNullOrEmpty(iDelPiao.ErrorMessage))
                {
                    base.Toast(iDelPiao.ErrorMessage);
                    return new BizResult<bool>(false);
                }
                if (!iDelPiao.Result_Data)
                {
                    base.Toast("删除草稿票失败");
                    return new BizResult<bool>(false);
                }
                // After a delete succeeds, the busy record for this ticket under this machine's
                // number is cleared. A failure here still returns false, although the ticket is
                // already deleted.
                var strInfo = sys_忙状态.Clear_票(BusyStatePiaoType.票帐业务, global_Set.Instance.benJiHao, this.outpiao.销售票ID);
                if (!String.IsNullOrEmpty(strInfo.ErrorMessage))
                {
                    base.Toast(strInfo.ErrorMessage);
                    return new BizResult<bool>(false);
                }
                return new BizResult<bool>(true);
            }
            return new BizResult<bool>(true);
        }
        /// <summary>
        /// 检查是否正确
        /// </summary>
        /// <returns></returns>
        private BizResult<bool> isSave()
        {
            // The checks run in order, and the first one that fails supplies the message.
            if (Customer == null)
                return new BizResult<bool>("请选择顾客", false);
            if (OutZhangInfos == null && this.OutZhangInfos.Count == 0)
                return new BizResult<bool>("请添加销售明细", false);
            // DateTime.MinValue is the default of an unset date.
            if (PiaoDate == DateTime.MinValue)
                return new BizResult<bool>("请选择日期", false);
            if (LibNow==null)
            {
                return new BizResult<bool>("请选择仓库");
            }
            return new BizResult<bool>(true);
        }
        /// <summary>
        /// 保存票
        /// </summary>
        /// <param name="savetype"></param>
        private BizResult<int> Save(Enum_SaveType savetype,bool is是否新增)
        {
            // Empty lists and validation failures return 0 with no ErrorMessage after showing a
            // toast; only the read-only case and server errors carry ErrorMessage.
            if (OutZhangInfos == null || OutZhangInfos.Count == 0)
            {
                base.Toast("请添加商品");
                return new BizResult<int>(0);
            }
            if (!Is草稿票)
            {
                return new BizResult<int>("只读状态，不允许保存", 0);
            }
            var iSave = isSave();
            if (!String.IsNullOrEmpty(iSave.ErrorMessage))
            {
                base.Toast(iSave.ErrorMessage);
                return new BizResult<int>(0);
            }
            if (!iSave.Result_Data)
            {
                base.Toast("不能保存草稿单");
                return new BizResult<int>(0);
            }
            var piao = new SavePiaoOut();
            // ID 0 marks a ticket that has never been stored.
            piao.销售票ID = this.outpiao == null ? 0 : this.outpiao.销售票ID;
            piao.销售方式 = "销售出库";
            piao.日期 = PiaoDate;
            // 操作员 is the logged-in operator and 业务员 is the chosen salesperson, sent as an empty
            // string when none is chosen.
            piao.操作员 = global_Set.Instance.nowOperator.姓名;
            piao.业务员 = EmployeNow == null ? "" : EmployeNow.姓名;
            piao.备注 = 备注;
            piao.仓库ID = LibNow.仓库ID;
            // 0 when chain mode is off.
            piao.强制仓库ID = global_Set.Instance.ChainModeLibID;
            piao.顾客ID = Customer.顾客ID;
            // This counts lines, not distinct goods, so two lines for one item give 2.
            piao.品种数 = OutZhangInfos.Count;
            IList<SaveZhangOut> 销售帐 = new List<SaveZhangOut>();
            // Only the listed fields are sent; display fields such as 品名 and 条码 are not saved from
            // here.
            foreach (var item in OutZhangInfos)
            {
                var zhang = new SaveZhangOut();
                zhang.销售帐ID = item.销售帐ID;
                zhang.仓库ID = item.仓库ID;
                zhang.利润 = item.利润;
                zhang.卖价 = item.卖价;
                zhang.商品ID = item.商品ID;
                zhang.帐备注 = item.帐备注;
                zhang.序列号 = item.序列号;
                zhang.成本金额 = item.成本金额;
                zhang.批号 = item.批号;
                zhang.折扣 = item.折扣;
                zhang.数量 = item.数量;
                zhang.有效期 = item.有效期;
                zhang.赠品标志 = item.赠品标志;
                zhang.进价 = item.进价;
                zhang.销售金额 = item.销售金额;
                zhang.帐供应商ID = item.帐供应商ID;
                销售帐.Add(zhang);
            }
            // The save call reports success through this ref value. When it stays 0, the save is
            // treated as failed whatever iresult holds.
            var showError=0;
            var iresult=libOut_编辑.Save_票(piao, 销售帐, savetype, is是否新增, global_Set.Instance.benJiHao, ref showError);
            if (showError == 0)
            {
                base.Toast("保存失败");
                return new BizResult<int>(0);
            }
            if (!String.IsNullOrEmpty(iresult.ErrorMessage))
            {
                base.Toast(iresult.ErrorMessage);
                // When the server returns an error message, the page is closed as well as
                // returning 0.
                Frame.Service_导航.CloseWindows();
                return new BizResult<int>(0);
            }
            // From now on the ticket counts as stored, so the next save updates it instead of
            // inserting it.
            Is_新增票 = false;
            this.IsShowMenu = true;
            // When outpiao is null, it is created holding only the returned ID, so later saves,
            // deletes and the audit all use this ticket.
            if (outpiao == null)
            {
                outpiao = new PiaoOut();
                outpiao.销售票ID = iresult.Result_Data;
            }
            return iresult;
        }
        /// <summary>
        /// 注销消息中心
        /// </summary>
        private void do_注销消息()
        {
            // Called from the delete, audit-complete and close paths so this instance stops
            // handling messages from other pages.
            MessagingCenter.Unsubscribe<SelectCustomerViewModel, CustomerQuery>(this, "SelectCustomer");
            MessagingCenter.Unsubscribe<EditZhangOutViewModel, ZhangOutQuery>(this, "DeleteZhangOut");
            MessagingCenter.Unsubscribe<EditZhangOutViewModel, ZhangOutQuery>(this, "EditZhangOut");
            MessagingCenter.Unsubscribe<PiaoOutSelectGoodsViewModel, ZhangOutQuery>(this, "EditZhangOut");
            MessagingCenter.Unsubscribe<PayOutLibViewModel, Sale_ShouKuan>(this, "AuditPiaoOut");
        }
        /// <summary>
        /// 接收消息：选择顾客，删除帐，保存帐，审核收款
        /// </summary>
        private void do_接收消息_选择供应商_删除帐_保存帐_审核收款()
        {
            #region 选择顾客
            // A picked customer replaces Customer, and the salesperson is then chosen again from
            // that customer's default.
            MessagingCenter.Subscribe<SelectCustomerViewModel, CustomerQuery>(this, "SelectCustomer", async (sender, arg) =>
            {
                Customer = arg;
                SwitchCustomer();
            });
            #endregion

            #region 接收消息:删除帐
            // The delete is passed on to DeleteGoods_Command, so it only takes effect while the
            // ticket is a draft.
            MessagingCenter.Subscribe<EditZhangOutViewModel, ZhangOutQuery>(this, "DeleteZhangOut", (sender, arg) =>
            {
                if (OutZhangInfos == null) return;
                if (arg == null || arg.GetType() != typeof(ZhangOutQuery))
                {
                    base.Toast("传入参数失败");
                    return;
                }
                DeleteGoods_Command.Execute(arg);
            });
            #endregion

            #region 接收消息：保存帐
            //编辑修改
            MessagingCenter.Subscribe<EditZhangOutViewModel, ZhangOutQuery>(this, "EditZhangOut", async (sender, arg) =>
            {
                // A line whose Guid is already listed replaces that entry; any other line is
                // appended.
                if (arg == null || arg.GetType() != typeof(ZhangOutQuery))
                {
                    base.Toast("传入参数失败");
                    return;
                }
                var iZhang = arg;
                if (OutZhangInfos==null)
                OutZhangInfos = new ObservableCollection<ZhangOutQuery>();
                if (libOut_查询.Is包含(new List<ZhangOutQuery>(OutZhangInfos), iZhang.Guid))
                {
                    int index = libOut_查询.GetIndex(new List<ZhangOutQuery>(OutZhangInfos), iZhang);
                    if (index < 0)
                    {
                        base.Toast("保存销售明细失败");
                        return;
                    }
                    OutZhangInfos[index] = iZhang;
                }
                else
                {
                    OutZhangInfos.Add(iZhang);
                }
                refresh_合计();
            });
            //选择商品
            MessagingCenter.Subscribe<PiaoOutSelectGoodsViewModel, ObservableCollection<ZhangOutQuery>>(this, "EditZhangOut", async (sender, arg) =>
            {
                // Each incoming line with a new Guid is appended, and one with a listed Guid
                // replaces that entry. An index failure stops the loop, so earlier lines are kept
                // but the totals are not refreshed.
                if (arg == null)
                {
                    base.Toast("传入明细错误");
                    return;
                }
                var zhangInfos = arg;
                // An empty selection changes nothing and skips the totals refresh.
                if (zhangInfos.Count < 1) return;
                foreach (ZhangOutQuery item in zhangInfos)
                {
                    if (OutZhangInfos == null || OutZhangInfos.Count == 0 || !libOut_查询.Is包含(new List<ZhangOutQuery>(OutZhangInfos), item.Guid))
                    {
                        if (OutZhangInfos==null)
                        OutZhangInfos = new ObservableCollection<ZhangOutQuery>();
                        OutZhangInfos.Add(item);
                        continue;
                    }
                    int index = libOut_查询.GetIndex(new List<ZhangOutQuery>(OutZhangInfos), item);
                    if (index < 0)
                    {
                        base.Toast("获取更新帐信息失败");
                        return;
                    }
                    OutZhangInfos[index] = item;
                }
                refresh_合计();
            });
            #endregion

            #region 接收消息：审核收款
            //收款
            MessagingCenter.Subscribe<PayOutLibViewModel, Sale_ShouKuan>(this, "AuditPiaoOut", async (sender, arg) =>
            {
                // This completes the audit that AuditPiao_Command started, using the 销售票ID that
                // its save put into outpiao.
                if (arg == null || arg.GetType() != typeof(Sale_ShouKuan))
                {
                    return;
                }
                Sale_ShouKuan add = arg;
                // The payment record takes the ticket's date, not the date the payment window was
                // used.
                add.日期 = this.PiaoDate;
                var shenhe = libOut_编辑.ShenHe_票(this.outpiao.销售票ID, add, global_Set.Instance.benJiHao);
                if (!String.IsNullOrEmpty(shenhe.ErrorMessage))
                {
                    base.Toast(shenhe.ErrorMessage);
                    return;
                }
                if (!shenhe.Result_Data)
                {
                    base.Toast("审核销售单失败");
                    return;
                }
                base.Toast("审核销售票成功");
                // The ticket becomes read-only before the busy state is cleared, so a failure
                // after this point still leaves it read-only and the page open.
                Is草稿票 = false;
                //取消忙状态
                var clearBusy = sys_忙状态.Clear_票(BusyStatePiaoType.票帐业务, global_Set.Instance.benJiHao, this.outpiao.销售票ID);
                if (!String.IsNullOrEmpty(clearBusy.ErrorMessage))
                {
                    base.Toast(clearBusy.ErrorMessage);
                    return;
                }
                if (!clearBusy.Result_Data)
                {
                    base.Toast("取消忙状态失败");
                    return;
                }
                // The same three refresh messages as a reverse audit, since an audit changes data
                // in several lists.
                MessagingCenter.Send(this, "RefreshMainFromPiaoOut");
                MessagingCenter.Send(this, "RefreshPiaoOutNew");
                MessagingCenter.Send(this, "RefreshPiaoOutOld");
                do_注销消息();
                await Frame.Service_导航.CloseWindows();
            });
            #endregion
        }
        /// <summary>
        /// 在切换客户之后
        /// </summary>
        private void SwitchCustomer()
        {
            if (Customer == null)
            {
                return;
            }
            // Looks up the customer's 默认业务员 by name. If there is no match, or the customer is
            // "默认顾客", the first operator is used instead.
            Employee Iop= doc_员工.get_员工_By_姓名(Employes, Customer.默认业务员);
            if (Iop==null || Customer.顾客名称.Equals("默认顾客"))
            {
                EmployeNow = Employes[0];
                return;
            }
            EmployeNow = Iop;
        }
        /// <summary>
        /// 刷新品种数，金额
        /// </summary>
        private void refresh_合计()
        {
            // Both values start at 0 so a null list shows zero. Otherwise 品种数 is the line count
            // and 金额 comes from libOut_查询.get_总销售额 over a copy of the lines.
            品种数 = 0;
            金额 = 0;
            if (this.OutZhangInfos!=null)
            {
                品种数 = OutZhangInfos.Count;
                金额 = libOut_查询.get_总销售额(new List<ZhangOutQuery>(OutZhangInfos));
            }
        }
        #endregion
    }
}
