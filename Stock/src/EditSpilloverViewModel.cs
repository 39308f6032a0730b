/*
 * Edits one stock slip of the LossOverflow kind: a warehouse, a date and a list of Query_ZhangIn
 * line entries, with the line count and total amount kept beside them. InitializeAsync loads the
 * warehouse list, fills the page from a passed Query_LossOverflow_ByID or starts a new draft, and
 * subscribes to MessagingCenter. Lines arrive as messages from the goods-selection page and the
 * line-edit dialog; they are merged into InZhangInfos, and then the totals and the warehouse lock
 * are recomputed. Save turns the page state into save objects for Biz_所有业务.nowLib_报损报溢. Approval,
 * deletion and closing all pass through Save or a delete, and Is草稿票 decides whether any edit is
 * allowed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    public class EditSpilloverViewModel : ViewModelBase
    {

        /// <summary>
        /// Selected warehouse. Save and the goods-selection command read its 仓库ID, and
        /// InitializeAsync defaults it to the first loaded warehouse.
        /// </summary>
        private Lib _lib;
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

        private ObservableCollection<Lib> _libs;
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
        /// Slip date. It starts as today's date and is replaced by the loaded slip's 日期 when an
        /// existing slip is opened.
        /// </summary>
        private DateTime _piaoDate;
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
        /// Working list of slip lines. Save reads it, and the merge handlers for the selection page
        /// and the edit dialog write to it.
        /// </summary>
        private ObservableCollection<Query_ZhangIn> _inZhangInfos;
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
        /// Number of entries in InZhangInfos, not a sum of quantities. do_刷新下方合计信息 recomputes it,
        /// and Save copies it unchanged into the saved slip.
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


        /// <summary>
        /// Total amount, which Biz_所有业务.libIn_查询.get_总入库金额 computes from the current lines. Save
        /// copies it into the saved slip.
        /// </summary>
        private decimal _入库金额;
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
        /// Stays null for a new slip until the first successful save creates one holding only the
        /// returned 入库票ID. Both delete paths treat null or ID 0 as "nothing saved yet".
        /// </summary>
        private LossOverflow_Piao _inPiaoInfo;
        public LossOverflow_Piao inPiaoInfo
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
        /// Gates every edit, save and delete. It is true at start, set from 票状态 when a slip is
        /// loaded, and cleared by ShenHe_票 after a successful approval.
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
        /// Sent to Save_票 as is是否新增. Save clears it after the first save that returns an ID, so
        /// later saves count as updates.
        /// </summary>
        private bool _Is_新增票;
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

        /// <summary>
        /// True only while the line list is empty (see is允许编辑仓库). It is forced false in chain mode
        /// and for a slip that is not a draft.
        /// </summary>
        private bool _IsEnabled仓库;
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
        #region 命令属性
        public ICommand AddGoods_Command
        {
            get
            {
                // Each read of the property builds a new Command, so no state is kept between
                // taps.
                return new Xamarin.Forms.Command(async (obj) =>
                {
                    if (!Is草稿票)
                    {
                        Toast("只有草稿才允许编辑");
                        return;
                    }

                    if (Lib == null)
                    {
                        Toast("请选择仓库");
                        return;
                    }

                    // The selection page gets this warehouse's ID and the 报溢商品 selection type. The
                    // chosen lines come back through the "SaveZhangLossAndSplillover" message, not
                    // through this await.
                    LossOverFlowSelectGoodsViewModel.LossOverFlowparameter p = new LossOverFlowSelectGoodsViewModel.LossOverFlowparameter();
                    p.仓库ID = Lib.仓库ID;
                    p.选择商品类型 = Choose_GoodsState.报溢商品;

                    await Service_导航.ShowWindows(typeof(LossOverFlowSelectGoodsViewModel), p, false, "选择商品");
                });
            }
        }


        public ICommand AuditPiao_Command
        {
            get
            {
                // Order matters: save first, because ShenHe_票 needs the slip ID that Save returns,
                // and ask for confirmation only once that save has succeeded.
                return new Command(async (obj) =>
                {
                    if (!Is草稿票)
                    {
                        return;
                    }

                    if (!Biz_所有业务.sys_操作员.isHaveRight_业务_单据审核权())
                    {
                        Toast("没有单据审核权，不能审核");
                        return;
                    }

                    //保存
                    BizResult<int> save_result = Save(Enum_SaveType.普通保存, Is_新增票);

                    if (!string.IsNullOrEmpty(save_result.ErrorMessage))
                    {
                        Toast(save_result.ErrorMessage);
                        return;
                    }

                    // A zero ID with no message is what Save returns after its own validation
                    // toast. In that case this second toast follows the first.
                    if (save_result.Result_Data == 0)
                    {
                        Toast("保存草稿票失败");
                        return;
                    }

                    if (!(await ShowConfirmAsync("确定审核吗?", "提示", "确定", "取消")))
                    {
                        return;
                    }


                    // The page closes and the list refreshes only if the approval succeeded, which
                    // ShenHe_票 marks by clearing the draft flag.
                    ShenHe_票(save_result.Result_Data);
                    if (Is草稿票)
                    {
                        return;
                    }

                    // Unsubscribe before the page closes. OnEvent_关闭页 would then find Is草稿票 false,
                    // skip saving and unsubscribe again.
                    do_注销消息_选中供应商_删除帐_更新帐_审核收款();
                    MessagingCenter.Send(this, "RefreshSpilloverNew");
                    await Service_导航.CloseWindows();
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
                return new Xamarin.Forms.Command(async (obj) =>
                {
                    if (!Is草稿票)
                    {
                        Toast("只有草稿才允许编辑");
                        return;
                    }

                    // Clone so the dialog edits a copy. The list entry changes only when the
                    // dialog sends "SaveZhangSpillover" and the merge handler replaces it.
                    Query_ZhangIn zhang = (Query_ZhangIn)((Query_ZhangIn)obj).Clone();

                    if (zhang == null)
                    {
                        Toast("编辑帐失败,传参为空?");
                        return;
                    }

                    // The dialog answers with either "DeleteZhangSpillover" or
                    // "SaveZhangSpillover", which the handlers registered in
                    // do_接收消息_选中供应商_删除帐_更新帐_审核收款 pick up.
                    await Service_导航.ShowDialog(typeof(EditZhangSpilloverViewModel), zhang, "商品编辑");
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
                return new Xamarin.Forms.Command(async (obj) =>
                {
                    if (!Is草稿票)
                    {

                        Toast("只有草稿才允许删除");
                        return;
                    }

                    Query_ZhangIn in_zhang = obj as Query_ZhangIn;
                    if (in_zhang != null)
                    {
                        // The position comes from the library's own matching rule, applied to a
                        // copy of the list. A negative index leaves the list and the totals
                        // unchanged.
                        int index = Biz_所有业务.libIn_查询.getIndex(new List<Query_ZhangIn>(InZhangInfos), in_zhang);
                        if (index >= 0)
                        {
                            InZhangInfos.RemoveAt(index);
                            //刷新下方合计信息
                            await do_刷新下方合计信息();
                        }
                    }

                    // Runs even when nothing was removed, so the warehouse unlocks as soon as the
                    // last line is gone.
                    IsEnabled仓库 = is允许编辑仓库();

                });
            }
        }

        #endregion


        /// <summary>
        /// Despite its name, this runs to completion before returning. The obj argument is null for
        /// a new slip or a Query_LossOverflow_ByID for an existing one.
        /// </summary>
        public override void InitializeAsync(object obj)
        {
            try
            {
                IsBusy = true;//开始忙

                IsEnabled日期 = Biz_所有业务.sys_操作员.isHaveRight_业务_日期修改权();
                IsEnabled仓库 = true;

                // Set before loading so that a new slip starts editable. Do_更新界面_公共属性 may reset it
                // from the loaded slip's status.
                Is草稿票 = true;

                // The loading dialog is disposed by the using block inside the task, which closes
                // it when the work ends, whether or not that work throws.
                IProgressDialog progress1 = UserDialogs.Instance.Loading("加载中···", null, null, true, null);
                // The loading work runs synchronously on the calling thread, so the finally below
                // clears IsBusy when loading ends.
                Task task = new Task(() =>
                {
                    using (progress1)
                    {
                        //仓库
                        Libs = new ObservableCollection<Lib>(Biz_所有业务.doc_仓库.Query_非停用(global_Set.Instance.libList));
                        if (Libs != null && Libs.Count > 0)
                        {
                            Lib = Libs[0];//默认选中第一个出库库房
                        }

                        // In chain mode the warehouse is fixed to the configured ID and locked,
                        // overriding the first-warehouse default chosen above.
                        if (global_Set.Instance.ChainModeLibID != 0)
                        {
                            IsEnabled仓库 = false;
                            Lib = Biz_所有业务.doc_仓库.Query_仓库_By仓库ID(Libs, global_Set.Instance.ChainModeLibID);
                        }


                        //日期
                        PiaoDate = DateTime.Now.Date;

                        // An exact type comparison, so a subclass instance runs neither branch.
                        // For any other non-null type, Is_新增票 and IsShowMenu are left as they are.
                        if (obj != null && obj.GetType() == typeof(Query_LossOverflow_ByID))
                        {
                            Is_新增票 = false;
                            IsShowMenu = true;
                            Do_更新界面_公共属性((Query_LossOverflow_ByID)obj);

                        }
                        else if (obj == null)
                        {
                            Is_新增票 = Is草稿票 = true;
                            IsShowMenu = false;
                        }

                        //注册消息
                        do_接收消息_选中供应商_删除帐_更新帐_审核收款();
                    }
                });
                // RunSynchronously keeps the delegate's exception in task.Exception instead of
                // throwing it, which is why it is checked and shown as a toast.
                task.RunSynchronously();
                if (task.Exception != null)
                {
                    Toast(task.Exception.GetBaseException().Message);
                }
            }
            finally
            {
                IsBusy = false;//结束忙
            }
        }


        /// <summary>
        /// Returns true for a null or empty list and false otherwise. For example, after the last
        /// of two lines is deleted, Count is 0 and the result is true.
        /// </summary>
        public bool is允许编辑仓库()
        {
            //商品列表无数据时允许修改仓库
            if (InZhangInfos == null || InZhangInfos.Count == 0)
            {
                return true;
            }
            return false;

        }

        public override void OnEvent_请求弹出菜单列表()
        {
            // The menu has a single entry, which deletes the draft and closes the page.
            Service_对话框.ActionSheet(this.GetType(), "",
                 new ActionSheetOption("删除草稿票",
                async () =>
                {


                    if (!Is草稿票)
                    {
                        Toast("已审核的票不允许删除");
                        return;
                    }

                    // Like Delete_票, this path clears the busy state for the slip.
                    string r = do_删除票帐();
                    if (!string.IsNullOrEmpty(r))
                    {
                        Toast(r);
                        return;
                    }

                    // Here the page closes before the refresh message is sent, whereas approval
                    // sends the refresh first.
                    await Service_导航.CloseWindows();
                    MessagingCenter.Send(this, "RefreshSpilloverNew");

                }
                ));

        }



        /// <summary>
        /// 关闭页面:true-保存当前票,false-放弃修改
        /// 如果有数据，并且是草稿，先保存草稿票。触发审核收款消息，刷新库存储
        /// </summary>
        /// <returns></returns>
        public override bool OnEvent_关闭页()
        {
            //自动保存为草稿
            if (Is草稿票)
            {
                // An empty draft is deleted rather than saved, because isSave would reject an
                // empty list with "请添加商品".
                if (InZhangInfos == null || InZhangInfos.Count == 0)
                {
                    //如果是删除票，自动删除
                    if (!Delete_票().Result_Data)
                    {
                        return false;
                    }
                }
                else
                {
                    // Uses the 保存草稿票 save type, unlike approval, which saves with 普通保存 first.
                    BizResult<int> result = Save(Enum_SaveType.保存草稿票, Is_新增票);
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

                //刷新库存储
                MessagingCenter.Send(this, "RefreshSpilloverNew");

            }

            do_注销消息_选中供应商_删除帐_更新帐_审核收款();

            return true;
        }


        #region 读相关   



        /// <summary>
        /// 用读取的结果分别去初始化界面属性
        /// </summary>
        /// <param name="allInfo"></param>
        private void Do_更新界面_公共属性(Query_LossOverflow_ByID allInfo)
        {
            //票据信息
            inPiaoInfo = allInfo.piao;

            //帐列表
            InZhangInfos = new ObservableCollection<Query_ZhangIn>(new List<Query_ZhangIn>(allInfo.zhang));
            IsEnabled仓库 = is允许编辑仓库();

            //库房
            Lib = Biz_所有业务.doc_仓库.get_仓库_By_仓库ID(Libs, inPiaoInfo.仓库ID);

            //日期
            PiaoDate = inPiaoInfo.日期;

            //是否草稿票
            Is草稿票 = (inPiaoInfo.票状态 == "草稿") ? true : false;

            IsShowMenu = Is草稿票;

            // Date and warehouse are locked for a slip that is not a draft, overriding the
            // permission-based date setting from InitializeAsync.
            if (!Is草稿票)
            {
                IsEnabled日期 = false;
                IsEnabled仓库 = false;
            }

            // Not awaited, but the method finishes synchronously because it only awaits an already
            // completed task.
            do_刷新下方合计信息();

        }


        /// <summary>
        /// Recomputes the line count and total amount from InZhangInfos. For example, three lines
        /// give 品种数 = 3, and 入库金额 is whatever get_总入库金额 returns for them. Call it after every list
        /// change, because Save copies these values without recomputing them.
        /// </summary>
        async Task do_刷新下方合计信息()
        {
            //品种数
            this.品种数 = InZhangInfos.Count;

            //总金额
            this.入库金额 = Biz_所有业务.libIn_查询.get_总入库金额(new List<Query_ZhangIn>(InZhangInfos));

            await Task.FromResult(true);
        }
        #endregion

        #region 消息相关
        /// <summary>
        /// Each Unsubscribe must match a Subscribe's sender type, argument type and message name
        /// exactly, or that handler stays registered.
        /// </summary>
        void do_注销消息_选中供应商_删除帐_更新帐_审核收款()
        {

            MessagingCenter.Unsubscribe<EditZhangSpilloverViewModel, Query_ZhangIn>(this, "DeleteZhangSpillover");
            MessagingCenter.Unsubscribe<EditZhangSpilloverViewModel, Query_ZhangIn>(this, "SaveZhangSpillover");

            MessagingCenter.Unsubscribe<LossOverFlowSelectGoodsViewModel, ObservableCollection<Query_ZhangIn>>(this, "SaveZhangLossAndSplillover");
        }


        void do_接收消息_选中供应商_删除帐_更新帐_审核收款()
        {
            //保存 选择商品列表帐信息
            MessagingCenter.Subscribe<LossOverFlowSelectGoodsViewModel, ObservableCollection<Query_ZhangIn>>(this, "SaveZhangLossAndSplillover", async (sender, arg) =>
            {
                if (arg == null)
                {
                    Toast("传入采购明细错误");
                    return;
                }

                var temp = arg;

                // An empty selection is ignored without a message, and the totals are left
                // untouched.
                if (temp.Count < 1) //没有采购明细，返回
                {
                    return;
                }

                foreach (var item in temp)
                {
                    if (InZhangInfos == null || InZhangInfos.Count == 0 || !Biz_所有业务.libIn_查询.is帐存在列表中(new List<Query_ZhangIn>(InZhangInfos), item))//说明不存在，那么就是要新增
                    {
                        if (InZhangInfos == null)
                        {
                            InZhangInfos = new ObservableCollection<Query_ZhangIn>();
                        }

                        InZhangInfos.Add(item);
                    }
                    else//存在，就要更新
                    {
                        int index = Biz_所有业务.libIn_查询.getIndex(InZhangInfos, item);
                        // An abort here keeps the items already merged in this loop but skips the
                        // lock and total refresh below.
                        if (index < 0)
                        {
                            Toast("获取更新帐信息失败");
                            return;
                        }
                        InZhangInfos[index] = item;
                    }
                }

                //仓库是否可以编辑
                IsEnabled仓库 = is允许编辑仓库();

                //刷新下方合计信息
                await do_刷新下方合计信息();
            });


            //删除帐
            MessagingCenter.Subscribe<EditZhangSpilloverViewModel, Query_ZhangIn>(this, "DeleteZhangSpillover", async (sender, arg) =>
            {
                if (arg == null)
                {
                    Toast("传入商品明细错误");
                    return;
                }
                //删除帐
                DeleteZhangIn_Command.Execute(arg);
            });
            //更新帐
            MessagingCenter.Subscribe<EditZhangSpilloverViewModel, Query_ZhangIn>(this, "SaveZhangSpillover", async (sender, arg) =>
            {
                if (arg == null)
                {
                    Toast("传入商品明细错误");
                    return;
                }

                var temp = arg;

                //计算金额
                temp.金额 = temp.进价 * temp.数量;

                if (InZhangInfos == null || InZhangInfos.Count == 0 || !Biz_所有业务.libIn_查询.is帐存在列表中(new List<Query_ZhangIn>(InZhangInfos), temp))//说明不存在，那么就是要新增
                {
                    if (InZhangInfos == null)
                    {
                        InZhangInfos = new ObservableCollection<Query_ZhangIn>();
                    }

                    InZhangInfos.Add(temp);
                }
                else//存在，就要更新
                {
                    int index = Biz_所有业务.libIn_查询.getIndex(InZhangInfos, temp);
                    if (index < 0)
                    {
                        Toast("获取更新帐信息失败");
                        return;
                    }
                    InZhangInfos[index] = temp;
                }

                //仓库是否可以编辑
                IsEnabled仓库 = is允许编辑仓库();

                //刷新下方合计信息
                await do_刷新下方合计信息();

            });

        }
        #endregion

        #region 写相关

        /// <summary>
        /// 删除草稿库存入库票，如果草稿票不存在返回成功
        /// </summary>
        Business.BizResult<bool> Delete_票()
        {
            if (inPiaoInfo == null || inPiaoInfo.入库票ID == 0)
            {
                return new Business.BizResult<bool>(true);
            }

            BizResult<bool> result = Biz_所有业务.nowLib_报损报溢.Delete_票(inPiaoInfo.入库票ID);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return new BizResult<bool>(false);
            }

            //操作成功，立即清除忙状态
            if (!result.Result_Data)
            {
                Toast("删除草稿票失败");
                return new BizResult<bool>(false);
            }

            //清除忙呢状态
            BizResult<bool> result2 = Biz_所有业务.sys_忙状态.Clear_票(Business.BusyStatePiaoType.库存_新增, global_Set.Instance.benJiHao, inPiaoInfo.入库票ID);
            if (!string.IsNullOrEmpty(result2.ErrorMessage))
            {
                Toast(result2.ErrorMessage);
                return new BizResult<bool>(false);
            }

            return new BizResult<bool>(true);
        }

        /// <summary>
        /// Same steps as Delete_票, but it returns the error text for the caller to show. A failure
        /// to clear the busy state is shown as a toast and still counts as success.
        /// </summary>
        string do_删除票帐()
        {
            if (inPiaoInfo == null || inPiaoInfo.入库票ID == 0)
            {
                return "";
            }

            Business.BizResult<bool> result = Biz_所有业务.nowLib_报损报溢.Delete_票(inPiaoInfo.入库票ID);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                return result.ErrorMessage;
            }

            if (!result.Result_Data)
            {
                return "删除草稿票失败";
            }

            //清除忙呢状态
            BizResult<bool> result2 = Biz_所有业务.sys_忙状态.Clear_票(Business.BusyStatePiaoType.库存_新增, global_Set.Instance.benJiHao, inPiaoInfo.入库票ID);
            if (!string.IsNullOrEmpty(result2.ErrorMessage))
            {
                Toast(result2.ErrorMessage);
            }
            return "";
        }


        /// <summary>
        /// 保存前的业务验证
        /// </summary>
        /// <returns></returns>
        BizResult<bool> isSave()
        {
            if (InZhangInfos == null || InZhangInfos.Count == 0)
            {
                return new BizResult<bool>("请添加商品", false);
            }

            return new BizResult<bool>(true);
        }

        /// <summary>
        ///保存或生成单据
        /// </summary>
        Business.BizResult<int> Save(Business.Enum_SaveType savetype, bool is是否新增)
        {
            if (!Is草稿票)
            {
                return new BizResult<int>("只读状态，不允许保存", 0);
            }

            //保存前验证
            BizResult<bool> is_save_ok = isSave();
            if (!string.IsNullOrEmpty(is_save_ok.ErrorMessage))
            {
                Toast(is_save_ok.ErrorMessage);
                return new BizResult<int>(0);
            }

            if (!is_save_ok.Result_Data)
            {
                Toast("不能保存草稿单");
                return new BizResult<int>(0);
            }

            //保存票信息
            SaveLossOverflowPiao p = new SaveLossOverflowPiao();
            // ID 0 marks a slip not yet stored. Otherwise the existing ID is sent so the same slip
            // is written again.
            p.入库票ID = inPiaoInfo == null ? 0 : inPiaoInfo.入库票ID;
            p.仓库ID = Lib.仓库ID;
            // The entry type is sent as the enum member's name string.
            p.入库方式 = Business.BusyStatePiaoType.库存_新增.ToString();
            p.日期 = this.PiaoDate;
            p.品种数 = this.品种数;
            p.入库金额 = this.入库金额;
            p.操作员 = global_Set.Instance.nowOperator.姓名;


            //保存帐信息
            IList<SaveLossOverflowZhang> zhangs = new List<SaveLossOverflowZhang>();
            // One save object per line, in list order, copying each field of the line unchanged.
            for (int i = 0; i < InZhangInfos.Count; i++)
            {
                Query_ZhangIn s = InZhangInfos[i];

                SaveLossOverflowZhang temp = new SaveLossOverflowZhang();
                temp.入库帐ID = s.入库帐ID;
                temp.商品ID = s.商品ID;
                temp.帐供应商ID = s.帐供应商ID;
                temp.帐备注 = s.帐备注;
                temp.数量 = s.数量;
                temp.批号 = s.批号;
                temp.有效期 = s.有效期;
                temp.进价 = s.进价;
                temp.金额 = s.金额;
                zhangs.Add(temp);
            }

            BizResult<int> detail_result = Biz_所有业务.nowLib_报损报溢.Save_票(p, zhangs, savetype, is是否新增, global_Set.Instance.benJiHao);//写入单据申请并获取流水号
            // An error or a zero ID is passed back untouched, and no local state changes.
            if (!string.IsNullOrEmpty(detail_result.ErrorMessage) || detail_result.Result_Data == 0)
            {
                return detail_result;
            }

            // Set only after Save_票 returned an ID, so a later save is sent as an update.
            Is_新增票 = false;
            IsShowMenu = true;

            //保存当前入库票
            if (inPiaoInfo == null)
            {
                inPiaoInfo = new LossOverflow_Piao();
                inPiaoInfo.入库票ID = detail_result.Result_Data;
            }

            return detail_result;
        }




        /// <summary>
        /// 审核票
        /// </summary>
        /// <param name="票ID"></param>
        void ShenHe_票(int 票ID)
        {
            BizResult<bool> res = Biz_所有业务.nowLib_报损报溢.ShenHe_票(票ID, global_Set.Instance.benJiHao);

            if (!string.IsNullOrEmpty(res.ErrorMessage))
            {
                Toast(res.ErrorMessage);
                return;
            }

            if (!res.Result_Data)
            {
                Toast("审核失败");
                return;
            }
            Is草稿票 = false;

            //清除忙呢状态
            BizResult<bool> clear_result = Business.Biz_所有业务.sys_忙状态.Clear_票(Business.BusyStatePiaoType.库存_新增, global_Set.Instance.benJiHao, 票ID);
            if (!string.IsNullOrEmpty(clear_result.ErrorMessage))
            {
                Toast(clear_result.ErrorMessage);
                return;
            }

        }

        #endregion

    }
}
