/*
 * Backs a dialog that adds or edits one ZhangOutQuery line for a customer. InitializeAsync takes
 * either an AddInitParameter or an EditZhangOutParameter, fills the line, and pulls 卖价 and 上次销售
 * from Biz_所有业务.libOut_查询. The commands do not save anything themselves: they validate and stamp
 * the line, pass it to other view models through MessagingCenter, then close the dialog via
 * Service_导航. is初始化完成 gates the side effects of the is赠品 setter and 单位切换_Command, so flags set
 * while InitializeAsync is still filling state do not re-query or overwrite 卖价.
 */
using Frame;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Business;

namespace Stock
{
    public class EditZhangOutViewModel : ViewModelBase
    {
        /// <summary>
        /// Passed to InitializeAsync for the edit path: an existing line plus the customer used for
        /// price lookups.
        /// </summary>
        public class EditZhangOutParameter
        {
            public ZhangOutQuery zhangOut { get; set; }
            public int 顾客ID { get; set; }
        }

        /// <summary>
        /// Passed to InitializeAsync for the add path. nowLib may be null, in which case the line
        /// keeps its own 帐供应商ID and stock fields.
        /// </summary>
        public class AddInitParameter
        {
            public ZhangOutQuery zhang { get; set; }
            public NowLib_Query nowLib { get; set; }
            public int 顾客ID { get; set; }
        }

