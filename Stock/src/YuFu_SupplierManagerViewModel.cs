/*
 * Lists suppliers page by page for prepayment receipts and hands the chosen one to
 * YuFu_ShouKuanViewModel. RefreshSupplier_Command either restarts at page 1 or appends the next
 * page, filtered by 搜索关键字 and the selected 预收款查询条件_Now text. Selecting a supplier first sets a
 * busy state keyed by this device's benJiHao and the supplier ID, then opens the receipt page. The
 * subscription registered in InitializeAsync receives the 审核收付款 that page sends, submits it as a
 * YuShouFuKuan with one detail line, clears the busy state and reloads the list.
 */
using System;
using System.Collections.Generic;

using Frame;
using Business;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class YuFu_SupplierManagerViewModel : ViewModelBase
    {
        #region 属性
        /// <summary>
        /// The next page to request. It starts at 1 and advances by one after each page that
        /// returns rows.
        /// </summary>
        private int _页号;
        public int 页号
        {
            get { return _页号; }
            set { _页号 = value;OnPropertyChanged("页号"); }
        }

        private ObservableCollection<SupplierChoose> _suppliers;
        public ObservableCollection<SupplierChoose> suppliers
        {
            get { return _suppliers; }
            set { _suppliers = value;OnPropertyChanged("suppliers"); }
        }

        private string _搜索关键字;
        public string 搜索关键字
        {
            get { return _搜索关键字; }
            set { _搜索关键字 = value;OnPropertyChanged("搜索关键字"); }
        }

        /// <summary>
        /// The selected condition string itself is passed to the supplier query, so the texts added
        /// in InitializeAsync are exactly what the query receives.
        /// </summary>
        private string _预收款查询条件_Now;
        public string 预收款查询条件_Now
        {
            get { return _预收款查询条件_Now; }
            set { _预收款查询条件_Now = value;OnPropertyChanged("预收款查询条件_Now"); }
        }
        private ObservableCollection<string> _预收款查询条件;
        public ObservableCollection<string> 预收款查询条件
        {
            get { return _预收款查询条件; }
            set { _预收款查询条件 = value;OnPropertyChanged("预收款查询条件"); }
        }
        #endregion 

        /// <summary>
        /// The bool argument chooses between restarting (false) and appending (true). Example:
        /// after the initial load returns rows, 页号 is 2. Executing with true then fetches page 2
        /// and, if rows come back, appends them and moves 页号 to 3.
        /// </summary>
        public ICommand RefreshSupplier_Command
        {
            get {
                return new Command<bool>(async (is追加页)=>
                {
                    // The list is created on first use, so any run always has a collection to
                    // clear or append to.
                    if(this.suppliers == null)
                    {
                        this.suppliers = new ObservableCollection<SupplierChoose>();
                    }

                    if (!is追加页)
                    {
                        this.页号 = 1;
                        this.suppliers.Clear();
                    }

                    BizResult<IList<SupplierChoose>> res = Biz_所有业务.doc_供应商.供应商管理查询(this.搜索关键字, this.页号, this.预收款查询条件_Now);
                    if (!string.IsNullOrEmpty(res.ErrorMessage))
                    {
                        Toast(res.ErrorMessage);
                        return;
                    }

                    // An empty or null page leaves 页号 unchanged, so a later append asks for the
                    // same page again.
                    if (res.Result_Data != null && res.Result_Data.Count > 0)
                    {
                        this.suppliers.AddRange(res.Result_Data);
                        this.页号++;
                    }
                    // This checks the whole list, so the toast appears only when nothing matched
                    // at all, not when an appended page comes back empty.
                    if (this.suppliers.Count == 0)
                    {
                        this.Toast("没有更多数据");
                    }
                    return;
                });
            }
        }

        public ICommand SelectCustomer_Command
        {
            get
            {
                return new Command<object>(async (obj)=>
                {
                    if(obj == null)
                    {
                        return;
                    }
                    if(obj.GetType()!= typeof(SupplierChoose))
                    {
                        return;
                    }
                    var supplierChoose = (SupplierChoose)obj;

                    //设置状态为 “忙”
                    BizResult<bool> res = Biz_所有业务.sys_忙状态.Set_供应商忙状态(BusyStateCustomerSupplierType.付款, global_Set.Instance.benJiHao, supplierChoose.供应商ID);
                    // The busy state must be set before navigating. If setting it fails, the
                    // receipt page is not opened. It is cleared again in the receipt page's close
                    // handler and in the message handler below.
                    if (!string.IsNullOrEmpty(res.ErrorMessage))
                    {
                        Toast(res.ErrorMessage);
                        return;
                    }

                    if (!res.Result_Data)
                    {
                        Toast("设置忙状态失败");
                        return;
                    }

                    await Service_导航.ShowWindows(typeof(YuFu_ShouKuanViewModel), supplierChoose,false,"供应商预收收款");
                });
            }
        }

        /// <summary>
        /// Order matters here: the conditions, the default condition and the subscription are all
        /// in place before the initial refresh. That way the first query has page 1 and a filter,
        /// and later receipts are handled.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            this.页号 = 1;

            IsShowMenu = true;

            this.预收款查询条件 = new ObservableCollection<string>();
            this.预收款查询条件.Add("显示全部供应商");
            this.预收款查询条件.Add("显示有应付款的供应商");
            this.预收款查询条件.Add("显示有预付款的供应商");

            this.预收款查询条件_Now = this.预收款查询条件[0];

            //注册订阅消息
            this.注册订阅消息();

            RefreshSupplier_Command.Execute(false);
        }

        /// <summary>
        /// Removes the subscriptions before the base close handling, so this instance stops
        /// handling receipts once its page closes.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            //注销订阅消息
            this.注销订阅消息();
            return base.OnEvent_关闭页();
        }

        /// <summary>
        /// Offers a single menu action, which broadcasts "SearchCond" with this view model as the
        /// sender.
        /// </summary>
        public override void OnEvent_请求弹出菜单列表()
        {
            Service_对话框.ActionSheet(this.GetType(), "", new Acr.UserDialogs.ActionSheetOption[] { new Acr.UserDialogs.ActionSheetOption(
                "查询条件",
                new Action(()=>
                {
                    MessagingCenter.Send<YuFu_SupplierManagerViewModel>(this, "SearchCond");
                })) }
                );
        }

        #region 订阅消息

        /// <summary>
        /// The handler rebuilds the payload as a YuShouFuKuan header plus one ShouFuKuan_MingXi
        /// detail, both with the same 金额 and 优惠额. It submits them with the current operator's 操作员ID
        /// and the supplier ID from the message.
        /// </summary>
        private void 注册订阅消息()
        {
            MessagingCenter.Subscribe<YuFu_ShouKuanViewModel, 审核收付款>(this, "SupplierYuShouShenHe", async (YuFu_ShouKuanViewModel sender, 审核收付款 arg) =>
            {
                //判断是否是指定页面发起的异步消息
                if (arg == null)
                {
                    return;
                }
                if (arg.GetType() != typeof(审核收付款))
                {
                    return;
                }

                审核收付款 审核收付款 = arg as 审核收付款;
                YuShouFuKuan 预付款 = new YuShouFuKuan();
                预付款.总金额 = 审核收付款.金额;
                预付款.优惠额 = 审核收付款.优惠额;
                预付款.备注 = 审核收付款.备注;
                预付款.日期 = 审核收付款.日期;
                预付款.收款人 = 审核收付款.收款人;
                预付款.付款人 = 审核收付款.付款人;
                

                ShouFuKuan_MingXi 收付款明细 = new ShouFuKuan_MingXi();
                收付款明细.付款方式 = 审核收付款.付款方式;
                收付款明细.资产分类ID = 审核收付款.资产分类ID;
                收付款明细.金额 = 审核收付款.金额;
                收付款明细.优惠额 = 审核收付款.优惠额;
                收付款明细.使用预付款 = false;
                预付款.Add_收付款明细(收付款明细);

                // If the submission returns an error or false, the handler returns before clearing
                // the busy state and before refreshing the list.
                BizResult<bool> res = Biz_所有业务.finance_预收预付.顾客预收_审核(global_Set.Instance.nowOperator.操作员ID,审核收付款.顾客或供应商ID,预付款);
                if (!string.IsNullOrEmpty(res.ErrorMessage))
                {
                    Toast(res.ErrorMessage);
                    return;
                }

                if (!res.Result_Data)
                {
                    Toast("收款失败");
                    return;
                }

                //取消忙状态
                BizResult<bool> res取消忙状态 = Biz_所有业务.sys_忙状态.Clear_供应商忙状态(BusyStateCustomerSupplierType.付款, global_Set.Instance.benJiHao);
                if (!string.IsNullOrEmpty(res取消忙状态.ErrorMessage))
                {
                    Toast(res取消忙状态.ErrorMessage);
                    return;
                }
                if (!res取消忙状态.Result_Data)
                {
                    Toast("取消忙状态 失败");
                    return;
                }

                // Restarts from page 1 so the list is queried again after a successful receipt.
                this.RefreshSupplier_Command.Execute(false);
            });
        }

        private void 注销订阅消息()
        {
            // Removes the receipt subscription made in 注册订阅消息, using the same sender type,
            // argument type and message name.
            MessagingCenter.Unsubscribe<YuFu_ShouKuanViewModel, 审核收付款>(this, "SupplierYuShouShenHe");
            MessagingCenter.Unsubscribe<YuShou_GukeManagerViewModel>(this, "SearchCond");
        }
        #endregion
    }
}
