/*
 * Backs a page that creates or edits one operator record and the on/off state of that operator's
 * menu and business-document rights. InitializeAsync takes an Operator, or null to create a new
 * one. For an existing operator it keeps an untouched copy of the record and builds rights lists,
 * one per category, which are also copied into a snapshot. SaveOperator_Command writes the
 * operator fields only when IsModifyData finds a field that differs from the copy. It writes
 * rights only when some right's IsShowMain flag differs from the snapshot, and then reports the
 * result through a toast, a "RefreshOperatorList" message and closing the page.
 */
using System;
using System.Collections.Generic;
using Frame;
using Business;
using Xamarin.Forms;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Acr.UserDialogs;

namespace Stock
{
    /// <summary>
    /// Rights can only be edited for an operator that already exists: both the save path and
    /// Switch_RightManager_Command check IsCreateNew before touching the rights lists.
    /// </summary>
    public class EditOperatorViewModel : ViewModelBase
    {
        /// <summary>
        /// Each read of the property builds a new Command. Saving runs in two stages: first the
        /// operator fields, then, for an existing operator only, the rights. The last result
        /// decides the toast shown.
        /// </summary>
        public ICommand SaveOperator_Command
        {
            get
            {
                return new Command<string>(async (msg) =>
                {
                    // Suffix for the success toast; it is set only when the rights are saved.
                    string str = "";
                    // Only null or "" blocks the save; a name made only of spaces passes this
                    // check.
                    if (OperatorData.姓名 == null || OperatorData.姓名.Equals(""))
                    {
                        Toast("请填写操作员姓名！");
                        return;
                    }
                    // Stays null when neither the fields nor any right changed, which leads to the
                    // "没有需要保存的" toast further down.
                    BizResult<bool> result = null;
                    // For a new operator OperatorData初始数据 is null, so IsModifyData returns true
                    // and a new record is always saved.
                    if (IsModifyData())
                    {
                        SaveOperator so = new SaveOperator();
                        so.备注 = OperatorData.备注;
                        so.姓名 = OperatorData.姓名;
                        so.操作员ID = OperatorData.操作员ID;
                        // An empty or null stopped flag is saved as "否".
                        so.是否停用 = string.IsNullOrEmpty(OperatorData.是否停用) ? "否" : OperatorData.是否停用;
                        so.联系方式 = OperatorData.联系方式;
                        so.销售优惠限额 = OperatorData.销售优惠限额;
                        // Gender is taken from Genders_Now, the same value IsModifyData compares,
                        // not from OperatorData.性别.
                        so.性别 = Genders_Now;
                        // A failure here ends the command before the rights step, so rights are
                        // never saved after a failed field save.
                        result = Biz_所有业务.sys_操作员.Save_操作员(so);
                        if (!string.IsNullOrEmpty(result.ErrorMessage) || !result.Result_Data)
                        {
                            Toast(string.IsNullOrEmpty(result.ErrorMessage) ? "保存失败" : result.ErrorMessage);
                            return;
                        }
                    }
                    if (!IsCreateNew)
                    {
                        // Merges the seven category lists into one collection, in the same order
                        // InitRightList uses, to get the current flag of every listed right.
                        ObservableCollection<MenuButtonRight> menubutton = new ObservableCollection<MenuButtonRight>();
                        ToolHepler.AddRange(menubutton, List_业务);
                        ToolHepler.AddRange(menubutton, List_其他);
                        ToolHepler.AddRange(menubutton, List_库存);
                        ToolHepler.AddRange(menubutton, List_财务);
                        ToolHepler.AddRange(menubutton, List_采购);
                        ToolHepler.AddRange(menubutton, List_资料);
                        ToolHepler.AddRange(menubutton, List_销售);
                        // Left-joins the snapshot List初始数据 to the current items on ServiceRightID
                        // and keeps the pairs whose IsShowMain differs. Example: right 12 was
                        // false in the snapshot and is now true, so one entry is returned and the
                        // rights save runs. If no flag changed, the query is empty and the rights
                        // are not saved.
                        var q = (from AllListItem in List初始数据
                                 join NewAllListItem in menubutton on AllListItem.ServiceRightID equals NewAllListItem.ServiceRightID into tt
                                 from NewAllListItem in tt.DefaultIfEmpty()
                                 where NewAllListItem.IsShowMain != AllListItem.IsShowMain
                                 select NewAllListItem).ToList();
                        if (q != null && q.Count != 0)
                        {
                            // The full set of listed rights in their current state is sent, not
                            // only the ones that changed.
                            ObservableCollection<Save_OperatorRight> list = new ObservableCollection<Save_OperatorRight>();
                            foreach (MenuButtonRight item in menubutton)
                            {
                                Save_OperatorRight right = new Save_OperatorRight();
                                right.Is是否有权限 = item.IsShowMain;
                                right.权限ID = item.ServiceRightID;
                                list.Add(right);
                            }
                            // This result replaces the one from the operator save above, which
                            // only reaches here when it succeeded, so the rights save decides the
                            // message shown.
                            result = Biz_所有业务.sys_操作员.Save_操作员权限(OperatorData.操作员ID, list);
                            str = "修改的权限下次登录后生效";
                        }
                    }
                    // Reached with null only when the operator fields and the rights are both
                    // unchanged.
                    if (result == null)
                    {
                        Toast("没有需要保存的");
                        return;
                    }
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }
                    else if (!result.Result_Data)
                    {
                        Toast("保存失败");
                        return;
                    }
                    else
                    {
                        Toast("保存成功!" + str);
                        // Other code can subscribe to this message on this view model type to
                        // reload its operator list. The page closes only after a save that fully
                        // succeeded.
                        Xamarin.Forms.MessagingCenter.Send(this, "RefreshOperatorList");
                        await Service_导航.CloseWindows();
                    }
                });
            }
        }
        /// <summary>
        /// Clears the password of the operator currently loaded, identified by OperatorData.操作员ID.
        /// It is reached from the action sheet in OnEvent_请求弹出菜单列表, which offers it only for an
        /// existing operator.
        /// </summary>
        public ICommand EmptyPassWord_Command
        {
            get
            {
                return new Command<string>(async (msg) =>
                {
                    var result = Biz_所有业务.sys_操作员.Set_操作员密码为空(OperatorData.操作员ID);
                    // An error message keeps the page open. Otherwise the list refresh is sent and
                    // the page closes even when Result_Data is false; the toast is shown only on
                    // true.
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }
                    else if (result.Result_Data)
                    {
                        Toast("置空成功");
                    }
                    Xamarin.Forms.MessagingCenter.Send(this, "RefreshOperatorList");
                    await Service_导航.CloseWindows();
                });
            }
        }
        /// <summary>
        /// Opens the rights panel by setting IsOpenRight. A new operator gets a toast instead,
        /// because the save path does not save rights while IsCreateNew is true.
        /// </summary>
        public ICommand Switch_RightManager_Command
        {
            get
            {
                return new Command<object>(async (obj) => {
                    if (IsCreateNew)
                    {
                        Toast("操作员新增完毕后才可设置权限");
                        return;
                    }
                    IsOpenRight = true;
                });
            }
        }

        private bool _IsOpenRight;
        public bool IsOpenRight
        {
            get { return _IsOpenRight; }
            set
            {
                _IsOpenRight = value;
                OnPropertyChanged("IsOpenRight");
            }
        }
        /// <summary>
        /// Set to true by the setters of OperatorData, Genders_Now and InitGenders_Now.
        /// InitializeAsync resets it to false at its end, so the values it assigns during setup do
        /// not count as edits.
        /// </summary>
        private bool _IsChangeData;
        public bool IsChangeData
        {
            get { return _IsChangeData; }
            set
            {
                _IsChangeData = value;
                OnPropertyChanged("IsChangeData");
            }
        }
        /// <summary>
        /// Snapshot of every right as last grouped by SwitchList. SaveOperator_Command compares the
        /// live items against it to find toggled flags.
        /// </summary>
        private ObservableCollection<MenuButtonRight> _List初始数据;
        public ObservableCollection<MenuButtonRight> List初始数据
        {
            get { return _List初始数据; }
            set
            {
                _List初始数据 = value;
                OnPropertyChanged("List初始数据");
            }
        }
        /// <summary>
        /// Copy of the operator as it was loaded; IsModifyData compares the edited fields against
        /// it. It stays null when creating a new operator.
        /// </summary>
        private Operator _OperatorData初始数据;
        public Operator OperatorData初始数据
        {
            get { return _OperatorData初始数据; }
            set
            {
                _OperatorData初始数据 = value;
                OnPropertyChanged("OperatorData初始数据");
            }
        }
        private ObservableCollection<string> _Genders;
        public ObservableCollection<string> Genders
        {
            get { return _Genders; }
            set
            {
                _Genders = value;
                OnPropertyChanged("Genders");
            }
        }
        private string _InitGenders_Now;
        public string InitGenders_Now
        {
            get { return _InitGenders_Now; }
            set
            {
                _InitGenders_Now = value;
                OnPropertyChanged("InitGenders_Now");
                IsChangeData = true;
            }
        }
        private string _Genders_Now;
        public string Genders_Now
        {
            get { return _Genders_Now; }
            set
            {
                _Genders_Now = value;
                OnPropertyChanged("Genders_Now");
                IsChangeData = true;
            }
        }
        private Operator _OperatorData;
        public Operator OperatorData
        {
            get { return _OperatorData; }
            set
            {
                _OperatorData = value;
                OnPropertyChanged("OperatorData");
                IsChangeData = true;
            }
        }
        private bool _IsCreateNew;
        public bool IsCreateNew
        {
            get { return _IsCreateNew; }
            set
            {
                _IsCreateNew = value;
                OnPropertyChanged("IsCreateNew");
            }
        }
        private bool _IsHaveOperatorRight;
        public bool IsHaveOperatorRight
        {
            get { return _IsHaveOperatorRight; }
            set
            {
                _IsHaveOperatorRight = value;
                OnPropertyChanged("IsHaveOperatorRight");
            }
        }
        /// <summary>
        /// 接收操作员数据，为空时新增
        /// </summary>
        /// <param name="navigationData"></param>
        public override void InitializeAsync(object navigationData)
        {
            Genders = new ObservableCollection<string>() { "男", "女" };
            Genders_Now = Genders[0];
            // Read once per initialization from the business layer.
            IsHaveOperatorRight = Biz_所有业务.sys_操作员.isHaveRight_菜单_操作员权限管理();
            if (navigationData != null)
            {
                // The operator is wrapped in a one-item list, and that list is passed to
                // JsonUtil.Copy. Element 0 of the result becomes the reference copy.
                ObservableCollection<Operator> list = new ObservableCollection<Operator>();
                OperatorData = navigationData as Operator;
                if (OperatorData != null)
                {
                    list.Add(OperatorData);
                }
                IList<Operator> _OperatorData初始数据 = JsonUtil.Copy<IList<Operator>>(list);//深拷贝
                OperatorData初始数据 = _OperatorData初始数据[0];//复制一份不变数据 判断是否编辑
                Genders_Now = OperatorData.性别;
                List初始数据 = new ObservableCollection<MenuButtonRight>();
                // The category lists are created here, before the task starts, because SwitchList
                // clears them and adds to them in place.
                IsCreateNew = false;
                // Building the rights lists runs on a background task and the operator's current
                // rights are then applied on the main thread, so this method returns before the
                // lists are filled. Saving before it finishes compares against whatever the lists
                // hold at that moment.
                List_销售 = new ObservableCollection<MenuButtonRight>();
                List_资料 = new ObservableCollection<MenuButtonRight>();
                List_采购 = new ObservableCollection<MenuButtonRight>();
                List_财务 = new ObservableCollection<MenuButtonRight>();
                List_库存 = new ObservableCollection<MenuButtonRight>();
                List_其他 = new ObservableCollection<MenuButtonRight>();
                List_业务 = new ObservableCollection<MenuButtonRight>();
                Task task = new Task(() =>
                {
                    // Builds the set of rights from the global AllMenuButtonRight list. Entries
                    // with ServiceRightID 0 are skipped. Entries that share an ID are merged into
                    // the first one.
                    IList<MenuButtonRight> AllMenuButtonRight = JsonUtil.Copy<IList<MenuButtonRight>>(global_Set.Instance.AllMenuButtonRight);//深拷贝
                    ObservableCollection<MenuButtonRight> menubutton = new ObservableCollection<MenuButtonRight>();
                    ToolHepler.AddRange(menubutton, AllMenuButtonRight);
                    Dictionary<int, MenuButtonRight> dic = new Dictionary<int, MenuButtonRight>();
                    foreach (MenuButtonRight item in menubutton)
                    {
                        if (item.ServiceRightID != 0)
                        {
                            if (!dic.ContainsKey(item.ServiceRightID))
                            {
                                dic.Add(item.ServiceRightID, item);
                            }
                            else//有重复权限为true
                            {
                                MenuButtonRight onemodel = dic[item.ServiceRightID];
                                onemodel.Title = onemodel.Title + "/" + item.Title;
                            }
                        }
                    }
                    menubutton.Clear();
                    foreach (var one in dic)
                    {
                        menubutton.Add(one.Value);
                    }
                    // The bound collections are changed on the main thread. SwitchList first
                    // groups the rights with the flags they came with. InitRightList then applies
                    // this operator's rights and regroups, which also rebuilds the snapshot.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                    SwitchList(menubutton);
                    InitRightList();
                    });
                });
                task.Start();
            }
            else
            {
                // A new operator gets an empty record. The category lists are not created, and the
                // save path does not read them while IsCreateNew is true.
                OperatorData = new Operator();
                IsCreateNew = true;
            }
            // The menu, which holds only the password-clear action, is shown only for an existing
            // operator.
            IsShowMenu = !IsCreateNew;
            IsChangeData = false;
        }
        /// <summary>
        /// 重写
        /// </summary>
        public override void OnEvent_请求弹出菜单列表()
        {
            // The action sheet has a single option, which runs EmptyPassWord_Command.
            if (!IsCreateNew)
            {
                Service_对话框.ActionSheet(GetType(), "", new ActionSheetOption("密码置空", () => { EmptyPassWord_Command.Execute(null); }));
            }
        }
        /// <summary>
        /// Row heights for the category lists, set in SwitchList at 35 per item.
        /// </summary>
        private double _Height_资料List;
        public double Height_资料List
        {
            get { return _Height_资料List; }
            set
            {
                _Height_资料List = value;
                OnPropertyChanged("Height_资料List");
            }
        }
        private double _Height_销售List;
        public double Height_销售List
        {
            get { return _Height_销售List; }
            set
            {
                _Height_销售List = value;
                OnPropertyChanged("Height_销售List");
            }
        }
        private double _Height_采购List;
        public double Height_采购List
        {
            get { return _Height_采购List; }
            set
            {
                _Height_采购List = value;
                OnPropertyChanged("Height_采购List");
            }
        }
        private double _Height_财务List;
        public double Height_财务List
        {
            get { return _Height_财务List; }
            set
            {
                _Height_财务List = value;
                OnPropertyChanged("Height_财务List");
            }
        }
        private double _Height_库存List;
        public double Height_库存List
        {
            get { return _Height_库存List; }
            set
            {
                _Height_库存List = value;
                OnPropertyChanged("Height_库存List");
            }
        }
        private double _Height_其他List;
        public double Height_其他List
        {
            get { return _Height_其他List; }
            set
            {
                _Height_其他List = value;
                OnPropertyChanged("Height_其他List");
            }
        }
        private ObservableCollection<MenuButtonRight> _List_采购;
        public ObservableCollection<MenuButtonRight> List_采购
        {
            get { return _List_采购; }
            set
            {
                _List_采购 = value;
                OnPropertyChanged("List_采购");
            }
        }
        private ObservableCollection<MenuButtonRight> _List_销售;
        public ObservableCollection<MenuButtonRight> List_销售
        {
            get { return _List_销售; }
            set
            {
                _List_销售 = value;
                OnPropertyChanged("List_销售");
            }
        }
        private ObservableCollection<MenuButtonRight> _List_库存;
        public ObservableCollection<MenuButtonRight> List_库存
        {
            get { return _List_库存; }
            set
            {
                _List_库存 = value;
                OnPropertyChanged("List_库存");
            }
        }
        private ObservableCollection<MenuButtonRight> _List_财务;
        public ObservableCollection<MenuButtonRight> List_财务
        {
            get { return _List_财务; }
            set
            {
                _List_财务 = value;
                OnPropertyChanged("List_财务");
            }
        }
        private ObservableCollection<MenuButtonRight> _List_其他;
        public ObservableCollection<MenuButtonRight> List_其他
        {
            get { return _List_其他; }
            set
            {
                _List_其他 = value;
                OnPropertyChanged("List_其他");
            }
        }
        private ObservableCollection<MenuButtonRight> _List_业务;
        public ObservableCollection<MenuButtonRight> List_业务
        {
            get { return _List_业务; }
            set
            {
                _List_业务 = value;
                OnPropertyChanged("List_业务");
            }
        }
        private ObservableCollection<MenuButtonRight> _List_资料;
        public ObservableCollection<MenuButtonRight> List_资料
        {
            get { return _List_资料; }
            set
            {
                _List_资料 = value;
                OnPropertyChanged("List_资料");
            }
        }
        /// <summary>
        /// Loads this operator's rights and sets IsShowMain on every listed right to true when
        /// Query_操作员权限 finds its ServiceRightID among them, and to false otherwise. It then
        /// regroups through SwitchList, so the snapshot matches the loaded state.
        /// </summary>
        public void InitRightList()
        {
            var operatorRightResult = Biz_所有业务.sys_操作员.Query_操作员权限(OperatorData.操作员ID);
            // On error the method stops. The lists then keep the flags from the first SwitchList
            // call.
            if (!string.IsNullOrEmpty(operatorRightResult.ErrorMessage))
            {
                Toast(operatorRightResult.ErrorMessage);
                return;
            }
            var operatorRight = operatorRightResult.Result_Data;
            // A null result is treated as no rights, so every flag becomes false.
            if (operatorRight == null)
            {
                operatorRight = new List<OperatorRight>();
            }
            ObservableCollection<MenuButtonRight> menubutton = new ObservableCollection<MenuButtonRight>();
            ToolHepler.AddRange(menubutton, List_业务);
            ToolHepler.AddRange(menubutton, List_其他);
            ToolHepler.AddRange(menubutton, List_库存);
            ToolHepler.AddRange(menubutton, List_财务);
            ToolHepler.AddRange(menubutton, List_采购);
            ToolHepler.AddRange(menubutton, List_资料);
            ToolHepler.AddRange(menubutton, List_销售);
            foreach (MenuButtonRight item in menubutton)
            {
                if (Biz_所有业务.sys_操作员.Query_操作员权限(item.ServiceRightID, operatorRight) == null)
                {
                    item.IsShowMain = false;
                }
                else
                {
                    item.IsShowMain = true;
                }
            }
            SwitchList(menubutton);
        }
        /// <summary>
        /// Empties and refills the category lists and the snapshot from the given rights. Menu
        /// entries are sorted by ButtonType2, and business-document entries go to List_业务. An entry
        /// whose type matches no case is left out of every list.
        /// </summary>
        private void SwitchList(IList<MenuButtonRight> menubuttonRight)
        {
            // The collections are cleared in place rather than replaced, so the same list
            // instances stay in use.
            List初始数据.Clear();
            List_资料.Clear();
            List_销售.Clear();
            List_采购.Clear();
            List_财务.Clear();
            List_库存.Clear();
            List_其他.Clear();
            List_业务.Clear();
            for (int i = 0; i < menubuttonRight.Count; i++)
            {
                var item = menubuttonRight[i];
                switch (item.MenuButton_菜单或业务)
                {
                    case MenuButton_菜单或业务.菜单:
                        switch (item.ButtonType2)
                        {
                            case MenuButtonType2.资料:
                                List_资料.Add(item);
                                break;
                            case MenuButtonType2.销售:
                                List_销售.Add(item);
                                break;
                            case MenuButtonType2.采购:
                                List_采购.Add(item);
                                break;
                            case MenuButtonType2.财务:
                                List_财务.Add(item);
                                break;
                            case MenuButtonType2.库存:
                                List_库存.Add(item);
                                break;
                            case MenuButtonType2.其他:
                                List_其他.Add(item);
                                break;
                        }
                        break;
                    case MenuButton_菜单或业务.业务单据:
                        List_业务.Add(item);
                        break;
                }
            }
            // Each row counts as 35 high. For example, 4 finance rights give Height_财务List = 140.
            Height_资料List = List_资料.Count * 35;
            Height_销售List = List_销售.Count * 35;
            Height_采购List = List_采购.Count * 35;
            Height_财务List = List_财务.Count * 35;
            Height_库存List = List_库存.Count * 35;
            Height_其他List = List_其他.Count * 35;
            // The snapshot is filled from JsonUtil.Copy of the whole input, including entries not
            // placed in any list, rather than from the items themselves. The save then compares
            // the live flags against these entries.
            ToolHepler.AddRange(List初始数据, JsonUtil.Copy<IList<MenuButtonRight>>(menubuttonRight));
        }
        /// <summary>
        /// 是否被编辑 没有编辑可以返回上一级
        /// </summary>
        /// <returns></returns>
        public bool IsModifyData()
        {
            // No reference copy means a new operator, which always counts as modified.
            if (OperatorData初始数据 == null)
            {
                return true;
            }
            // These comparisons use the static string.Equals, so null values are compared
            // rather than throwing.
            if (!string.Equals(OperatorData.姓名, OperatorData初始数据.姓名))
            {
                return true;
            }
            if (!string.Equals(OperatorData.联系方式, OperatorData初始数据.联系方式))
            {
                return true;
            }
            // A numeric comparison; a change from 100 to 100.5, for example, returns true.
            if (OperatorData.销售优惠限额 != OperatorData初始数据.销售优惠限额)
            {
                return true;
            }
            if (!string.Equals(OperatorData.备注, OperatorData初始数据.备注))
            {
                return true;
            }
            if (!string.Equals(OperatorData.是否停用, OperatorData初始数据.是否停用))
            {
                return true;
            }
            if (!string.Equals(Genders_Now, OperatorData初始数据.性别))
            {
                return true;
            }
            return false;
        }
    }
}
