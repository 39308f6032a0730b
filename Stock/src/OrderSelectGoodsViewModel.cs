/*
 * Backs a goods-picking page that builds a cart of order lines. Goods categories are loaded into a
 * two-level tree and handed to the view by message. Goods are then fetched page by page, filtered
 * by the search or scanned code, the warehouse from the navigation parameter and the chosen
 * category. Picking an item opens an edit dialog, whose saved line comes back through a
 * MessagingCenter subscription, is appended to the cart and triggers a recount of totals.
 * Confirming publishes the cart and closes the window. InitializeAsync must run first, because it
 * creates the cart and registers the subscription that closing the page removes.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class OrderSelectGoodsViewModel : ViewModelBase
    {
        #region Command
        public ICommand RefreshGoodsClass_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                {
                    // The tree is rebuilt from scratch. The list is emptied before the query, so
                    // on an error or an empty result it stays empty and no new tree is sent to the
                    // view.
                    if (Items_上级分类 == null)
                    {
                        Items_上级分类 = new ObservableCollection<GoodsType上级>();
                    }
                    Items_上级分类.Clear();

                    BizResult<IList<GoodsTypeQuery>> result = Biz_所有业务.doc_商品.Query_商品分类("");
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        this.Toast(result.ErrorMessage);
                        return;
                    }

                    if (result.Result_Data == null || result.Result_Data.Count < 1)
                    {
                        this.Toast("未能搜索到该商品分类。");
                        return;
                    }

                    ObservableCollection<GoodsTypeQuery> totalGoodsTypeQuery = new ObservableCollection<GoodsTypeQuery>();
                    ToolHepler.AddRange(totalGoodsTypeQuery, result.Result_Data);

                    // First pass: each code of length 3 becomes a parent node. Creating every
                    // parent before attaching children means the order the service returns rows in
                    // does not matter. Codes of any other length than 3 or 6 are ignored.
                    foreach (var item in totalGoodsTypeQuery)
                    {
                        if (item.分类编号.Length == 3)
                        {
                            GoodsType上级 goodsType上级 = new GoodsType上级();
                            goodsType上级.父级分类 = item;
                            goodsType上级.子级分类 = new ObservableCollection<GoodsTypeQuery>();
                            Items_上级分类.Add(goodsType上级);
                        }
                    }

                    // A 6-character code is attached to every parent whose code equals its first
                    // three characters, e.g. 001002 goes under 001. A child with no matching
                    // parent is dropped.
                    foreach (var item in totalGoodsTypeQuery)
                    {
                        if (item.分类编号.Length == 6)
                        {
                            foreach (var itemChild in Items_上级分类)
                            {
                                string str3Length = item.分类编号.Substring(0, 3);
                                if (itemChild.父级分类.分类编号.Equals(str3Length))
                                {
                                    itemChild.子级分类.Add(item);
                                }
                            }
                        }
                    }
                    
                    // Sent only after both passes, so subscribers receive the complete tree.
                    MessagingCenter.Send<OrderSelectGoodsViewModel, ObservableCollection<GoodsType上级>>(this, "RefreshGoodsTypeList", Items_上级分类);
                });
            }
        }

        public ICommand RefreshGoods_Command
        {
            get
            {
                // The parameter is passed through unchanged. Null or false restarts at page 1 and
                // true appends the next page; any other non-null value fails the bool cast in
                // RefreshGoodsAsync.
                return new Command<object>(async (info) =>
                {
                    await RefreshGoodsAsync(info);
                });
            }
        }

        public ICommand Confirm_Command
        {
            get
            {
                return new Command<object>(async (info) =>
                {
                    // The cart collection itself is published before CloseWindows is awaited.
                    MessagingCenter.Send<OrderSelectGoodsViewModel, ObservableCollection<QueryZhangOutOrder>>(this, "SaveZhangOutOrder", this.ZhangOutOrders);
                    await Service_导航.CloseWindows();
                });
            }
        }

        public ICommand SelectedGoods_Command
        {
            get
            {
                // The line built in the edit dialog returns later through the
                // SaveZhangOutToChooseGoods subscription, not as a result of this call.
                return new Command<object>(async (info) =>
                {
                    await SelectedGoodsAsync(info);
                });
            }
        }

        public ICommand RefreshGoods_FromClass_Command
        {
            get
            {
                return new Command<string>(async (info) =>
                {
                    await RefreshGoodsFromClass(info);
                });
            }
        }

        /// <summary>
        /// Cart caption; 合计信息 rewrites it with the line count whenever the cart changes.
        /// </summary>
        string _str购物车标题 = "购物车";
        public string str购物车标题
        {
            get { return this._str购物车标题; }
            set
            {
                _str购物车标题 = value;
                this.OnPropertyChanged("str购物车标题");
            }
        }
        public ICommand ZhangIn_HeJi_Command
        {
            get
            {
                return new Command<object>((info) =>
                {
                    合计信息();
                });
            }
        }
        public ICommand DeleteZhangIn_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                {
                    // Anything that is not a QueryZhangOutOrder is ignored. getIndex searches a
                    // List copy of the cart, and its result is used as an index into the live
                    // collection. A negative result means no match, and nothing changes.
                    QueryZhangOutOrder ZhangOutOrder = obj as QueryZhangOutOrder;
                    if (ZhangOutOrder != null)
                    {
                        int tempIndex = Biz_所有业务.libOut_订单.getIndex(new List<QueryZhangOutOrder>(this.ZhangOutOrders), ZhangOutOrder);
                        if (tempIndex >= 0)
                        {
                            this.ZhangOutOrders.RemoveAt(tempIndex);
                            合计信息();
                        }
                    }
                });
            }
        }
        #endregion
        #region 字段属性
        ObservableCollection<GoodsType上级> _Items_上级分类;
        public ObservableCollection<GoodsType上级> Items_上级分类
        {
            get { return this._Items_上级分类; }
            set
            {
                _Items_上级分类 = value;
                this.OnPropertyChanged("Items_上级分类");
            }
        }

        string _str分类编号;
        public string str分类编号
        {
            get { return this._str分类编号; }
            set
            {
                _str分类编号 = value;
                this.OnPropertyChanged("str分类编号");
            }
        }

        ObservableCollection<GoodsChoose> _goods;
        public ObservableCollection<GoodsChoose> Goods
        {
            get { return this._goods; }
            set
            {
                _goods = value;
                this.OnPropertyChanged("Goods");
            }
        }

        /// <summary>
        /// Created in InitializeAsync. 合计信息 iterates it without a null check, so it must exist
        /// before any total is computed.
        /// </summary>
        ObservableCollection<QueryZhangOutOrder> _ZhangOutOrders;
        public ObservableCollection<QueryZhangOutOrder> ZhangOutOrders
        {
            get { return this._ZhangOutOrders; }
            set
            {
                _ZhangOutOrders = value;
                this.OnPropertyChanged("ZhangOutOrders");
            }
        }

        decimal _dec总数量;
        public decimal dec总数量
        {
            get { return this._dec总数量; }
            set
            {
                _dec总数量 = value;
                this.OnPropertyChanged("dec总数量");
            }
        }

        decimal _dec总金额;
        public decimal dec总金额
        {
            get { return this._dec总金额; }
            set
            {
                _dec总金额 = value;
                this.OnPropertyChanged("dec总金额");
            }
        }

        /// <summary>
        /// Number of cart lines, not the summed quantity.
        /// </summary>
        int _goodsCount;
        public int goodsCount
        {
            get { return this._goodsCount; }
            set
            {
                _goodsCount = value;
                this.OnPropertyChanged("goodsCount");
            }
        }
        string _pinYiMa;
        public string pinYiMa
        {
            get { return this._pinYiMa; }
            set
            {
                _pinYiMa = value;
                this.OnPropertyChanged("pinYiMa");
            }
        }
        /// <summary>
        /// RefreshGoodsAsync reads its 仓库ID without a null check, while SelectedGoodsAsync does
        /// nothing as long as it is null.
        /// </summary>
        PiaoOutSelectGoodsViewModel.Initparameter _initparameter;
        public PiaoOutSelectGoodsViewModel.Initparameter initparameter
        {
            get { return this._initparameter; }
            set
            {
                _initparameter = value;
                this.OnPropertyChanged("initparameter");
            }
        }
        /// <summary>
        /// Next page to request. RefreshGoodsAsync resets it to 1 for a fresh search and advances
        /// it only after a page with data arrives.
        /// </summary>
        int _页码;
        public int 页码
        {
            get { return this._页码; }
            set
            {
                _页码 = value;
                this.OnPropertyChanged("页码");
            }
        }
        #endregion
        /// <summary>
        /// 页面初始化函数
        /// </summary>
        /// <param name="navigationData"></param>
        public override async void InitializeAsync(object navigationData)
        {
            this.pinYiMa = null;
            this.Goods = null;
            this.IsShowScan = true;
            this.initparameter = null;

            this.ZhangOutOrders = new ObservableCollection<QueryZhangOutOrder>();
            this.do_注册消息();
            // The category tree does not depend on initparameter, so it is loaded before
            // navigationData is read.
            this.RefreshGoodsClass_Command.Execute(null);
            // GetType equality accepts only that exact type; a subclass or any other object leaves
            // initparameter null.
            if (navigationData != null && navigationData.GetType() == typeof(PiaoOutSelectGoodsViewModel.Initparameter))
            {
                this.initparameter = (PiaoOutSelectGoodsViewModel.Initparameter)navigationData;
            }

            // InitEvent is sent from a background task after a two-second sleep, so it arrives
            // after this method has returned and off the calling thread.
            Task task = new Task(() =>
            {
                System.Threading.Thread.Sleep(2000);
                MessagingCenter.Send<OrderSelectGoodsViewModel>(this, "InitEvent");

            });
            task.Start();
        }
        /// <summary>
        /// 扫码回调函数
        /// </summary>
        /// <param name="code"></param>
        public override async void ScanPage_MyOnScanResult(string code)
        {
            Service_对话框.Toast("扫码返回值:" + code);
            // The scanned code replaces the search text and starts a fresh page-1 search. str分类编号
            // is kept, so the scan is still narrowed to the current category.
            this.pinYiMa = code;
            await this.RefreshGoodsAsync(false);
        }

        #region 作业函数
        private async Task RefreshGoodsFromClass(string 分类编号)
        {
            // The list is emptied and the search text reset, so browsing a category is not
            // narrowed by an earlier scan or search.
            Goods = new ObservableCollection<GoodsChoose>();
            this.str分类编号 = 分类编号;
            this.pinYiMa = "";
            var progress = Acr.UserDialogs.UserDialogs.Instance.Loading("加载中···");
            // The refresh is queued to the UI thread from a background task and this method
            // returns at once; the loading dialog is disposed when the refresh completes.
            Task task = new Task(() =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    using (progress)
                    {
                        await RefreshGoodsAsync(false);
                    }
                });
            });
            task.Start();
            await Task.FromResult(true);
        }
        //重新刷新商品
        private async Task RefreshGoodsAsync(object obj)
        {
            // obj must be null or a boxed bool. When it is not true, the list restarts at page 1
            // and the view is told to scroll to the top.
            bool 追加 = false;
            if (obj != null)
            {
                追加 = (bool)obj;
            }
            if (!追加)
            {
                this.页码 = 1;
                MessagingCenter.Send<OrderSelectGoodsViewModel>(this, "ScrollTop");
                //清空明细
                Goods = new ObservableCollection<GoodsChoose>();
            }
            // A first page shorter than the page length means there is nothing more to fetch.
            // Example: with a page length of 20, a first call returning 15 rows moves 页码 to 2, and
            // the next append call stops here because 15 < 20. Later pages are not checked this
            // way; a further request just gets an empty result below.
            if (this.页码 == 2 && Goods != null && Goods.Count < global_Set.Instance.页长)
            {
                return;
            }

            //从服务器端按照数据标准库设置一页一页读取数据

            int 查询页码 = 页码;
            // The search text, warehouse, category and page all narrow the query. Each call asks
            // for one page of global_Set.Instance.页长 rows.
            BizResult<IList<GoodsChoose>> result = Biz_所有业务.doc_商品.Query_开票选择商品(
                                                                                            pinYiMa,
                                                                                            initparameter.仓库ID,
                                                                                            Choose_GoodsState.确定可以做业务,
                                                                                            0,
                                                                                            str分类编号,
                                                                                            查询页码,
                                                                                            global_Set.Instance.页长
                                                                                            );
            // On an error or an empty page 页码 is not advanced, so the next append call asks for
            // the same page again.
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                this.Toast(result.ErrorMessage);
                return;
            }
            //读取数据没有任何数据，直接返回
            if (result.Result_Data == null || result.Result_Data.Count == 0)
            {
                return;
            }

            // Goods is null after InitializeAsync until a fresh search replaces it, so an append
            // call creates it here.
            if (Goods == null)
            {
                Goods = new ObservableCollection<GoodsChoose>();
            }
            ToolHepler.AddRange(Goods, result.Result_Data);
            this.页码++;
            await Task.FromResult(true);
        }

        private async Task SelectedGoodsAsync(object obj)
        {
            if (initparameter == null)
            {
                return;
            }
            // The cast requires a GoodsChoose. convertOrder builds the order line the edit dialog
            // starts from, and the customer ID from the navigation parameter goes with it.
            GoodsChoose goodsChoose = (GoodsChoose)obj;
            QueryZhangOutOrder zhangOutOrder =  Biz_所有业务.doc_商品.convertOrder(goodsChoose);

            EditZhangOutOrderViewModel.AddInitParameter addInitParameter = new EditZhangOutOrderViewModel.AddInitParameter();
            addInitParameter.zhangOutOrder = zhangOutOrder;
            addInitParameter.顾客ID = initparameter.顾客ID;
            await Service_导航.ShowDialog(typeof(EditZhangOutOrderViewModel), addInitParameter);
        }
        /// <summary>
        /// 关闭页面释放资源函数
        /// </summary>
        /// <returns></returns>
        public override bool OnEvent_关闭页()
        {
            // Removes the only subscription this page registers. Without it, lines saved in later
            // edit dialogs would still be delivered to this instance.
            this.do_注销消息();
            return base.OnEvent_关闭页();
        }
        private void do_注销消息()
        {
            MessagingCenter.Unsubscribe<EditZhangOutOrderViewModel, QueryZhangOutOrder>(
                    this,
                    "SaveZhangOutToChooseGoods");
        }
        private void do_注册消息()
        {
            MessagingCenter.Subscribe<EditZhangOutOrderViewModel, QueryZhangOutOrder>(
                    this,
                    "SaveZhangOutToChooseGoods",
        async (sender, arg) =>
        {
            // A null line is rejected with a toast, and the cart and totals stay unchanged.
            if (arg == null)
            {
                this.Toast("传入采购明细错误");
                return;
            }
            if (ZhangOutOrders == null)
            {
                ZhangOutOrders = new ObservableCollection<QueryZhangOutOrder>();
            }
            // Each saved line is appended even if the same goods are already in the cart; lines
            // are not merged.
            ZhangOutOrders.Add(arg);
            this.合计信息();
        });
        }
        private void 合计信息()
        {
            // Totals are recomputed from zero over every line, so adds and deletes stay
            // consistent. Each line's 订单金额 is first overwritten with 售价 × 数量. Example: lines of 3
            // × 10.5 and 2 × 4 give 订单金额 31.5 and 8, dec总金额 39.5, dec总数量 5, goodsCount 2 and a
            // caption ending in (2).
            dec总数量 = decimal.Zero;
            dec总金额 = decimal.Zero;
            foreach (var item in ZhangOutOrders)
            {
                item.订单金额 = item.售价 * item.数量;

                dec总金额 += item.订单金额;

                dec总数量 += item.数量;
            }
            goodsCount = ZhangOutOrders.Count;
            // An empty cart shows the plain caption; otherwise the line count is appended in
            // parentheses.
            if (goodsCount == 0)
            {
                this.str购物车标题 = "购物车";
            }
            else
            {
                this.str购物车标题 = "购物车(" + goodsCount.ToString() + ")";
            }
        }
        #endregion
    }
}
