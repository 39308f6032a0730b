/*
 * Backs the goods editor. InitializeAsync subscribes to messages, creates a blank GoodsEdit or
 * loads the existing record, then fills the unit and brand pickers and selects the items whose
 * names match the goods. The goods store unit and brand as names, so saving copies the picked
 * names back and fills a blank pinyin code, and on success it sends RefreshGoods and closes. The
 * chosen category comes back through the SelectGoodsClassInEdit message, unit and brand edits
 * trigger refresh小资料, and a scan writes into 条码. All subscriptions end when the page closes.
 */
using Acr.UserDialogs;
using Business;
using Frame;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// Window to add (null parameter) or edit/delete (a boxed 商品ID) one goods record: unit and
    /// brand pickers with their small-item editors, category choice and barcode scan.
    /// </summary>
    public class EditGoodsViewModel : ViewModelBase
    {
        #region 属性
        private GoodsEdit _Goods;
        public GoodsEdit Goods
        {
            get { return _Goods; }
            set { _Goods = value; OnPropertyChanged("Goods"); }
        }

        private bool _IsCreateNew;
        public bool IsCreateNew
        {
            get { return _IsCreateNew; }
            set { _IsCreateNew = value; OnPropertyChanged("IsCreateNew"); }
        }

        private ObservableCollection<SmallItems> _单位s;
        public ObservableCollection<SmallItems> 单位s
        {
            get { return _单位s; }
            set { _单位s = value; OnPropertyChanged("单位s"); }
        }

        private SmallItems _单位_Now;
        public SmallItems 单位_Now
        {
            get { return _单位_Now; }
            set { _单位_Now = value; OnPropertyChanged("单位_Now"); }
        }

        private ObservableCollection<SmallItems> _品牌s;
        public ObservableCollection<SmallItems> 品牌s
        {
            get { return _品牌s; }
            set { _品牌s = value; OnPropertyChanged("品牌s"); }
        }

        private SmallItems _品牌_Now;
        public SmallItems 品牌_Now
        {
            get { return _品牌_Now; }
            set { _品牌_Now = value; OnPropertyChanged("品牌_Now"); }
        }

        // The stored flag is "是"/"否"; this gives a switch a bool.
        public bool is已停用
        {
            get { return Goods != null && Goods.是否已停用 == "是"; }
            set { Goods.是否已停用 = value ? "是" : "否"; OnPropertyChanged("is已停用"); }
        }
        #endregion

        #region 命令
        public ICommand SaveGoods_Command => new Command<object>(async obj =>
        {
            // Goods is null when loading the record failed in InitializeAsync.
            if (Goods == null)
            {
                Toast("商品没有初始化,请重新打开窗口");
                return;
            }
            // Only picked items overwrite the stored names, so a unit or brand with no match keeps
            // the loaded text.
            if (单位_Now != null)
            {
                Goods.单位 = 单位_Now.名称;
            }
            if (品牌_Now != null)
            {
                Goods.品牌 = 品牌_Now.名称;
            }
            // A blank pinyin code is derived from 品名; a code the user typed is kept.
            if (string.IsNullOrEmpty(Goods.拼音码))
            {
                Goods.拼音码 = ToolHepler.Get_拼音码(Goods.品名);
            }
            BizResult<bool> result = Biz_所有业务.doc_商品.Save_商品(Goods);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            MessagingCenter.Send(this, "RefreshGoods");
            await Service_导航.CloseWindows();
        });

        public ICommand DeleteGoods_Command => new Command<object>(async obj =>
        {
            if (!await ShowConfirmAsync("确认删除此商品吗?", "提示", "确认", "取消"))
            {
                return;
            }
            // This is reached only from the menu, which is offered only for an existing record.
            BizResult<bool> result = Biz_所有业务.doc_商品.Delete_商品(Goods.商品ID);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            MessagingCenter.Send(this, "RefreshGoods");
            await Service_导航.CloseWindows();
        });

        public ICommand SelectGoodsClass_Command => new Command<object>(async obj =>
        {
            // The string passed here is the same message name this view model subscribes to for
            // the chosen category.
            await Service_导航.ShowWindows(typeof(SelectGoodsClassViewModel), "SelectGoodsClassInEdit", false, "选择商品分类");
        });

        public ICommand EditGoods品牌_Command => new Command<object>(async obj =>
        {
            // Brands added or removed there come back through the small-item messages, which run
            // refresh小资料.
            await Service_导航.ShowWindows(typeof(SmallItemViewModel), SmallItemsType.商品品牌, false, "商品品牌");
        });

        public ICommand EditGoods单位_Command => new Command<object>(async obj =>
        {
            await Service_导航.ShowWindows(typeof(SmallItemViewModel), SmallItemsType.单位, false, "单位");
        });

        /// <summary>
        /// Opens the camera; the code read goes into 条码 (ScanPage_MyOnScanResult).
        /// </summary>
        public ICommand InputScan_Command => new Command<object>(obj =>
        {
            OnEvent_执行扫描命令();
        });
        #endregion

        public override void InitializeAsync(object obj)
        {
            // Subscriptions come before anything else, so the pickers can react to windows opened
            // later.
            do_注册消息();
            if (obj == null)
            {
                IsCreateNew = true;
                Goods = new GoodsEdit();
                // A new record starts as not disabled, which matches the "是"/"否" form that is_已停用
                // reads.
                Goods.是否已停用 = "否";
                MessagingCenter.Send(this, "focusGoodsName");
            }
            else
            {
                IsCreateNew = false;
                // The parameter must be a boxed int 商品ID; any other type makes the cast throw.
                BizResult<GoodsInfo> result = Biz_所有业务.doc_商品.Query_商品资料((int)obj);
                if (!string.IsNullOrEmpty(result.ErrorMessage))
                {
                    Toast(result.ErrorMessage);
                    // On a query error the method returns before the pickers load, and Goods stays
                    // null.
                    return;
                }
                Goods = result.Result_Data.goods;
                // Delete is offered from the menu for an existing goods record only.
                IsShowMenu = true;
            }
            // is已停用 reads straight from Goods, so it must be raised again after Goods is replaced.
            OnPropertyChanged("is已停用");
            单位s = query小资料(SmallItemsType.单位);
            // A stored unit name that is not in the list leaves 单位_Now null.
            单位_Now = find(单位s, Goods.单位);
            品牌s = query小资料(SmallItemsType.商品品牌);
            品牌_Now = find(品牌s, Goods.品牌);
        }

        public override void ScanPage_MyOnScanResult(string code)
        {
            // A scan that arrives before Goods exists is ignored.
            if (Goods != null)
            {
                Goods.条码 = code;
            }
        }

        public override void OnEvent_请求弹出菜单列表()
        {
            if (!IsCreateNew)
            {
                Service_对话框.ActionSheet(this.GetType(), "",
                    new ActionSheetOption("删除商品", () =>
                    {
                        DeleteGoods_Command.Execute(null);
                    }));
            }
        }

        public override bool OnEvent_关闭页()
        {
            do_注销消息();
            return base.OnEvent_关闭页();
        }

        /// <summary>
        /// On an error the toast is shown and an empty list is returned, so the pickers never get
        /// null.
        /// </summary>
        private ObservableCollection<SmallItems> query小资料(SmallItemsType type)
        {
            var list = new ObservableCollection<SmallItems>();
            BizResult<IList<SmallItems>> result = Biz_所有业务.doc_小资料.Query_小资料(type, "");
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
            }
            else if (result.Result_Data != null)
            {
                ToolHepler.AddRange(list, result.Result_Data);
            }
            return list;
        }

        /// <summary>
        /// Returns the first item whose name equals the given one, or null when none does.
        /// </summary>
        private static SmallItems find(ObservableCollection<SmallItems> list, string 名称)
        {
            foreach (SmallItems item in list)
            {
                if (item.名称 == 名称)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// After a unit or brand was added or removed both lists reload, keeping the choices by
        /// name.
        /// </summary>
        private void refresh小资料()
        {
            // The names are taken before the lists are replaced, because the selected objects
            // belong to the old lists; for example, a picked unit named X is found again by that
            // name in the new list, or left unselected if it was deleted.
            string 单位 = 单位_Now?.名称, 品牌 = 品牌_Now?.名称;
            单位s = query小资料(SmallItemsType.单位);
            单位_Now = find(单位s, 单位);
            品牌s = query小资料(SmallItemsType.商品品牌);
            品牌_Now = find(品牌s, 品牌);
        }

        private void do_注册消息()
        {
            MessagingCenter.Subscribe<EditSmallItemViewModel>(this, "DeleteSmallItem", sender => refresh小资料());
            MessagingCenter.Subscribe<EditSmallItemViewModel>(this, "SaveSmallItem", sender => refresh小资料());
            MessagingCenter.Subscribe<SelectGoodsClassViewModel, GoodsTypeQuery>(this, "SelectGoodsClassInEdit", (sender, arg) =>
            {
                // A null category or a missing Goods is ignored; otherwise only the category
                // number and name are copied.
                if (arg == null || Goods == null) return;
                Goods.分类编号 = arg.分类编号;
                Goods.分类 = arg.名称;
            });
        }

        private void do_注销消息()
        {
            MessagingCenter.Unsubscribe<EditSmallItemViewModel>(this, "DeleteSmallItem");
            MessagingCenter.Unsubscribe<EditSmallItemViewModel>(this, "SaveSmallItem");
            // The two-type form must match the Subscribe in do_注册消息, or the category subscription
            // stays.
            MessagingCenter.Unsubscribe<SelectGoodsClassViewModel, GoodsTypeQuery>(this, "SelectGoodsClassInEdit");
        }
    }
}
