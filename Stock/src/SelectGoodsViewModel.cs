/*
 * A view model for a goods-picking page that builds a cart of Query_ZhangIn lines, in either 采购入库
 * or 采购退货 mode. InitializeAsync resets state, subscribes to lines sent back by two edit view
 * models, loads the category tree and takes its mode, warehouse and supplier from an
 * InLibInitparameter payload. Goods are fetched page by page, filtered by pinYiMa and str分类编号.
 * Picking a goods item opens an edit dialog, or a stock-record chooser in 采购退货 mode. The edited
 * line comes back through "SaveZhangInToChooseGoods", is appended to ZhangIns and the totals are
 * recomputed. Confirm sends the cart through "SaveZhangIn", and closing the page removes the
 * subscriptions.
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
    public class SelectGoodsViewModel : ViewModelBase
    {
        /// <summary>
        /// Navigation payload for InitializeAsync, which accepts it only when its runtime type is
        /// exactly this class.
        /// </summary>
        public class InLibInitparameter
        {
            public int 仓库ID { get; set; }
            public SupplierQuery 供应商 { get; set; }

            public Choose_GoodsState 选择商品类型 { get; set; }
            public InLibInitparameter()
            {
                // Without this default, the enum's zero value would be used; 采购入库 also makes
                // InitializeAsync force 仓库ID to 0.
                选择商品类型 = Choose_GoodsState.采购入库;
            }
        }

        /// <summary>
        /// Two-level category tree rebuilt by RefreshGoodsClass_Command: 3-character codes become
        /// parents and 6-character codes become their children.
        /// </summary>
        private ObservableCollection<GoodsType上级> _Items_上级分类;
        public ObservableCollection<GoodsType上级> Items_上级分类
        {
            get { return _Items_上级分类; }
            set
            {
                _Items_上级分类 = value;
                OnPropertyChanged("Items_上级分类");
            }
        }
        /// <summary>
        /// Current goods list: replaced by a fresh search and appended to by load-more.
        /// </summary>
        private ObservableCollection<GoodsChoose> _goods;
        public ObservableCollection<GoodsChoose> Goods
        {
            get { return _goods; }
            set
            {
                _goods = value;
                OnPropertyChanged("Goods");
            }
        }
        /// <summary>
        /// Cart lines: the subscription handlers add to it, DeleteZhangIn_Command removes from it,
        /// and 合计信息 derives every total from it.
        /// </summary>
        private ObservableCollection<Query_ZhangIn> _ZhangIns;
        public ObservableCollection<Query_ZhangIn> ZhangIns
        {
            get { return _ZhangIns; }
            set
            {
                _ZhangIns = value;
                OnPropertyChanged("ZhangIns");
            }
        }
        /// <summary>
        /// Search text for the goods query. The scan handler also sets it, and
        /// RefreshGoodsFromClass clears it.
        /// </summary>
        private String _pinYiMa;
        public String pinYiMa
        {
            get { return _pinYiMa; }
            set
            {
                _pinYiMa = value;
                OnPropertyChanged("pinYiMa");
            }
        }
        /// <summary>
        /// Category filter for the goods query. Only RefreshGoodsFromClass changes it, so keyword
        /// and scan searches stay inside the last chosen category.
        /// </summary>
        private String _str分类编号;
        public String str分类编号
        {
            get { return _str分类编号; }
            set
            {
                _str分类编号 = value;
                OnPropertyChanged("str分类编号");
            }
        }
        /// <summary>
        /// Set only from an InLibInitparameter payload; searching, selecting and totalling all read
        /// it without a null check, so they need it set first.
        /// </summary>
        private InLibInitparameter _initparameter;
        public InLibInitparameter initparameter
        {
            get
            {
                return _initparameter;
            }
            set
            {
                _initparameter = value;
                OnPropertyChanged("initparameter");
            }
        }

        /// <summary>
        /// Sum of line quantities. It is negative in 采购退货 mode because 合计信息 flips the signs.
        /// </summary>
        private decimal _dec总数量;
        public decimal dec总数量
        {
            get { return _dec总数量; }
            set
            {
                _dec总数量 = value;
                OnPropertyChanged("dec总数量");
            }
        }

        private decimal _dec总金额;
        public decimal dec总金额
        {
            get { return _dec总金额; }
            set
            {
                _dec总金额 = value;
                OnPropertyChanged("dec总金额");
            }
        }

        private int _goodsCount;
        public int goodsCount
        {
            get { return _goodsCount; }
            set
            {
                _goodsCount = value;
                OnPropertyChanged("goodsCount");
            }
        }

        private string _str购物车标题 = "购物车";
        public string str购物车标题
        {
            get { return _str购物车标题; }
            set
            {
                _str购物车标题 = value;
                OnPropertyChanged("str购物车标题");
            }
        }

        /// <summary>
        /// Next page to request. RefreshGoodsAsync resets it to 1 on a fresh search and increments
        /// it only after a page returns data.
        /// </summary>
        private int _页码;
        public int 页码
        {
            get { return _页码; }
            set
            {
                _页码 = value;
                OnPropertyChanged("页码");
            }
        }

        /// <summary>
        /// The order matters: the subscriptions are registered before any edit dialog can send back
        /// a line, and the previous initparameter is cleared before the payload is read.
        /// </summary>
        public override async void InitializeAsync(object navigationData)
        {
            IsShowScan = true;
            Goods = null;
            pinYiMa = "";
            this.initparameter = null;
            页码 = 1;
            ZhangIns = new ObservableCollection<Query_ZhangIn>();

            do_注册消息();
            RefreshGoodsClass_Command.Execute(null);
            if (navigationData != null)
            {
                // GetType equality rejects subclasses and any other payload, which leaves
                // initparameter null.
                if (navigationData.GetType() == typeof(InLibInitparameter))
                {
                    this.initparameter = (InLibInitparameter)navigationData;
                    if (initparameter.选择商品类型 == Choose_GoodsState.采购入库)
                    {
                        initparameter.仓库ID = 0;//采购入库无仓库
                    }
                }
            }
            // A background task waits two seconds and then sends "InitEvent" off the UI thread;
            // InitializeAsync does not wait for it.
            var task = new Task(() =>
             {
                 System.Threading.Thread.Sleep(2000);
                 MessagingCenter.Send(this, "InitEvent");
             });
            task.Start();
        }

        /// <summary>
        /// Each read of this property creates a new Command. Example: codes "001", "002" and
        /// "001005" give two parents, and "001005" is added under "001"; codes of other lengths are
        /// ignored.
        /// </summary>
        public ICommand RefreshGoodsClass_Command => new Command(async obj =>
        {
            if (Items_上级分类 == null)
            {
                Items_上级分类 = new ObservableCollection<GoodsType上级>();
            }
            // Cleared before the query, so on an error or an empty result the tree stays empty.
            Items_上级分类.Clear();
            BizResult<IList<GoodsTypeQuery>> result = Biz_所有业务.doc_商品.Query_商品分类("");
            if (!String.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            if (result.Result_Data == null || result.Result_Data.Count < 1)
            {
                Toast("未能搜索到该商品分类。");
                return;
            }

            ObservableCollection<GoodsTypeQuery> goodsTypeQuerys = new ObservableCollection<GoodsTypeQuery>();
            ToolHepler.AddRange(goodsTypeQuerys, result.Result_Data);
            foreach (var item in goodsTypeQuerys)
            {
                if (item.分类编号.Length == 3)
                {
                    GoodsType上级 itemClass = new GoodsType上级();
                    itemClass.父级分类 = item;
                    itemClass.子级分类 = new ObservableCollection<GoodsTypeQuery>();
                    Items_上级分类.Add(itemClass);
                }
            }
            foreach (var item in goodsTypeQuerys)
            {
                if (item.分类编号.Length == 6)
                {
                    foreach (var item_上级 in Items_上级分类)
                    {
                        // A 6-character code whose prefix matches no parent is dropped.
                        var 上级编号 = item.分类编号.Substring(0, 3);
                        if (item_上级.父级分类.分类编号.Equals(上级编号))
                        {
                            item_上级.子级分类.Add(item);
                        }
                    }
                }
            }

            // The view receives the finished tree by message, not by binding.
            MessagingCenter.Send(this, "RefreshGoodsTypeList", Items_上级分类);
        });

        /// <summary>
        /// The argument is null or a bool load-more flag; any other non-null type fails the cast in
        /// RefreshGoodsAsync.
        /// </summary>
        public ICommand RefreshGoods_Command => new Command(async info => { await RefreshGoodsAsync(info); });
        public ICommand RefreshGoods_FromClass_Command => new Command<string>(async info => { await RefreshGoodsFromClass(info); });
        public ICommand SelectedGoods_Command => new Command(async info => { await SelectedGoodsAsync(info); });
        public ICommand ZhangIn_HeJi_Command => new Command(info =>
        {
            合计信息();
        });
        public ICommand Confirm_Command => new Command(async info =>
        {
            // Subscribers receive the same collection instance, not a copy.
            MessagingCenter.Send(this, "SaveZhangIn", ZhangIns);
            await Service_导航.CloseWindows();
        });
        public ICommand DeleteZhangIn_Command => new Command(async obj =>
        {
            Query_ZhangIn select1 = obj as Query_ZhangIn;
            if (select1 != null)
            {
                // The index is looked up in a copy but applied to ZhangIns, which is correct only
                // because the copy keeps the same order.
                int index = Biz_所有业务.libIn_查询.getIndex(new List<Query_ZhangIn>(ZhangIns), select1);
                if (index >= 0)
                {
                    ZhangIns.RemoveAt(index);
                    合计信息();
                }
            }
        });

        /// <summary>
        /// Normalizes signs by the current mode and edits the cart lines in place. Example: in 采购退货
        /// mode with 进价 5 and 数量 3, 数量 becomes -3 and 金额 -15. In 采购入库 mode a -3 becomes 3. Any
        /// other mode keeps the signs.
        /// </summary>
        void 合计信息()
        {
            dec总数量 = 0;
            dec总金额 = 0;
            foreach (var item in ZhangIns)
            {
                if (initparameter.选择商品类型 == Choose_GoodsState.采购退货 && item.数量 > 0)//采购退货
                {
                    item.数量 = item.数量 * -1;
                }
                if (initparameter.选择商品类型 == Choose_GoodsState.采购入库 && item.数量 < 0)
                {
                    item.数量 = item.数量 * -1;
                }

                item.金额 = item.进价 * item.数量;
                dec总金额 += item.金额;
                dec总数量 += item.数量;
            }
            goodsCount = ZhangIns.Count;
            str购物车标题 = goodsCount == 0 ? "购物车" : $"购物车({goodsCount})";
        }

        /// <summary>
        /// Both pairs must be removed, because the two subscriptions use the same message name and
        /// differ only by sender type.
        /// </summary>
        void do_注销消息()
        {
            MessagingCenter.Unsubscribe<EditZhangInViewModel, Query_ZhangIn>(this, "SaveZhangInToChooseGoods");
            MessagingCenter.Unsubscribe<EditZhangInTuiHuoViewModel, Query_ZhangIn>(this, "SaveZhangInToChooseGoods");
        }

        void do_注册消息()
        {
            // Adding a line also switches the whole cart to 采购退货 mode, so 合计信息 makes every
            // existing quantity negative as well.
            MessagingCenter.Subscribe<EditZhangInTuiHuoViewModel, Query_ZhangIn>(this, "SaveZhangInToChooseGoods", async (sender, arg) =>
            {
                if (arg == null)
                {
                    Toast("传入采购明细错误"); return;
                }
                if (ZhangIns == null)
                {
                    ZhangIns = new ObservableCollection<Query_ZhangIn>();
                }
                ZhangIns.Add(arg);
                initparameter.选择商品类型 = Choose_GoodsState.采购退货;//供退货后的商品加入购物车
                合计信息();
            });

            // The mirror handler switches the cart to 采购入库 mode, which turns any negative
            // quantities positive.
            MessagingCenter.Subscribe<EditZhangInViewModel, Query_ZhangIn>(this, "SaveZhangInToChooseGoods", async (sender, arg) =>
            {
                if (arg == null)
                {
                    Toast("传入采购明细错误"); return;
                }
                if (ZhangIns == null)
                {
                    ZhangIns = new ObservableCollection<Query_ZhangIn>();
                }
                ZhangIns.Add(arg);
                initparameter.选择商品类型 = Choose_GoodsState.采购入库; //采购入库后的商品加入购物车
                合计信息();
            });
        }

        /// <summary>
        /// Unsubscribing here stops a closed page from still receiving lines through
        /// MessagingCenter.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            do_注销消息();
            return base.OnEvent_关闭页();
        }
        /// <summary>
        /// Runs a fresh search with the scanned code as pinYiMa, keeping the current category
        /// filter.
        /// </summary>
        public override async void ScanPage_MyOnScanResult(string code)
        {
            Service_对话框.Toast("扫码返回值:" + code);
            this.pinYiMa = code;

            await RefreshGoodsAsync(false);
        }

        /// <summary>
        /// Resets the list and the keyword and sets the category filter before the load starts.
        /// </summary>
        async Task RefreshGoodsFromClass(string 分类编号)
        {
            Goods = new ObservableCollection<GoodsChoose>();
            this.str分类编号 = 分类编号;
            this.pinYiMa = "";

            var progress = Acr.UserDialogs.UserDialogs.Instance.Loading("加载中···");
            // A background task posts the query to the UI thread inside the loading dialog's using
            // block, so the dialog closes when the load finishes; the method itself returns without
            // waiting for it.
            var task = new Task(() =>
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

        /// <summary>
        /// A true argument appends the next page; null or false restarts at page 1, scrolls to the
        /// top and clears the list.
        /// </summary>
        async Task RefreshGoodsAsync(Object obj)
        {
            bool isLoadMore = false;
            if (obj != null)
            {
                isLoadMore = (bool)obj;
            }
            if (!isLoadMore)
            {
                页码 = 1;
                MessagingCenter.Send(this, "ScrollTop");//滚动置顶
                this.Goods = new ObservableCollection<GoodsChoose>();
            }

            int index显示页码 = 页码;
            // A short first page means there is no second page. Example: with 页长 20 and 12 goods
            // loaded, 页码 is 2 and 12 < 20, so it returns. Later pages stop only when the query
            // comes back empty.
            if (页码 == 2)
            {
                if (this.Goods != null && this.Goods.Count < global_Set.Instance.页长)
                {
                    return;
                }
            }
            var queryResult = Biz_所有业务.doc_商品.Query_开票选择商品(pinYiMa, this.initparameter.仓库ID, initparameter.选择商品类型, 0, this.str分类编号, index显示页码, global_Set.Instance.页长);
            if (!string.IsNullOrEmpty(queryResult.ErrorMessage))
            {
                Toast(queryResult.ErrorMessage);
                return;
            }
            // An empty page leaves 页码 unchanged, so the next load-more asks for the same page
            // again.
            if (queryResult.Result_Data == null || queryResult.Result_Data.Count == 0)
            {
                return;
            }

            if (Goods == null)
            {
                Goods = new ObservableCollection<GoodsChoose>();
            }
            ToolHepler.AddRange(this.Goods, queryResult.Result_Data);
            页码++;
            await Task.FromResult(true);
        }

        /// <summary>
        /// In 采购退货 mode the line needs a stock record from the chosen warehouse; in any other mode
        /// the editor gets the full goods record.
        /// </summary>
        async Task SelectedGoodsAsync(Object obj)
        {
            var goodsChoose = (GoodsChoose)obj;
            var zhangIn = Biz_所有业务.doc_商品.convertZhangIn(goodsChoose);
            if (initparameter.选择商品类型 == Choose_GoodsState.采购退货)
            {
                // Starts as an empty list rather than null, so the Add below can always run.
                IList<NowLib_Query> NowLib_Querys = new List<NowLib_Query>();
                var queryResult6 = Biz_所有业务.nowLib_查询.Choose_库存_有库存记录(initparameter.仓库ID, goodsChoose.商品ID);
                if (!string.IsNullOrEmpty(queryResult6.ErrorMessage))
                {
                    Toast(queryResult6.ErrorMessage);
                    return;
                }
                if (queryResult6.Result_Data != null && queryResult6.Result_Data.Count > 0)
                {
                    NowLib_Querys = queryResult6.Result_Data;
                }

                if (NowLib_Querys == null || NowLib_Querys.Count == 0)
                {
                    // When negative stock is allowed, a blank record is added so the single-record
                    // path still opens the editor.
                    if (global_Set.Instance.seriviceGlobalSet.is允许销售产生负库存)
                    {
                        NowLib_Querys.Add(new NowLib_Query());
                    }
                    else
                    {
                        Toast("没有库存信息");
                        return;
                    }
                }

                // One record opens the return editor directly, and several open a chooser first.
                if (NowLib_Querys.Count == 1)
                {
                    var initpar = new EditZhangInTuiHuoViewModel.AddZhangInInitParameter();
                    initpar.zhangIn = zhangIn;
                    initpar.nowLib = NowLib_Querys[0];
                    initpar.supplier = initparameter.供应商;
                    //声明传递参数对象；
                    await Service_导航.ShowDialog(typeof(EditZhangInTuiHuoViewModel), initpar);
                }
                if (NowLib_Querys.Count > 1)
                {
                    var initpar = new ChooseNowLibViewModel.InitParameter();
                    initpar.chooseNowLibs = NowLib_Querys;
                    initpar.zhangIn = zhangIn;
                    initpar.chooseNowLibType = ChooseNowLibViewModel.ChooseNowLibType.采购退货;
                    initpar.供应商 = initparameter.供应商;
                    await Service_导航.ShowDialog(typeof(ChooseNowLibViewModel), initpar);
                }
            }

            //判断是否要退库处理
            else
            {
                // The goods detail query has no picture, so the picture of the list item is copied
                // onto it before the editor opens.
                var goodsResult = Biz_所有业务.doc_商品.Query_商品资料(goodsChoose.商品ID);
                if (!String.IsNullOrEmpty(goodsResult.ErrorMessage))
                {
                    Service_对话框.Toast(goodsResult.ErrorMessage);
                    return;
                }
                if (goodsResult.Result_Data == null || goodsResult.Result_Data.goods == null)
                {
                    Service_对话框.Toast("获取商品信息失败");
                    return;
                }
                var initpar = new EditZhangInViewModel.AddInitParameter();
                initpar.goods = goodsResult.Result_Data.goods;
                initpar.goods.图片 = (((GoodsChoose)obj).图片);
                initpar.supplier = initparameter.供应商;
                await Service_导航.ShowDialog(typeof(EditZhangInViewModel), initpar, "采购商品编辑");
            }
        }
    }
}
