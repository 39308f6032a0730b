/*
 * Code-behind for a goods list view that reacts to messages from GoodsManagerViewModel and passes
 * user actions on to that view model's commands. The constructor subscribes to three messages:
 * "search" toggles the search panel, "InitEvent" attaches the list's ItemAppearing handler, and
 * "ScrollTop" scrolls to the first item. ItemAppearing calls RefreshGoods_Command with true when
 * the last item appears and sets each item's image from a file path. The search handlers scroll to
 * the top and call the same command with false. Every handler casts BindingContext to
 * GoodsManagerViewModel, so any other context throws.
 */
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GoodsManagerView : ContentView
    {
        /// <summary>
        /// True when SearchLayout sits in grid row 0 (open) and false when it sits in row 1
        /// (closed).
        /// </summary>
        public bool isShow;
        public GoodsManagerView()
        {

            InitializeComponent();
            //委托方式传递数据
            MessagingCenter.Unsubscribe<GoodsManagerViewModel>(this, "search");
            MessagingCenter.Unsubscribe<GoodsManagerViewModel>(this, "InitEvent");
            MessagingCenter.Unsubscribe<GoodsManagerViewModel>(this, "ScrollTop");
            MessagingCenter.Subscribe<GoodsManagerViewModel>(this, "search", async (sender) =>
            {
                OpenOrCloseSearchLayout();
            });

            MessagingCenter.Subscribe<GoodsManagerViewModel>(this, "InitEvent", (sender) =>
            {
                // Each "InitEvent" message adds one more ItemAppearing handler, so sending it
                // twice makes the handler run twice per item.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    Goods_listView.ItemAppearing += this.ListView_ItemAppearing;
                });
            });

            MessagingCenter.Subscribe<GoodsManagerViewModel>(this, "ScrollTop", (sender) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    GoodsManagerViewModel vm = (GoodsManagerViewModel)BindingContext;
                    if (vm.GoodsQueries != null && vm.GoodsQueries.Count != 0)
                    {
                        Goods_listView.ScrollTo(vm.GoodsQueries[0], ScrollToPosition.Start, false);
                    }
                });
            });
        }

        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            GoodsManagerViewModel vm = (GoodsManagerViewModel)BindingContext;
            // With 20 items loaded, item 20 appearing runs RefreshGoods_Command with true, while
            // the search paths pass false.
            if (vm.GoodsQueries != null && vm.GoodsQueries.Last() == e.Item)
            {
                vm.RefreshGoods_Command.Execute(true);
            }
            // The cast assumes every list item is a Business.GoodsQuery. The image source is
            // rebuilt on each appearance from 商品ID, 图片ID and 图片长度.
            Business.GoodsQuery goodsQuery = (Business.GoodsQuery)(e.Item);
            goodsQuery.图片 = ImageSource.FromFile(Frame.ToolHepler.Get_商品图片保存路径(goodsQuery.商品ID, goodsQuery.图片ID, goodsQuery.图片长度));
        }

        private void CloseSearchLayout_Click(object sender, EventArgs e)
        {
            Grid.SetRow(SearchLayout, 1);
            isShow = false;
        }

        /// <summary>
        /// Flips isShow and moves SearchLayout between row 0 and row 1 to match.
        /// </summary>
        private void OpenOrCloseSearchLayout()
        {
            if (isShow)
            {
                Grid.SetRow(SearchLayout, 1);
                isShow = false;
            }
            else
            {
                Grid.SetRow(SearchLayout, 0);
                isShow = true;
            }
        }


        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

        }

        private void Goods_listView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises this event again with null, and this return ends
            // that second call. Clearing it lets the same item be chosen again.
            if (e.SelectedItem == null)
            {
                return;
            }
            GoodsManagerViewModel vm = (GoodsManagerViewModel)BindingContext;
            vm.EditGoods_Command.Execute(e.SelectedItem);
            Goods_listView.SelectedItem = null;
        }

        /// <summary>
        /// Scrolls to the first item before refreshing, then closes the search panel.
        /// CloseSearchLayout_Click ignores its arguments, so passing nulls is harmless.
        /// </summary>
        private void Button_Clicked(object sender, EventArgs e)
        {
            GoodsManagerViewModel vm = (GoodsManagerViewModel)BindingContext;
            if (vm.GoodsQueries != null && vm.GoodsQueries.Count != 0)
            {
                Goods_listView.ScrollTo(vm.GoodsQueries[0], ScrollToPosition.Start, false);
            }
            vm.RefreshGoods_Command.Execute(false);
            CloseSearchLayout_Click(null, null);
        }

        private void Picker_下架状态Tapped(object sender, EventArgs e)
        {
            // Tapping the row moves focus to the picker.
            Picker_下架状态.Focus();
        }

        private void Picker_品牌Tapped(object sender, EventArgs e)
        {
            Picker_品牌.Focus();
        }

        private void Search_Completed(object sender, EventArgs e)
        {
            GoodsManagerViewModel vm = (GoodsManagerViewModel)BindingContext;
            if (vm.GoodsQueries != null && vm.GoodsQueries.Count != 0)
            {
                Goods_listView.ScrollTo(vm.GoodsQueries[0], ScrollToPosition.Start, false);
            }
            vm.RefreshGoods_Command.Execute(false);
        }

        private void DeleteEntryText_Click(object sender, EventArgs e)
        {
            SearchEntry.Text = "";
        }

        private void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The clear button shows only when the text is non-null and non-empty.
            if (SearchEntry.Text != null)
            {
                if (SearchEntry.Text.Equals("") || SearchEntry.Text.Count() == 0)
                {
                    btn_dele.IsVisible = false;
                }
                else
                {
                    btn_dele.IsVisible = true;
                }
            }
            else
            {
                btn_dele.IsVisible = false;
            }

        }

        private void Btn_搜索_Tapped(object sender, EventArgs e)
        {
            GoodsManagerViewModel vm = (GoodsManagerViewModel)BindingContext;
            if (vm.GoodsQueries != null && vm.GoodsQueries.Count != 0)
            {
                // Unlike the other search handlers, this one aligns the first item with
                // ScrollToPosition.End.
                Goods_listView.ScrollTo(vm.GoodsQueries.First(), ScrollToPosition.End, false);
            }
            vm.RefreshGoods_Command.Execute(false);
        }
    }
}
