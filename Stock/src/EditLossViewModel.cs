/*
 * Backs the page that creates or edits a loss/overflow ticket (报损报溢), made of a header with a
 * warehouse and a date plus a collection of line entries. InitializeAsync loads the warehouses on
 * a background task, switches to edit mode when handed a Query_LossOverflow_ByID, and subscribes
 * to MessagingCenter messages through which the goods-selection page and the line-edit dialog send
 * lines back. The add, replace and delete handlers recompute the variety count and total amount,
 * and decide again whether the warehouse picker is enabled. Save turns the header and lines into
 * save objects for the backend. Closing the page saves the draft, or deletes it when it has no
 * lines; auditing saves and then audits. Both closing and a successful audit remove the message
 * subscriptions.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 报损报溢新增页面
    /// </summary>
    public class EditLossViewModel : ViewModelBase
    {
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="obj">传参数</param>
        public override void InitializeAsync(object obj)
        {
            // Date editing follows the operator's date-modification right; loading a non-draft
            // ticket later turns it off.
            IsEnabled日期 = Biz_所有业务.sys_操作员.isHaveRight_业务_日期修改权();
            IsEnabled仓库 = true;
            Is草稿票 = true;

            // The using block inside the task disposes the loading dialog, so it stays up until
            // the whole task body has run, including the subscriptions.
            IProgressDialog progress = UserDialogs.Instance.Loading("加载中···");
            // The work runs on a task started below, so InitializeAsync returns before Libs, Lib
            // or the ticket data are set, and their change notifications are raised from that
            // task.
            Task initTask = new Task(delegate
            {
                using (progress)
                {
                    //绑定仓库下拉列表
                    Libs = new ObservableCollection<Lib>(Biz_所有业务.doc_仓库.Query_非停用(global_Set.Instance.libList));
                    // If the query returns no warehouses, Lib stays null, and AddGoods_Command
                    // then refuses to open goods selection.
                    if (Libs != null && Libs.Count > 0)
                    {
                        Lib = Libs[0];
                    }
                    // A nonzero ChainModeLibID overrides the default above: the warehouse is fixed
                    // to that ID and the picker is disabled.
                    if (global_Set.Instance.ChainModeLibID != 0)
                    {
                        //为连锁加盟时，如果为加盟端，则将自己的仓库作为默认仓库，仓库控件不允许选择。
                        IsEnabled仓库 = false;
                        Lib = Biz_所有业务.doc_仓库.Query_仓库_By仓库ID(Libs, global_Set.Instance.ChainModeLibID);
                    }

                    // The date defaults to today with the time part removed; edit mode overwrites
                    // it with the ticket's own date.
                    PiaoDate = DateTime.Now.Date;


                    // The match is on the exact type. Any other non-null argument matches neither
                    // branch, so neither mode flag below is set.
                    if (obj != null && obj.GetType() == typeof(Query_LossOverflow_ByID))
                    {
                        //编辑模式
                        Is_新增票 = false;
                        IsShowMenu = true;
                        // This has to run after Libs is loaded, because it looks up the ticket's
                        // warehouse inside Libs.
                        Do_更新界面_公共属性((Query_LossOverflow_ByID)obj);
                    }
                    else if (obj == null)
                    {
                        Is_新增票 = Is草稿票 = true;
                        IsShowMenu = false;
                    }

                    // Subscriptions come last, once the ticket state is in place. They are removed
                    // by do_注销消息_选中供应商_删除帐_更新帐_审核收款 on close or after a successful audit.
                    do_接收消息_选中供应商_删除帐_更新帐_审核收款();
                }
            });
            initTask.Start();
        }



        /// <summary>
        /// 弹出菜单命令
        /// </summary>
        public override void OnEvent_请求弹出菜单列表()
        {
            // The sheet offers a single action, which deletes the current draft ticket.
            Service_对话框.ActionSheet(this.GetType(), "", new ActionSheetOption[]{
                new ActionSheetOption("删除草稿票",async delegate{
                    // Audited tickets are read-only, so they cannot be deleted.
                    if (!Is草稿票)
                    {
                        Toast("已审核的票不允许删除");
                        return;
                    }

                    if (!await ShowConfirmAsync("确定审核吗?", ""))
                    {
                        return;
                    }

                    // do_删除票帐 returns an empty string on success and also when the ticket was
                    // never stored (ID 0). An unsaved ticket therefore goes straight to closing.
                    string deleteErr=do_删除票帐();
                    if (!string.IsNullOrEmpty(deleteErr))
                    {
                        Toast(deleteErr);
                        return;
                    }

                    // The page closes first, and then RefreshLossNew is broadcast so that
                    // listeners can reload the ticket list.
                    await Service_导航.CloseWindows();
                    MessagingCenter.Send(this, "RefreshLossNew");
                })
            });
        }


        /// <summary>
        /// 隐藏/关闭页面后，保存草稿票并注销消息
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            // Only drafts are persisted on close; for an audited ticket this method only
            // unsubscribes and returns true.
            if (Is草稿票)
            {
                //全部删除时，保存草稿票不保存
                if (InZhangInfos == null || InZhangInfos.Count == 0)
                {
                    // With no lines, the stored draft is deleted instead of saved. Returning false
                    // reports the failure to the caller and skips unsubscribing.
                    if (!Delete_票().Result_Data)
                    {
                        return false;
                    }
                }
                else
                {
                    // Is_新增票 tells the backend whether to insert or update. After the first
                    // successful save it is false, so later closes update the same ticket.
                    BizResult<int> saveDraft = Save(Enum_SaveType.Draft, Is_新增票);
                    if (!string.IsNullOrEmpty(saveDraft.ErrorMessage))
                    {
                        Toast(saveDraft.ErrorMessage);
                        return false;
                    }
                    // Result_Data carries the ticket ID, so 0 means nothing was stored even
                    // without an error message.
                    if (saveDraft.Result_Data == 0)
                    {
                        Toast("保存草稿票失败");
                        return false;
                    }
                }

                // The refresh broadcast is sent only after the draft was saved or deleted without
                // error.
                MessagingCenter.Send(this, "RefreshLossNew");
            }
            do_注销消息_选中供应商_删除帐_更新帐_审核收款();
            return true;
        }




        #region  属性       

        /// <summary>
        /// Starts true for a new ticket. Save sets it to false once the backend has stored the
        /// ticket, so the next save is sent as an update.
        /// </summary>
        private bool _Is_新增票;
        /// <summary>
        /// 是否新增单
        /// 新增=true
        /// 修改=false
        /// </summary>
        public bool Is_新增票
        {
            get { return _Is_新增票; }
            set { _Is_新增票 = value; OnPropertyChanged("Is_新增票"); }
        }

        private Lib _lib;
        /// <summary>
        /// 当前仓库
        /// </summary>
        public Lib Lib
        {
            get { return _lib; }
            set { _lib = value; OnPropertyChanged("Lib"); }
        }

        private ObservableCollection<Lib> _libs;
        /// <summary>
        /// 所有仓库列表
        /// </summary>
        public ObservableCollection<Lib> Libs
        {
            get { return _libs; }
            set { _libs = value; OnPropertyChanged("Libs"); }
        }

        private DateTime _piaoDate;
        /// <summary>
        /// 票日期
        /// </summary>
        public DateTime PiaoDate
        {
            get { return _piaoDate; }
            set { _piaoDate = value; OnPropertyChanged("PiaoDate"); }
        }

        /// <summary>
        /// Stays null until edit mode loads lines or the first line arrives; the message handlers
        /// create it on demand.
        /// </summary>
        private ObservableCollection<Query_ZhangIn> _inZhangInfos;
        /// <summary>
        /// 入库帐集合
        /// </summary>
        public ObservableCollection<Query_ZhangIn> InZhangInfos
        {
            get { return _inZhangInfos; }
            set { _inZhangInfos = value; OnPropertyChanged("InZhangInfos"); }
        }

        //Command
        public ICommand AddGoods_Command
        {
            get
            {
                // The getter builds a new Command on each read. The chosen goods do not come back
                // through this command but through the "SaveZhangLossAndSplillover" message.
                return new Command(async obj =>
               {

                   if (!Is草稿票)
                   {
                       Toast("只有草稿才允许编辑");
                       return;
                   }

                   // A warehouse is required because its ID is passed to goods selection as 仓库ID.
                   if (Lib == null)
                   {
                       Toast("请选择仓库");
                       return;
                   }

                   LossOverFlowSelectGoodsViewModel.LossOverFlowparameter p = new LossOverFlowSelectGoodsViewModel.LossOverFlowparameter();
                   p.仓库ID = Lib.仓库ID;
                   p.选择商品类型 = Choose_GoodsState.报损商品;
                   await Service_导航.ShowWindows(typeof(LossOverFlowSelectGoodsViewModel), p, false, "选择商品");
               });
            }
        }

        /// <summary>
        /// Counts line entries, set from InZhangInfos.Count, so two lines for the same goods count
        /// as two.
        /// </summary>
        private int _品种数;
        /// <summary>
        /// 品种数
        /// </summary>
        public int 品种数
        {
            get { return _品种数; }
            set { _品种数 = value; OnPropertyChanged("品种数"); }
        }


        /// <summary>
        /// Computed by libIn_查询.get_总入库金额 over all current lines, and sent to the backend with the
        /// header.
        /// </summary>
        private decimal _入库金额;
        /// <summary>
        /// 入库总金额
        /// </summary>
        public decimal 入库金额
        {
            get { return _入库金额; }
            set { _入库金额 = value; OnPropertyChanged("入库金额"); }
        }

        /// <summary>
        /// Null for a ticket that has never been stored. Save then creates a minimal record that
        /// holds only the new ticket ID.
        /// </summary>
        private LossOverflow_Piao _inPiaoInfo;
        /// <summary>
        /// 票记录
        /// </summary>
        public LossOverflow_Piao inPiaoInfo
        {
            get { return _inPiaoInfo; }
            set { _inPiaoInfo = value; OnPropertyChanged("inPiaoInfo"); }
        }


        /// <summary>
        /// Gates adding, editing, deleting and saving. It is cleared only by a successful audit or
        /// by loading a ticket whose status is not "草稿".
        /// </summary>
        private bool _Is草稿票;
        /// <summary>
        /// 当前票是否草稿票
        /// </summary>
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

        #endregion


        /// <summary>
        /// 点击报损报溢帐后，跳转页面，发送的菜单选项。调用入方法。
        /// </summary>
        private void Do_更新界面_公共属性(Query_LossOverflow_ByID allInfo)
        {
            inPiaoInfo = allInfo.piao;
            // The ticket's lines are copied into a new observable collection, which becomes the
            // page's working list.
            InZhangInfos = new ObservableCollection<Query_ZhangIn>(allInfo.zhang);

            // The warehouse stays editable only while there are no lines; this replaces the value
            // set during initialization.
            IsEnabled仓库 = is允许编辑仓库();

            //更新界面控件
            Lib = Biz_所有业务.doc_仓库.get_仓库_By_仓库ID(Libs, inPiaoInfo.仓库ID);//绑定仓库下拉框
            PiaoDate = inPiaoInfo.日期;//票日期


            // Only the status string "草稿" counts as a draft; any other status loads the ticket
            // read-only, with the menu hidden and the date and warehouse locked.
            Is草稿票 = inPiaoInfo.票状态 == "草稿";
            IsShowMenu = Is草稿票;
            if (!Is草稿票)
            {
                IsEnabled日期 = false;
                IsEnabled仓库 = false;
            }
            do_刷新下方合计信息();
        }


        /// <summary>
        /// 刷新下方合计信息
        /// </summary>
        private void do_刷新下方合计信息()
        {
            // 品种数 is the raw line count; see its property.
            品种数 = InZhangInfos.Count;
            // The lines are copied into a plain List before they are passed to the total
            // calculation.
            入库金额 = Biz_所有业务.libIn_查询.get_总入库金额(new List<Query_ZhangIn>(InZhangInfos));
        }


        /// <summary>
        /// 再注销消息
        /// </summary>
        private void do_注销消息_选中供应商_删除帐_更新帐_审核收款()
        {
            // Each Unsubscribe must use the same sender type, message name and argument type as
            // its Subscribe call, or that subscription stays active.
            MessagingCenter.Unsubscribe<EditZhangLossViewModel, Query_ZhangIn>(this, "DeleteZhangLoss");
            MessagingCenter.Unsubscribe<EditZhangLossViewModel, Query_ZhangIn>(this, "SaveZhangLoss");
            MessagingCenter.Unsubscribe<LossOverFlowSelectGoodsViewModel, ObservableCollection<Query_ZhangIn>>(this, "SaveZhangLossAndSplillover");
        }



        /// <summary>
        /// 先用MessagingCenter接收通知
        /// 用户选择商品明细后，返回通知到界面的处理。
        /// 将选择的商品状态显示在界面上。
        /// 1删除帐 2修改帐 3增加帐
        /// </summary>
        private void do_接收消息_选中供应商_删除帐_更新帐_审核收款()
        {
            // Merges a batch of lines from goods selection. Each line is appended when absent and
            // otherwise overwrites the matching entry. Example: with A new and B already at index
            // 2, A is appended and InZhangInfos[2] becomes B.
            MessagingCenter.Subscribe<LossOverFlowSelectGoodsViewModel, ObservableCollection<Query_ZhangIn>>(this, "SaveZhangLossAndSplillover", async (sender, arg) =>
             {
                 if (arg == null)
                 {
                     Toast("传入采购明细错误");
                     return;
                 }

                 var list = arg;
                 // An empty batch is ignored quietly, and the totals are not refreshed.
                 if (list.Count < 1)
                 {
                     return;
                 }

                 foreach (var item in list)
                 {
                     //根据是否在列表中判断
                     if (InZhangInfos == null || InZhangInfos.Count == 0 || !Biz_所有业务.libIn_查询.is帐存在列表中(new List<Query_ZhangIn>(InZhangInfos), item))
                     {
                         if (InZhangInfos == null)
                         {
                             InZhangInfos = new ObservableCollection<Query_ZhangIn>();
                         }
                         InZhangInfos.Add(item);
                     }
                     else
                     {
                         //若在列表中则修改
                         int index = Biz_所有业务.libIn_查询.getIndex(InZhangInfos, item);
                         // Returning here leaves the earlier lines of the batch merged, but skips
                         // the warehouse and totals refresh.
                         if (index < 0)
                         {
                             Toast("获取更新帐信息失败");
                             return;
                         }
                         InZhangInfos[index] = item;
                     }
                 }

                 // Once lines exist the warehouse locks, so the lines stay tied to the warehouse
                 // they were chosen from.
                 IsEnabled仓库 = is允许编辑仓库();
                 do_刷新下方合计信息();
             });




            // A delete request from the line-edit dialog goes through the same command as the
            // list's own delete action, so the draft check and the totals refresh apply there too.
            MessagingCenter.Subscribe<EditZhangLossViewModel, Query_ZhangIn>(this, "DeleteZhangLoss", async (sender, arg) =>
             {
                 if (arg == null)
                 {
                     Toast("传入商品明细错误");
                     return;
                 }
                 DeleteZhangIn_Command.Execute(arg);
             });

            // Handles a line saved from the edit dialog, which is either a replacement for an
            // existing entry or a new one.
            MessagingCenter.Subscribe<EditZhangLossViewModel, Query_ZhangIn>(this, "SaveZhangLoss", async (sender, arg) =>
             {
                 if (arg == null)
                 {
                     Toast("传入商品明细错误");
                     return;
                 }
                 Query_ZhangIn item = arg;
                 // The amount is recalculated as price × quantity before merging; for example 进价
                 // 2.5 and 数量 4 give 金额 10.
                 item.金额 = item.进价 * item.数量;
                 //根据是否在列表中判断
                 if (InZhangInfos == null || InZhangInfos.Count == 0 || !Biz_所有业务.libIn_查询.is帐存在列表中(new List<Query_ZhangIn>(InZhangInfos), item))
                 {
                     if (InZhangInfos == null)
                     {
                         InZhangInfos = new ObservableCollection<Query_ZhangIn>();
                     }
                     InZhangInfos.Add(item);
                 }
                 else
                 {
                     //若在列表中则修改
                     int index = Biz_所有业务.libIn_查询.getIndex(InZhangInfos, item);
                     if (index < 0)
                     {
                         Toast("获取更新帐信息失败");
                         return;
                     }
                     InZhangInfos[index] = item;
                 }

                 IsEnabled仓库 = is允许编辑仓库();
                 do_刷新下方合计信息();
             });
        }



        /// <summary>
        /// 删除草稿票
        /// </summary>
        private BizResult<bool> Delete_票()
        {
            // Only a stored ticket (non-zero ID) touches the backend; an unsaved one counts as
            // deleted and returns true.
            if (inPiaoInfo != null && inPiaoInfo.入库票ID != 0)
            {
                BizResult<bool> biz = Biz_所有业务.nowLib_报损报溢.Delete_票(inPiaoInfo.入库票ID);
                if (!string.IsNullOrEmpty(biz.ErrorMessage))
                {
                    Toast(biz.ErrorMessage);
                    return new BizResult<bool>(false);
                }

                if (!biz.Result_Data)
                {
                    Toast("删除草稿票失败");
                    return new BizResult<bool>(false);
                }
                // After the delete, the busy state for this ticket on this machine (benJiHao) is
                // cleared, and an error there is toasted as a failure.
                BizResult<bool> clearRet = Biz_所有业务.sys_忙状态.Clear_票(BusyStatePiaoType.报损报溢, global_Set.Instance.benJiHao, inPiaoInfo.入库票ID);
                if (!string.IsNullOrEmpty(clearRet.ErrorMessage))
                {
                    Toast(clearRet.ErrorMessage);
                    return new BizResult<bool>(false);
                }
                return new BizResult<bool>(true);
            }
            else
            {
                return new BizResult<bool>(true);
            }
        }


        /// <summary>
        /// 菜单删除草稿票
        /// </summary>
        private string do_删除票帐()
        {
            // Unlike Delete_票, this returns the error text instead of toasting it, and the menu
            // handler shows it.
            if (inPiaoInfo != null && inPiaoInfo.入库票ID != 0)
            {
                BizResult<bool> biz = Biz_所有业务.nowLib_报损报溢.Delete_票(inPiaoInfo.入库票ID);
                if (!string.IsNullOrEmpty(biz.ErrorMessage))
                {
                    return biz.ErrorMessage;
                }

                if (!biz.Result_Data)
                {
                    return "删除草稿票失败";
                }
                return "";
            }
            return "";
        }


        /// <summary>
        /// 判断票是否可保存
        /// </summary>
        private BizResult<bool> isSave()
        {
            // The only save rule checked here is that at least one line exists.
            if (InZhangInfos == null || InZhangInfos.Count == 0)
            {
                return new BizResult<bool>("请添加商品", false);
            }

            return new BizResult<bool>(true);
        }


        /// <summary>
        /// 保存票    	
        /// </summary>
        private BizResult<int> Save(Enum_SaveType savetype, bool is是否新增)
        {
            // A read-only ticket returns an error message with ID 0, and the callers toast it.
            if (!Is草稿票)
            {
                return new BizResult<int>("只读状态，不允许保存", 0);
            }

            BizResult<bool> isSaveRet = isSave();
            // Validation errors are toasted here and returned as 0 with no message. Callers then
            // see only Result_Data 0 and show their own generic failure text.
            if (!string.IsNullOrEmpty(isSaveRet.ErrorMessage))
            {
                Toast(isSaveRet.ErrorMessage);
                return new BizResult<int>(0);
            }
            if (!isSaveRet.Result_Data)
            {
                Toast("不能保存草稿单");
                return new BizResult<int>(0);
            }

            SaveLossOverflowPiao piao = new SaveLossOverflowPiao();
            // ID 0 marks a ticket the backend has not stored yet.
            piao.入库票ID = inPiaoInfo == null ? 0 : inPiaoInfo.入库票ID;
            piao.仓库ID = Lib.仓库ID;
            // The entry type is sent as the enum member's name string.
            piao.入库方式 = BusyStatePiaoType.报损报溢.ToString();
            piao.日期 = PiaoDate;
            piao.品种数 = 品种数;
            piao.入库金额 = 入库金额;
            piao.操作员 = global_Set.Instance.nowOperator.姓名;


            IList<SaveLossOverflowZhang> zhangList = new List<SaveLossOverflowZhang>();
            // Each line is copied field by field into a save object; 金额 is taken as it is stored
            // on the line, not recalculated.
            for (int i = 0; i < InZhangInfos.Count; i++)
            {
                Query_ZhangIn inzhang = InZhangInfos[i];
                SaveLossOverflowZhang zhang = new SaveLossOverflowZhang();
                zhang.入库帐ID = inzhang.入库帐ID;
                zhang.商品ID = inzhang.商品ID;
                zhang.帐供应商ID = inzhang.帐供应商ID;
                zhang.帐备注 = inzhang.帐备注;
                zhang.数量 = inzhang.数量;
                zhang.批号 = inzhang.批号;
                zhang.有效期 = inzhang.有效期;
                zhang.进价 = inzhang.进价;
                zhang.金额 = inzhang.金额;

                zhangList.Add(zhang);
            }

            // The backend receives the entry kind (draft or no-check), the new-or-update flag and
            // the machine number, and returns the stored ticket ID.
            BizResult<int> biz = Biz_所有业务.nowLib_报损报溢.Save_票(piao, zhangList, savetype, is是否新增, global_Set.Instance.benJiHao);

            // These flags change only when the backend stored the ticket. A later save then goes out as
            // an update.
            if (!string.IsNullOrEmpty(biz.ErrorMessage) || biz.Result_Data == 0)
            {
                return biz;
            }
            Is_新增票 = false;
            IsShowMenu = true;
            // An existing inPiaoInfo keeps its own ID. For a first save, a stub record holds the
            // returned ID, so a later Delete_票 or save targets the stored ticket.
            if (inPiaoInfo == null)
            {
                inPiaoInfo = new LossOverflow_Piao();
                inPiaoInfo.入库票ID = biz.Result_Data;
            }

            return biz;
        }


        /// <summary>
        /// 单据审核
        /// 结算票的审核
        /// </summary>
        private void ShenHe_票(int 票ID)
        {
            // The audit runs for the ticket ID returned by the save in AuditPiao_Command, together
            // with this machine's number.
            BizResult<bool> result = Biz_所有业务.nowLib_报损报溢.ShenHe_票(票ID, global_Set.Instance.benJiHao);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            if (!result.Result_Data)
            {
                Toast("审核失败");
                return;
            }
            // The draft flag is cleared as soon as the audit succeeds. A later busy-state error is
            // only toasted, and the ticket still counts as audited here.
            Is草稿票 = false;


            //忙状态清除
            BizResult<bool> clearRet = Biz_所有业务.sys_忙状态.Clear_票(BusyStatePiaoType.报损报溢, global_Set.Instance.benJiHao, 票ID);
            if (!string.IsNullOrEmpty(clearRet.ErrorMessage))
            {
                Toast(clearRet.ErrorMessage);
                return;
            }
        }



        /// <summary>
        /// 是否允许编辑仓库，无帐明细时允许
        /// </summary>
        public bool is允许编辑仓库()
        {
            // True only when there are no lines; any line locks the warehouse picker.
            if (InZhangInfos == null || InZhangInfos.Count == 0)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// 用户编辑一条帐明细
        /// </summary>
        public ICommand EditZhangIn_Command
        {
            get
            {
                return new Command(async obj =>
               {
                   // Audited tickets open no editor.
                   if (!Is草稿票)
                   {
                       Toast("只有草稿才允许编辑");
                       return;
                   }

                   // The dialog edits a clone, so the list entry changes only when SaveZhangLoss
                   // sends the copy back and the handler replaces the matching entry.
                   Query_ZhangIn item = (Query_ZhangIn)((Query_ZhangIn)obj).Clone();

                   if (item == null)
                   {
                       Toast("编辑帐失败,传参为空?");
                       return;
                   }

                   await Service_导航.ShowDialog(typeof(EditZhangLossViewModel), item, "商品编辑");
               });
            }
        }


        /// <summary>
        /// 删除一条帐
        /// </summary>
        public ICommand DeleteZhangIn_Command
        {
            get
            {
                return new Command(async obj =>
               {
                   if (!Is草稿票)
                   {
                       Toast("只有草稿才允许删除");
                       return;
                   }
                   // A non-line argument is ignored, but the warehouse flag is still re-evaluated
                   // below.
                   Query_ZhangIn selectItem = obj as Query_ZhangIn;
                   if (selectItem != null)
                   {
                       // The index is looked up in a List copy and then removed from the
                       // observable collection, so the bound list updates.
                       int index = Biz_所有业务.libIn_查询.getIndex(new List<Query_ZhangIn>(InZhangInfos), selectItem);
                       if (index >= 0)
                       {
                           InZhangInfos.RemoveAt(index);
                           do_刷新下方合计信息();
                       }
                   }

                   // This runs even when nothing was removed, so the picker state always matches
                   // the current line count.
                   IsEnabled仓库 = is允许编辑仓库();//判断编辑票时，仓库控件是否允许编辑
               });
            }
        }



        /// <summary>
        /// Set from the operator's right on initialization, and forced off for non-draft tickets.
        /// </summary>
        private bool _IsEnabled日期;
        /// <summary>
        /// 是否编辑日期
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


        private bool _IsEnabled仓库;
        /// <summary>
        /// 是否编辑仓库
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

        /// <summary>
        /// 审核票
        /// </summary>
        public ICommand AuditPiao_Command
        {
            get
            {
                return new Command(async obj =>
                   {
                       // Audit is silently ignored for a ticket that is already audited.
                       if (!Is草稿票)
                       {
                           return;
                       }
                       // Besides a draft ticket, auditing requires the operator's document-audit
                       // right.
                       if (!Biz_所有业务.sys_操作员.isHaveRight_业务_单据审核权())
                       {
                           Toast("没有单据审核权，不能审核");
                           return;
                       }

                       // The ticket is saved with the NoCheck type before the confirmation prompt,
                       // so it stays stored even if the user then cancels. A new ticket becomes an
                       // update target here, because Is_新增票 turns false.
                       BizResult<int> save_result = Save(Enum_SaveType.NoCheck, Is_新增票);
                       if (!string.IsNullOrEmpty(save_result.ErrorMessage))
                       {
                           Toast(save_result.ErrorMessage);
                           return;
                       }
                       if (save_result.Result_Data == 0)
                       {
                           Toast("保存草稿票失败");
                           return;
                       }

                       // The save above has already produced the ticket ID, which the audit call
                       // needs.
                       if (!await ShowConfirmAsync("确定审核吗?", ""))
                       {
                           return;
                       }

                       // The page closes and the list refreshes only if the audit succeeded, which
                       // ShenHe_票 marks by clearing the draft flag.
                       ShenHe_票(save_result.Result_Data);
                       if (Is草稿票)
                       {
                           return;
                       }

                       // Subscriptions are removed before the refresh broadcast and before
                       // closing, because the page is finished with this ticket.
                       do_注销消息_选中供应商_删除帐_更新帐_审核收款();
                       MessagingCenter.Send(this, "RefreshLossNew");
                       await Service_导航.CloseWindows();
                   });
            }
        }
    }
}
