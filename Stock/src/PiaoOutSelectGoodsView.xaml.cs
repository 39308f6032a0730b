/*
 * Code-behind for a goods-picking view that turns view-model messages and user taps into UI
 * changes and into commands on the PiaoOutSelectGoodsViewModel held in BindingContext. The
 * constructor wires everything through MessagingCenter: "RefreshGoodsTypeList" builds the category
 * strip, "InitEvent" turns on paging for the goods list, "ScrollTop" jumps back to the first goods
 * row, and "AddGoodsToCar" from two edit view models plays a fly-away image. Category handlers use
 * the NewTreeView children of GoodsTypeLayout as shared selection state and match entries by
 * ClassId. Handlers cast BindingContext directly, so the view model must be bound before they
 * fire.
 */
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
    /// <summary>
    ///注：Cell.View 必须返回布局。
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PiaoOutSelectGoodsView : ContentView
    {
        public PiaoOutSelectGoodsView()
        {
            InitializeComponent();//此函数的作用是加载布局文件中预先添加的xaml布局及控件，注意如果xmal文件不存在或没有预制控件，无法读取
            // The 60 subtracted here is reused by AddGoodsAnimation when it computes the vertical
            // travel.
            thislayout.HeightRequest = App.ScreenHeight - 60;
            // Removing this instance's earlier subscriptions to these two messages means each is
            // handled once by the subscription added below.
            MessagingCenter.Unsubscribe<PiaoOutSelectGoodsViewModel>(this, "InitEvent");
            MessagingCenter.Unsubscribe<PiaoOutSelectGoodsViewModel>(this, "ScrollTop");
            MessagingCenter.Subscribe<PiaoOutSelectGoodsViewModel, ObservableCollection<Business.GoodsType上级>>(this, "RefreshGoodsTypeList", async (sender, arg) =>
            {
                // A synthetic first entry with an empty child list sits ahead of the real
                // categories and gets its own ClassId, distinct from the numeric ones. Entries are
                // appended to whatever GoodsTypeLayout already holds.
                Frame.NewTreeView newTreeView = new Frame.NewTreeView();
                newTreeView.ItemSource = new Business.GoodsType上级(new Business.GoodsTypeQuery("全部分类", ""), new List<Business.GoodsTypeQuery>());
                newTreeView.ClassId = "全部分类ID";
                newTreeView.click += Btn_click;
                newTreeView.itemClick += SelectItem_click;
                GoodsTypeLayout.Children.Add(newTreeView);
                for (int i = 0; i < arg.Count; i++)
                {
                    Frame.NewTreeView tempTreeView = new Frame.NewTreeView();
                    tempTreeView.ItemSource = arg[i];
                    // ClassId is the list index as text. For example, the third category gets "2".
                    // The click handlers compare these ids to tell the tapped entry from the rest.
                    tempTreeView.ClassId = i.ToString();
                    tempTreeView.click += Btn_click;
                    tempTreeView.itemClick += SelectItem_click;
                    GoodsTypeLayout.Children.Add(tempTreeView);
                }
            });
            MessagingCenter.Subscribe<EditZhangOutViewModel, ImageSource>(this, "AddGoodsToCar", (sender, arg) =>
            {
                AddGoodsAnimation(arg);
            });
            MessagingCenter.Subscribe<EditZhangOutTuiHuoViewModel, ImageSource>(this, "AddGoodsToCar", (sender, arg) =>
            {
                AddGoodsAnimation(arg);
            });
            MessagingCenter.Subscribe<PiaoOutSelectGoodsViewModel>(this, "InitEvent", (sender) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // Goods rows start requesting more data and loading images only after this
                    // handler is attached.
                    lv_Goods.ItemAppearing += Lv_Goods_ItemAppearing;
                });
            });
            MessagingCenter.Subscribe<PiaoOutSelectGoodsViewModel>(this, "ScrollTop", (sender) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    var vm = (PiaoOutSelectGoodsViewModel)this.BindingContext;
                    // The guard skips scrolling when there are no goods, since there is no first
                    // row to target.
                    if (vm.Goods != null && vm.Goods.Count != 0)
                    {
                        lv_Goods.ScrollTo(vm.Goods[0], ScrollToPosition.Start, false);
                    }
                });
            });
        }
        /// <summary>
        /// Runs when a category header is tapped. An entry that is already checked does not reload
        /// goods. In every case, only entries whose ClassId matches the sender end up checked, and
        /// all sub-item checks are cleared.
        /// </summary>
        async void Btn_click(Object Sender)
        {
            var view = (Frame.NewTreeView)Sender;
            if (!view.IsChecked)
            {
                ((PiaoOutSelectGoodsViewModel)this.BindingContext).RefreshGoods_FromClass_Command.Execute(view.ItemSource.父级分类.分类编号);
            }
            foreach (var item in GoodsTypeLayout.Children)
            {
                if (((Frame.NewTreeView)item).ClassId.Equals(view.ClassId))
                {
                    ((Frame.NewTreeView)item).IsChecked = true;
                    ((Frame.NewTreeView)item).ItemChecked = false;
                }
                else
                {
                    ((Frame.NewTreeView)item).IsChecked = false;
                    ((Frame.NewTreeView)item).ItemChecked = false;
                }
            }
        }

        /// <summary>
        /// The selection is cleared after it is forwarded, because ItemSelected fires only when the
        /// selection changes. Without this, tapping the same row twice would not select it again.
        /// </summary>
        void lv_Goods_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            var NowGoods = (Business.GoodsChoose)lv_Goods.SelectedItem;
            ((PiaoOutSelectGoodsViewModel)this.BindingContext).SelectedGoods_Command.Execute(NowGoods);
            lv_Goods.SelectedItem = null;
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // All three panels follow goodslayout's new state, so they always show or hide
            // together.
            goodslayout.IsVisible = !goodslayout.IsVisible;
            goodslist.IsVisible = goodslayout.IsVisible;
            transLayout.IsVisible = goodslayout.IsVisible;
        }
        /// <summary>
        /// Runs when a sub-category inside an entry is tapped. Goods reload only if that item's
        /// IsCheck is true. Header checks are cleared everywhere, and sub-item checks are cleared
        /// on every entry except the sender.
        /// </summary>
        void SelectItem_click(object Sender, SelectedItemChangedEventArgs e)
        {
            var tempsender = (Frame.NewTreeView)Sender;
            if (((Business.GoodsTypeQuery)e.SelectedItem).IsCheck)
            {
                ((PiaoOutSelectGoodsViewModel)this.BindingContext).RefreshGoods_FromClass_Command.Execute(((Business.GoodsTypeQuery)e.SelectedItem).分类编号);
            }
            foreach (var item in GoodsTypeLayout.Children)
            {
                ((Frame.NewTreeView)item).IsChecked = false;
                if (!((Frame.NewTreeView)item).ClassId.Equals(tempsender.ClassId))
                {
                    ((Frame.NewTreeView)item).ItemChecked = false;
                }
            }
        }
        void SearchView_TextChanged(Object Sender, TextChangedEventArgs e)
        {
            if (BindingContext == null)
            {
                return;
            }
            // Empty or null text returns early, leaving the current category filter as it is.
            if (serchView.TextValue == null || serchView.TextValue.Equals(""))
            {
                return;
            }
            ((PiaoOutSelectGoodsViewModel)this.BindingContext).str分类编号 = "";
            goodstypeScroll.IsVisible = false;
            foreach (var item in GoodsTypeLayout.Children)
            {
                ((Frame.NewTreeView)item).IsChecked = false;
                ((Frame.NewTreeView)item).ItemChecked = false;
            }
        }

        void MenuItem_删除商品行_Clicked(object sender, EventArgs e)
        {
            // The menu item's CommandParameter holds the GUID text. The lookup runs over a copy of
            // ZhangOuts, and a null result means nothing is deleted.
            var CGuid = ((MenuItem)sender).CommandParameter.ToString();
            var A = (PiaoOutSelectGoodsViewModel)this.BindingContext;
            var message = Business.Biz_所有业务.libOut_查询.get_By_GUID(new List<Business.ZhangOutQuery>(A.ZhangOuts), CGuid);
            if (message != null)
            {
                A.DeleteZhangIn_Command.Execute(message);
            }
        }

        private void Lv_Goods_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var vm = (PiaoOutSelectGoodsViewModel)this.BindingContext;
            // When the last loaded row appears, RefreshGoods_Command(true) fetches the next page.
            if (vm.Goods != null && vm.Goods.Last() == e.Item)
            {
                vm.RefreshGoods_Command.Execute(true);
            }
            var item = (Business.GoodsChoose)e.Item;
            // Each row's image is set from a file path built from its 商品ID, 图片ID and 图片长度 every
            // time the row appears.
            item.图片 = ImageSource.FromFile(Frame.ToolHepler.Get_商品图片保存路径(item.商品ID, item.图片ID, item.图片长度));
        }

        /// <summary>
        /// Does the same delete as the menu handler, but receives the GUID directly from the list
        /// view button.
        /// </summary>
        void ListViewDeleteBtn_click(Object Sender, String Guid)
        {
            PiaoOutSelectGoodsViewModel A = (PiaoOutSelectGoodsViewModel)this.BindingContext;
            var message = Business.Biz_所有业务.libOut_查询.get_By_GUID(new List<Business.ZhangOutQuery>(A.ZhangOuts), Guid);
            if (message != null)
            {
                A.DeleteZhangIn_Command.Execute(message);
            }
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            goodstypeScroll.IsVisible = !goodstypeScroll.IsVisible;
        }

        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (BindingContext == null)
            {
                return;
            }
            ((PiaoOutSelectGoodsViewModel)this.BindingContext).ZhangIn_HeJi_Command.Execute(null);
        }

        private void TransLayout_Click(object sender, EventArgs e)
        {
            // Tapping the overlay hides it together with goodslayout, while goodslist keeps its
            // state.
            transLayout.IsVisible = false;
            goodslayout.IsVisible = false;
        }

        async void AddGoodsAnimation(ImageSource 图片)
        {
            Image image = new Image();
            // A null source, or one whose text equals "File: zanwutupian.png", falls back to
            // bluegoods.png.
            image.Source = 图片 == null || 图片.ToString() == "File: zanwutupian.png" ? "bluegoods.png" : 图片;
            image.HeightRequest = 40;
            image.WidthRequest = 40;
            // The 40×40 image is centred by offsetting half the parent size by 20, which is half
            // the image size.
            backlayout.Children.Add(image, Constraint.RelativeToParent((parent) => { return parent.Width * 0.5 - 20; }), Constraint.RelativeToParent((parent) => { return parent.Height * 0.5 - 20; }), Constraint.RelativeToParent((parent) => { return 40; }), Constraint.RelativeToParent((parent) => { return 40; }));
            // The image slides and fades at the same time, and is removed only after both finish.
            // For example, on a 400×800 screen it moves by x = −200 + 40 = −160 and y = 740/2 − 40
            // = 330 over 600 ms, while fading over 900 ms.
            await Task.WhenAll(
                image.TranslateTo((App.ScreenWidth / 2 * -1) + 40, (App.ScreenHeight - 60) / 2 - 40, 600),
                image.FadeTo(0, 900)
                );
            backlayout.Children.Remove(image);
        }
    }
}
