/*
 * Code-behind for a Xamarin.Forms goods-selection view that passes user actions to its
 * OrderSelectGoodsViewModel binding context and reacts to MessagingCenter messages from view
 * models. The constructor subscribes to messages that build the category trees, attach lazy paging
 * to the goods list, scroll the list to the top and play an add-to-cart animation. Category
 * buttons and category list items both run the view model's class refresh command, then reset the
 * checked state of the trees in GoodsTypeLayout so that the selection shows in one place. Cart
 * rows are deleted by looking up the order line by GUID in the view model's ZhangOutOrders.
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
    public partial class OrderSelectGoodsView : ContentView
    {
        public OrderSelectGoodsView()
        {
            InitializeComponent();
            // The height is the screen height minus 60, the same offset the cart animation
            // subtracts when it computes its vertical travel.
            thislayout.HeightRequest = App.ScreenHeight - 60;
            MessagingCenter.Unsubscribe<OrderSelectGoodsViewModel>(this, "InitEvent");
            MessagingCenter.Unsubscribe<OrderSelectGoodsViewModel>(this, "ScrollTop");
            // Each RefreshGoodsTypeList message appends one "all categories" tree plus one tree
            // per received category, and leaves the layout's current children in place.
            MessagingCenter.Subscribe<OrderSelectGoodsViewModel, ObservableCollection<GoodsType上级>>(this, "RefreshGoodsTypeList", async (sender, arg) =>
            {
                NewTreeView treeview1 = new NewTreeView();

                // The synthetic root has an empty category code and no children, so pressing it
                // passes an empty code to the refresh command.
                treeview1.ItemSource = new GoodsType上级(
                    new GoodsTypeQuery("全部分类", ""), new List<GoodsTypeQuery>());
                // ClassId identifies a tree in the loops that reset check state, and this fixed id
                // cannot match the numeric ids given to the other trees.
                treeview1.ClassId = "全部分类ID";
                treeview1.click += Btn_click;
                treeview1.itemClick += SelectItem_click;
                GoodsTypeLayout.Children.Add(treeview1);

                for (int i = 0; i < arg.Count; i++)
                {
                    NewTreeView treeview = new NewTreeView();

                    treeview.ItemSource = arg[i];
                    // The index becomes the id, so the third category's tree gets "2".
                    treeview.ClassId = i.ToString();
                    treeview.click += Btn_click;
                    treeview.itemClick += SelectItem_click;
                    GoodsTypeLayout.Children.Add(treeview);
                }
            });

            // Only EditZhangOutOrderViewModel messages start the animation, and the message
            // payload is the goods image.
            MessagingCenter.Subscribe<EditZhangOutOrderViewModel, ImageSource>(this, "AddGoodsToCar", (sender, arg) =>
            {
                AddGoodsAnimation(arg);
            });

            
            MessagingCenter.Subscribe<OrderSelectGoodsViewModel>(this, "InitEvent", (sender) => {

                MainThread.BeginInvokeOnMainThread(()=> {
                    // The handler is attached on the main thread because it touches the ListView,
                    // and each InitEvent message attaches it again.
                    lv_Goods.ItemAppearing += Lv_Goods_ItemAppearing;
                });
            });

            MessagingCenter.Subscribe<OrderSelectGoodsViewModel>(this, "ScrollTop", (sender) => {
                MainThread.BeginInvokeOnMainThread(()=> {
                    OrderSelectGoodsViewModel viewmodel = (OrderSelectGoodsViewModel)BindingContext;
                    // ScrollTo needs an existing item, so the list scrolls to the first item
                    // without animation only when Goods has entries.
                    if (viewmodel.Goods != null && viewmodel.Goods.Count != 0)
                    {
                        lv_Goods.ScrollTo(viewmodel.Goods[0], ScrollToPosition.Start, false);
                    }
                });
               
            });
        }
     

        /// <summary>
        /// 分类按钮点击事件
        /// </summary>
        /// <param name="Sender"></param>
        private async void Btn_click(object Sender)
        {
            NewTreeView ntreeview = (NewTreeView)Sender;
            // The goods reload only when this tree was not already checked, so tapping the active
            // category again does nothing.
            if (!ntreeview.IsChecked)
            {
                ((OrderSelectGoodsViewModel)BindingContext).RefreshGoods_FromClass_Command.Execute(ntreeview.ItemSource.父级分类.分类编号);

            }
            // The cast requires every child to be a NewTreeView, and only the tree with the same
            // ClassId stays checked while item checks are cleared on all trees.
            foreach (NewTreeView n in GoodsTypeLayout.Children)
            {
                if (n.ClassId.Equals(ntreeview.ClassId))
                {
                    n.IsChecked = true;
                    n.ItemChecked = false;

                }
                else
                {
                    n.IsChecked = false;
                    n.ItemChecked = false;
                }
            }
        }
      
        /// <summary>
        /// 选择商品
        /// </summary>
        private void lv_Goods_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises this event again with null, and this return ends
            // that second call.
            if (e.SelectedItem == null) return;

            GoodsChoose gone = (GoodsChoose)lv_Goods.SelectedItem;  

            ((OrderSelectGoodsViewModel)BindingContext).SelectedGoods_Command.Execute(gone);

            // Deselecting allows the same goods row to be tapped again.
            lv_Goods.SelectedItem = null;
        }

        /// <summary>
        /// 购物车按钮点击事件
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The cart panel, its list and the mask overlay always take the same new visibility.
            goodslayout.IsVisible = !goodslayout.IsVisible;
            goodslist.IsVisible = goodslayout.IsVisible;
            transLayout.IsVisible = goodslayout.IsVisible;
        }
        /// <summary>
        /// 分类列表点击事件
        /// </summary>
        private void SelectItem_click(object Sender, SelectedItemChangedEventArgs e)
        {
            NewTreeView treeView = (NewTreeView)Sender;
            // The refresh runs only when the tapped item reports IsCheck as true.
            if (((GoodsTypeQuery)e.SelectedItem).IsCheck)
            {
                ((OrderSelectGoodsViewModel)BindingContext).RefreshGoods_FromClass_Command.Execute(((GoodsTypeQuery)e.SelectedItem).分类编号);

            }
            // Every category button is unchecked, but item checks are kept in the tree that raised
            // the event.
            foreach (NewTreeView n in GoodsTypeLayout.Children)
            {
                n.IsChecked = false;

                if (!n.ClassId.Equals(treeView.ClassId))
                {
                    n.ItemChecked = false;
                }


            }

        }
        /// <summary>
        /// 搜索点击
        /// </summary>
        private void SearchView_TextChanged(object Sender, TextChangedEventArgs e)
        {
            if (BindingContext == null)
            {
                return;
            }
            // Null or empty search text returns early, so clearing the search leaves the category
            // state as it is.
            if (serchView.TextValue == null || serchView.TextValue.Equals(""))
            {
                return;
            }
            ((OrderSelectGoodsViewModel)BindingContext).str分类编号 = "";
            // The category code is cleared, the category panel hidden and every tree unchecked, so
            // no category stays shown as selected during a search.
            goodstypeScroll.IsVisible = false;
            foreach (NewTreeView n in GoodsTypeLayout.Children)
            {
                n.IsChecked = false;
                n.ItemChecked = false;


            }
        }
        /// <summary>
        /// 删除购物车商品
        /// </summary>
        private void MenuItem_删除商品行_Clicked(object sender, EventArgs e)
        {
            // The menu item's CommandParameter carries the GUID of the cart line.
            string Guid = ((MenuItem)sender).CommandParameter.ToString();
            OrderSelectGoodsViewModel od = (OrderSelectGoodsViewModel)BindingContext;
            // The lookup runs on a new list built from ZhangOutOrders, and when no line matches
            // the result is null and nothing is deleted.
            QueryZhangOutOrder query = Biz_所有业务.libOut_订单.get_By_GUID(new List<QueryZhangOutOrder>(od.ZhangOutOrders), Guid);
            if (query != null)
            {
                od.DeleteZhangIn_Command.Execute(query);
            }
        }
        /// <summary>
		/// 在项出现时，准备加载下一页
		/// </summary>  
		private void Lv_Goods_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            OrderSelectGoodsViewModel viewmodel = (OrderSelectGoodsViewModel)BindingContext;
            // Items are compared by reference, and when the last loaded item appears
            // RefreshGoods_Command runs with true to fetch the next page.
            if (viewmodel.Goods != null && viewmodel.Goods.Last() == e.Item)
            {
                viewmodel.RefreshGoods_Command.Execute(true);

            }
            GoodsChoose gc = (GoodsChoose)e.Item;
            // The row image is rebuilt from a local file path made from the goods ID, image ID and
            // image length each time the row appears.
            gc.图片 = ImageSource.FromFile(ToolHepler.Get_商品图片保存路径(gc.商品ID, gc.图片ID, gc.图片长度));

        }
        //bottom 自定义点击按钮事件
        private void ListViewDeleteBtn_click(object Sender, string Guid)
        {
            // This handler does the same GUID lookup and delete as the menu item handler, but the
            // GUID arrives from the custom button event.
            OrderSelectGoodsViewModel od = (OrderSelectGoodsViewModel)BindingContext;
            QueryZhangOutOrder query = Biz_所有业务.libOut_订单.get_By_GUID(new List<QueryZhangOutOrder>(od.ZhangOutOrders), Guid);
            if (query != null)
            {
                od.DeleteZhangIn_Command.Execute(query);
            }
        }
        /// <summary>
        /// 按分类
        /// </summary>
        private void Button_Clicked(object sender, EventArgs e)
        {
            goodstypeScroll.IsVisible = !goodstypeScroll.IsVisible;
        }

        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Totals are recalculated through ZhangIn_HeJi_Command on each text change, and this
            // is skipped while no binding context is set.
            if (BindingContext == null)
            {
                return;
            }

            ((OrderSelectGoodsViewModel)BindingContext).ZhangIn_HeJi_Command.Execute(null);
           

        }
        /// <summary>
        /// 遮罩层点击事件
        /// </summary>
        private void TransLayout_Click(object sender, EventArgs e)
        {
            // Tapping the mask hides both the overlay and the cart panel.
            transLayout.IsVisible = false;
            goodslayout.IsVisible = false;
        }
        /// <summary>
        /// 购物车动画
        /// </summary>
        private async void AddGoodsAnimation(ImageSource 图片)
        {
            Image image = new Image();

            // A null image or the placeholder file is replaced by a fallback icon, and the test
            // relies on the "File: name" text that a file image source gives.
            image.Source = 图片 == null || 图片.ToString() == "File: zanwutupian.png" ? "bluegoods.png" : 图片;
             
            image.HeightRequest = 40;
            image.WidthRequest = 40;


            // The constraints centre the 40×40 image: x is half the parent width minus 20, so the
            // image's centre sits on the parent's centre.
            this.backlayout.Children.Add(
            image,
            Constraint.RelativeToParent(parent => parent.Width * 0.5-20),
            Constraint.RelativeToParent(parent => parent.Height * 0.5-20),
            Constraint.RelativeToParent(parent =>40),
            Constraint.RelativeToParent(parent =>40));

            // With a 400 by 800 screen the move is (-160, 330), from 400/2*-1+40 and
            // (800-60)/2-40, and it takes 600 ms while the fade takes 900 ms; the await ends when
            // both finish.
            await Task.WhenAll(
                image.TranslateTo(App.ScreenWidth / 2 * -1+40, (App.ScreenHeight - 60)/2-40, 600),
                image.FadeTo(0, 900)
            );

            // The image is removed after the fade so that finished images do not pile up in
            // backlayout.
            backlayout.Children.Remove(image);
            //------------动画begin
            btn_购物车.TextColor = Color.Black;
            // The cart button text turns black for one second, then back to white, as a flash.
            await Task.Delay(1000);
            btn_购物车.TextColor = Color.White;
            //------------动画end
        }

    }
}
