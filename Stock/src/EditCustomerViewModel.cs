/*
 * Backs the customer editor. InitializeAsync builds a Customer_Save, either a fresh one dated
 * today or one converted from the queried record, then fills the type, area, payment method and
 * salesman pickers and selects the customer's current values in them. The pickers hold whole
 * objects while Customer holds only IDs or names, so SaveCustomer_Command copies each chosen item
 * back into Customer before saving. Save and delete both send RefreshCustomer and close the window
 * on success; a business error is shown as a toast and the window stays open. While the page is
 * open it listens for small-item saves and deletes to reload the areas, and it drops those
 * subscriptions when the page closes.
 */
using Acr.UserDialogs;
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// Window to add (null parameter) or edit/delete (a boxed 顾客ID) one customer.
    /// </summary>
    public class EditCustomerViewModel : ViewModelBase
    {
        #region 属性
        private Customer_Save _Customer;
        public Customer_Save Customer
        {
            get { return _Customer; }
            set { _Customer = value; OnPropertyChanged("Customer"); }
        }

        private bool _IsCreateNew;
        public bool IsCreateNew
        {
            get { return _IsCreateNew; }
            set { _IsCreateNew = value; OnPropertyChanged("IsCreateNew"); }
        }

        private ObservableCollection<CustomerType> _顾客类型s;
        public ObservableCollection<CustomerType> 顾客类型s
        {
            get { return _顾客类型s; }
            set { _顾客类型s = value; OnPropertyChanged("顾客类型s"); }
        }

        private CustomerType _顾客类型_Now;
        public CustomerType 顾客类型_Now
        {
            get { return _顾客类型_Now; }
            set { _顾客类型_Now = value; OnPropertyChanged("顾客类型_Now"); }
        }

        private ObservableCollection<SmallItems> _所属区域s;
        public ObservableCollection<SmallItems> 所属区域s
        {
            get { return _所属区域s; }
            set { _所属区域s = value; OnPropertyChanged("所属区域s"); }
        }

        private SmallItems _所属区域_Now;
        public SmallItems 所属区域_Now
        {
            get { return _所属区域_Now; }
            set { _所属区域_Now = value; OnPropertyChanged("所属区域_Now"); }
        }

        // The stored flags are 0/1; these give switches a bool.
        public bool is允许欠款
        {
            // Reads false while Customer is null, so bindings that are evaluated before
            // InitializeAsync runs show the switch off.
            get { return Customer != null && Customer.是否允许欠款 == 1; }
            set { Customer.是否允许欠款 = value ? 1 : 0; OnPropertyChanged("is允许欠款"); }
        }

        public bool is已停用
        {
            get { return Customer != null && Customer.已停用 == 1; }
            set { Customer.已停用 = value ? 1 : 0; OnPropertyChanged("is已停用"); }
        }

        public bool is正式会员
        {
            get { return Customer != null && Customer.是否正式会员 == 1; }
            set { Customer.是否正式会员 = value ? 1 : 0; OnPropertyChanged("is正式会员"); }
        }

        /// <summary>
        /// The price fields a customer's 选定价格 may name, as the login cached them.
        /// </summary>
        public IList<string> 选定价格s => global_Set.Instance.shouJiaXuanXiang;

        private ObservableCollection<FinanceZiChan> _付款方式s;
        public ObservableCollection<FinanceZiChan> 付款方式s
        {
            get { return _付款方式s; }
            set { _付款方式s = value; OnPropertyChanged("付款方式s"); }
        }

        private FinanceZiChan _付款方式_Now;
        public FinanceZiChan 付款方式_Now
        {
            get { return _付款方式_Now; }
            set { _付款方式_Now = value; OnPropertyChanged("付款方式_Now"); }
        }

        private ObservableCollection<Employee> _业务员s;
        public ObservableCollection<Employee> 业务员s
        {
            get { return _业务员s; }
            set { _业务员s = value; OnPropertyChanged("业务员s"); }
        }

        private Employee _业务员_Now;
        public Employee 业务员_Now
        {
            get { return _业务员_Now; }
            set { _业务员_Now = value; OnPropertyChanged("业务员_Now"); }
        }
        #endregion

        #region 命令
        /// <summary>
        /// The property is expression-bodied, so each read builds a new Command around the same
        /// lambda.
        /// </summary>
        public ICommand SaveCustomer_Command => new Command<object>(async obj =>
        {
            // Customer is still null when InitializeAsync stopped because the customer query
            // failed; in that case saving only shows the toast.
            if (Customer == null)
            {
                Toast("顾客没有初始化,请重新打开窗口");
                return;
            }
            // Only picker choices that are not null overwrite Customer, so a field with nothing
            // picked keeps the value that was loaded.
            if (顾客类型_Now != null)
            {
                Customer.顾客类型ID = 顾客类型_Now.顾客类型ID;
            }
            if (所属区域_Now != null)
            {
                Customer.所属区域 = 所属区域_Now.名称;
            }
            if (付款方式_Now != null)
            {
                Customer.默认资产分类ID = 付款方式_Now.资产分类ID;
            }
            if (业务员_Now != null)
            {
                Customer.默认业务员ID = 业务员_Now.员工ID;
            }
            // A blank pinyin code is derived from the customer name; a code the user typed is
            // kept.
            if (string.IsNullOrEmpty(Customer.拼音码))
            {
                Customer.拼音码 = ToolHepler.Get_拼音码(Customer.顾客名称);
            }
            BizResult<bool> result = Biz_所有业务.doc_顾客.Save_顾客(Customer);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            // The message goes out before the window closes, so listeners can reload their
            // customer list.
            MessagingCenter.Send(this, "RefreshCustomer");
            await Service_导航.CloseWindows();
        });

        public ICommand DeleteCustomer_Command => new Command<object>(async obj =>
        {
            if (!await ShowConfirmAsync("确认删除此顾客吗?", "提示", "确认", "取消"))
            {
                return;
            }
            // This is reached only from the menu, which offers it only for an existing customer,
            // so Customer holds a loaded 顾客ID here.
            BizResult<bool> result = Biz_所有业务.doc_顾客.Delete_顾客(Customer.顾客ID);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            MessagingCenter.Send(this, "RefreshCustomer");
            await Service_导航.CloseWindows();
        });

        public ICommand Edit所属区域_Command => new Command<object>(async obj =>
        {
            // Areas added or removed in that window come back through the SaveSmallItem and
            // DeleteSmallItem messages that do_注册消息 subscribes to.
            await Service_导航.ShowWindows(typeof(SmallItemViewModel), SmallItemsType.所属区域, false, "所属区域");
        });

        /// <summary>
        /// Reloads the areas after one was added or removed, keeping the choice by name.
        /// </summary>
        public ICommand Refresh所属区域_Command => new Command<object>(obj =>
        {
            // On the first load nothing is picked yet, so the name stored on Customer is used;
            // later the picker's current choice wins. For example, a customer stored with area A
            // gets the item named A selected again after the reload.
            string now = 所属区域_Now == null ? Customer?.所属区域 : 所属区域_Now.名称;
            // The list is replaced before the query runs, so on a query error the picker is left
            // empty.
            所属区域s = new ObservableCollection<SmallItems>();
            BizResult<IList<SmallItems>> result = Biz_所有业务.doc_小资料.Query_小资料(SmallItemsType.所属区域, "");
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            if (result.Result_Data != null)
            {
                ToolHepler.AddRange(所属区域s, result.Result_Data);
            }
            // The selection is cleared first, so an area that was deleted leaves nothing selected;
            // if two items share a name, the last one wins.
            所属区域_Now = null;
            foreach (SmallItems item in 所属区域s)
            {
                if (item.名称 == now)
                {
                    所属区域_Now = item;
                }
            }
        });
        #endregion

        public override void InitializeAsync(object obj)
        {
            // Subscriptions come first so that area changes made in a small-item window opened
            // later reach this view model.
            do_注册消息();
            顾客类型s = new ObservableCollection<CustomerType>();
            // Customer types come from the list cached in global_Set rather than from a query.
            ToolHepler.AddRange(顾客类型s, global_Set.Instance.customerTypeList);

            if (obj == null)
            {
                IsCreateNew = true;
                Customer = new Customer_Save();
                Customer.开户日期 = DateTime.Now.Date;
                Customer.生日 = DateTime.Now.Date;
                if (选定价格s != null && 选定价格s.Count > 0)
                {
                    Customer.选定价格 = 选定价格s[0];
                }
                if (顾客类型s.Count > 0)
                {
                    顾客类型_Now = 顾客类型s[0];
                }
            }
            else
            {
                IsCreateNew = false;
                // The parameter must be a boxed int customer ID; any other type makes the cast
                // throw.
                BizResult<CustomerAndCustomerType> result = Biz_所有业务.doc_顾客.Query_顾客((int)obj);
                if (!string.IsNullOrEmpty(result.ErrorMessage))
                {
                    Toast(result.ErrorMessage);
                    // The method stops here on a query error: Customer stays null and the areas,
                    // payment methods and salesmen are not loaded.
                    return;
                }
                Customer = Biz_所有业务.doc_顾客.ConvertToCustomerSave(result.Result_Data.customer);
                // If no type has the customer's 顾客类型ID, no type is selected.
                foreach (CustomerType item in 顾客类型s)
                {
                    if (item.顾客类型ID == Customer.顾客类型ID)
                    {
                        顾客类型_Now = item;
                    }
                }
                // Delete is offered from the menu for an existing customer only.
                IsShowMenu = true;
            }
            // These properties read straight from Customer and have no field of their own, so they
            // must be raised again after Customer is replaced.
            OnPropertyChanged("is允许欠款");
            OnPropertyChanged("is已停用");
            OnPropertyChanged("is正式会员");
            // The lambda is not async, so the areas are loaded before the next step runs.
            Refresh所属区域_Command.Execute(null);
            Load默认付款方式与业务员();
        }

        /// <summary>
        /// The default payment method and salesman pickers, with the customer's own chosen.
        /// </summary>
        private void Load默认付款方式与业务员()
        {
            // Payment methods are queried for this customer's ID; on an error the method returns
            // before the salesmen load.
            BizResult<IList<FinanceZiChan>> 付款方式 = Biz_所有业务.finance_资金管理.Query_收款方式(ShouKuanType.顾客默认付款方式, Customer.顾客ID);
            if (!string.IsNullOrEmpty(付款方式.ErrorMessage))
            {
                Toast(付款方式.ErrorMessage);
                return;
            }
            // Null data becomes an empty list, so the picker always gets a collection.
            付款方式s = new ObservableCollection<FinanceZiChan>(付款方式.Result_Data ?? new List<FinanceZiChan>());
            付款方式_Now = Biz_所有业务.finance_资金管理.get_资产分类_By_资产分类ID(付款方式s, Customer.默认资产分类ID);

            BizResult<IList<Employee>> 业务员 = Biz_所有业务.doc_员工.Query_员工(EmployeeType.业务员);
            if (!string.IsNullOrEmpty(业务员.ErrorMessage))
            {
                Toast(业务员.ErrorMessage);
                return;
            }
            业务员s = new ObservableCollection<Employee>(业务员.Result_Data ?? new List<Employee>());
            foreach (Employee item in 业务员s)
            {
                // A 默认业务员ID of 0 means there is no default, so no salesman is selected.
                if (Customer.默认业务员ID != 0 && item.员工ID == Customer.默认业务员ID)
                {
                    业务员_Now = item;
                }
            }
        }

        public override void OnEvent_请求弹出菜单列表()
        {
            // A new customer gets no action sheet, because there is nothing to delete yet.
            if (!IsCreateNew)
            {
                Service_对话框.ActionSheet(this.GetType(), "",
                    new ActionSheetOption("删除顾客", () =>
                    {
                        DeleteCustomer_Command.Execute(null);
                    }));
            }
        }

        public override bool OnEvent_关闭页()
        {
            // Unsubscribing before the base close stops a closed view model from reloading areas
            // on later small-item messages.
            do_注销消息();
            return base.OnEvent_关闭页();
        }

        private void do_注册消息()
        {
            // A save and a delete trigger the same reload of the area list.
            MessagingCenter.Subscribe<EditSmallItemViewModel>(this, "DeleteSmallItem", sender => Refresh所属区域_Command.Execute(null));
            MessagingCenter.Subscribe<EditSmallItemViewModel>(this, "SaveSmallItem", sender => Refresh所属区域_Command.Execute(null));
        }

        private void do_注销消息()
        {
            // The sender type and message name must match those used in do_注册消息, or the
            // subscription stays.
            MessagingCenter.Unsubscribe<EditSmallItemViewModel>(this, "DeleteSmallItem");
            MessagingCenter.Unsubscribe<EditSmallItemViewModel>(this, "SaveSmallItem");
        }
    }
}
