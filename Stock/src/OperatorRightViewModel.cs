/*
 * Lets a user pick an operator and edit which menu and business rights that operator has.
 * InitializeAsync subscribes to the "SelectOperator" message and opens the operator picker if no
 * operator is set. It also builds the menu items on a background task and sorts them into seven
 * category collections through SwitchList. When an operator arrives, its stored rights set each
 * item's IsShowMain flag. The save command then sends every item's flag and ServiceRightID back in
 * one call. Closing the page removes the message subscription.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Business;
using System.Collections.ObjectModel;
using Frame;

namespace Stock
{
    /// <summary>
    /// The seven List_ collections hold the same MenuButtonRight instances across loading,
    /// selection and saving, so a flag set by the selection handler or by the bound view is exactly
    /// what the save command reads.
    /// </summary>
    public class OperatorRightViewModel : ViewModelBase
    {
        #region 命令 

        /// <summary>
        /// Each read of this property builds a new Command; the string parameter is ignored. Saving
        /// is refused until an operator has been chosen.
        /// </summary>
        public ICommand SaveOperatorRight_Command
        {
            get
            {
                return new Command<string>(async msg =>
                {
                    if (ChooseOperator == null)
                    {
                        Toast("请先选择操作员！");
                        return;
                    }
                    // The seven lists are concatenated in a fixed order. Because loading merged
                    // duplicate ServiceRightIDs and dropped ID 0, each right normally appears once
                    // in the saved set.
                    ObservableCollection<MenuButtonRight> dd = new ObservableCollection<MenuButtonRight>();

                    dd.AddRange(List_业务);
                    dd.AddRange(List_其他);
                    dd.AddRange(List_库存);
                    dd.AddRange(List_财务);
                    dd.AddRange(List_采购);
                    dd.AddRange(List_资料);
                    dd.AddRange(List_销售);

                    ObservableCollection<Save_OperatorRight> s = new ObservableCollection<Save_OperatorRight>();

                    foreach (var item in dd)
                    {
                        // One save record per item: whether the item's IsShowMain flag is set, and
                        // its ServiceRightID.
                        var sa = new Save_OperatorRight();
                        sa.Is是否有权限 = item.IsShowMain;
                        sa.权限ID = item.ServiceRightID;
                        s.Add(sa);
                    }

                    // The save call runs synchronously on the command's thread. A non-empty
                    // ErrorMessage means failure, and the window then stays open.
                    var result= Biz_所有业务.sys_操作员.Save_操作员权限(ChooseOperator.操作员ID, s);

                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }
                    // The success toast says the rights take effect at the next login; the window
                    // is then closed.
                    Toast("保存成功！下次登录后生效！");
                    await Service_导航.CloseWindows();
                });
            }
        }

        /// <summary>
        /// The picker's choice does not come back from ShowDialog. It arrives as a "SelectOperator"
        /// message, which is handled in do_接收消息.
        /// </summary>
        public ICommand ChooseOperator_Command
        {
            get
            {
                return new Command<string>(async msg =>
                {
            
                    await Service_导航.ShowDialog(typeof(SelectOperatorViewModel), null, "选择操作员");
                });
            }
        }


        #endregion


        #region 页面变量


        /// <summary>
        /// Row heights for the bound lists are set at load as 30 per item, so four items give 120.
        /// List_业务 has no matching height property.
        /// </summary>
        double _Height_资料List;
        public double Height_资料List
        {
            get
            {
                return this._Height_资料List;
            }
            set
            {
                this._Height_资料List = value;
                this.OnPropertyChanged(nameof(Height_资料List));

            }
        }
        double _Height_销售List;
        public double Height_销售List
        {
            get
            {
                return this._Height_销售List;
            }
            set
            {
                this._Height_销售List = value;
                this.OnPropertyChanged(nameof(Height_销售List));

            }
        }

        double _Height_采购List;
        public double Height_采购List
        {
            get
            {
                return this._Height_采购List;
            }
            set
            {
                this._Height_采购List = value;
                this.OnPropertyChanged(nameof(Height_采购List));

            }
        }
        double _Height_财务List;
        public double Height_财务List
        {
            get
            {
                return this._Height_财务List;
            }
            set
            {
                this._Height_财务List = value;
                this.OnPropertyChanged(nameof(Height_财务List));

            }
        }

        double _Height_库存List;
        public double Height_库存List
        {
            get
            {
                return this._Height_库存List;
            }
            set
            {
                this._Height_库存List = value;
                this.OnPropertyChanged(nameof(Height_库存List));

            }
        }

        double _Height_其他List;
        public double Height_其他List
        {
            get
            {
                return this._Height_其他List;
            }
            set
            {
                this._Height_其他List = value;
                this.OnPropertyChanged(nameof(Height_其他List));

            }
        }




        /// <summary>
        /// Each category collection is replaced by a new empty instance at load, then cleared and
        /// refilled by SwitchList.
        /// </summary>
        ObservableCollection<MenuButtonRight> _List_采购;
        public ObservableCollection<MenuButtonRight> List_采购
        {
            get
            {
                return this._List_采购;
            }
            set
            {
                this._List_采购 = value;
                this.OnPropertyChanged(nameof(List_采购));

            }
        }

        ObservableCollection<MenuButtonRight> _List_销售;
        public ObservableCollection<MenuButtonRight> List_销售
        {
            get
            {
                return this._List_销售;
            }
            set
            {
                this._List_销售 = value;
                this.OnPropertyChanged(nameof(List_销售));

            }
        }
        ObservableCollection<MenuButtonRight> _List_库存;
        public ObservableCollection<MenuButtonRight> List_库存
        {
            get
            {
                return this._List_库存;
            }
            set
            {
                this._List_库存 = value;
                this.OnPropertyChanged(nameof(List_库存));
            }
        }

        ObservableCollection<MenuButtonRight> _List_财务;
        public ObservableCollection<MenuButtonRight> List_财务
        {
            get
            {
                return this._List_财务;
            }
            set
            {
                this._List_财务 = value;
                this.OnPropertyChanged(nameof(List_财务));

            }
        }
        ObservableCollection<MenuButtonRight> _List_其他;
        public ObservableCollection<MenuButtonRight> List_其他
        {
            get
            {
                return this._List_其他;
            }
            set
            {
                this._List_其他 = value;
                this.OnPropertyChanged(nameof(List_其他));

            }
        }

        ObservableCollection<MenuButtonRight> _List_业务;
        public ObservableCollection<MenuButtonRight> List_业务
        {
            get
            {
                return this._List_业务;
            }
            set
            {
                this._List_业务 = value;
                this.OnPropertyChanged(nameof(List_业务));

            }
        }




        ObservableCollection<MenuButtonRight> _List_资料;
        public ObservableCollection<MenuButtonRight> List_资料
        {
            get
            {
                return this._List_资料;
            }
            set
            {
                this._List_资料 = value;
                this.OnPropertyChanged(nameof(List_资料));

            }
        }


        /// <summary>
        /// A null value blocks saving and makes InitializeAsync open the picker.
        /// </summary>
        Operator _ChooseOperator;
        public Operator ChooseOperator
        {
            get
            {
                return this._ChooseOperator;
            }
            set
            {
                this._ChooseOperator = value;
                this.OnPropertyChanged(nameof(ChooseOperator));

             
            }
        }
        /// <summary>
        /// Set to true once any non-null operator is received; no shown code sets it back to false.
        /// </summary>
        bool _IsChooseOperator;
        public bool IsChooseOperator
        {
            get
            {
                return this._IsChooseOperator;
            }
            set
            {
                this._IsChooseOperator = value;
                this.OnPropertyChanged(nameof(IsChooseOperator));

            }
        }
        #endregion

        #region 实现方法

        /// <summary>
        /// The subscriber is this view model, which is why OnEvent_关闭页 can unsubscribe with the
        /// same message name.
        /// </summary>
        void do_接收消息()
        {
            MessagingCenter.Subscribe<SelectOperatorViewModel, Operator>(this, "SelectOperator", async (sender, arg) =>
            {
                // A null selection leaves the current operator and all flags unchanged.
                if (arg == null)
                {
                    return;
                }
                // The operator and IsChooseOperator are assigned before the rights query, so they
                // stay set even when the query returns an error below.
                this.ChooseOperator = arg;
                this.IsChooseOperator = true;
                var d = Biz_所有业务.sys_操作员.Query_操作员权限(arg.操作员ID);
                if (!string.IsNullOrEmpty(d.ErrorMessage))
                {
                    this.Toast(d.ErrorMessage);
                    return;
                }
                IList<OperatorRight> rights = d.Result_Data;

                // A null result is treated as no rights, so every item ends up unflagged.
                if (rights == null)
                {
                    rights = new List<OperatorRight>();
                }

                ObservableCollection<MenuButtonRight> dd = new ObservableCollection<MenuButtonRight>();

                dd.AddRange(List_业务);
                dd.AddRange(List_其他);
                dd.AddRange(List_库存);
                dd.AddRange(List_财务);
                dd.AddRange(List_采购);
                dd.AddRange(List_资料);
                dd.AddRange(List_销售);

                foreach (var item in dd)
                {
                    // The two-argument overload looks up the item's ServiceRightID in the fetched
                    // rights. A non-null result counts as granted, so rights not present in the
                    // menu are simply ignored.
                    if (Biz_所有业务.sys_操作员.Query_操作员权限(item.ServiceRightID, rights) != null)
                    {
                        item.IsShowMain = true;
                    }
                    else
                    {
                        item.IsShowMain = false;
                    }

                }

                // The same item instances are re-sorted. SwitchList clears and refills every
                // collection, so the bound views refresh with the new flags.
                SwitchList(dd);
            });


        }


        #endregion

        #region 实现方法
        /// <summary>
        /// Subscribes before opening the picker, so the selection message is not missed. The menu
        /// build below is not awaited, and this method returns at once.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            do_接收消息();
            if (this.ChooseOperator == null)
            {
                ChooseOperator_Command.Execute(null);
            }

            // The menu list is built on a background task, and the list and height properties are
            // then set on the UI thread; the operator picker opened above can return before this
            // finishes.
            Task c = new Task(()
                =>
            {

                // Works on the value returned by JsonUtil.Copy of the global menu rights, not on
                // the global list itself. The title merges below are therefore applied to that
                // returned value.
                IList<MenuButtonRight> list = Business.JsonUtil.Copy<IList<MenuButtonRight>>(global_Set.Instance.AllMenuButtonRight);

                ObservableCollection<MenuButtonRight> dd = new ObservableCollection<MenuButtonRight>();

                dd.AddRange(list);

               
                    // Merges items by ServiceRightID. Later duplicates append their Title to the
                    // first item and are then discarded. Items with ID 0 are not added at all.
                    // Example: (5,"A"), (5,"B"), (0,"C") leaves one item 5 titled "A/B".
                    Dictionary<int, MenuButtonRight> ddd = new Dictionary<int, MenuButtonRight>();
                    foreach (var item in dd)
                    {
                if (item.ServiceRightID != 0)
                {
                    if (!ddd.ContainsKey(item.ServiceRightID))
                    {
                        ddd.Add(item.ServiceRightID, item);
                    }
                    else
                    {
                        var ss = ddd[item.ServiceRightID];
                        ss.Title = ss.Title + "/" + item.Title;
                        continue;
                    }
                 }
                  
                    }
                    // The working list is rebuilt from the merged dictionary values, so only
                    // unique, non-zero IDs reach SwitchList.
                    dd.Clear();  
                    foreach (var item in ddd)
                    {
                        dd.Add(item.Value);
                    }

              
                // The collection and height properties are bound to the view, so they are assigned
                // on the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                // Fresh instances are created first because SwitchList calls Clear on every
                // collection and needs them to be non-null.
                List_销售 = new ObservableCollection<MenuButtonRight>();
                List_资料 = new ObservableCollection<MenuButtonRight>();
                List_采购 = new ObservableCollection<MenuButtonRight>();
                List_财务 = new ObservableCollection<MenuButtonRight>();
                List_库存 = new ObservableCollection<MenuButtonRight>();
                List_其他 = new ObservableCollection<MenuButtonRight>();
                List_业务 = new ObservableCollection<MenuButtonRight>();
                SwitchList(dd);

                // 30 units per row. For example, three 资料 items give a height of 90.
                Height_资料List = List_资料.Count * 30;
                Height_销售List = List_销售.Count * 30;
                Height_采购List = List_采购.Count * 30;
                Height_财务List = List_财务.Count * 30;
                Height_库存List = List_库存.Count * 30;
                Height_其他List = List_其他.Count * 30;
                });
            });
            // The task is created cold and must be started explicitly. Nothing awaits it.
            c.Start();


        }

        public override bool OnEvent_关闭页()
        {

            // Without this, the handler would keep receiving selections after the page closes and
            // would keep the view model referenced by the messaging center.
            MessagingCenter.Unsubscribe<SelectOperatorViewModel, Operator>(this, "SelectOperator");

            return base.OnEvent_关闭页();
        }

        /// <summary>
        /// Empties all seven collections and redistributes the given items. Menu-kind items are
        /// routed by ButtonType2 into six collections. Business-kind items all go to List_业务.
        /// Anything else is dropped.
        /// </summary>
        void SwitchList(IList<MenuButtonRight> menubuttonRight)
        {
            List_资料.Clear();
            List_销售.Clear();
            List_采购.Clear();
            List_财务.Clear();
            List_库存.Clear();
            List_其他.Clear();
            List_业务.Clear();

            for (int i = 0; i < menubuttonRight.Count; i++)
            {
                var sa = menubuttonRight[i];
                if (sa.MenuButton_菜单或业务 == MenuButton_菜单或业务.菜单)
                {
                    if (sa.ButtonType2 == MenuButtonType2.资料)
                    {
                        List_资料.Add(sa);
                        continue;
                    }

                    if (sa.ButtonType2 == MenuButtonType2.销售订单_销售退货商品记录单)
                    {
                        List_销售.Add(sa);
                        continue;
                    }

                    if (sa.ButtonType2 == MenuButtonType2.采购订单_采购退货单)
                    {
                        List_采购.Add(sa);
                        continue;
                    }

                    if (sa.ButtonType2 == MenuButtonType2.财务单据)
                    {
                        List_财务.Add(sa);
                        continue;
                    }

                    if (sa.ButtonType2 == MenuButtonType2.库存单据)
                    {
                        List_库存.Add(sa);
                        continue;
                    }

                    if (sa.ButtonType2 == MenuButtonType2.其他)
                    {
                        List_其他.Add(sa);
                        continue;
                    }
                    // A menu item whose ButtonType2 matches none of the six categories is left out
                    // of every list, and so it is also never saved.
                    continue;
                }
                // Business items are not split by ButtonType2; all of them share one collection.
                if (sa.MenuButton_菜单或业务 == MenuButton_菜单或业务.业务)
                {
                    List_业务.Add(sa);
                    continue;
                }

            }
        }


        #endregion
    }
}