        /// <summary>
        /// Each read of this property builds a new Command instance.
        /// </summary>
        public ICommand SaveZhangOut_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                {
                    // Checks run in order and stop at the first failure with a toast. Because a
                    // negative 卖价 is rejected first, a 赠品 line must end with 卖价 exactly 0, and any
                    // other line with 卖价 above 0.
                    if (zhangOut_ByID == null)
                    {
                        Toast("帐信息没有初始化");
                        return;
                    }
                    if (zhangOut_ByID.数量 <= 0)
                    {
                        Toast("数量应大于零");
                        return;
                    }
                    if (zhangOut_ByID.卖价 < 0)
                    {
                        Toast("卖价不能小于零");
                        return;
                    }
                    if(is赠品)
                    {
                        if (zhangOut_ByID.卖价 > 0)
                        {
                            Toast("赠品售价应等于零");
                            return;
                        }
                    }
                    else
                    {
                        if(zhangOut_ByID.卖价<=0)
                        {
                            Toast("非赠品卖价不准小于等于零");
                            return;
                        }
                    }
                    
                    zhangOut_ByID.时间 = DateTime.Now;
                    // Only the add path assigns nowLib. On edit, the stored 仓库ID, 批号, 进价 and 有效期
                    // therefore stay as loaded.
                    if(nowLib != null)
                    {
                        zhangOut_ByID.仓库ID = nowLib.仓库ID;
                        zhangOut_ByID.帐供应商ID = nowLib.供应商ID;
                        zhangOut_ByID.批号 = nowLib.批号;
                        zhangOut_ByID.进价 = nowLib.进价;
                        zhangOut_ByID.有效期 = nowLib.有效期;
                    }
                    // Recomputed on every save, so changes to either factor are reflected; e.g. 卖价
                    // 12.5 and 数量 3 give 销售金额 37.5.
                    zhangOut_ByID.销售金额 = zhangOut_ByID.卖价 * zhangOut_ByID.数量;
                    zhangOut_ByID.赠品标志 = is赠品?1:0;

                    // The channel name tells the receiver whether to replace an existing line or
                    // add a new one. IsModification is set true only on the edit path.
                    string UIAddress="";
                    if(IsModification)
                    {
                        UIAddress = "EditZhangOut";
                    }
                    else
                    {
                        UIAddress = "SaveZhangOutToChooseGoods";
                    }
                    
                    MessagingCenter.Send<EditZhangOutViewModel, ZhangOutQuery>(this, UIAddress, zhangOut_ByID);
                    // The picture message is sent on both add and edit, after the line message.
                    MessagingCenter.Send<EditZhangOutViewModel, ImageSource>(this, "AddGoodsToCar", zhangOut_ByID.图片);
                    
                    await Service_导航.CloseDialog();
                });
            }
        }

        public ICommand DeleteZhangOut_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                {
                    if (zhangOut_ByID == null)
                    {
                        Toast("没有要删除的销售明细");
                        return;
                    }
                    // Cancelling returns without sending a message and leaves the dialog open.
                    if (!await ShowConfirmAsync("确定删除吗?","提示","确定","取消"))
                    {
                        return;
                    }
                    MessagingCenter.Send<EditZhangOutViewModel, ZhangOutQuery>(this, "DeleteZhangOut", zhangOut_ByID);

                    await Service_导航.CloseDialog();
                });
            }
        }

        /// <summary>
        /// After a unit change, re-queries 卖价 and 上次销售 for non-赠品 lines only, so a 赠品's zero price
        /// is kept. Nothing happens before initialization finishes.
        /// </summary>
        public ICommand 单位切换_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                {
                    if (is初始化完成)
                    {
                        if (!is赠品)
                        {
                            set_卖价();
                            set_最近一次销售();
                        }
                    }
                });
            }
        }

        ZhangOutQuery _zhangOut_ByID;
        public ZhangOutQuery zhangOut_ByID
        {
            get
            {
                return _zhangOut_ByID;
            }
            set
            {
                _zhangOut_ByID = value;
                this.OnPropertyChanged("zhangOut_ByID");
            }
        }

        /// <summary>
        /// True after an add-path initialization and false after an edit-path one.
        /// </summary>
        public bool IsCreate;
        NowLib_Query _nowLib;
        public NowLib_Query nowLib
        {
            get
            {
                return _nowLib;
            }
            set
            {
                _nowLib = value;
                this.OnPropertyChanged("nowLib");
            }
        }

        HistoryPrice _上次销售;
        public HistoryPrice 上次销售
        {
            get
            {
                return _上次销售;
            }
            set
            {
                this._上次销售 = value;
                this.OnPropertyChanged("上次销售");
            }
        }

        int _顾客ID;
        public int 顾客ID
        {
            get
            {
                return _顾客ID;
            }
            set
            {
                this._顾客ID = value;
                this.OnPropertyChanged("顾客ID");
            }
        }

        bool _IsModification;
        public bool IsModification
        {
            get
            {
                return _IsModification;
            }
            set
            {
                this._IsModification = value;
                this.OnPropertyChanged("IsModification");
            }
        }

        bool _售价IsEnabled;
        public bool 售价IsEnabled
        {
            get
            {
                return _售价IsEnabled;
            }
            set
            {
                this._售价IsEnabled = value;
                this.OnPropertyChanged("售价IsEnabled");
            }
        }

        bool _is赠品 = false;
        public bool is赠品
        {
            get
            {
                return _is赠品;
            }
            set
            {
                this._is赠品 = value;
                this.OnPropertyChanged("is赠品");

                // Side effects apply only after InitializeAsync completes. Before that, setting
                // the flag just stores it, which lets the edit path restore a saved 赠品 line
                // without altering its 卖价.
                if(is初始化完成)
                {
                    if(is赠品)
                    {
                        zhangOut_ByID.卖价 = 0;
                        售价IsEnabled = false;
                    }
                    else
                    {
                        // When unchecking, editing is re-enabled only for operators with the
                        // right. Otherwise 售价IsEnabled keeps its earlier value. 卖价 is then
                        // re-queried to replace the forced zero.
                        if(Biz_所有业务.sys_操作员.isHaveRight_业务_修改销售价权())
                        {
                            售价IsEnabled = true;
                        }

                        set_卖价();
                    }
                    
                }
            }
        }

        bool _is赠品Visible;
        public bool is赠品Visible
        {
            get
            {
                return _is赠品Visible;
            }
            set
            {
                this._is赠品Visible = value;
                this.OnPropertyChanged("is赠品Visible");
            }
        }

        bool _IsHave售价修改权;
        public bool IsHave售价修改权
        {
            get
            {
                return _IsHave售价修改权;
            }
            set
            {
                this._IsHave售价修改权 = value;
                this.OnPropertyChanged("IsHave售价修改权");
            }
        }

        /// <summary>
        /// Stays false until the end of InitializeAsync and is never reset here.
        /// </summary>
        bool _is初始化完成 = false;
        public bool is初始化完成
        {
            get
            {
                return _is初始化完成;
            }
            set
            {
                this._is初始化完成 = value;
                this.OnPropertyChanged("is初始化完成");
            }
        }

        /// <summary>
        /// Permissions are applied first, so the visibility and enabled flags are in place
        /// whichever parameter type arrives.
        /// </summary>
        public override async void InitializeAsync(object obj)
        {
            if (Biz_所有业务.sys_操作员.isHaveRight_业务_修改销售价权())
            {
                售价IsEnabled = true;
            }
            else
            {
                售价IsEnabled = false;
            }

            is赠品Visible = Biz_所有业务.sys_操作员.isHaveRight_业务_赠品销售权();

            if (obj != null)
            {
                // Matches the exact runtime type, so at most one of the two branches runs.
                if(obj.GetType()== typeof(AddInitParameter))
                {
                    IsCreate = true;
                    AddInitParameter para = (AddInitParameter)obj;
                    this.zhangOut_ByID = para.zhang;
                    this.nowLib = para.nowLib;
                    this.顾客ID = para.顾客ID;
                    if(this.nowLib !=null)
                    {
                        this.zhangOut_ByID.帐供应商ID = this.nowLib.供应商ID;
                    }

                    // A new line starts at 数量 1 with the default 卖价 from set_卖价.
                    this.zhangOut_ByID.数量 = 1;
                    set_卖价();
                }
                

                if (obj.GetType() == typeof(EditZhangOutParameter))
                {
                    IsCreate = false;
                    EditZhangOutParameter para = (EditZhangOutParameter)obj;
                    this.zhangOut_ByID = para.zhangOut;
                    this.顾客ID = para.顾客ID;

                    // is初始化完成 is still false here, so this restores the checkbox without zeroing
                    // 卖价 or re-querying it.
                    this.is赠品 = (this.zhangOut_ByID.赠品标志 == 1 ? true : false);

                    IsModification = true;
                }

                // Runs for both add and edit, using the 顾客ID just assigned.
                set_最近一次销售();
            }
            else
            {
                Toast("传入商品信息为空");
            }

            // Set even when obj was null, so later toggles and unit changes take effect either
            // way.
            is初始化完成 = true;
        }

        void set_最近一次销售()
        {
            // Cleared first so that a failed query shows no history, rather than a value left over
            // from an earlier lookup.
            this.上次销售 = null;

            BizResult<HistoryPrice> result = Biz_所有业务.libOut_查询.get_历史价(this.zhangOut_ByID.商品ID, this.顾客ID);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }

            this.上次销售 = result.Result_Data;
        }

        void set_卖价()
        {
            // The global IsHistoryPrice flag is passed through, together with 顾客ID and 商品ID. On
            // error a toast is shown and 卖价 is left unchanged.
            BizResult<decimal> result = Biz_所有业务.libOut_查询.Query_售价(global_Set.Instance.IsHistoryPrice, this.顾客ID, this.zhangOut_ByID.商品ID);
            if(!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }

            this.zhangOut_ByID.卖价 = result.Result_Data;
        }
    }

    
}
