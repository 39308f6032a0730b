/*
 * Shows four switchable lists in one panel and reacts to searches and item selections in them.
 * When the view gets a parent, it fills three lists from QueryRepository and one from
 * 菜单功能.GetMenu. Each Btn*_Tapped handler makes exactly one list visible and colours that list's
 * Line_* red, and the other three white. Query_Clicked reads those colours to work out which tab
 * is active and which search keyword to use. Selecting an item opens a popup, a customer page or a
 * menu page. The ItemAppearing handlers hand scrolling to LoadData so it can load more rows.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Essentials;
using Rg.Plugins.Popup.Services;
using Business.Repository;
using Frame.Contrls;
using Frame;
using Stock.ViewModel;

namespace Stock
{
    public partial class QueryAllView : ContentView
    {
        #region 构造函数
        public QueryAllView()
        {
            InitializeComponent();
        }
        #endregion

        protected override void OnParentSet()
        {
            base.OnParentSet();
            // Each query runs on a worker thread, and .Result blocks until it returns. So all
            // three lists are filled before the method goes on, and this happens every time the
            // parent is set.
            商品_Layout.ItemsSource = Task.Run(() => Business.Repository.QueryRepository.GetGoodsQuery()).Result;
            供应商_Layout.ItemsSource = Task.Run(() => Business.Repository.QueryRepository.GetSupplierQuery()).Result;
            客户_Layout.ItemsSource = Task.Run(() => Business.Repository.QueryRepository.GetCustomersQuery()).Result;
            功能_Layout.ItemsSource = 菜单功能.GetMenu();

            // Makes 商品_Layout the starting tab. Passing nulls is fine because no tab handler reads
            // sender or e.
            Btn商品_Tapped(null, null);
        }

        #region 门面功能

        void Query_Clicked(object sender, EventArgs e)
        {
            string text;

            // The red underline is the only record of the active tab, so this check depends on the
            // Btn*_Tapped handlers keeping exactly one line red.
            if (Line_商品.Color == Color.Red)
            {
                text = QueryRepository.GetQueryText(GoodsQuery.键_搜索关键字);
                // This is true unless 供应商_Layout is visible. After Btn商品_Tapped that list is
                // hidden, so it is normally true here.
                Goods_Is_Query = 供应商_Layout.IsVisible == true ? false : true;
            }
            else if (Line_客户.Color == Color.Red)
            {
                text = QueryRepository.GetQueryText(CustomersQuery.键_搜索关键字);
                Goods_Is_Query = false;
            }
            else if (Line_供应商.Color == Color.Red)
            {
                text = QueryRepository.GetQueryText(SupplierQuery.键_搜索关键字);
                Goods_Is_Query = false;
            }
            else
            {
                text = string.Empty;
                Goods_Is_Query = false;
            }

            // With no stored keyword, or with the 功能 tab active, nothing changes.
            if (string.IsNullOrEmpty(text))
                return;

            // The type is Supplier only while 供应商_Layout is visible. Every other tab, including
            // 客户, searches with Goods.
            var typeName = 供应商_Layout.IsVisible == true ? QueryRepository.Supplier : QueryRepository.Goods;

            var query = new QueryTree()
            {
                TypeName = typeName,
                Name = PropertyChang.文本名称_名称,
                ConditionType = ConditionType.包含1,
                IsOrAnd = "And",
                ComparisonValue = text,
            };

            // Replaces the whole panel with the result view. The tabs and lists stay off screen
            // until the content is set again.
            ThisLayout.Content = new SerialNumber(query).Content;
        }

        void Btn商品_Tapped(object sender, EventArgs e)
        {
            // All four tab handlers set all four flags and all four colours. Each one must keep
            // this full set, or Query_Clicked could see two red lines.
            商品_Layout.IsVisible = true;
            供应商_Layout.IsVisible = false;
            客户_Layout.IsVisible = false;
            功能_Layout.IsVisible = false;

            Line_商品.Color = Color.Red;
            Line_客户.Color = Color.White;
            Line_供应商.Color = Color.White;
            Line_功能.Color = Color.White;
        }

        void Btn客户_Tapped(object sender, EventArgs e)
        {
            商品_Layout.IsVisible = false;
            供应商_Layout.IsVisible = false;
            客户_Layout.IsVisible = true;
            功能_Layout.IsVisible = false;

            Line_商品.Color = Color.White;
            Line_客户.Color = Color.Red;
            Line_供应商.Color = Color.White;
            Line_功能.Color = Color.White;
        }

        void Btn供应商_Tapped(object sender, EventArgs e)
        {
            商品_Layout.IsVisible = false;
            供应商_Layout.IsVisible = true;
            客户_Layout.IsVisible = false;
            功能_Layout.IsVisible = false;

            Line_商品.Color = Color.White;
            Line_客户.Color = Color.White;
            Line_供应商.Color = Color.Red;
            Line_功能.Color = Color.White;
        }

        void Btn功能_Tapped(object sender, EventArgs e)
        {
            商品_Layout.IsVisible = false;
            供应商_Layout.IsVisible = false;
            客户_Layout.IsVisible = false;
            功能_Layout.IsVisible = true;

            Line_商品.Color = Color.White;
            Line_客户.Color = Color.White;
            Line_供应商.Color = Color.White;
            Line_功能.Color = Color.Red;
        }
        #endregion

        #region 功能区

        async void 商品_Layout_ItemSelected(object sender, SelectedItemChangedEventArgs eventArgs)
        {
            // A null selection also occurs when the selection is cleared, so it is ignored.
            var selectedItem = eventArgs.SelectedItem as OrderQueryViewModel;

            if (selectedItem is null)
                return;
            else if (商品_Layout.IsVisible == false)
            {
                // Demo2007 is async void and is not awaited, so this handler returns before its
                // popup is pushed.
                Demo2007(selectedItem.ID);  //使用Demo项目的页面

                return;
            }

            // Passing true animates the popup. The detail view gets only the selected ID.
            await PopupNavigation.Instance.PushAsync(new GoodsInfoView(selectedItem.ID), true);
        }

        async void 供应商_Layout_ItemSelected(object sender, SelectedItemChangedEventArgs eventArgs)
        {
            var selectedItem = eventArgs.SelectedItem as OrderQueryViewModel;

            if (selectedItem is null)
                return;

            await PopupNavigation.Instance.PushAsync(new SuppliersInfoView(selectedItem.ID), true);
        }

        void 顾客_Layout_ItemSelected(object sender, SelectedItemChangedEventArgs eventArgs)
        {
            var selectedItem = eventArgs.SelectedItem as OrderQueryViewModel;

            if (selectedItem is null)
                return;

            // Unlike the goods and supplier lists, this hands the ID to BusinessPages and opens no
            // popup here.
            BusinessPages.SetCustomersPages(selectedItem.ID);
        }

        void 功能_Layout_ItemSelected(object sender, SelectedItemChangedEventArgs eventArgs)
        {
            var selectedItem = eventArgs.SelectedItem as 菜单分类Model;

            if (selectedItem is null)
                return;

            // The menu entry is found by the selected item's Name, and its Value is the page
            // passed to App.GoPage.
            var menu = Frame.Shares.Menu.FromName(selectedItem.Name);
            var page = menu.Value;

            Console.WriteLine(Title);
            Console.WriteLine(Title);
            App.GoPage(page, Title);
        }

        /// <summary>
        /// 用于测试，进入商品详情页十具，进入2007界面
        /// </summary>
        /// <param name="ID"></param>
        async void Demo2007(Guid ID)
        {
            // Yield makes the rest run after the caller has returned, so the ItemSelected handler
            // finishes first.
            await Task.Yield();
            // Builds a message that carries the ID and the 显示多项 code. DemoGoodsInfoView receives
            // it in place of a bare ID.
            var page = new Frame.Model.FrameMessageModel
            {
                ID = ID,
                Message = Frame.Shares.MessageCode.显示多项,
            };
            await PopupNavigation.Instance.PushAsync(new DemoGoodsInfoView(page), true);
        }

        //加载商品的量
        void Goods_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // LoadData receives the list, its backing collection, the appearing item and Skip, and
            // decides whether to load more.
            LoadData.ItemAppearing商品(商品_Layout, gs, e, Skip);
        }

        void Customer_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // Same pattern for 客户_Layout, with views as its backing collection.
            LoadData.ItemAppearing顾客(客户_Layout, views, e, Skip);
        }

        void Supplier_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // Same pattern for 供应商_Layout.
            LoadData.ItemAppearing供应商(供应商_Layout, ss, e, Skip);
        }
        #endregion
    }
}
