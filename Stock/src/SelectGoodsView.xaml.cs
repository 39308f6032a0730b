/*
 * Code-behind for a cart-like goods view that builds a category tree strip from a
 * SelectGoodsViewModel message, forwards taps, swipes and text edits to that view model's
 * commands, and plays a fly-to-cart animation when either edit view model announces an added item.
 * Category selection state lives in the NewTreeView children of GoodsTypeLayout, and header taps,
 * item taps and searching each reset the IsChecked and ItemChecked flags across those siblings.
 * Paging starts only after the "InitEvent" message attaches the ItemAppearing handler, and
 * handlers cast BindingContext to SelectGoodsViewModel.
 */
using Xamarin.Forms.Xaml;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Frame;
using Business;
using Xamarin.Essentials;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectGoodsView : ContentView
    {
        /// <summary>
        /// 商品信息视图(类似购物车)
        /// </summary>
        public SelectGoodsView()
        {
            InitializeComponent();
            // The view's height is the screen height less 60, and the same 60 is subtracted again
            // in the animation target.
            thisselectgoodsview.HeightRequest = App.ScreenHeight - 60;
            //商品类型列表
            MessagingCenter.Subscribe<SelectGoodsViewModel, ObservableCollection<GoodsType上级>>(this, "RefreshGoodsTypeList", async (sender,arg) =>
            {
                // A synthetic "全部分类" root with an empty category code and no children is added
                // first; its ClassId is not a number, so it never matches the index-based ids
                // given to real categories.
                var GoodsType = new NewTreeView{ ItemSource = new GoodsType上级(new GoodsTypeQuery("全部分类", ""), new List<GoodsTypeQuery>()), ClassId = "全部分类ID" };
                GoodsType.click += Btn_click;
                GoodsType.itemClick += SelectItem_click;
                GoodsTypeLayout.Children.Add(GoodsType);
                for (int i = 0; i < arg.Count; i++)
                {
                    // ClassId is the position in arg, so the third category gets "2"; the click
                    // handlers compare these strings to find the tapped tree among its siblings.
                    var newItem = new NewTreeView { ItemSource = arg[i], ClassId = i.ToString() };
                    newItem.click += Btn_click;
                    newItem.itemClick += SelectItem_click;
                    GoodsTypeLayout.Children.Add(newItem);
                }
            });

            //编辑张L视图模型发送过来的商品添加到购物车的通知
            MessagingCenter.Subscribe<EditZhangInViewModel, ImageSource>(this, "AddGoodsToCar", (sender,arg) =>
            {
                // Both subscriptions use the same message name but different sender types, so each
                // receives only messages sent by its own view model type.
                AddGoodsAnimation(arg);
            });

            //编辑张L视图模型发送过来的商品添加到购物车的通知(退货)
            MessagingCenter.Subscribe<EditZhangInTuiHuoViewModel, ImageSource>(this, "AddGoodsToCar", (sender, arg) =>
            {
                AddGoodsAnimation(arg);
            });


            //初始化Listview
            MessagingCenter.Unsubscribe<SelectGoodsViewModel>(this, "InitEvent");
            MessagingCenter.Unsubscribe<SelectGoodsViewModel>(this, "ScrollTop");
            MessagingCenter.Subscribe<SelectGoodsViewModel>(this, "InitEvent", sender =>
            {
                // The handler is attached through a call queued on the UI thread, whichever thread
                // sends the message.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    lv_Goods.ItemAppearing += Lv_Goods_ItemAppearing;
                });
            });


            MessagingCenter.Subscribe<SelectGoodsViewModel>(this, "ScrollTop", sender =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    SelectGoodsViewModel viewModel = (SelectGoodsViewModel)BindingContext;
                    // The null and count check keeps ScrollTo away from an empty list; it jumps to
                    // the first item without animation.
                    if (viewModel.Goods != null && viewModel.Goods.Count > 0)
                        lv_Goods.ScrollTo(viewModel.Goods[0], ScrollToPosition.Start, false);
                });
            });
        }
        /// <summary>
        /// A header tap reloads goods for the tree's parent category only while that tree is
        /// unchecked, so tapping the active header again does not reload; afterwards only the tree
        /// whose ClassId matches stays checked, and item selection is cleared in every tree.
        /// </summary>
        private async void Btn_click(object Sender)
        {
            NewTreeView newTreeView = (NewTreeView)Sender;
            if (!newTreeView.IsChecked)
            {
                ((SelectGoodsViewModel)BindingContext).RefreshGoods_FromClass_Command.Execute(newTreeView.ItemSource.父级分类.分类编号);
            }

            foreach (NewTreeView new2 in GoodsTypeLayout.Children)
            {
                if (new2.ClassId.Equals(newTreeView.ClassId))
                {
                    new2.IsChecked = true;
                    new2.ItemChecked = false;
                }
                else
                {
                    new2.IsChecked = false;
                    new2.ItemChecked = false;
                }
            }
        }

        //商品选中后弹出修改视图
        private void lv_Goods_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null at the end raises this event again with a null item,
            // and this return ends that second call.
            if (e.SelectedItem == null) return;
            GoodsChoose good = (GoodsChoose)lv_Goods.SelectedItem;

            SelectGoodsViewModel viewModel = (SelectGoodsViewModel)BindingContext;
            viewModel.SelectedGoods_Command.Execute(good);
            // Clearing the selection lets the same row be tapped again.
            lv_Goods.SelectedItem = null;
        }

        //弹出菜单点击后的事件
        private void MenuItem_删除商品行_Clicked(object sender, EventArgs e)
        {
            // CommandParameter carries the row's Guid as an object, turned into a string for the
            // lookup.
            var commandparameter = ((MenuItem)sender).CommandParameter;
            string Guid = commandparameter.ToString();

            SelectGoodsViewModel viewModel = (SelectGoodsViewModel)BindingContext;

            // The lookup runs on a copy of ZhangIns, and nothing is deleted when no row matches.
            Query_ZhangIn zhangIn = Biz_所有业务.libIn_查询.getByGuid(new List<Query_ZhangIn>(viewModel.ZhangIns), Guid);
            if (zhangIn != null)
                viewModel.DeleteZhangIn_Command.Execute(zhangIn);
        }

        //显示和隐藏商品信息视图
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The three panels follow goodslayout's new state, so they always show or hide
            // together.
            goodslayout.IsVisible = !goodslayout.IsVisible;
            goodslist.IsVisible = goodslayout.IsVisible;
            transLayout.IsVisible = goodslayout.IsVisible;
        }

        //取消所有的非默认选项
        private void SelectItem_click(object Sender, SelectedItemChangedEventArgs e)
        {
            // An item tap reloads only when the item is now checked, clears header checks on every
            // tree and clears item checks on every tree except the sender.
            NewTreeView newTreeView = (NewTreeView)Sender;
            if (((GoodsTypeQuery)e.SelectedItem).IsCheck)
            {
                ((SelectGoodsViewModel)BindingContext).RefreshGoods_FromClass_Command.Execute(((GoodsTypeQuery)e.SelectedItem).分类编号);
            }

            foreach (NewTreeView new2 in GoodsTypeLayout.Children)
            {
                new2.IsChecked = false;
                if (!new2.ClassId.Equals(newTreeView.ClassId))
                {
                    new2.ItemChecked = false;
                }
            }
        }

        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // TextChanged can fire while BindingContext is still null, and this return skips the
            // total recalculation then.
            if ((SelectGoodsViewModel)BindingContext == null) return;
            ((SelectGoodsViewModel)BindingContext).ZhangIn_HeJi_Command.Execute(null);
        }

        private void SearchView_TextChanged(object Sender, TextChangedEventArgs e)
        {
            if ((SelectGoodsViewModel)BindingContext == null) return;
            SelectGoodsViewModel viewModel = (SelectGoodsViewModel)BindingContext;

            // Null or empty search text leaves the category state untouched.
            if (serchView.TextValue == null || serchView.TextValue.Equals("")) return;

            // Typing a search term drops the category selection, hides the category panel and
            // clears every tree's checks.
            viewModel.str分类编号 = "";
            goodstypeScroll.IsVisible = false;
            foreach (NewTreeView new2 in GoodsTypeLayout.Children)
            {
                new2.IsChecked = false;
                new2.ItemChecked = false;
            }

        }

        private void Lv_Goods_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            SelectGoodsViewModel viewModel = (SelectGoodsViewModel)BindingContext;
            // When the appearing row is the last loaded item, RefreshGoods_Command runs with true
            // to fetch more goods.
            if (viewModel.Goods != null && viewModel.Goods.Last() == e.Item)
            {
                viewModel.RefreshGoods_Command.Execute(true);
            }

            GoodsChoose goods = (GoodsChoose)e.Item;
            // Each row's image is set as it appears, from a file path built from the goods id,
            // image id and image length.
            goods.图片 = ImageSource.FromFile(ToolHepler.Get_商品图片保存路径(goods.商品ID, goods.图片ID, goods.图片长度));
        }

        private void ListViewDeleteBtn_click(object Sender, string Guid)
        {
            SelectGoodsViewModel viewModel = (SelectGoodsViewModel)BindingContext;


            // This is the same lookup and delete as the menu item, but the Guid arrives directly
            // as an argument.
            Query_ZhangIn zhangIn = Biz_所有业务.libIn_查询.getByGuid(new List<Query_ZhangIn>(viewModel.ZhangIns), Guid);
            if (zhangIn != null)
                viewModel.DeleteZhangIn_Command.Execute(zhangIn);
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            goodstypeScroll.IsVisible = !goodstypeScroll.IsVisible;
        }

        private void TransLayout_Click(object sender, EventArgs e)
        {
            // Tapping the overlay hides the overlay and the goods panel, leaving goodslist's
            // visibility as it was.
            transLayout.IsVisible = false;
            goodslayout.IsVisible = false;
        }

        private async void AddGoodsAnimation(ImageSource 图片)
        {
            Image image = new Image();
            // A null source, or one whose ToString equals the placeholder file text, is replaced
            // by bluegoods.png through the implicit string-to-ImageSource conversion.
            image.Source = 图片 == null || 图片.ToString() == "File: zanwutupian.png" ? (ImageSource)"bluegoods.png" : 图片;
            image.HeightRequest = 40;
            image.WidthRequest = 40;


            // 移动
            backlayout.Children.Add(
                image,
                  //位置和大小信息
                  Constraint.RelativeToParent((parent) => { return parent.Width * .5 - 20; }),
                  Constraint.RelativeToParent((parent) => { return parent.Height * .5 - 20; }),
                  Constraint.RelativeToParent((parent) => { return 40; }),
                  Constraint.RelativeToParent((parent) => { return 40; })
            );

            // The 40x40 image starts centred (half size subtracted), then moves by
            // -(ScreenWidth/2)+40 horizontally and ((ScreenHeight-60)/2)-40 vertically; on a
            // 400x800 screen that is -160 and 330, toward the lower left. The 600 ms move and the
            // 900 ms fade run together, and WhenAll waits for both.
            await Task.WhenAll(
                image.TranslateTo((App.ScreenWidth / 2) * -1 + 40, ((App.ScreenHeight - 60) / 2) - 40, 600),
                image.FadeTo(0, 900)
            );
            // Removing the image after both animations end keeps finished images from building up
            // in backlayout.
            backlayout.Children.Remove(image);

        }
    }
}
