/*
 * Backs a page where the user picks goods for a stock-loss or stock-overflow entry in one
 * warehouse, and gathers the chosen lines in a cart (ZhangIns). InitializeAsync resets the state,
 * subscribes to "SaveZhangInToChooseGoods", builds the category tree and takes the warehouse and
 * mode from the navigation data. Goods are loaded a page at a time, filtered by search text, a
 * scanned code or a category. Tapping a product looks up its stock records and opens an edit
 * dialog, and the line that dialog saves comes back by message into ZhangIns, where totals are
 * recalculated. Confirm sends ZhangIns as "SaveZhangLossAndSplillover" and closes the window, and
 * closing the page unsubscribes.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Acr.UserDialogs;
using System.Collections.ObjectModel;

namespace Stock
{
    public class LossOverFlowSelectGoodsViewModel : ViewModelBase
    {
        /// <summary>
        /// Cart lines. 合计信息 iterates this collection without a null check, so it must be set before
        /// any item arrives; InitializeAsync creates it empty.
        /// </summary>
        private ObservableCollection<Query_ZhangIn> _ZhangIns;
        private ObservableCollection<GoodsType上级> _Items_上级分类;
        /// <summary>
        /// Product list shown for picking. RefreshGoodsAsync replaces it on a fresh search and
        /// appends to it when loading more.
        /// </summary>
        private ObservableCollection<GoodsChoose> _goods;
        /// <summary>
        /// Search text passed as the first filter to Query_开票选择商品. The scan handler also puts the
        /// scanned code here.
        /// </summary>
        private string _pinYiMa;
        private LossOverFlowparameter _initparameter;
        /// <summary>
        /// Category filter for the goods query. RefreshGoodsFromClass sets it, and it stays in
        /// force for later searches and scans.
        /// </summary>
        private string _str分类编号;
        private Decimal _dec总数量;
        private Decimal _dec总金额;
        private int _goodsCount;
        /// <summary>
        /// Number of the next page to request, not of the last page loaded. It is reset to 1 and
        /// advanced only after a non-empty page.
        /// </summary>
        private int _页码;
        private string _str购物车标题 = "购物车";
        CustomScanPage scanPage;

        /// <summary>
        /// Navigation data for this page. RefreshGoodsAsync and SelectedGoodsAsync read 仓库ID and
        /// 选择商品类型 from it, so the page expects to be opened with an instance of this type.
        /// </summary>
        public class LossOverFlowparameter
        {
            public int 仓库ID { get; set; }
            public Choose_GoodsState 选择商品类型 { get; set; }

            public LossOverFlowparameter()
            {
                // With no explicit setting, the page works in overflow mode.
                选择商品类型 = Choose_GoodsState.报溢商品;
            }
        }


        #region InitializeAsync() 界面初始化函数
        /// <summary>
        /// 界面加载之前,先加载的函数
        /// </summary>
        public override async void InitializeAsync(object navigationData)
        {

            IsShowScan = true;
            Goods = null;
            pinYiMa = "";
            initparameter = null;
            页码 = 1;
            ZhangIns = new ObservableCollection<Query_ZhangIn>();
            // Subscribing here, before any edit dialog can open, makes sure saved lines reach the
            // cart. The subscriptions stay active until OnEvent_关闭页 removes them.
            do_注册消息();
            //加载商品分类
            RefreshGoodsClass_Command.Execute(null);
            // The exact type comparison means data of any other type, including a derived type,
            // leaves initparameter null.
            if ((navigationData != null) && (navigationData.GetType() == typeof(LossOverFlowparameter)))
            {
                initparameter = navigationData as LossOverFlowparameter;
            }

            //刷新界面,用于更新按钮长度
            new Task(new Action(() =>
           {
               System.Threading.Thread.Sleep(2000);
               MessagingCenter.Send<LossOverFlowSelectGoodsViewModel>(this, "InitEvent");
           })).Start();
        }
        #endregion

        #region ZhangIns 需要加库存的商品
        /// <summary>
        /// 需要加库存的商品
        /// </summary>
        public ObservableCollection<Query_ZhangIn> ZhangIns
        {
            set
            {
                _ZhangIns = value;
                this.OnPropertyChanged(nameof(ZhangIns));
            }
            get
            {
                return _ZhangIns;

            }
        }
        #endregion

        #region str购物车标题
        /// <summary>
        /// 购物车标题
        /// </summary>
        public string str购物车标题
        {
            set
            {
                _str购物车标题 = value;
                this.OnPropertyChanged("str购物车标题");
            }
            get
            {
                return _str购物车标题;
            }
        }
        #endregion

        #region RefreshGoodsClass_Command 刷新商品分类
        /// <summary>
        /// 刷新商品分类
        /// </summary>
        public ICommand RefreshGoodsClass_Command
        {
            get
            {
                // Each read of the property creates a new Command instance.
                return new Command(async (obj) =>
                {
                    if (Items_上级分类 == null)
                    {
                        Items_上级分类 = new ObservableCollection<GoodsType上级>();
                    }
                    // Clearing the existing collection instead of replacing it lets views already
                    // bound to Items_上级分类 see the rebuild. On an error or an empty result the list
                    // stays empty and no "RefreshGoodsTypeList" message is sent.
                    Items_上级分类.Clear();
                    var ss = Biz_所有业务.doc_商品.Query_商品分类("");
                    if (!String.IsNullOrEmpty(ss.ErrorMessage))
                    {
                        this.Toast(ss.ErrorMessage);
                        return;
                    }

                    if (ss.Result_Data == null || ss.Result_Data.Count < 1)
                    {
                        this.Toast("未能搜索到该商品分类。");
                        return;
                    }
                    ObservableCollection<GoodsTypeQuery> _items = new ObservableCollection<GoodsTypeQuery>();
                    _items.AddRange(ss.Result_Data);
                    foreach (GoodsTypeQuery s in _items)
                    {
                        // A code of three characters marks a top-level category. Codes of any
                        // other length are not treated as parents.
                        if (s.分类编号.Length == 3)
                        {
                            GoodsType上级 info = new GoodsType上级();
                            info.父级分类 = s;
                            info.子级分类 = new ObservableCollection<GoodsTypeQuery>();
                            Items_上级分类.Add(info);
                        }
                    }
                    foreach (GoodsTypeQuery s in _items)
                    {
                        // A six-character code is a child, and its first three characters name the
                        // parent. For example, "001004" is added under "001". A child whose prefix
                        // matches no parent is dropped, and codes of other lengths never appear in
                        // the tree.
                        if (s.分类编号.Length == 6)
                        {
                            foreach (GoodsType上级 a上级 in Items_上级分类)
                            {
                                string 父级分类事编号 = s.分类编号.Substring(0, 3);
                                if (a上级.父级分类.分类编号.Equals(父级分类事编号))
                                {
                                    a上级.子级分类.Add(s);
                                }
                            }
                        }
                    }
                    // Subscribers get the same collection instance that the view model keeps, not
                    // a copy.
                    MessagingCenter.Send<LossOverFlowSelectGoodsViewModel, ObservableCollection<GoodsType上级>>(this, "RefreshGoodsTypeList", Items_上级分类);
                });
            }
        }
        #endregion

        #region Items_上级分类 商品上级分类集合
        /// <summary>
        /// 商品上级分类集合
        /// </summary>
        public ObservableCollection<GoodsType上级> Items_上级分类
        {
            set
            {
                _Items_上级分类 = value;
                this.OnPropertyChanged("Items_上级分类");
            }
            get
            {
                return _Items_上级分类;
            }
        }
        #endregion

        #region RefreshGoods_Command 刷新商品Command
        /// <summary>
        /// 刷新商品Command
        /// </summary>
        /// <value>刷新商品Command</value>
        public ICommand RefreshGoods_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // obj is forwarded unchanged. true loads the next page into the current list,
                    // and null or false starts a new search.
                    await RefreshGoodsAsync(obj);
                });
            }
        }
        #endregion

        #region RefreshGoods_FromClass_Command 刷新商品Command
        /// <summary>
        /// 刷新商品Command
        /// </summary>
        /// <value>刷新商品Command</value>
        public ICommand RefreshGoods_FromClass_Command
        {
            get
            {
                return new Command<string>(async (info) =>
                {
                    // info is the category code, which becomes the goods filter.
                    await RefreshGoodsFromClass(info);
                });
            }
        }
        #endregion

        #region Goods 商品集合
        /// <summary>
        /// 商品集合
        /// </summary>
        public ObservableCollection<GoodsChoose> Goods
        {
            set
            {
                _goods = value;
                this.OnPropertyChanged("Goods");
            }
            get
            {
                return _goods;
            }
        }
        #endregion

        #region SelectedGoods_Command 选择商品Command
        /// <summary>
        /// 选择商品Command
        /// </summary>
        public ICommand SelectedGoods_Command
        {
            get
            {
                return new Command(async (info) =>
                {
                    // The tapped item must be a GoodsChoose, because SelectedGoodsAsync casts it
                    // directly.
                    await SelectedGoodsAsync(info);
                });
            }
        }
        #endregion

        #region pinYiMa  
        /// <summary>
        /// 拼音码
        /// </summary>
        public string pinYiMa
        {
            set
            {
                _pinYiMa = value;
                this.OnPropertyChanged("pinYiMa");
            }
            get
            {
                return _pinYiMa;
            }
        }
        #endregion

        #region initparameter
        /// <summary>
        /// 初始化参数
        /// </summary>
        public LossOverFlowparameter initparameter
        {
            set
            {
                _initparameter = value;
                this.OnPropertyChanged("initparameter");
            }
            get
            {
                return _initparameter;
            }
        }
        #endregion

        #region str分类编号
        /// <summary>
        /// 分类编号
        /// </summary>
        public string str分类编号
        {
            set
            {
                _str分类编号 = value;
                this.OnPropertyChanged("str分类编号");
            }
            get
            {
                return _str分类编号;
            }
        }
        #endregion

        #region dec总数量 
        /// <summary>
        /// 总数量
        /// </summary>
        public Decimal dec总数量
        {
            set
            {
                _dec总数量 = value;
                this.OnPropertyChanged("dec总数量");
            }
            get
            {
                return _dec总数量;
            }
        }
        #endregion

        #region dec总金额
        /// <summary>
        /// 总金额
        /// </summary>
        public Decimal dec总金额
        {
            set
            {
                _dec总金额 = value;
                this.OnPropertyChanged("dec总金额");
            }
            get
            {
                return _dec总金额;
            }
        }
        #endregion

        #region goodsCount
        /// <summary>
        /// 商品类型数
        /// </summary>
        public int goodsCount
        {
            set
            {
                _goodsCount = value;
                this.OnPropertyChanged("goodsCount");
            }
            get
            {
                return _goodsCount;
            }
        }
        #endregion

        #region 页码
        /// <summary>
        /// 页码
        /// </summary>
        public int 页码
        {
            set
            {
                _页码 = value;
                OnPropertyChanged("页码");
            }
            get
            {
                return _页码;
            }
        }
        #endregion

        #region DeleteZhangIn_Command 删除采购命令
        /// <summary>
        /// 删除采购命令
        /// </summary>
        public ICommand DeleteZhangIn_Command
        {
            get
            {
                return new Command<object>
                     (
                        async (obj) =>
                        {
                            Query_ZhangIn v1 = obj as Query_ZhangIn;

                            if (v1 != null)
                            {
                                // getIndex searches a copy of the cart. Because the copy has the
                                // same order, the index it returns applies directly to ZhangIns.
                                int index = Biz_所有业务.libIn_查询.getIndex(new List<Query_ZhangIn>(ZhangIns), v1);
                                if (index >= 0)
                                {
                                    ZhangIns.RemoveAt(index);
                                    // The totals and the cart title are recalculated after every
                                    // removal.
                                    合计信息();
                                }
                            }
                        }
                     );
            }
        }
        #endregion

        #region ZhangIn_HeJi_Command 计算合计命令
        /// <summary>
        /// 计算合计命令
        /// </summary>
        public ICommand ZhangIn_HeJi_Command
        {
            get
            {
                return new Command<object>
                    (
                       info =>
                       {
                           // Recalculates from scratch, so amounts follow any change to a line's
                           // price or quantity. For example, a line with 进价 2.5 and 数量 4 becomes
                           // 金额 10.
                           合计信息();
                       }
                    );
            }
        }
        #endregion

        #region Confirm_Command 确认按钮命令
        /// <summary>
        /// 确认按钮命令
        /// </summary>
        public ICommand Confirm_Command
        {
            get
            {
                return new Command<object>
                     (
                        async info =>
                        {
                            // The cart collection itself is passed to the receivers, who then own
                            // what happens to the lines before the window closes.
                            MessagingCenter.Send<LossOverFlowSelectGoodsViewModel, ObservableCollection<Query_ZhangIn>>(this, "SaveZhangLossAndSplillover", ZhangIns);
                            await Service_导航.CloseWindows();
                        }
                     );
            }
        }
        #endregion





        #region 合计信息 计算数量和金额
        /// <summary>
        /// 计算数量和金额
        /// </summary>
        private void 合计信息()
        {
            // Both totals are cleared and the loop sums them again, and it also overwrites each
            // line's 金额 as 进价 × 数量. For example, lines (2.5 × 4) and (3 × 2) give dec总金额 16 and
            // dec总数量 6.
            dec总数量 = 0.0M;
            dec总金额 = 0.0M;
            foreach (Query_ZhangIn s in ZhangIns)
            {
                s.金额 = s.进价 * s.数量;
                dec总金额 += s.金额;
                dec总数量 += s.数量;
            }
            goodsCount = ZhangIns.Count;
            // The cart title shows the number of lines, not the total quantity. For example, three
            // lines give "购物车(3)", and an empty cart gives plain "购物车".
            str购物车标题 = goodsCount == 0 ? "购物车" : "购物车" + "(" + goodsCount + ")";
        }
        #endregion

        #region  do_注销消息
        /// <summary>
        /// do_注销消息
        /// </summary>
        private void do_注销消息()
        {
            // Both sender types must be unsubscribed, because do_注册消息 registers the same message
            // name once for each.
            MessagingCenter.Unsubscribe<EditZhangLossViewModel, Query_ZhangIn>(this, "SaveZhangInToChooseGoods");
            MessagingCenter.Unsubscribe<EditZhangSpilloverViewModel, Query_ZhangIn>(this, "SaveZhangInToChooseGoods");
        }
        #endregion

        #region  do_注册消息
        /// <summary>
        /// do_注册消息
        /// </summary>
        private void do_注册消息()
        {
            // MessagingCenter tells subscriptions apart by sender type, so the loss dialog and the
            // overflow dialog can both deliver "SaveZhangInToChooseGoods" to this page.
            MessagingCenter.Subscribe<EditZhangLossViewModel, Query_ZhangIn>
           (
               this, "SaveZhangInToChooseGoods",
               async (sender, arg) =>
               {
                   if (arg == null)
                   {
                       this.Toast("传入采购明细错误");
                       return;
                   }
                   if (ZhangIns == null)
                   {
                       ZhangIns = new ObservableCollection<Query_ZhangIn>();
                   }
                   // Every saved line is appended as a new cart entry, so choosing the same
                   // product twice produces two lines.
                   ZhangIns.Add(arg);
                   合计信息();
                   return;
               }
           );
            // Same handling as the loss handler above, for lines saved by the overflow dialog.
            MessagingCenter.Subscribe<EditZhangSpilloverViewModel, Query_ZhangIn>
          (
              this, "SaveZhangInToChooseGoods",
              async (sender, arg) =>
              {
                  if (arg == null)
                  {
                      this.Toast("传入采购明细错误");
                      return;
                  }
                  if (ZhangIns == null)
                  {
                      ZhangIns = new ObservableCollection<Query_ZhangIn>();
                  }
                  ZhangIns.Add(arg);
                  合计信息();
                  return;
              }
          );
        }
        #endregion

        #region OnEvent_关闭页 在界面关闭之前
        /// <summary>
        /// 在界面关闭之前
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            // Without this call, the subscriptions would keep this view model reachable and keep
            // adding lines after the page is gone.
            do_注销消息();
            return base.OnEvent_关闭页();
        }
        #endregion

        #region ScanPage_MyOnScanResult 扫码返回
        /// <summary>
        /// 扫码返回
        /// </summary>
        /// <param name="code"></param>
        public override async void ScanPage_MyOnScanResult(string code)
        {
            Service_对话框.Toast("扫码返回值:" + code);
            // The scanned code replaces the search text. Any category filter in str分类编号 still
            // applies, and false restarts at page 1.
            pinYiMa = code;
            await RefreshGoodsAsync(false);
        }
        #endregion



        #region RefreshGoodsFromClass 刷新商品列表
        /// <summary>
        /// 刷新商品列表
        /// </summary>
        /// <returns>The goods from class.</returns>
        /// <param name="分类编号"></param>
        private async Task RefreshGoodsFromClass(string 分类编号)
        {
            // The list is emptied before the loading dialog appears, so old results are not shown
            // during the category load.
            Goods = new ObservableCollection<GoodsChoose>();
            str分类编号 = 分类编号;
            // Choosing a category clears the search text, so the query filters by category alone.
            pinYiMa = "";
          var progress= UserDialogs.Instance.Loading("加载中···");
            // The load runs on the calling thread, and this method waits for it.
            // The loading dialog is disposed only when the refresh finishes.
            using (progress)
            {
                try
                {
                    // Any exception from the load is shown as a toast instead of propagating to
                    // the command.
                    await RefreshGoodsAsync(false);
                }
                catch (Exception ex)
                {
                    this.Toast(ex.Message);
                }
            }
            await Task.FromResult(true);
        }
        #endregion

        #region  RefreshGoodsAsync 刷新商品函数
        /// <summary>
        /// 刷新商品函数
        /// </summary>
        /// <param name="obj">paramter 为 false 刷新</param>
        private async Task RefreshGoodsAsync(object obj)
        {
            // obj must be null or a boxed bool. Any other type fails the cast on the next lines.
            bool IsAdd = false;
            if (obj != null)
            {
                IsAdd = (bool)obj;
            }
            if (IsAdd == false)
            {
                // A new search returns to page 1, scrolls the list to the top through "ScrollTop"
                // and starts an empty collection.
                页码 = 1;
                MessagingCenter.Send(this, "ScrollTop");
                Goods = new ObservableCollection<GoodsChoose>();
            }

            int page = 页码;
            // When the first page came back shorter than the page length, there is nothing more to
            // load. For example, with 页长 20 and 12 items after page 1, 页码 is 2, 12 < 20, and the
            // method stops. Later pages stop only when a query returns no rows.
            if (页码 == 2 && Goods != null && Goods.Count < global_Set.Instance.页长)
            {
                return;
            }
            // The arguments are the search text, the warehouse, the mode, a fixed 0, the category,
            // the page number and the page length.
            var s = Biz_所有业务.doc_商品.Query_开票选择商品(pinYiMa, initparameter.仓库ID, initparameter.选择商品类型, 0, str分类编号, page, global_Set.Instance.页长);
            if (!String.IsNullOrEmpty(s.ErrorMessage))
            {
                this.Toast(s.ErrorMessage);
                return;
            }

            if (s.Result_Data != null && s.Result_Data.Count > 0)
            {
                if (Goods == null)
                {
                    Goods = new ObservableCollection<GoodsChoose>();
                }
                Goods.AddRange(s.Result_Data);
                // The page number advances only when rows arrived, so an empty result makes the
                // next request ask for the same page again.
                页码++;
            }
            await Task.FromResult(true);

        }
        #endregion

        #region SelectedGoods 点击商品(OrderChooseView//InChooseView/)
        /// <summary>
        /// 点击商品(OrderChooseView//InChooseView/)
        /// </summary>
        /// <returns>The selected goods.</returns>
        /// <param name="obj">点击的实体</param>
        private async Task SelectedGoodsAsync(object obj)
        {
            GoodsChoose chooseGoods = (GoodsChoose)obj;

            // The tapped product becomes a cart-line object that is handed to whichever dialog
            // opens.
            Query_ZhangIn zhang = Biz_所有业务.doc_商品.convertZhangIn(chooseGoods);

            // It starts as an empty list so that the loss branch can add a placeholder when no
            // stock records exist.
            IList<NowLib_Query> NowLib_Querys = new List<NowLib_Query>();

            // Looks up the stock records this product has in the page's warehouse. How many come
            // back decides the dialog below.
            var nowRes = Biz_所有业务.nowLib_查询.Choose_库存_有库存记录(this.initparameter.仓库ID, chooseGoods.商品ID);

            if (!String.IsNullOrEmpty(nowRes.ErrorMessage))
            {
                this.Toast(nowRes.ErrorMessage);
                return;
            }

            if (nowRes.Result_Data != null && nowRes.Result_Data.Count > 0)
            {
                NowLib_Querys = nowRes.Result_Data;
            }

            // Loss mode needs an existing stock record to deduct from, unless the global setting
            // allows negative stock.
            if (initparameter.选择商品类型 == Choose_GoodsState.报损商品)
            {
                if (NowLib_Querys == null || NowLib_Querys.Count == 0)
                {
                    if (global_Set.Instance.seriviceGlobalSet.is允许销售产生负库存)
                    {
                        // With negative stock allowed, an empty NowLib_Query stands in for the
                        // missing record, so the single-record branch below opens the loss dialog.
                        NowLib_Querys.Add(new NowLib_Query());
                    }
                    else
                    {
                        this.Toast("没有库存信息");
                        return;
                    }
                }
                //只有一个库存的时候
                if (NowLib_Querys.Count == 1)
                {
                    // With exactly one record there is nothing to choose, so the loss edit dialog
                    // opens directly. It returns its line through "SaveZhangInToChooseGoods".
                    EditZhangLossViewModel.AddZhangLossInitParameter loss = new EditZhangLossViewModel.AddZhangLossInitParameter();
                    loss.zhangIn = zhang;
                    loss.nowLib = NowLib_Querys[0];
                    await Service_导航.ShowDialog(typeof(EditZhangLossViewModel), loss);
                }
                else if (NowLib_Querys.Count > 1)
                {
                    //弹出窗口进行选择
                    ChooseNowLibViewModel.InitParameter chooseNow = new ChooseNowLibViewModel.InitParameter();
                    // Several stock records go to a chooser dialog, tagged as a loss, along with
                    // the cart line.
                    chooseNow.chooseNowLibs = NowLib_Querys;
                    chooseNow.zhangIn = zhang;
                    chooseNow.chooseNowLibType = ChooseNowLibViewModel.ChooseNowLibType.报损;
                    await Service_导航.ShowDialog(typeof(ChooseNowLibViewModel), chooseNow);
                }
            }
            else if (initparameter.选择商品类型 == Choose_GoodsState.报溢商品)
            {
                //没有库存的时候
                if (NowLib_Querys == null || NowLib_Querys.Count == 0)
                {
                    // An overflow can add stock where none is recorded, so the dialog opens with
                    // an empty NowLib_Query instead of refusing.
                    EditZhangSpilloverViewModel.AddZhangSpilloverInitParameter loss = new EditZhangSpilloverViewModel.AddZhangSpilloverInitParameter();
                    loss.zhangIn = zhang;
                    loss.nowLib = new NowLib_Query();
                    await Service_导航.ShowDialog(typeof(EditZhangSpilloverViewModel), loss);
                }
                else if (NowLib_Querys.Count == 1)
                {
                    EditZhangSpilloverViewModel.AddZhangSpilloverInitParameter loss = new EditZhangSpilloverViewModel.AddZhangSpilloverInitParameter();
                    loss.zhangIn = zhang;
                    loss.nowLib = NowLib_Querys[0];
                    await Service_导航.ShowDialog(typeof(EditZhangSpilloverViewModel), loss);
                }
                else if (NowLib_Querys.Count > 1)
                {
                    //弹出窗口进行选择
                    ChooseNowLibViewModel.InitParameter chooseNow = new ChooseNowLibViewModel.InitParameter();
                    // As in loss mode, several records go to the chooser, here tagged as an
                    // overflow. For any mode other than loss or overflow, a tap does nothing.
                    chooseNow.chooseNowLibs = NowLib_Querys;
                    chooseNow.zhangIn = zhang;
                    chooseNow.chooseNowLibType = ChooseNowLibViewModel.ChooseNowLibType.报溢;
                    await Service_导航.ShowDialog(typeof(ChooseNowLibViewModel), chooseNow);
                }
            }
        }
        #endregion



    }
}
