/*
 * Shows the stock-on-hand rows for one product, which is passed in as a QueryParameter when the
 * page is initialised. InitializeAsync sets up the column lists, loads the rows through
 * RefreshNowLibDetail_Command and subscribes to the column dialog's "SelectDgvColumn" message. A
 * column change is cached per view-model type in Base_GlobalSet and triggers a full reload.
 * Closing the page removes that subscription.
 */
using System;
using System.Windows.Input;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Frame;
using Business;
using Acr.UserDialogs;

namespace Stock
{
    public class KuCunQueryDetailViewModel : ListViewModelBase
    {
        /// <summary>
        /// Static, so every instance shares these; InitializeAsync overwrites both each time a page
        /// opens.
        /// </summary>
        public static string AllColumnNames { get; set; } = "";
        public static string SelectedColumnNames { get; set; } = "";

        private ObservableCollection<NowLib_Query> _nowLibDetails;


        /// <summary>
        /// Stays at the int default of 0 until the first load succeeds. It is never passed to the
        /// query.
        /// </summary>
        private int _页号;

        private QueryParameter _queryParameter;
        public QueryParameter queryParameter
        {
            get { return this._queryParameter; }
            set
            {
                this._queryParameter = value;
                this.OnPropertyChanged("queryParameter");
            }
        }


        /// <summary> 刷新明细 </summary>
        public ICommand RefreshNowLibDetail_Command
        {
            get
            {
                // A new Command is built on every get. True means append to the current rows;
                // false clears them and restarts from page 1.
                return new Command<bool>(async (is_追加数据) =>
                {
                    // Null when InitializeAsync received something other than a QueryParameter, so
                    // nothing is loaded.
                    if (this.queryParameter == null)
                    {
                        return;
                    }

                    if (!is_追加数据)
                    {
                        this.页号 = 1;
                        // A new instance replaces the old list, so the bound view is notified
                        // through NowLibDetails' setter.
                        this.NowLibDetails = new ObservableCollection<NowLib_Query>(); 
                    }

                    // The query takes no page number and returns every row, so an append call
                    // after the first load has nothing new to add.
                    if (is_追加数据 && this.NowLibDetails != null && this.NowLibDetails.Count > 0)
                    {
                        return;
                    }

                    var data = Business.Biz_所有业务.nowLib_查询.Choose_库存_有库存数量(
                        global_Set.Instance.ChainModeLibID, 
                         this.queryParameter.商品ID);

                    // On error only a toast is shown. After a reset the list stays empty.
                    if (!string.IsNullOrEmpty(data.ErrorMessage))
                    {
                        this.Toast(data.ErrorMessage);
                        return;
                    }

                    if (data.Result_Data == null || data.Result_Data.Count == 0)
                    {
                        return;
                    }                  
                    
                    ToolHepler.AddRange(this.NowLibDetails, data.Result_Data);
                    // Example: the initial Execute(true) finds an empty list, loads the rows, and
                    // 页号 goes from 0 to 1.
                    this.页号 += 1;
                });

            }
        }

        /// <summary> 开启自定义列 </summary>
        public ICommand OpenDialog_SetDgv_Command
        { 
            get
            {
                return new Command<object>(async (info) =>
                {
                    // Rereads the cached selection so the dialog starts from the saved columns, or
                    // from all columns when nothing is cached.
                    SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);

                    // The dialog reports its choice back through the "SelectDgvColumn" message
                    // handled in InitializeAsync.
                    await  Service_导航.ShowDialog(new SelectedColumn(AllColumnNames, SelectedColumnNames, this.GetType()));
                });
            }
        }

        public ObservableCollection<NowLib_Query> NowLibDetails
        {
            get { return this._nowLibDetails; }
            set
            {
                this._nowLibDetails = value;
                this.OnPropertyChanged("NowLibDetails");
            }
        }

        public int 页号
        {
            get { return this._页号; }
            set
            {
                this._页号 = value;
                this.OnPropertyChanged("页号");
            }
        }


        /// <summary> 点击菜单 </summary>
        public override void OnEvent_请求弹出菜单列表()
        {
            Service_对话框.ActionSheet(this.GetType(), "",
                new ActionSheetOption("自定义列", () =>
                {
                    // Opens the column dialog; only one menu option is offered.
                    this.OpenDialog_SetDgv_Command.Execute(SelectedColumnNames);
                }));
        }

        public override bool OnEvent_关闭页()
        {
            // Without this the MessagingCenter subscription would keep handling messages for a
            // closed page.
            MessagingCenter.Unsubscribe<SelectedColumn, string>(this, "SelectDgvColumn");
            
            return base.OnEvent_关闭页();
        }

        public override void InitializeAsync(object obj)
        {
            //列所有列
            AllColumnNames = $"仓库,数量,批号,供应商,进价,金额";

            //获取缓存中列
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);

            //通知基类更新列
            this.BaseAllColumnNames = AllColumnNames;
            // The base class may adjust these, so they are read back after base.InitializeAsync.
            this.BaseSelectedColumnNames = SelectedColumnNames;

            base.InitializeAsync(obj);

            //从子类获取列
            AllColumnNames = this.BaseAllColumnNames;
            SelectedColumnNames = this.BaseSelectedColumnNames;

            //设置ListViewCell 高度
            this.SetListViewRowHeight();

            this.IsShowMenu = true;

            this.NowLibDetails = new ObservableCollection<NowLib_Query>();

            this.queryParameter = obj as QueryParameter;

            // Append mode still loads here because the collection was just emptied, so the Count
            // check does not stop it.
            this.RefreshNowLibDetail_Command.Execute(true);

            #region 订阅MessagingCenter

            MessagingCenter.Subscribe<SelectedColumn, string>(this, "SelectDgvColumn", (sender, arg) =>
            {               
                // Every page's column dialog sends the same message, so only dialogs opened for
                // this view-model type are handled.
                if (sender.parentWindowType != this.GetType())
                {
                    return;
                }

                SelectedColumnNames = arg;

                //通知基类更新列
                this.BaseAllColumnNames = AllColumnNames;
                this.BaseSelectedColumnNames = SelectedColumnNames;

                //设置ListViewCell 高度
                this.SetListViewRowHeight();

                //添加缓存
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), arg);

                // False resets the list and page number before loading again.
                this.RefreshNowLibDetail_Command.Execute(false);
            });

            #endregion
        }

        /// <summary>
        /// Carries the product id that the detail query filters on.
        /// </summary>
        public class QueryParameter
        {
            public int 商品ID;
        }
    }
}
