/*
 * Backs a screen that creates or edits a supplier. InitializeAsync first subscribes to small-item
 * messages and fills the supplier-category and payment-method lists. It then either starts a blank
 * SupplierSave or loads an existing supplier by ID, scaling the stored discount up by 100 and
 * selecting the matching list entries. SaveSupplier_Command copies the selections into Supplier,
 * fills an empty 拼音码, scales the discount back and saves. Save and delete both broadcast
 * "RefreshSupplierList" before closing the window, and the message subscriptions are dropped when
 * the page closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Frame;
using Business;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Acr.UserDialogs;

namespace Stock
{
    public class EditSupplierViewModel : ViewModelBase
    {
        //供应商保存的结构
        private SupplierSave _supplier;
        /// <summary>
        /// Each get builds a new Command, so every read of a command property returns a fresh
        /// instance.
        /// </summary>
        public ICommand SaveSupplier_Command
        {
            get
            {

                return new Command(async (obj) =>
                {

                    // Supplier stays null if InitializeAsync returned early on a query error
                    // before assigning it, and this guard stops the save in that case.
                    if (Supplier == null)
                    {
                        Toast("供应商没有初始化,请重新打开窗口");
                        return;
                    }
                    if (string.IsNullOrEmpty(Supplier.名称))
                    {
                        Toast("请输入供应商名称");
                        return;
                    }
                    // A null selection leaves the value already in Supplier untouched, so saving
                    // without picking from a list keeps what was loaded.
                    if (默认付款方式_Now != null)
                    {
                        Supplier.默认资产分类ID = 默认付款方式_Now.资产分类ID;
                    }
                    if (供应商分类_Now != null)
                    {
                        Supplier.供应商分类 = 供应商分类_Now.名称;
                    }
                    // This runs only when the field is empty, so a code the user typed or
                    // generated with CreatePYM_Command is kept.
                    if (string.IsNullOrEmpty(Supplier.拼音码))
                    {//2018-6-15 如果拼音码 为空则自动帮助操作添加
                        Supplier.拼音码 = ToolHepler.Get_拼音码(Supplier.名称);
                    }
                    // The screen edits the discount as a whole percentage, but it is stored as a
                    // fraction, so it is divided by 100 before saving. For example, 95 becomes
                    // 0.95. A refused save puts back what the user typed.
                    decimal 采购折扣 = Supplier.采购折扣;
                    Supplier.采购折扣 = Supplier.采购折扣 / (decimal)100;//转换为实际百分比字符
                    BizResult<bool> result = Biz_所有业务.doc_供应商.save_供应商(Supplier);
                    // Failure is signalled only by a non-empty ErrorMessage; the boolean result is
                    // not inspected.
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Supplier.采购折扣 = 采购折扣;
                        Toast(result.ErrorMessage);
                        return;
                    }
                    // The refresh message goes out before the window closes, so listeners see the
                    // saved data.
                    MessagingCenter.Send(this, "RefreshSupplierList");
                    await Service_导航.CloseWindows();

                });
            }
        }
        //2018-6-15  从名称生成拼音码
        public ICommand CreatePYM_Command
        {
            get
            {

                return new Command(async (obj) =>
                {
                    // Unlike the save path, this overwrites any existing 拼音码 whenever a name is
                    // present.
                    if (Supplier == null || string.IsNullOrEmpty(Supplier.名称))
                    {
                        return;
                    }
                    Supplier.拼音码 = ToolHepler.Get_拼音码(Supplier.名称);
                });
            }
        }
        public ICommand DeleteSupplier_Command
        {
            get
            {
                return new Command(async (obj) =>
                {

                    // This is reached from the action sheet in OnEvent_请求弹出菜单列表, which offers it
                    // only when IsCreateNew is false.
                    BizResult<bool> result = Biz_所有业务.doc_供应商.delete_供应商(Supplier.供应商ID);
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }
                    MessagingCenter.Send(this, "RefreshSupplierList");
                    await Service_导航.CloseWindows();

                });

            }
        }
        /// <summary>
        /// 2018-3-19 进入供应商分类编辑菜单
        /// </summary>
        public ICommand EditSupplierType_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // Edits made in that window come back through the SaveSmallItem and
                    // DeleteSmallItem messages subscribed in do_注册消息, which rerun
                    // Refresh供应商分类_Command.
                    await Service_导航.ShowWindows(typeof(SmallItemViewModel), SmallItemsType.供应商分类, false, "供应商分类");
                });
            }
        }
        public ICommand Refresh供应商分类_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // The current selection is kept before Clear because the reloaded items are
                    // new objects; it is matched back by 名称, not by reference. If no item has that
                    // name, 供应商分类_Now keeps the old object.
                    SmallItems now = 供应商分类_Now;
                    供应商分类List.Clear();
                    BizResult<IList<SmallItems>> result_小资料 = Biz_所有业务.doc_小资料.Query_小资料(SmallItemsType.供应商分类, "");
                    // On an error the list stays empty after the Clear above.
                    if (!string.IsNullOrEmpty(result_小资料.ErrorMessage))
                    {
                        Toast(result_小资料.ErrorMessage);
                        return;
                    }
                    ToolHepler.AddRange<SmallItems>(供应商分类List, result_小资料.Result_Data);
                    if (now != null)
                    {
                        for (int i = 0; i < 供应商分类List.Count; i++)
                        {
                            // The loop does not stop at a match, so if two items share a name the
                            // last one is selected.
                            if (供应商分类List[i].名称.Equals(now.名称))
                            {
                                供应商分类_Now = 供应商分类List[i];
                            }
                        }
                    }
                });
            }
        }
        /// <summary>
        /// Change notification fires only when the whole object is replaced, not when its fields
        /// are edited.
        /// </summary>
        public SupplierSave Supplier
        {
            get { return _supplier; }
            set
            {
                _supplier = value;
                OnPropertyChanged("Supplier");
            }
        }
        //供应商的类型
        private SupplierType _supplierType;
        public SupplierType SupplierType
        {
            get { return _supplierType; }
            set
            {
                _supplierType = value;
                OnPropertyChanged("SupplierType");
            }
        }

        //是否是新建立的供应商
        private bool _isCreateNew;
        public bool IsCreateNew
        {
            get { return _isCreateNew; }
            set
            {
                _isCreateNew = value;
                OnPropertyChanged("IsCreateNew");
            }
        }
        /// <summary>
        /// InitializeAsync passes this to Query_付款方式 before it assigns it from a loaded supplier,
        /// so that query sees the value held at that moment, 0 on a fresh instance unless set
        /// beforehand.
        /// </summary>
        private int _SupplierID;
        public int SupplierID
        {
            get { return _SupplierID; }
            set
            {
                _SupplierID = value;
                OnPropertyChanged("SupplierID");
            }
        }


        /// <summary>
        /// 默认付款方式_Now is picked from this list, and its 资产分类ID is what SaveSupplier_Command writes
        /// to Supplier.默认资产分类ID.
        /// </summary>
        private ObservableCollection<FinanceZiChan> _默认付款方式List;
        /// <summary>
        /// 可以预收款的付款方式
        /// </summary>
        public ObservableCollection<FinanceZiChan> 默认付款方式List
        {
            get
            {
                return _默认付款方式List;
            }
            set
            {
                _默认付款方式List = value;
                OnPropertyChanged("默认付款方式List");
            }
        }
        /// <summary>
        /// 2018-3-19 供应商小资料的类型
        /// </summary>
        private ObservableCollection<SmallItems> _供应商分类List;
        public ObservableCollection<SmallItems> 供应商分类List
        {
            get
            {
                return _供应商分类List;
            }
            set
            {
                _供应商分类List = value;
                OnPropertyChanged("供应商分类List");
            }
        }
        /// <summary>
        /// On save only its 名称 is copied into Supplier.供应商分类, so the link between a supplier and
        /// this list is by name.
        /// </summary>
        private SmallItems _供应商分类_Now;
        public SmallItems 供应商分类_Now
        {
            get
            {
                return _供应商分类_Now;
            }
            set
            {
                _供应商分类_Now = value;
                OnPropertyChanged("供应商分类_Now");
            }
        }
        private FinanceZiChan _默认付款方式_Now;
        public FinanceZiChan 默认付款方式_Now
        {
            get
            {
                return _默认付款方式_Now;
            }
            set
            {
                _默认付款方式_Now = value;
                OnPropertyChanged("默认付款方式_Now");
            }
        }
        /// <summary>
        /// 2018-5-18 是否有用户的编辑权
        /// </summary>
        private bool _is_Have小资料编辑权;
        /// <summary>
        /// Set in InitializeAsync from Biz_所有业务.sys_操作员.isHaveRight_菜单_基本资料.
        /// </summary>
        public bool is_Have小资料编辑权
        {
            get
            {
                return _is_Have小资料编辑权;
            }
            set
            {
                _is_Have小资料编辑权 = value;
                OnPropertyChanged("is_Have小资料编辑权");
            }
        }



        /// <summary>
        /// obj must be null for a new supplier or a boxed int supplier ID; any other type makes the
        /// cast below throw. Each early return after a query error skips every later step,
        /// including assigning Supplier.
        /// </summary>
        public override void InitializeAsync(object obj)
        {
            //得到所有的数据对象，如果有错误，Toast提示

            do_注册消息();
            //构造供应商分类的小资料列表
            供应商分类List = new ObservableCollection<SmallItems>();

            //构造默认付款方式
            默认付款方式List = new ObservableCollection<FinanceZiChan>();

            is_Have小资料编辑权 = Biz_所有业务.sys_操作员.isHaveRight_菜单_基本资料();

            BizResult<IList<SmallItems>> result_小资料 = Biz_所有业务.doc_小资料.Query_小资料(SmallItemsType.供应商分类, "");
            if (!string.IsNullOrEmpty(result_小资料.ErrorMessage))
            {
                Toast(result_小资料.ErrorMessage);
                return;
            }
            // A null or empty result leaves the list empty without an error.
            if (result_小资料.Result_Data != null && result_小资料.Result_Data.Count > 0)
            {
                ToolHepler.AddRange<SmallItems>(供应商分类List, result_小资料.Result_Data);
            }

            BizResult<IList<FinanceZiChan>> result_付款方式 = Biz_所有业务.finance_资金管理.Query_付款方式(FuKuanType.付款, SupplierID);
            if (!string.IsNullOrEmpty(result_付款方式.ErrorMessage))
            {
                Toast(result_付款方式.ErrorMessage);
                return;
            }
            if (result_付款方式.Result_Data != null && result_付款方式.Result_Data.Count > 0)
            {
                ToolHepler.AddRange<FinanceZiChan>(默认付款方式List, result_付款方式.Result_Data);
            }

            if (obj == null)
            {
                //新建供应商
                Supplier = new SupplierSave();
                // On screen 100 means no discount; saving divides it to 1.
                Supplier.采购折扣 = 100;
                IsCreateNew = true;
                MessagingCenter.Send(this, "focusSupplierName");
            }
            else
            {
                IsCreateNew = false;
                // IsCreateNew is already false here, so even if the lookup below fails the delete
                // menu is offered.
                int supplierId = (int)obj;
                //查询供应商
                BizResult<SupplierAndType> result_sp = Biz_所有业务.doc_供应商.Query_Supplier_byID(supplierId);
                if (!string.IsNullOrEmpty(result_sp.ErrorMessage))
                {
                    Toast(result_sp.ErrorMessage);
                    return;
                }
                SupplierType = result_sp.Result_Data.supplierType;
                Supplier = Biz_所有业务.doc_供应商.ConvertToSupplierSave(result_sp.Result_Data.supplier);
                // The stored fraction is shown as a percentage, for example 0.95 becomes 95;
                // SaveSupplier_Command reverses this.
                Supplier.采购折扣 = Supplier.采购折扣 * 100;//转换

                // This is the first point where SupplierID reflects the loaded supplier, after the
                // payment-method query above has already run.
                SupplierID = Supplier.供应商ID;

                if (Supplier != null)
                {
                    IsShowMenu = true;
                    //对资产分类进行赋值
                    默认付款方式_Now = Biz_所有业务.finance_资金管理.GetFinanceZiChan(默认付款方式List, Supplier.默认资产分类ID);

                    for (int i = 0; i < 供应商分类List.Count; i++)
                    {
                        // Matched by name, and as in Refresh供应商分类_Command the last matching item
                        // wins.
                        if (供应商分类List[i].名称.Equals(Supplier.供应商分类))
                        {
                            供应商分类_Now = 供应商分类List[i];
                        }
                    }

                }


            }

        }

        /// <summary>
        /// Removes exactly the two subscriptions made in do_注册消息, so a closed page stops reacting
        /// to small-item changes.
        /// </summary>
        private void do_注销消息()
        {
            MessagingCenter.Unsubscribe<EditSmallItemViewModel>(this, "DeleteSmallItem");
            MessagingCenter.Unsubscribe<EditSmallItemViewModel>(this, "SaveSmallItem");

        }
        private void do_注册消息()
        {
            // Both messages trigger the same full reload of 供应商分类List, which keeps the current
            // selection by name.
            MessagingCenter.Subscribe<EditSmallItemViewModel>(this, "DeleteSmallItem", async (sender) =>
            {
                Refresh供应商分类_Command.Execute(null);
            });
            MessagingCenter.Subscribe<EditSmallItemViewModel>(this, "SaveSmallItem", async (sender) =>
            {
                Refresh供应商分类_Command.Execute(null);
            });
        }
        public override bool OnEvent_关闭页()
        {
            // Unsubscribing here is the only place the subscriptions from InitializeAsync are
            // released.
            do_注销消息();
            return true;
        }

        public override void OnEvent_请求弹出菜单列表()
        {

            // A new supplier gets no menu entry at all, since there is nothing stored to delete
            // yet.
            if (!IsCreateNew)
            {
                Service_对话框.ActionSheet(this.GetType(), "",
                    new ActionSheetOption("删除供应商", () =>
                    {
                        DeleteSupplier_Command.Execute(null);
                    }));
            }
        }
    }
}
