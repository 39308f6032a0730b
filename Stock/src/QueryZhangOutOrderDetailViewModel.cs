/*
 * A paged list screen for sales order summary detail rows, filtered by the date range, warehouse,
 * product and ticket state passed in at navigation. InitializeAsync sets up the column lists,
 * stores the InitParameter, loads the first page and subscribes to column-selection messages.
 * RefreshPiao_Command appends each page to zhangOutQuery_PiaoOuts and advances 页号. The popup menu
 * opens either the totals sheet or the column dialog, and closing the page drops the subscription.
 * Column names live in static properties and are saved per type name in Base_GlobalSet.
 */
using Acr.UserDialogs;
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class QueryZhangOutOrderDetailViewModel : ListViewModelBase
    {




        /// <summary>
        /// Null means nothing is loaded yet; the refresh command creates the collection after the
        /// first successful query.
        /// </summary>
        private ObservableCollection<Query_ZhangOutOrder_HuiZong_MingXi> _zhangOutQuery_PiaoOuts;

        public ObservableCollection<Query_ZhangOutOrder_HuiZong_MingXi> zhangOutQuery_PiaoOuts
        {
            get
            {
                return _zhangOutQuery_PiaoOuts;
            }
            set
            {
                _zhangOutQuery_PiaoOuts = value;
                this.OnPropertyChanged("zhangOutQuery_PiaoOuts");
            }
        }

        /// <summary>
        /// Next page number to request, starting at 1; it is incremented only after a page returns
        /// rows.
        /// </summary>
        private int _页号;

        public int 页号
        {
            get { return _页号; }
            set
            {
                _页号 = value;
                this.OnPropertyChanged("页号");
            }
        }

        private InitParameter _queryParameter;

        public InitParameter queryParameter
        {
            get { return _queryParameter; }
            set
            {
                _queryParameter = value;
                this.OnPropertyChanged("queryParameter");
            }
        }


        /// <summary>
        /// Only used when navigationData's runtime type is exactly InitParameter, because
        /// InitializeAsync compares types with GetType().
        /// </summary>
        public class InitParameter
        {
           
            public DateTime 开始日期;
            public DateTime 结束日期;
            public int 商品ID;
            public int 仓库ID;
            public PiaoOutOrderState 票状态;
        }

        public ICommand RefreshPiao_Command//刷新数据
        {
            get
            {
                // The bool argument is true to append the next page, and false to clear the list
                // and restart from page 1.
                return new Command<bool>(
                async (bool obj) =>
                {
                    if (queryParameter == null)
                    {
                        return;
                    }
                    if (!obj)
                    {
                        this.zhangOutQuery_PiaoOuts = null;
                        this.页号 = 1;
                    }
                    // After exactly one page has loaded, a short first page means all rows are in,
                    // so the query is skipped; e.g. with a page length of 20, a first page of 12
                    // rows leaves 页号 at 2 and a count of 12.
                    if (this.页号 == 2 && this.zhangOutQuery_PiaoOuts != null && this.zhangOutQuery_PiaoOuts.Count < global_Set.Instance.页长)
                    {
                        return;
                    }
                    var rt = Biz_所有业务.libOut_订单.Query_销售订单汇总明细(queryParameter.开始日期, queryParameter.结束日期, queryParameter.仓库ID, this.页号, global_Set.Instance.页长, queryParameter.票状态,queryParameter.商品ID);
                    if (!string.IsNullOrEmpty(rt.ErrorMessage))
                    {
                        this.Toast(rt.ErrorMessage);
                        return;
                    }

                    // The collection is created even when the query returns no rows, so an empty
                    // result shows an empty list rather than null.
                    if (this.zhangOutQuery_PiaoOuts == null)
                    {
                        this.zhangOutQuery_PiaoOuts = new ObservableCollection<Query_ZhangOutOrder_HuiZong_MingXi>();
                    }
                    // An empty page leaves 页号 unchanged, so the next refresh asks for the same
                    // page again.
                    if (rt.Result_Data != null && rt.Result_Data.Count != 0)
                    {
                        this.zhangOutQuery_PiaoOuts.AddRange(rt.Result_Data);
                        this.页号++;
                    }

                });
            }
        }

        /// <summary>
        /// Comma-separated column lists; being static, they are shared by every instance of this
        /// view model.
        /// </summary>
        public static string AllColumnNames { get; set; } = "";//所有列
        public static string SelectedColumnNames { get; set; } = "";//选中列

        public ICommand OpenDialog_SetDgv_Command//设置列显示
        {
            get
            {
                return new Command<object>(
                 async (object info) =>
                 {
                     // Reloads the saved selection, keyed by this type's full name and falling
                     // back to all columns; the dialog's answer comes back through the
                     // "SelectDgvColumn" subscription.
                     QueryZhangOutOrderDetailViewModel.SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);
                     await Service_导航.ShowDialog(new SelectedColumn(AllColumnNames, QueryZhangOutOrderDetailViewModel.SelectedColumnNames, this.GetType()));
                 });

            }
        }

        public ICommand RefreshPiaoHeJi_Command//显示合计信息
        {
            get
            {
                return new Command<object>(
                 (object info) =>
                 {
                     // Runs synchronously even though the method name ends in Async.
                     this.RefreshPiaoHeJiAsync(info);
                 });
            }
        }

        public override void InitializeAsync(object navigationData)
        {
            QueryZhangOutOrderDetailViewModel.AllColumnNames = "录入日期,交货日期,票号,单据号,品名,规格,单位,数量,顾客分类,顾客所属区域,售价,顾客地址,联系电话,品牌,仓库名称,经办人,备注,条码,零售价,备注1,顾客分类2,商品备注,已销售,未出库,操作员,联系方式2,帐备注,商家编码";


            // On the very first open, this seeds a default of four columns; the flag is set
            // further down, so later opens keep the user's saved choice.
            if (!global_Set.Instance.NoFirstOpenZhangOutOrderDetail)
            {
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), "票号,录入日期,单据号,联系电话");
            }


            QueryZhangOutOrderDetailViewModel.SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);



            // The base InitializeAsync may change these lists, so they are copied back afterwards.
            base.BaseAllColumnNames = AllColumnNames;
            base.BaseSelectedColumnNames = SelectedColumnNames;
            base.InitializeAsync(navigationData);

            AllColumnNames = base.BaseAllColumnNames;
            SelectedColumnNames = base.BaseSelectedColumnNames;

            this.SetListViewRowHeight();

            global_Set.Instance.NoFirstOpenZhangOutOrderDetail = true;
            base.IsShowMenu = true;


            // Reset first, so that without an InitParameter the screen stays empty and both
            // refresh paths return early.
            this.queryParameter = null;
            this.页号 = 1;
            if (navigationData != null && navigationData.GetType() == typeof(InitParameter))
            {
                this.queryParameter = ((InitParameter)navigationData);
                this.RefreshPiao_Command.Execute(true);
            }

            // Other screens that use SelectedColumn send the same message, so it is ignored unless
            // parentWindowType matches. A match saves the choice, scrolls to the top and reloads
            // from page 1.
            MessagingCenter.Subscribe<SelectedColumn, String>(this, "SelectDgvColumn", (sender, arg) =>
            {
                if (sender.parentWindowType != this.GetType())
                {
                    return;
                }
                SelectedColumnNames = arg;

                base.BaseAllColumnNames = AllColumnNames;
                base.BaseSelectedColumnNames = SelectedColumnNames;
                this.SetListViewRowHeight();

                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), arg);
                MessagingCenter.Send(this, "ScrollTop");
                this.RefreshPiao_Command.Execute(false);

            });

            // Sends "InitEvent" about two seconds later from a background task.
            new Task(() => {
                Thread.Sleep(2000);
                MessagingCenter.Send(this, "InitEvent");
            }).Start();
        }


        private void RefreshPiaoHeJiAsync(object obj)
        {
            if (this.queryParameter == null)
            {
                return;
            }
            PiaoOutOrderState state = this.queryParameter.票状态;
            var rt = Biz_所有业务.libOut_订单.Query_销售订单汇总明细_合计(queryParameter.开始日期, queryParameter.结束日期, queryParameter.仓库ID, state, queryParameter.商品ID);
            if (!string.IsNullOrEmpty(rt.ErrorMessage))
            {
                this.Toast(rt.ErrorMessage);
                return;
            }
            // "0.##" keeps at most two decimals, e.g. 3.456 gives "3.46" and 7 gives "7".
            var t1 = "总数量：" + rt.Result_Data.总数量.ToString("0.##");
            var t2 = "记录数：" + rt.Result_Data.记录数.ToString("0.##");
            var t3 = "订单金额：" + rt.Result_Data.订单金额.ToString("0.##");

            this.ActionSheet("合计信息", new ActionSheetOption(t1, null, null),
                new ActionSheetOption(t2, null, null),
                new ActionSheetOption(t3, null, null));

        }


        public override void OnEvent_请求弹出菜单列表()
        {

            Service_对话框.ActionSheet(this.GetType(), "",
              new ActionSheetOption("合计信息", () =>
              {
                  this.RefreshPiaoHeJi_Command.Execute(null);
              }),
              new ActionSheetOption("自定义列", () =>
              {
                  this.OpenDialog_SetDgv_Command.Execute(SelectedColumnNames);
              }));
        }

        public override bool OnEvent_关闭页()
        {
            // Without this, the instance would keep reacting to column selections after its page
            // is closed.
            MessagingCenter.Unsubscribe<SelectedColumn, String>(this, "SelectDgvColumn");
            return base.OnEvent_关闭页();
        }
    }
}
