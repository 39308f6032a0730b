/*
 * Backs a goods-picking page for sales documents. It loads a two-level category tree, pages goods
 * filtered by category or scanned code, and opens a per-item edit dialog or a stock-row chooser.
 * Edited lines come back as "SaveZhangOutToChooseGoods" messages and are added to the cart
 * ZhangOuts, where 合计信息 recomputes signs and totals. Confirm_Command sends the cart as
 * "EditZhangOut" and closes the page. InitializeAsync must run first: it subscribes to the
 * messages and stores initparameter, whose 选择商品类型 picks the goods query, the dialog, and the sign
 * of cart quantities. 页码 and Goods carry paging state between calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    public class PiaoOutSelectGoodsViewModel : ViewModelBase
    {
        #region 命令
        /// <summary>
        /// 刷新商品分类
        /// </summary>
        public ICommand RefreshGoodsClass_Command
        {
            // Each read of the property builds a new Command. The lambda is marked async but
            // awaits nothing, so it runs to completion synchronously inside Execute.
            get
            {
                return new Command<object>(
                    async obj =>
                    {
                        if (Items_上级分类 == null)
                        {
                            Items_上级分类 = new ObservableCollection<GoodsType上级>();
                        }
                        // The tree is emptied before the query runs. On an error or an empty
                        // result it therefore stays empty and no RefreshGoodsTypeList message is
                        // sent.
                        Items_上级分类.Clear();

                        var br = Biz_所有业务.doc_商品.Query_商品分类("");
                        if (!string.IsNullOrEmpty(br.ErrorMessage))
                        {
                            Toast(br.ErrorMessage);
                            return;
                        }
                        if (br.Result_Data == null || br.Result_Data.Count < 1)
                        {
                            Toast("未能搜索到该商品分类。");
                            return;
                        }
                        ObservableCollection<GoodsTypeQuery> goodsTypeQuerys = new ObservableCollection<GoodsTypeQuery>();
                        goodsTypeQuerys.AddRange(br.Result_Data);

                        foreach (var goodsTypeQuery in goodsTypeQuerys)
                        {

                            // First pass: only three-character codes become parent nodes, each
                            // with an empty child list. Codes of any other length except six are
                            // dropped.
                            if (goodsTypeQuery.分类编号.Length == 3)
                            {
                                GoodsType上级 goodsType上级 = new GoodsType上级();
                                goodsType上级.父级分类 = goodsTypeQuery;
                                goodsType上级.子级分类 = new ObservableCollection<GoodsTypeQuery>();
                                Items_上级分类.Add(goodsType上级);
                            }
                        }

                        // Second pass, which runs after every parent exists: a six-character code
                        // joins each parent whose code equals its first three characters. For
                        // example, "001002" goes under "001". A child with no matching parent is
                        // dropped.
                        foreach (var goodsTypeQuery in goodsTypeQuerys)
                        {

                            if (goodsTypeQuery.分类编号.Length == 6)
                            {
                                foreach (var goodsType上级 in Items_上级分类)
                                {
                                    string substr = goodsTypeQuery.分类编号.Substring(0, 3);
                                    if (goodsType上级.父级分类.分类编号.Equals(substr))
                                    {
                                        goodsType上级.子级分类.Add(goodsTypeQuery);
                                    }
                                }
                            }
                        }
                        // Sends the live collection itself, so the receiver sees later changes
                        // made to it.
                        MessagingCenter.Send(this, "RefreshGoodsTypeList", this.Items_上级分类);

                    });
            }
        }
        /// <summary>
        /// 刷新商品
        /// </summary>
        public ICommand RefreshGoods_Command
        {
            get
            {
                return new Command<object>(
                    async obj =>
                    {
                        // The parameter is the load-more flag: null or false restarts at page 1,
                        // true appends the next page. Any other non-null value fails the bool cast
                        // in RefreshGoodsAsync.
                        await RefreshGoodsAsync(obj);
                    });
            }
        }
        /// <summary>
        /// 选择商品
        /// </summary>
        public ICommand SelectedGoods_Command
        {
            get
            {
                return new Command<object>(
                    async obj =>
                    {
                        // The parameter must be a GoodsChoose, because SelectedGoodsAsync casts it
                        // directly.
                        await SelectedGoodsAsync(obj);
                    });
            }
        }
        /// <summary>
        /// 用分类刷新商品
        /// </summary>
        public ICommand RefreshGoods_FromClass_Command
        {
            get
            {
                return new Command<string>(
                    async info =>
                    {
                        // The string parameter is the category code that becomes the goods filter.
                        await RefreshGoodsFromClass(info);
                    });
            }
        }
        /// <summary>
        /// 合计信息
        /// </summary>
        public ICommand ZhangIn_HeJi_Command
        {
            get
            {
                return new Command<object>(
                  info =>
                  {
                      合计信息();
                  });
            }
        }

        /// <summary>
        /// 单据保存
        /// </summary>
        public ICommand Confirm_Command
        {
            get
            {
                return new Command<object>(
                    async info =>
                    {
                        // Hands the cart collection to subscribers, then closes the page through
                        // the navigation service.
                        MessagingCenter.Send(this, "EditZhangOut", this.ZhangOuts);
                        await Service_导航.CloseWindows();
                    });
            }
        }
        /// <summary>
        /// 删除
        /// </summary>
        public ICommand DeleteZhangIn_Command
        {
            get
            {
                return new Command<object>(
                    async obj =>
                    {
                        ZhangOutQuery zhang = obj as ZhangOutQuery;
                        if (zhang != null)
                        {
                            // The index is found in a copy of the cart but used on ZhangOuts
                            // itself. This works because the copy keeps the same order. A negative
                            // index, or a parameter that is not a ZhangOutQuery, leaves the cart
                            // unchanged.
                            int index = Biz_所有业务.libOut_查询.GetIndex(new List<ZhangOutQuery>(ZhangOuts), zhang);
                            if (index >= 0)
                            {
                                ZhangOuts.RemoveAt(index);
                                合计信息();
                            }
                        }
                    });
            }
        }
        #endregion
        #region 变量
        /// <summary>
        /// Parent category nodes, each holding its six-character child categories, built by
        /// RefreshGoodsClass_Command.
        /// </summary>
        ObservableCollection<GoodsType上级> _Items_上级分类;
        public ObservableCollection<GoodsType上级> Items_上级分类
        {
            get { return _Items_上级分类; }
            set
            {
                _Items_上级分类 = value;
                OnPropertyChanged("Items_上级分类");
            }
        }
        ObservableCollection<GoodsTypeQuery> _Items_下级分类;
        public ObservableCollection<GoodsTypeQuery> Items_下级分类
        {
            get { return _Items_下级分类; }
            set
            {
                _Items_下级分类 = value;
                OnPropertyChanged("Items_下级分类");
            }
        }
        /// <summary>
        /// Category filter passed to the goods query. It stays null until RefreshGoodsFromClass
        /// sets it, and InitializeAsync does not reset it.
        /// </summary>
        string _str分类编号;
        public string str分类编号
        {
            get { return _str分类编号; }
            set
            {
                _str分类编号 = value;
                OnPropertyChanged("str分类编号");
            }
        }
        /// <summary>
        /// 商品信息集合
        /// </summary>
        ObservableCollection<GoodsChoose> _goods;
        /// <summary>
        /// Goods shown in the list. A fresh refresh replaces it; each load-more page is appended.
        /// </summary>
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
        /// 购物车
        /// </summary>
        ObservableCollection<ZhangOutQuery> _ZhangOuts;
        /// <summary>
        /// Cart lines returned by the edit dialogs. Quantities and amounts here are signed by 合计信息.
        /// </summary>
        public ObservableCollection<ZhangOutQuery> ZhangOuts
        {
            get { return _ZhangOuts; }
            set
            {
                _ZhangOuts = value;
                OnPropertyChanged("ZhangOuts");
            }
        }
        /// <summary>
        /// Sum of the signed cart quantities. In return mode this is negative.
        /// </summary>
        decimal _dec总数量;
        /// <summary>
        /// 订单总数量
        /// </summary>
        public decimal dec总数量
        {
            get
            {
                return _dec总数量;
            }
            set
            {
                _dec总数量 = value;
                OnPropertyChanged("dec总数量");
            }

        }
        decimal _dec总金额;
        /// <summary>
        /// 订单总金额
        /// </summary>
        public decimal dec总金额
        {
            get
            {
                return _dec总金额;
            }
            set
            {
                _dec总金额 = value;
                OnPropertyChanged("dec总金额");
            }

        }
        /// <summary>
        /// Number of cart lines, not the sum of their quantities.
        /// </summary>
        int _goodsCount;
        /// <summary>
        /// 购物车中的数量
        /// </summary>
        public int goodsCount
        {
            get
            {
                return _goodsCount;
            }
            set
            {
                _goodsCount = value;
                OnPropertyChanged("goodsCount");
            }

        }
        /// <summary>
        /// Search text passed to the goods query. A scan sets it; a category refresh replaces it.
        /// </summary>
        string _pinYiMa;
        /// <summary>
        /// 拼音码
        /// </summary>
        public String pinYiMa
        {
            get
            {
                return _pinYiMa;
            }
            set
            {
                _pinYiMa = value;
                OnPropertyChanged("pinYiMa");
            }
        }

        /// <summary>
        /// While null, RefreshGoodsAsync and SelectedGoodsAsync return without doing anything.
        /// </summary>
        Initparameter _initparameter;
        /// <summary>
        /// 启动参数
        /// </summary>
        public Initparameter initparameter
        {
            get { return _initparameter; }
            set
            {
                _initparameter = value;
                OnPropertyChanged("initparameter");
            }
        }

        string _str购物车标题 = "购物车";
        /// <summary>
        /// 购物车标题
        /// </summary>
        public string str购物车标题
        {
            get
            {
                return _str购物车标题;
            }
            set
            {
                _str购物车标题 = value;
                OnPropertyChanged("str购物车标题");
            }
        }

        /// <summary>
        /// Next page to fetch. A fresh refresh resets it to 1, and it goes up by one only after a
        /// non-empty page is added.
        /// </summary>
        int _页码;
        public int 页码
        {
            set { _页码 = value; OnPropertyChanged("页码"); }
            get { return _页码; }
        }
        #endregion
        #region 方法
        public override async void InitializeAsync(object navigationData)
        {
            IsShowScan = true;
            pinYiMa = null;
            Goods = null;
            initparameter = null;
            // Creates a new empty cart each time the page initializes, so lines from an earlier
            // visit are not kept.
            ZhangOuts = new ObservableCollection<ZhangOutQuery>();
            // The subscriptions must exist before any edit dialog can open; OnEvent_关闭页 removes
            // them again.
            do_注册消息();

            // The category load does not read initparameter, so it can run before the parameter is
            // stored.
            RefreshGoodsClass_Command.Execute(null);



            // The exact type comparison rejects subclasses of Initparameter as well as null.
            if (navigationData != null && navigationData.GetType() == typeof(Initparameter))
            {
                initparameter = navigationData as Initparameter;
            }



            // Runs on a worker thread and sends InitEvent about two seconds later. InitializeAsync
            // returns without waiting for it.
            Task task = new Task(() =>
            {
                System.Threading.Thread.Sleep(2000);
                MessagingCenter.Send(this, "InitEvent");
            });
            task.Start();

        }
        public override async  void ScanPage_MyOnScanResult(string code)
        {
            Service_对话框.Toast("扫码返回值:" + code);
            // A scanned code replaces the search text, and the goods list restarts from page 1.
            pinYiMa = code;
            await  RefreshGoodsAsync(false);
        }
        /// <summary>
        /// 刷新商品
        /// </summary>
        private async Task RefreshGoodsAsync(object obj)
        {
            bool isloadmore = false;
            if (obj!=null)
            {
                // The unboxing cast requires a bool whenever the parameter is non-null.
                isloadmore = (bool)obj;
            }
            if (this.initparameter == null)
            {
                return;
            }
            // A fresh query resets paging, asks the view to scroll to the top, and clears the list
            // before fetching page 1.
            if (!isloadmore)
            {
                页码 = 1;
                MessagingCenter.Send(this, "ScrollTop");
                Goods = new ObservableCollection<GoodsChoose>();
            }
            int i页码 = 页码;
            BizResult<IList<GoodsChoose>> serviceResult = null;

            // Stops load-more when the first page came back short. For example, with a page length
            // of 20 and 12 goods on page 1, 页码 is 2 and 12 < 20, so nothing more is fetched. The
            // check applies only when 页码 is 2.
            if ((页码 == 2 && Goods != null)
                &&
               Goods.Count < Frame.global_Set.Instance.页长)
            {
                return;
            }
            // Each document type maps to its own Choose_GoodsState. The other arguments are the
            // same for all three.
            if (initparameter.选择商品类型 == SelectGoodsType.销售出库)
            {
                serviceResult = Biz_所有业务.doc_商品.Query_开票选择商品(
                    this.pinYiMa, this.initparameter.仓库ID, Choose_GoodsState.销售选择, this.initparameter.顾客ID, this.str分类编号, i页码, Frame.global_Set.Instance.页长);
            }
            if (initparameter.选择商品类型 == SelectGoodsType.销售退货)
            {
                serviceResult = Biz_所有业务.doc_商品.Query_开票选择商品(
                    this.pinYiMa, this.initparameter.仓库ID, Choose_GoodsState.销售退货选择, this.initparameter.顾客ID, this.str分类编号, i页码, Frame.global_Set.Instance.页长);
            }
            if (initparameter.选择商品类型 == SelectGoodsType.销售订单)
            {
                serviceResult = Biz_所有业务.doc_商品.Query_开票选择商品(
                    this.pinYiMa, this.initparameter.仓库ID, Choose_GoodsState.销售订单选择, this.initparameter.顾客ID, this.str分类编号, i页码, Frame.global_Set.Instance.页长);
            }
            // Reached only if 选择商品类型 holds a value outside the three branches above.
            if (serviceResult == null)
            {
                Toast("没有查询到商品");
                return;
            }
            if (!string.IsNullOrEmpty(serviceResult.ErrorMessage))
            {
                Toast(serviceResult.ErrorMessage);
                return;
            }
            // An empty page returns without changing 页码, so the next load-more asks for the same
            // page again.
            if (serviceResult.Result_Data == null || serviceResult.Result_Data.Count == 0)
            {
                return;
            }
            if (this.Goods == null)
            {
                this.Goods = new ObservableCollection<GoodsChoose>();
            }
            this.Goods.AddRange(serviceResult.Result_Data);
            // Advances only after data was added. After page 1 this makes 页码 2, which arms the
            // short-page check above.
            页码++;

        }
        private async Task RefreshGoodsFromClass(string 分类编号)
        {

            // Clears the list and sets the category before the refresh starts, so that refresh
            // begins from page 1 with the new filter.
            Goods = new ObservableCollection<GoodsChoose>();
            str分类编号 = 分类编号;
            // Drops any earlier scanned or typed search text.
            pinYiMa = "";
            // The loading dialog is disposed on the main thread once the refresh
            // completes, so it stays up for the whole query even though this method returns
            // immediately.
            var progress = Acr.UserDialogs.UserDialogs.Instance.Loading("加载中···", null, null, true);
            Task task = new Task(
                () =>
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
            // Completes at once; the refresh finishes later, on the main thread.
            await Task.FromResult(true);
        }
        private async Task SelectedGoodsAsync(object obj)
        {
            if (this.initparameter == null)
            {
                return;
            }

            // Cast without a type check, so any other parameter type throws.
            GoodsChoose coodsChoose = (GoodsChoose)obj;
            var zhang = Biz_所有业务.doc_商品.convert(coodsChoose);
            IList<NowLib_Query> NowLib_Querys;

            if (initparameter.选择商品类型 == SelectGoodsType.销售出库)
            {
                NowLib_Querys = new List<NowLib_Query>();
                // When 不计算库存 is 0, stock rows with quantity for the current warehouse and goods
                // are fetched. Otherwise one blank stock row stands in.
                if (coodsChoose.不计算库存 == 0)
                {
                    var brNow = Biz_所有业务.nowLib_查询.Choose_库存_有库存数量(
                        this.initparameter.仓库ID,
                        coodsChoose.商品ID);
                    if (!string.IsNullOrEmpty(brNow.ErrorMessage))
                    {
                        Toast(brNow.ErrorMessage);
                        return;
                    }
                    if (brNow.Result_Data != null && brNow.Result_Data.Count > 0)
                    {
                        NowLib_Querys = brNow.Result_Data; ;
                    }
                    if (NowLib_Querys == null || NowLib_Querys.Count == 0)
                    {
                        // With no stock rows, a blank row is allowed only when the global setting
                        // permits negative stock; otherwise the user is told and nothing opens.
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

                }
                else
                {
                    NowLib_Querys.Add(new NowLib_Query());
                }
                // One stock row opens the edit dialog directly with that row; several rows open
                // the chooser instead. Order documents take neither branch here.
                if (NowLib_Querys.Count == 1)
                {
                    EditZhangOutViewModel.AddInitParameter initParameter = new EditZhangOutViewModel.AddInitParameter();
                    initParameter.zhang = zhang;
                    initParameter.nowLib = NowLib_Querys[0];
                    initParameter.顾客ID = this.initparameter.顾客ID;

                    await Service_导航.ShowDialog(typeof(EditZhangOutViewModel), initParameter);
                }
                if (NowLib_Querys.Count > 1)
                {

                    ChooseNowLibViewModel.InitParameter chooseNowLibInit = new ChooseNowLibViewModel.InitParameter();
                    chooseNowLibInit.chooseNowLibs = NowLib_Querys;
                    chooseNowLibInit.zhang = zhang;
                    chooseNowLibInit.chooseNowLibType = ChooseNowLibViewModel.ChooseNowLibType.销售出库;
                    chooseNowLibInit.顾客ID = this.initparameter.顾客ID;
                    await Service_导航.ShowDialog(typeof(ChooseNowLibViewModel), chooseNowLibInit);
                }
            }
            if (initparameter.选择商品类型 == SelectGoodsType.销售退货)
            {
                NowLib_Querys = new List<NowLib_Query>();
                if (coodsChoose.不计算库存 == 0)
                {
                    // Returns look up stock records in the chain-mode library in chain mode, or
                    // with 0 otherwise, not in the document's warehouse. Unlike sales, no blank
                    // row is allowed when nothing is found.
                    int libid = global_Set.Instance.seriviceGlobalSet.is连锁模式 ? global_Set.Instance.ChainModeLibID : 0;
                    var brNow = Biz_所有业务.nowLib_查询.Choose_库存_有库存记录(
                        libid,
                        coodsChoose.商品ID);
                    if (!string.IsNullOrEmpty(brNow.ErrorMessage))
                    {
                        Toast(brNow.ErrorMessage);
                        return;
                    }
                    // Result_Data may be null here; the next check covers that together with an
                    // empty list.
                    NowLib_Querys = brNow.Result_Data;
                    if (NowLib_Querys == null || NowLib_Querys.Count == 0)
                    {
                        Toast("没有库存信息");
                        return;
                    }

                }
                else
                {
                    NowLib_Querys.Add(new NowLib_Query());
                }
                if (NowLib_Querys.Count == 1)
                {
                    EditZhangOutTuiHuoViewModel.AddInitParameter initParameter = new EditZhangOutTuiHuoViewModel.AddInitParameter();
                    initParameter.zhang = zhang;
                    initParameter.nowLib = NowLib_Querys[0];
                    initParameter.顾客ID = this.initparameter.顾客ID;
                    await Service_导航.ShowDialog(typeof(EditZhangOutTuiHuoViewModel), initParameter);
                }
                // Several stock records send the user to the chooser in return mode, carrying the
                // converted line and the customer.
                if (NowLib_Querys.Count > 1)
                {

                    ChooseNowLibViewModel.InitParameter chooseNowLibInit = new ChooseNowLibViewModel.InitParameter();
                    chooseNowLibInit.chooseNowLibs = NowLib_Querys;
                    chooseNowLibInit.zhang = zhang;
                    chooseNowLibInit.chooseNowLibType = ChooseNowLibViewModel.ChooseNowLibType.销售退货;
                    chooseNowLibInit.顾客ID = this.initparameter.顾客ID;
                    await Service_导航.ShowDialog(typeof(ChooseNowLibViewModel), chooseNowLibInit);

                }
            }

        }
        /// <summary>
        /// Unsubscribes before the base close handling, so a closed page no longer adds lines to
        /// its cart.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            do_注销消息();
            return base.OnEvent_关闭页();
        }

        private void do_注销消息()
        {
            // Both sender types must be removed, because each subscription is keyed by sender type
            // as well as message name.
            MessagingCenter.Unsubscribe<EditZhangOutViewModel, ZhangOutQuery>(this, "SaveZhangOutToChooseGoods");
            MessagingCenter.Unsubscribe<EditZhangOutTuiHuoViewModel, ZhangOutQuery>(this, "SaveZhangOutToChooseGoods");
        }
        /// <summary>
        /// Both handlers listen to the same message name and are told apart only by sender type.
        /// </summary>
        private void do_注册消息()
        {
            //退货
            MessagingCenter.Subscribe<EditZhangOutTuiHuoViewModel, ZhangOutQuery>(this, "SaveZhangOutToChooseGoods", async (sender, arg) =>
            {
                if (arg == null)
                {
                    this.Toast("传入采购明细错误");
                    return;
                }
                if (this.ZhangOuts == null)
                {
                    this.ZhangOuts = new ObservableCollection<ZhangOutQuery>();
                }
                this.ZhangOuts.Add(arg);
                // A returned line switches the whole page to return mode. 合计信息 then negates every
                // cart quantity, including lines added earlier.
                this.initparameter.选择商品类型 = SelectGoodsType.销售退货;
                合计信息();
            });
            MessagingCenter.Subscribe<EditZhangOutViewModel, ZhangOutQuery>(this, "SaveZhangOutToChooseGoods", async (sender, arg) =>
            {
                if (arg == null)
                {
                    this.Toast("传入采购明细错误");
                    return;
                }
                if (this.ZhangOuts == null)
                {
                    this.ZhangOuts = new ObservableCollection<ZhangOutQuery>();
                }
                this.ZhangOuts.Add(arg);
                // A sales line switches the page back to outbound mode, so every cart quantity
                // becomes positive again.
                this.initparameter.选择商品类型 = SelectGoodsType.销售出库;
                合计信息();
            });

        }


        /// <summary>
        /// Recomputes totals from scratch over all cart lines and rewrites each line's sign and
        /// amount in place.
        /// </summary>
        private void 合计信息()
        {
            dec总数量 = 0;
            dec总金额 = 0;
            foreach (var zint in ZhangOuts)
            {
                // Return mode forces quantities negative, outbound mode forces them positive, and
                // order mode leaves them as they are.
                if (initparameter.选择商品类型 == SelectGoodsType.销售退货)
                {
                    if (zint.数量 > 0)
                    {
                        zint.数量 = zint.数量 * (-1);
                    }
                }
                else if (initparameter.选择商品类型 == SelectGoodsType.销售出库)
                {
                    if (zint.数量 < 0)
                    {
                        zint.数量 = zint.数量 * (-1);
                    }
                }
                // For example, a return line with 数量 3 and 卖价 10 becomes 数量 -3 and 销售金额 -30,
                // adding -3 and -30 to the totals.
                zint.销售金额 = zint.卖价 * zint.数量;
                this.dec总金额 += zint.销售金额;
                this.dec总数量 += zint.数量;
            }
            this.goodsCount = this.ZhangOuts.Count;
            // With two lines the title reads 购物车(2); with none it is plain 购物车.
            str购物车标题 = goodsCount == 0 ? "购物车" : ("购物车(" + goodsCount + ")");
        }
        /// <summary>
        /// Navigation argument for the page: the customer and warehouse passed to the goods and
        /// stock queries, and the document type.
        /// </summary>
        public class Initparameter
        {
            public int 顾客ID { get; set; }

            public int 仓库ID { get; set; }
            public SelectGoodsType 选择商品类型 { get; set; }
            public Initparameter()
            {
                // Without an explicit type, the page behaves as a sales outbound picker.
                this.选择商品类型 = SelectGoodsType.销售出库;
            }
        }
        /// <summary>
        /// Each value selects the goods query state, the dialog opened on selection, and the sign
        /// rule in 合计信息.
        /// </summary>
        public enum SelectGoodsType
        {
            /// <summary>
            /// 销售出库
            /// </summary>
            销售出库,
            /// <summary>
            /// 销售退货
            /// </summary>
            销售退货,
            /// <summary>
            /// 销售订单
            /// </summary>
            销售订单
        }

        #endregion
    }
}
