/*
 * Drives a four-tab query screen for goods, customers, suppliers and functions. A tab tap shows
 * one list, marks its underline red and the others white, and tells the view model to switch query
 * type. The Query button scrolls the visible list to its top and runs that list's refresh command
 * with false. Selecting a row passes it to the view model and clears the selection, and three of
 * the lists run their refresh command with true when their last row appears. Every handler casts
 * BindingContext to QueryAllViewModel, so the context must be that type before any event fires.
 */
using System;
using System.Linq;
using Business;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryAllView : ContentView
    {
        public QueryAllView ()
		{
			InitializeComponent ();
            // The height request is App.ScreenHeight minus 60, so a screen height below 60 yields
            // a negative request.
            ThisLayout.HeightRequest = App.ScreenHeight - 60;
        }

        /// <summary>
        /// Each of the four tab handlers sets all four layouts and all four underlines, not just
        /// the tapped one. This keeps exactly one list visible, which Query_Clicked depends on. A
        /// new tab has to be added to every handler.
        /// </summary>
        void Btn商品_Tapped(object sender, EventArgs e)
        {
            商品_Layout.IsVisible = true;
            Line_商品.Color = Color.Red;
            客户_Layout.IsVisible = false;
            Line_客户.Color = Color.White;
            供应商_Layout.IsVisible = false;
            Line_供应商.Color = Color.White;
            功能_Layout.IsVisible = false;
            Line_功能.Color = Color.White;
            ((QueryAllViewModel)BindingContext).SwitchType_Command.Execute(QueryAllType.商品);
        }

        void Btn客户_Tapped(object sender, EventArgs e)
        {
            商品_Layout.IsVisible = false;
            Line_商品.Color = Color.White;
            客户_Layout.IsVisible = true;
            Line_客户.Color = Color.Red;
            供应商_Layout.IsVisible = false;
            Line_供应商.Color = Color.White;
            功能_Layout.IsVisible = false;
            Line_功能.Color = Color.White;
            ((QueryAllViewModel)BindingContext).SwitchType_Command.Execute(QueryAllType.客户);
        }

        void Btn供应商_Tapped(object sender, EventArgs e)
        {
            商品_Layout.IsVisible = false;
            Line_商品.Color = Color.White;
            客户_Layout.IsVisible = false;
            Line_客户.Color = Color.White;
            供应商_Layout.IsVisible = true;
            Line_供应商.Color = Color.Red;
            功能_Layout.IsVisible = false;
            Line_功能.Color = Color.White;
            ((QueryAllViewModel)BindingContext).SwitchType_Command.Execute(QueryAllType.供应商);
        }

        void Btn功能_Tapped(object sender, EventArgs e)
        {
            商品_Layout.IsVisible = false;
            Line_商品.Color = Color.White;
            客户_Layout.IsVisible = false;
            Line_客户.Color = Color.White;
            供应商_Layout.IsVisible = false;
            Line_供应商.Color = Color.White;
            功能_Layout.IsVisible = true;
            Line_功能.Color = Color.Red;
            ((QueryAllViewModel)BindingContext).SwitchType_Command.Execute(QueryAllType.功能);
        }

        /// <summary>
        /// The visibility checks run in the order goods, customers, suppliers, functions, and at
        /// most one branch runs. If no layout is visible, nothing happens.
        /// </summary>
        void Query_Clicked(object sender, EventArgs e)
        {
            var context = (QueryAllViewModel)BindingContext;
            if (商品_Layout.IsVisible)
            {
                // The count check guards the [0] index, so an empty or null collection skips the
                // scroll but still refreshes. The scroll runs before the refresh and is not
                // animated.
                if (context.GoodsQueries != null && context.GoodsQueries.Count > 0)
                    商品_Layout.ScrollTo(context.GoodsQueries[0], ScrollToPosition.Start, false);
                // A Query click passes false, while the ItemAppearing handlers below pass true
                // when the last row shows.
                context.Refresh商品_Command.Execute(false);
            }
            else if (客户_Layout.IsVisible)
            {
                if (context.CustomersQueries != null && context.CustomersQueries.Count > 0)
                    客户_Layout.ScrollTo(context.CustomersQueries[0], ScrollToPosition.Start, false);
                context.Refresh顾客_Command.Execute(false);
            }
            else if (供应商_Layout.IsVisible)
            {
                if (context.Suppliers != null && context.Suppliers.Count > 0)
                    供应商_Layout.ScrollTo(context.Suppliers[0], ScrollToPosition.Start, false);
                context.Refresh供应商_Command.Execute(false);
            }
            else if (功能_Layout.IsVisible)
            {
                if (context.MenuButtons != null && context.MenuButtons.Count > 0)
                    功能_Layout.ScrollTo(context.MenuButtons[0], ScrollToPosition.Start, false);
                context.Refresh功能_Command.Execute(false);
            }
        }

        void 商品_Layout_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((QueryAllViewModel)BindingContext).Select商品_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same row be tapped again. Setting it to null raises
            // ItemSelected again, so the Select command also runs once with a null item.
            商品_Layout.SelectedItem = null;
        }

        void 顾客_Layout_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((QueryAllViewModel)BindingContext).Select顾客_Command.Execute(e.SelectedItem);
            客户_Layout.SelectedItem = null;
        }

        void 供应商_Layout_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((QueryAllViewModel)BindingContext).Select供应商_Command.Execute(e.SelectedItem);
            供应商_Layout.SelectedItem = null;
        }

        void 功能_Layout_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((QueryAllViewModel)BindingContext).Select功能_Command.Execute(e.SelectedItem);
            功能_Layout.SelectedItem = null;
        }

        void Goods_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var context = (QueryAllViewModel)BindingContext;
            // The == test compares object references, so it only matches the exact instance at the
            // end of GoodsQueries. A row added after it moves the trigger point to the new last
            // row.
            if (context.GoodsQueries != null && context.GoodsQueries.Last() == e.Item)//当最后一条显示出来时触发
            {
                context.Refresh商品_Command.Execute(true);
            }
        }

        void Customer_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var context = (QueryAllViewModel)BindingContext;
            // This mirrors the goods handler and checks CustomersQueries against the appearing
            // item.
            if (context.CustomersQueries != null && context.CustomersQueries.Last() == e.Item)//当最后一条显示出来时触发
            {
                context.Refresh顾客_Command.Execute(true);
            }
        }

        void Supplier_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var context = (QueryAllViewModel)BindingContext;
            // Suppliers is the list bound to this trigger. The function list has no appearing
            // handler here, so it never asks for more rows this way.
            if (context.Suppliers != null && context.Suppliers.Last() == e.Item)//当最后一条显示出来时触发
            {
                context.Refresh供应商_Command.Execute(true);
            }
        }
    }
}
