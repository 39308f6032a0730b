/*
 * Pages through a stock summary filtered by warehouse, search text, a comparison operator and a
 * stock quantity, and appends each page to Nowlibs. It also shows filtered totals, lets the user
 * pick visible columns and opens a product's detail window. InitializeAsync must run first: it
 * sets up column settings, operators and the warehouse list, starts the first load behind a
 * loading indicator and subscribes to column-choice messages. OnEvent_关闭页 removes that
 * subscription. Column choices are stored in Base_GlobalSet under the view model's type name and
 * mirrored in static strings shared by every instance.
 */
using Acr.UserDialogs;
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class QueryNowLibViewModel : ListViewModelBase
    {
        /// <summary>
        ///  显示逗号隔开的 所有列 可选
        /// </summary>
        public static string AllColumnNames { get; set; } = "";

        /// <summary>
        /// 显示逗号隔开的 选定的列
        /// </summary>
        public static string SelectedColumnNames { get; set; } = "";



        #region 按钮

        

        /// <summary>
        ///  刷新库存（  bool参数：  true=追加数据   false=刷新重新查询数据 ）
        /// </summary>
        public ICommand RefreshNowLib_Command
        {
            get
            {
                // The same command serves both paths: true fetches the next page after the rows
                // already loaded, false clears the list and starts again from page 1.
                return new Command<bool>(async (is追加数据) =>
                {
                    if (is追加数据 == false)
                    {
                        页号 = 1;
                        Nowlibs = new ObservableCollection<Business.NowLib_Query_HuiZong>();
                    }

                    //判断 最后页
                    if (页号 == 2 && Nowlibs != null && Nowlibs.Count < global_Set.Instance.页长)
                    {
                        // A page number of 2 means exactly one page has loaded. If that page was
                        // shorter than the page length (for example 15 rows with a page length of
                        // 20), there is nothing further to fetch, so no query is made.
                        return;
                    }

                    //查询
                    var result = Biz_所有业务.nowLib_查询.Query_库存汇总(Lib_Now.仓库ID, 查询条件, 运算符_Now, 库存数量, 页号, global_Set.Instance.页长);

                    // On error the list and page number are left unchanged and only a toast is
                    // shown.
                    if (string.IsNullOrEmpty(result.ErrorMessage) == false)
                    {
                        this.Toast(result.ErrorMessage);
                        return;
                    }

                    // An empty page sets IsLoadAll and keeps the page number, so a later append
                    // asks for the same page again.
                    if (result.Result_Data != null && result.Result_Data.Count > 0)
                    {
                        Nowlibs.AddRange(result.Result_Data);
                        页号++;
                        IsLoadAll = false;
                    }
                    else
                    {
                        IsLoadAll = true;
                    }


                });

            }

        }



        /// <summary>
        /// 打开库存合计信息
        /// </summary>
        public ICommand OpenDialog_HeJi_Command
        {
            get
            {
                return new Command<object>((info) =>
                {
                    // Uses the same filters as the list query but without paging, so the totals
                    // cover every matching row and not just the loaded ones.
                    var result = Biz_所有业务.nowLib_查询.Query_库存汇总_合计(Lib_Now.仓库ID, 查询条件, 运算符_Now, 库存数量);

                    if (string.IsNullOrEmpty(result.ErrorMessage) == false)
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }

                    // "0.##" keeps at most two decimals and drops trailing zeros, so 12.50 shows
                    // as "12.5" and 3 shows as "3".
                    var Item1 = "零售总金额:" + result.Result_Data.零售总金额.ToString("0.##");
                    var Item2 = "总数量:" + result.Result_Data.总数量.ToString("0.##");
                    var Item3 = "进价总金额:" + result.Result_Data.进价总金额.ToString("0.##");

                    // The purchase-price total is shown only to operators with the right to view
                    // purchase prices. It sits between the retail and quantity lines.
                    if (Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权())
                    {
                        this.ActionSheet("合计信息", new ActionSheetOption(Item1, null), new ActionSheetOption(Item3, null), new ActionSheetOption(Item2, null));
                    }
                    else
                    {
                        this.ActionSheet("合计信息", new ActionSheetOption(Item1, null), new ActionSheetOption(Item2, null));
                    }


                });

            }

        }

        /// <summary>
        /// 设置列
        /// </summary>
        public ICommand OpenDialog_SetDgv_Command
        {
            get
            {
                return new Command<object>(async (info) =>
                {
                    // Rereads the stored choice so the dialog opens with the current selection,
                    // using every column if nothing is stored.
                    SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);
                    // Passing this type lets the reply handler ignore selections meant for other
                    // windows.
                    await Service_导航.ShowDialog(new SelectedColumn(AllColumnNames, SelectedColumnNames, this.GetType()));
                });

            }

        }




        public ICommand QueryNowLibDetail_Command
        {
            get
            {
                return new Command<object>(async (info) =>
                {
                    // The exact type check ignores null and any other item type, so the command
                    // does nothing for them.
                    if (info != null && info.GetType() == typeof(NowLib_Query_HuiZong))
                    {
                        var item = (NowLib_Query_HuiZong)info;

                        var para = new KuCunQueryDetailViewModel.QueryParameter();
                        para.商品ID = item.商品ID;

                        // Only the product ID is passed, so the detail view queries by product
                        // alone.
                        await Service_导航.ShowWindows(typeof(KuCunQueryDetailViewModel), para, false, "库存详情");

                    }


                });

            }

        }


        #endregion 按钮


        #region 属性


        private ObservableCollection<string> _运算符s;
        /// <summary>
        /// 运算符
        /// </summary>
        public ObservableCollection<string> 运算符s
        {
            get { return _运算符s; }
            set { _运算符s = value; OnPropertyChanged("运算符s"); }
        }

        /// <summary>
        /// Set only by the refresh command: true after a query returns no rows, false after a page
        /// with rows.
        /// </summary>
        private bool _IsLoadAll;

        /// <summary>
        /// 加载完所有数据？
        /// </summary>
        public bool IsLoadAll
        {
            get { return _IsLoadAll; }
            set { _IsLoadAll = value; OnPropertyChanged("IsLoadAll"); }
        }

        private string _运算符_Now;

        /// <summary>
        /// Sent with 库存数量 as the quantity condition in both the list and totals queries; it
        /// defaults to the first available operator.
        /// </summary>
        public string 运算符_Now
        {
            get { return _运算符_Now; }
            set { _运算符_Now = value; OnPropertyChanged("运算符_Now"); }
        }

        private decimal _库存数量;

        public decimal 库存数量
        {
            get { return _库存数量; }
            set { _库存数量 = value; OnPropertyChanged("库存数量"); }
        }

        /// <summary>
        /// The next 1-based page to request; it rises by one after each page that returns rows.
        /// </summary>
        private int _页号;
        /// <summary>
        /// 查询的页码
        /// </summary>
        public int 页号
        {
            get { return _页号; }
            set { _页号 = value; OnPropertyChanged("页号"); }
        }

        private ObservableCollection<NowLib_Query_HuiZong> _nowLibs;
        /// <summary>
        /// 库存列表
        /// </summary>
        public ObservableCollection<NowLib_Query_HuiZong> Nowlibs
        {
            get { return _nowLibs; }
            set { _nowLibs = value; OnPropertyChanged("Nowlibs"); }
        }

        private Lib _lib_Now;
        /// <summary>
        /// 当前仓库
        /// </summary>
        public Lib Lib_Now
        {
            get { return _lib_Now; }
            set { _lib_Now = value; OnPropertyChanged("Lib_Now"); }
        }

        private ObservableCollection<Lib> _libs;
        /// <summary>
        /// 仓库列表
        /// </summary>
        public ObservableCollection<Lib> Libs
        {
            get { return _libs; }
            set { _libs = value; OnPropertyChanged("Libs"); }
        }

        private string _查询条件;
        /// <summary>
        /// 查询条件
        /// </summary>
        public string 查询条件
        {
            get { return _查询条件; }
            set { _查询条件 = value; OnPropertyChanged("查询条件"); }
        }

        private bool _IsEnabled仓库;

        /// <summary>
        /// Cleared when the user is locked to the chain-mode warehouse, so the warehouse picker
        /// cannot be changed.
        /// </summary>
        public bool IsEnabled仓库
        {
            get { return _IsEnabled仓库; }
            set { _IsEnabled仓库 = value; OnPropertyChanged("IsEnabled仓库"); }
        }






        #endregion 属性





        public override void InitializeAsync(object obj)
        {
            AllColumnNames = "单位,品牌,条码,数量,金额,零售额,拼音码,商家编码,商品备注";
            // On the very first open the stored selection is overwritten with three default
            // columns; the flag set below stops this on later opens.
            if (global_Set.Instance.NoFirstOpenQueryNowLib == false)
            {
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), "单位,数量,零售额");
            }

          
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);

            IsEnabled仓库 = true;


            //基类
            BaseAllColumnNames = AllColumnNames;
            // The base class gets the column strings before its own initialisation and they are
            // copied back afterwards, so the statics hold whatever values base.InitializeAsync
            // leaves.
            BaseSelectedColumnNames = SelectedColumnNames;

            base.InitializeAsync(obj);

            AllColumnNames = BaseAllColumnNames;
            SelectedColumnNames = BaseSelectedColumnNames;


            this.SetListViewRowHeight();




            global_Set.Instance.NoFirstOpenQueryNowLib = true;

            //页号
            _页号 = 1;

            // Enables the page menu that OnEvent_请求弹出菜单列表 fills.
            IsShowMenu = true;
            Nowlibs = new ObservableCollection<NowLib_Query_HuiZong>();

            //加载运算符
            运算符s = new ObservableCollection<string>();
            运算符s.AddRange(new Parameter_固定().Get_数字关系运算符());
            // The first operator is the default selection.
            运算符_Now = 运算符s[0];

            //初始化下拉框
            Libs = new ObservableCollection<Lib>();
            // A pseudo-warehouse with ID 0 stands for all warehouses and is selected by default.
            Libs.Add(new Lib() { 仓库名称 = "全部", 仓库ID = 0 });
            Libs.AddRange(global_Set.Instance.libList);
            //默认选中第一个 全部仓库
            Lib_Now = Libs[0];
            //启用了连锁模式并且不是全仓库查询
            if (Biz_所有业务.sys_操作员.isHaveRight_业务_全仓库查询权() == false && global_Set.Instance.ChainModeLibID != 0)
            {
                IsEnabled仓库 = false;//禁用
                // Without the all-warehouse query right, a non-zero chain-mode warehouse ID
                // replaces the default and locks the picker.
                Lib_Now = Biz_所有业务.doc_仓库.Query_仓库_By仓库ID(Libs, global_Set.Instance.ChainModeLibID);
            }


            //初始化时会卡死界面，进度条在另一个线程显示
            var progress的实 = UserDialogs.Instance.Loading("加载中···");
            // The first page load is posted to the main thread from a separate task so the loading
            // indicator can show; disposing it on leaving the using block closes the indicator.
            var task = new Task(async () =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The command's lambda has no await, so Execute runs the whole query before
                    // the using block disposes the indicator. With page 1 and an empty list,
                    // append mode loads the first page.
                    using (progress的实)
                    {
                        //加载库存列表
                        this.RefreshNowLib_Command.Execute(true);
                    }
                });
            });
            task.Start();



            // The handler reacts only to selections made for this view model type. It stores and
            // persists the new columns, updates row height, scrolls to the top and queries again
            // from page 1.
            MessagingCenter.Subscribe<SelectedColumn, string>(this, "SelectDgvColumn", (sender, arg) =>
            {
                if (sender.parentWindowType != this.GetType())
                {
                    return;
                }

                SelectedColumnNames = arg;
                BaseAllColumnNames = AllColumnNames;
                BaseSelectedColumnNames = SelectedColumnNames;
                this.SetListViewRowHeight();
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), arg);
                MessagingCenter.Send(this, "ScrollTop");
                RefreshNowLib_Command.Execute(false);

            });

            // Sends InitEvent about two seconds after initialisation, from a background task.
            new Task(() => { Thread.Sleep(2000); MessagingCenter.Send(this, "InitEvent"); }).Start();
        }



        /// <summary>
        /// The menu offers three choices: "查询库存" only sends a NowLibSearch message, while the other
        /// two run the totals and column commands.
        /// </summary>
        public override void OnEvent_请求弹出菜单列表()
        {
           
            Service_对话框.ActionSheet(this.GetType(), "",
            new ActionSheetOption("查询库存", () =>
            {
                MessagingCenter.Send(this, "NowLibSearch");
            }),
            new ActionSheetOption("合计信息", () =>
            {
                OpenDialog_HeJi_Command.Execute(null);
            }),
             new ActionSheetOption("自定义列", () =>
             {
                 OpenDialog_SetDgv_Command.Execute(SelectedColumnNames);
             })


            );
        }

        public override bool OnEvent_关闭页()
        {
            // Without this, a closed page would keep receiving column selections and re-querying.
            MessagingCenter.Unsubscribe<SelectedColumn, string>(this, "SelectDgvColumn");

            return base.OnEvent_关闭页();
        }

    }
}
