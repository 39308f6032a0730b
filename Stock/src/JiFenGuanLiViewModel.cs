/*
 * Manages a customer's history of point changes. A customer is chosen in a selection dialog and
 * loaded by ID, and their point changes for the past month are fetched page by page into
 * JiFenBianHuas. InitializeAsync subscribes to MessagingCenter messages and OnEvent_关闭页
 * unsubscribes them, so the two calls must be paired. A "SelectCustomer" message sets customerID.
 * That message, or a "RefreshJiFenGuanLi" message from the adjustment or conversion dialogs,
 * reloads the customer and then restarts the history at page one.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
namespace Stock
{
    public class JiFenGuanLiViewModel : ViewModelBase
    {
        /// <summary>
        /// Each read of this property builds a new Command, which the message handlers execute
        /// directly.
        /// </summary>
        public ICommand RefreshJiFenGuanLi_Command {
            get
            {
                // When Is追加数据 is false the list starts over, with the page reset to 1 and an empty
                // collection; when true, the next page is appended.
                return new Command<bool>(Is追加数据 => {
                    if (customer == null) return;
                    if (!Is追加数据)
                    {
                        this.页号 = 1;
                        JiFenBianHuas = new ObservableCollection<Business.JiFenBianHua_Query>();
                    }
                    // This reads the backing field, so it sees the reset done just above. For
                    // example, a fresh load queries page 1 and, if rows come back, moves 页号 to 2.
                    int 页号 = this._页号;
                    // The query covers midnight one month ago up to now, with the page size taken
                    // from global settings.
                    var r = Biz_所有业务.libOut_查询.Query_积分变化(customer.顾客ID, 页号, global_Set.Instance.页长, DateTime.Now.AddMonths(-1).Date, DateTime.Now);
                    if(!string.IsNullOrEmpty(r.ErrorMessage))
                    {
                        Toast(r.ErrorMessage);
                        return;
                    }
                    if(JiFenBianHuas==null)
                    {
                        JiFenBianHuas = new ObservableCollection<JiFenBianHua_Query>();
                    }
                    // The page counter only advances when rows come back, so an empty page is
                    // asked for again on the next append.
                    if(r.Result_Data!=null&&r.Result_Data.Count!=0)
                    {
                        JiFenBianHuas.AddRange(r.Result_Data);
                        this.页号++;
                    }
                });
            }
        }

        public ICommand RefreshCustomer_Command
        {
            get
            {
                // Replaces customer with the record loaded for customerID. The history query reads
                // customer.顾客ID, so this must run before RefreshJiFenGuanLi_Command.
                return new Command<object>(obj => {
                    if (customerID == 0) return;
                    var model = Biz_所有业务.doc_顾客.Query_顾客(customerID);
                    if (!string.IsNullOrEmpty(model.ErrorMessage))
                    {
                        Toast(model.ErrorMessage);
                        return;
                    }
                    customer = model.Result_Data.customer;
                });
            }
        }
        public ICommand SelectCustomer_Command
        {
            get
            {
                return new Command<object>(async obj =>
                {
                    // The chosen customer comes back through the "SelectCustomer" message handled
                    // in do_注册消息, not as the result of this await.
                    await Service_导航.ShowDialog(typeof(SelectCustomerViewModel), null, "选择顾客");
                });
            }
        }
        public ICommand TrimJiFen_Command
        {
            get
            {
                return new Command<object>(async obj =>
                {
                    if (customerID == 0)
                    {
                        Toast("请选择顾客!");
                        return;
                    }
                    // The current customer object is passed to the dialog as navigation data.
                    await Service_导航.ShowDialog(typeof(JiFenTiaoZhengViewModel), customer, "积分调整");
                });
            }
        }
        public ICommand ConvertJiFen_Command
        {
            get
            {
                return new Command<object>(async obj =>
                {
                    if(customerID == 0)
                    {
                        Toast("请选择顾客!");
                        return;
                    }
                    await Service_导航.ShowDialog(typeof(JiFenDuiXianViewModel), customer, "积分兑现");
                });
            }
        }
        private Business.Customer _customer;
        public Business.Customer customer
        {
            get { return _customer; }
            set { _customer = value; OnPropertyChanged("customer"); }
        }
        private int _customerID;
        public int customerID { get { return _customerID; }set { _customerID = value;OnPropertyChanged("customerID"); } }
        private int _页号;
        public int 页号
        {
            get { return _页号; }
            set { _页号 = value; OnPropertyChanged("页号"); }
        }
        private ObservableCollection<JiFenBianHua_Query> _JiFenBianHuas;
        public ObservableCollection<Business.JiFenBianHua_Query> JiFenBianHuas { get { return _JiFenBianHuas; }set { _JiFenBianHuas = value;OnPropertyChanged("JiFenBianHuas"); } }
        public override void InitializeAsync(object navigationData)
        {
            // Setting the field directly raises no change notification.
            _页号 = 1;
            do_注册消息();
            JiFenBianHuas = new ObservableCollection<Business.JiFenBianHua_Query>();
        }
        public override bool OnEvent_关闭页()
        {
            // Dropping the subscriptions stops a closed page from reacting to later messages.
            do_注销消息();
            return base.OnEvent_关闭页();
        }
        public void do_注销消息()
        {
            MessagingCenter.Unsubscribe<JiFenTiaoZhengViewModel>(this, "RefreshJiFenGuanLi");
            MessagingCenter.Unsubscribe<JiFenDuiXianViewModel>(this, "RefreshJiFenGuanLi");
            MessagingCenter.Unsubscribe< SelectCustomerViewModel, CustomerQuery>(this, "SelectCustomer");
        }
        public void do_注册消息()
        {
            MessagingCenter.Subscribe<JiFenTiaoZhengViewModel>(this, "RefreshJiFenGuanLi", async (sender) =>  {
                // The customer is reloaded first so that the history query uses the fresh record.
                RefreshCustomer_Command.Execute(false);
                RefreshJiFenGuanLi_Command.Execute(false);
            });
            MessagingCenter.Subscribe<JiFenDuiXianViewModel>(this, "RefreshJiFenGuanLi", async (sender) => {
                RefreshCustomer_Command.Execute(false);
                RefreshJiFenGuanLi_Command.Execute(false);
            });
            MessagingCenter.Subscribe<SelectCustomerViewModel, Business.CustomerQuery>(this, "SelectCustomer", async (sender,arg) => {
                // A null selection only shows a toast and keeps the current customer and list.
                if (arg == null)
                {
                    Toast("顾客为空");
                    return;
                }
                customerID = arg.顾客ID;
                RefreshCustomer_Command.Execute(false);
                RefreshJiFenGuanLi_Command.Execute(false);
            });
        }
    }
}
