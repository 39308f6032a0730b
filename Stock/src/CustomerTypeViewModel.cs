/*
 * Loads customer types into a bindable collection and opens an edit dialog for an existing or new
 * type. InitializeAsync subscribes to the "RefreshCustomerType" message from
 * EditCustomerTypeViewModel and then runs the refresh command, so the list reloads each time that
 * message arrives. On page close the subscription is removed, the list is queried again and stored
 * in global_Set.Instance.customerTypeList.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    public class CustomerTypeViewModel : ViewModelBase
    {
        #region Command
        private ObservableCollection<CustomerType> _customersTypes;
        /// <summary>
        /// Each get builds a new Command, so callers always receive a fresh instance.
        /// </summary>
        public ICommand RefreshCustomerType_Command
        {
            get
            {
                return new Command<object>(async obj =>
                {

                    // The collection is created lazily so that the first refresh works even before
                    // anything has assigned it.
                    if (CustomersTypes == null)
                    {
                        CustomersTypes = new ObservableCollection<CustomerType>();
                    }


                    // The list is cleared before the query runs, so a query error or an empty
                    // result leaves it empty rather than stale.
                    CustomersTypes.Clear();

                    var result = Biz_所有业务.doc_顾客.Query_CustomerType("");
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }

                    if (result.Result_Data != null && result.Result_Data.Count > 0)
                    {
                        CustomersTypes.AddRange(result.Result_Data);
                    }

                });
            }
        }

        public ICommand QueryCustomerTypeDetail_Command
        {
            get
            {
                return new Command<object>(async obj =>
                {
                    // A null parameter is ignored; any other value is cast to CustomerType.
                    if (obj == null)
                    {
                        return;
                    }

                    CustomerType customersType = (CustomerType)obj;

                    // The record is fetched again by 顾客类型ID instead of editing the passed item,
                    // and the dialog opens only when data comes back.
                    var result = Biz_所有业务.doc_顾客.Query_CustomerType_ByID(customersType.顾客类型ID);
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }

                    if (result.Result_Data != null)
                    {
                        await Service_导航.ShowDialog(typeof(EditCustomerTypeViewModel), result.Result_Data, "顾客类型编辑");
                    }

                });
            }
        }

        public ICommand CreateCustomerType_Command
        {
            get
            {
                return new Command<object>(async obj =>
                {
                    // Passes null navigation data, unlike the detail command, which passes the
                    // fetched record.
                    await Service_导航.ShowDialog(typeof(EditCustomerTypeViewModel), null, "新增顾客类型");
                });
            }
        }
        #endregion

        #region Bind
        public ObservableCollection<CustomerType> CustomersTypes { get => _customersTypes; set { _customersTypes = value; OnPropertyChanged("CustomersTypes"); } }
        #endregion
        public override void InitializeAsync(object navigationData)
        {
            // The subscription comes before the first refresh.
            do_注册消息();

            RefreshCustomerType_Command.Execute(null);
        }

        #region 消息
        public void do_注销消息()
        {
            MessagingCenter.Unsubscribe<EditCustomerTypeViewModel>(this, "RefreshCustomerType");
        }

        public void do_注册消息()
        {
            //新增顾客类型成功之后通知
            MessagingCenter.Subscribe<EditCustomerTypeViewModel>(this, "RefreshCustomerType", async (sender) =>
            {
                RefreshCustomerType_Command.Execute(null);
            });
        }
        #endregion

        public override bool OnEvent_关闭页()
        {
            // Unsubscribing comes first, so messages stop even if the query below fails.
            do_注销消息();
            var result = Biz_所有业务.doc_顾客.Query_CustomerType("");
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                // On error this returns false without calling the base handler or updating the
                // global list.
                return false;
            }
            global_Set.Instance.customerTypeList= result.Result_Data;
            return base.OnEvent_关闭页();
        }
    }
}
