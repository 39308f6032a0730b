/*
 * Lets the user pick goods by category tree or by search, shows them in a list that loads more as
 * it scrolls, and manages entries that the view model holds. The constructor subscribes to
 * messages: "RefreshGoodsTypeList" builds the category trees, "InitEvent" hooks list scrolling,
 * "ScrollTop" jumps to the first goods row, and "AddGoodsToCar" plays an add animation. Tree
 * clicks run the view model's refresh-by-category command and then reset check marks across every
 * tree in GoodsTypeLayout. Most handlers cast BindingContext to LossOverFlowSelectGoodsViewModel,
 * so the view expects that type as its binding context.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    /// <summary>
    /// 报损明细、报溢明细新增、修改页面
    /// </summary>
    public partial class LossOverFlowSelectGoodsView : ContentView
    {
        public LossOverFlowSelectGoodsView()
        {
            InitializeComponent();

            // The 60 subtracted here is also used by AddGoodsAnimation, which aims at
            // (ScreenHeight - 60) / 2 below the centre.
            this.thislayout.HeightRequest = App.ScreenHeight - 60;

            MessagingCenter.Unsubscribe<LossOverFlowSelectGoodsViewModel>(this, "InitEvent");
            MessagingCenter.Unsubscribe<LossOverFlowSelectGoodsViewModel>(this, "ScrollTop");
            // The first tree is a synthetic "全部分类" node with no children and ClassId "全部分类ID". The
            // other trees take their list index as ClassId. The click handlers compare ClassId to
            // find the tree that raised the event.
            MessagingCenter.Subscribe<LossOverFlowSelectGoodsViewModel, ObservableCollection<GoodsType上级>>(this, "RefreshGoodsTypeList", async (sender, arg) =>
            {
                var tr = new NewTreeView();
                tr.ItemSource = new GoodsType上级(new GoodsTypeQuery("全部分类", ""), new List<GoodsTypeQuery>());
                tr.ClassId = "全部分类ID";
                tr.click += Btn_click;
                tr.itemClick += SelectItem_click;
                GoodsTypeLayout.Children.Add(tr);
                for (int i = 0; i < arg.Count; i++)
                {
                    var tr2 = new NewTreeView();
                    tr2.ItemSource = arg[i];
                    tr2.ClassId = i.ToString();
                    tr2.click += Btn_click;
                    tr2.itemClick += SelectItem_click;
                    GoodsTypeLayout.Children.Add(tr2);
                }
            });
            // MessagingCenter matches on sender type as well as message name, so each of the two
            // edit view models needs its own "AddGoodsToCar" subscription.
            MessagingCenter.Subscribe<Stock.EditZhangLossViewModel, ImageSource>(this, "AddGoodsToCar", (sender, arg) =>
            {
                AddGoodsAnimation(arg);
            });
            MessagingCenter.Subscribe<Stock.EditZhangSpilloverViewModel, ImageSource>(this, "AddGoodsToCar", (sender, arg) =>
            {
                AddGoodsAnimation(arg);
            });
            MessagingCenter.Subscribe<LossOverFlowSelectGoodsViewModel>(this, "InitEvent", (sender) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // The handler is attached on the main thread because it touches the ListView.
                    this.lv_Goods.ItemAppearing += Lv_Goods_ItemAppearing;
                });

            });

            MessagingCenter.Subscribe<LossOverFlowSelectGoodsViewModel>(this, "ScrollTop", (sender) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    var vm = this.BindingContext as LossOverFlowSelectGoodsViewModel;
                    // Guards against an empty or missing list, since Goods[0] would otherwise
                    // throw.
                    if(vm.Goods!=null&&vm.Goods.Count!=0)
                    this.lv_Goods.ScrollTo(vm.Goods[0], ScrollToPosition.Start,false);
                });

            });
        }

        /// <summary>
        /// A click on a tree that is not yet checked reloads goods for its parent category code. A
        /// repeat click skips the reload. The loop then checks only the clicked tree and clears
        /// ItemChecked everywhere. For example, clicking tree "2" while "0" is checked leaves only
        /// "2" checked, with no sub-item checked.
        /// </summary>
        private async void Btn_click(object Sender)
        {
            var Item = (NewTreeView)Sender;
            if (!Item.IsChecked)
            {
                (this.BindingContext as LossOverFlowSelectGoodsViewModel).RefreshGoods_FromClass_Command.Execute((Item.ItemSource as GoodsType上级).父级分类.分类编号);
            }
            foreach (var child in GoodsTypeLayout.Children)
            {
                var tree = (NewTreeView)child;
                if (tree.ClassId.Equals(Item.ClassId))
                {
                    tree.IsChecked = true;
                    tree.ItemChecked = false;
                }
                else
                {
                    tree.IsChecked = false;
                    tree.ItemChecked = false;
                }
            }
        }

        /// <summary>
        /// SelectedItem is reset to null so that the same row can be tapped again. That reset
        /// raises this event again with a null item, which the guard below returns on.
        /// </summary>
        private void lv_Goods_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;
            var Goods = (GoodsChoose)this.lv_Goods.SelectedItem;

            (this.BindingContext as LossOverFlowSelectGoodsViewModel).SelectedGoods_Command.Execute(Goods);
            this.lv_Goods.SelectedItem = null;
        }
        /// <summary>
        /// CommandParameter carries the entry's Guid. The lookup runs on a copy of ZhangIns, and
        /// nothing is deleted when no entry matches.
        /// </summary>
        private void MenuItem_删除商品行_Clicked(object sender, EventArgs e)
        {
            string Guid = ((MenuItem)sender).CommandParameter.ToString();
            var vm = (this.BindingContext as LossOverFlowSelectGoodsViewModel);
            var ZI = Biz_所有业务.libIn_查询.getByGuid(new List<Query_ZhangIn>(vm.ZhangIns), Guid);
            if (ZI != null)
                vm.DeleteZhangIn_Command.Execute(ZI);
        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // goodslist and transLayout follow the new visibility of goodslayout.
            this.goodslayout.IsVisible = !this.goodslayout.IsVisible;
            this.goodslist.IsVisible = this.goodslayout.IsVisible;
            this.transLayout.IsVisible = this.goodslayout.IsVisible;
        }
        /// <summary>
        /// Goods reload only when the selected sub-category is marked IsCheck. The loop then
        /// unchecks every tree header and clears sub-item checks on every tree except the sender,
        /// so a sub-item stays selected only within the tree that raised the event.
        /// </summary>
        private void SelectItem_click(object Sender, SelectedItemChangedEventArgs e)
        {
            var Item = (NewTreeView)Sender;
            if ((e.SelectedItem as GoodsTypeQuery).IsCheck)
            {
                (this.BindingContext as LossOverFlowSelectGoodsViewModel).RefreshGoods_FromClass_Command.Execute((e.SelectedItem as GoodsTypeQuery).分类编号);
            }
            foreach (var child in GoodsTypeLayout.Children)
            {
                var tree = (NewTreeView)child;
                tree.IsChecked = false;
                if (!tree.ClassId.Equals(Item.ClassId))
                {
                    tree.ItemChecked = false;
                }
            }
        }

        /// <summary>
        /// Recomputes totals whenever an entry field changes. The null check skips changes that
        /// fire before a binding context is set.
        /// </summary>
        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.BindingContext == null)
                return;
            (this.BindingContext as LossOverFlowSelectGoodsViewModel).ZhangIn_HeJi_Command.Execute(null);
        }

        private void SearchView_TextChanged(object Sender, TextChangedEventArgs e)
        {
            if (this.BindingContext == null)
                return;
            // Empty search text leaves the category filter and tree state untouched.
            if (this.serchView.TextValue == null || this.serchView.TextValue.Equals(""))
                return;
            (this.BindingContext as LossOverFlowSelectGoodsViewModel).str分类编号 = "";
            this.goodstypeScroll.IsVisible = false;
            foreach (var child in GoodsTypeLayout.Children)
            {
                var tree = (NewTreeView)child;
                tree.IsChecked = false;
                tree.ItemChecked = false;
            }
        }


        /// <summary>
        /// When the last loaded row appears, RefreshGoods_Command runs with true. Each row that
        /// appears also gets its image from a local file path, so images are assigned only as rows
        /// scroll into view.
        /// </summary>
        private void Lv_Goods_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var vm = (this.BindingContext as LossOverFlowSelectGoodsViewModel);
            if (vm.Goods != null)
                if (vm.Goods.Last() == e.Item)
                    vm.RefreshGoods_Command.Execute(true);
            var model = (GoodsChoose)e.Item;
            model.图片 = ImageSource.FromFile(ToolHepler.Get_商品图片保存路径(model.商品ID, model.图片ID, model.图片长度));
        }
        /// <summary>
        /// Uses the same Guid lookup and delete as the context-menu handler, for the delete button
        /// inside list rows.
        /// </summary>
        private void ListViewDeleteBtn_click(object Sender, string Guid)
        {
            var vm = (this.BindingContext as LossOverFlowSelectGoodsViewModel);
            var ZI = Biz_所有业务.libIn_查询.getByGuid(new List<Query_ZhangIn>(vm.ZhangIns), Guid);
            if (ZI != null)
                vm.DeleteZhangIn_Command.Execute(ZI);
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            this.goodstypeScroll.IsVisible = !this.goodstypeScroll.IsVisible;
        }

        private void TransLayout_Click(object sender, EventArgs e)
        {
            // Hides the overlay and goods layout. goodslist keeps its current visibility.
            this.transLayout.IsVisible = false;
            this.goodslayout.IsVisible = false;
        }

        private async void AddGoodsAnimation(ImageSource 图片)
        {
            var image = new Image();
            // A null source or the default placeholder image is replaced by bluegoods.png.
            image.Source = 图片 == null || 图片.ToString() == "File: zanwutupian.png" ? "bluegoods.png" : 图片;
            image.HeightRequest = 40;
            image.WidthRequest = 40;
            // The 40x40 image is centred in backlayout: x = Width * 0.5 - 20, so on a 400-wide
            // layout it sits at 180.
            this.backlayout.Children.Add(image, Constraint.RelativeToParent((parent) =>
            {
                return parent.Width * .5 - 20;
            }),
                                            Constraint.RelativeToParent((parent) =>
                                            {
                                                return parent.Height * .5 - 20;
                                            }),
                                            Constraint.RelativeToParent((parent) =>
                                            {
                                                return 40;
                                            }),
                                            Constraint.RelativeToParent((parent) =>
                                            {
                                                return 40;
                                            }));
            // The image moves from the centre towards the lower-left corner. With a screen of 400
            // by 760, the offset is (-160, 310). The move takes 600 ms and the fade 900 ms, so
            // WhenAll resumes after about 900 ms and the image is removed once it is invisible.
            await Task.WhenAll(image.TranslateTo(App.ScreenWidth / 2 * -1 + 40, (App.ScreenHeight - 60) / 2 - 40, 600),
                               image.FadeTo(0, 900));
            this.backlayout.Children.Remove(image);
        }
    }
}
