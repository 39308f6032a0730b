/*
 * A Xamarin.Forms page whose buttons open query and statistics screens. Each time it appears, it
 * hides the buttons the current operator (Business.Biz_所有业务.sys_操作员) has no menu right for. It
 * then shows or hides each section's title and content layouts together, based on that content
 * layout. MyImageButton_click takes a string, stores it as the global page title and opens the
 * view model matching it through Frame.Service_导航.ShowWindows.
 */
using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Frame.Contrls;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChaXunView : ContentPage
    {
        public ChaXunView()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The checks only ever set IsVisible to false and nothing here sets it back to true,
            // so a hidden button stays hidden for the life of this page instance.
            if (!Business.Biz_所有业务.sys_操作员.isHaveRight_菜单_采购入库())
            {
                // The chained assignment lets one right control both the document query and the
                // detail query button.
                this.btn_采购单查询.IsVisible = this.btn_采购明细查询.IsVisible = false;
            }
            if (!Business.Biz_所有业务.sys_操作员.isHaveRight_菜单_销售出库查询())
            {
                this.btn_销售单查询.IsVisible = this.btn_销售明细查询.IsVisible = false;
            }
            if (!Business.Biz_所有业务.sys_操作员.isHaveRight_菜单_销售订单查询())
            {
                this.btn_销售订单查询.IsVisible = this.btn_销售订单明细查询.IsVisible = false;
            }

            if (!Business.Biz_所有业务.sys_操作员.isHaveRight_菜单_库存查询())
            {
                this.btn_库存查询.IsVisible = false;
            }
            if (!Business.Biz_所有业务.sys_操作员.isHaveRight_菜单_进销存统计())
            {
                this.btn_进销存统计.IsVisible = false;
            }
            if (!Business.Biz_所有业务.sys_操作员.isHaveRight_菜单_销售曲线图())
            {
                this.btn_日销售统计.IsVisible = this.btn_月销售统计.IsVisible = false;
            }

            // This must run after the rights checks, because is有可见子控件 is evaluated on the content
            // layout after its buttons may have been hidden. Its result drives both the title and
            // the content layout, so an empty section loses its header as well.
            this.stackLayout_采购标题.IsVisible = this.stackLayout_采购内容.IsVisible = Frame.ToolHepler.is有可见子控件(this.stackLayout_采购内容);
            this.stackLayout_销售标题.IsVisible = this.stackLayout_销售内容.IsVisible = Frame.ToolHepler.is有可见子控件(this.stackLayout_销售内容);
            this.stackLayout_库存标题.IsVisible = this.stackLayout_库存内容.IsVisible = Frame.ToolHepler.is有可见子控件(this.stackLayout_库存内容);
            this.stackLayout_统计标题.IsVisible = this.stackLayout_统计内容.IsVisible = Frame.ToolHepler.is有可见子控件(this.stackLayout_统计内容);
        }

        async void MyImageButton_click( string msg )
        {
            // The title is set before the switch, so it also changes on the early-return paths and
            // for unmatched strings.
            Frame.global_Set.Instance.PageTitle = msg;

            switch (msg)
            {
                case "采购单查询":
                    // With a null or empty libList, the method returns without navigating or
                    // showing any message. The same check guards 销售单查询 and 库存查询.
                    if (Frame.global_Set.Instance.libList == null || Frame.global_Set.Instance.libList.Count < 1)
                    {
                        return;
                    }
                    await Frame.Service_导航.ShowWindows(typeof(QueryPiaoInViewModel), null, false, "采购单查询");
                    break;
                case "采购明细查询":
                    await Frame.Service_导航.ShowWindows(typeof(QueryZhangInViewModel), null, false, "采购明细查询");
                    break;
                case "销售单查询":
                    if (Frame.global_Set.Instance.libList == null || Frame.global_Set.Instance.libList.Count < 1)
                    {
                        return;
                    }
                    await Frame.Service_导航.ShowWindows(typeof(QueryPiaoOutViewModel), null, false, "销售单查询");
                    break;
                case "销售明细查询":
                    await Frame.Service_导航.ShowWindows(typeof(QueryZhangOutViewModel), null, false, "销售明细查询");
                    break;
                case "销售订单查询":
                    await Frame.Service_导航.ShowWindows(typeof(QueryPiaoOutOrderViewModel), null, false, "销售订单查询");
                    break;
                case "销售订单明细查询":
                    // The title passed to ShowWindows here is not the incoming string: "订单明细查询"
                    // replaces "销售订单明细查询".
                    await Frame.Service_导航.ShowWindows(typeof(QueryZhangOutOrderViewModel), null, false, "订单明细查询");
                    break;

                case "库存查询":
                    if (Frame.global_Set.Instance.libList == null || Frame.global_Set.Instance.libList.Count < 1)
                    {
                        return;
                    }
                    await Frame.Service_导航.ShowWindows(typeof(QueryNowLibViewModel), null, false, "库存查询");
                    break;
                case "进销存统计":
                    await Frame.Service_导航.ShowWindows(typeof(JinXiaoCunViewModel), null, false, "进销存统计");
                    break;
                case "日销售统计":
                    // The title is "日销售报表" rather than the incoming "日销售统计", and the 月 case below
                    // follows the same pattern.
                    await Frame.Service_导航.ShowWindows(typeof(CharBarDayViewModel), null, false, "日销售报表");
                    break;
                case "月销售统计":
                    await Frame.Service_导航.ShowWindows(typeof(CharBarMonthViewModel), null, false, "月销售报表");
                    break;

                default:
                    // Any string not listed above produces an alert that includes it, and no
                    // navigation happens.
                    await DisplayAlert("暂未实现该功能：" + msg, "提示", "确认");
                    break;
            }
        }

    }
}
