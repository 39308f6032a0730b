/*
 * A Xamarin.Forms menu page for master data: when it appears, it hides each menu button the
 * current operator has no right to. When a button label comes in, it sets the global page title
 * and opens the matching view model through the navigation service, or shows an alert for a label
 * it does not handle.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ZiLiaoView : ContentPage
	{
		public ZiLiaoView()
		{
			InitializeComponent();
		}


		/// <summary>
		/// The rights checks run on every appearance, but they only ever hide buttons and never
		/// show them again, so a hidden button stays hidden on this page instance.
		/// </summary>
		protected override void OnAppearing()
		{
			base.OnAppearing();

			if (!Business.Biz_所有业务.sys_操作员.isHaveRight_菜单_商品资料())
			{
				btn_商品资料.IsVisible = false;
			}
			if (!Business.Biz_所有业务.sys_操作员.isHaveRight_菜单_顾客())
			{
				btn_顾客资料.IsVisible = false;
			}
			if (!Business.Biz_所有业务.sys_操作员.isHaveRight_菜单_供应商())
			{
				btn_供应商资料.IsVisible = false;
			}
			if (!Business.Biz_所有业务.sys_操作员.isHaveRight_菜单_仓库资料())
			{
				btn_仓库资料.IsVisible = false;
			}
			if (!Business.Biz_所有业务.sys_操作员.isHaveRight_菜单_银行设置())
			{
				btn_银行设置.IsVisible = false;
			}
			if (!Business.Biz_所有业务.sys_操作员.isHaveRight_菜单_顾客类型())
			{
				btn_顾客类型.IsVisible = false;
			}
			if (!Business.Biz_所有业务.sys_操作员.isHaveRight_菜单_员工资料())
			{
				btn_员工资料.IsVisible = false;
			}
			if (!Business.Biz_所有业务.sys_操作员.isHaveRight_菜单_经营分类())
			{
				btn_经营分类.IsVisible = false;
			}
		}

		private async void MyImageButton_click(string msg)
		{
			// The title is set before the switch, so even an unhandled label becomes the page
			// title.
			Frame.global_Set.Instance.PageTitle = msg;
			switch (msg)
			{
				case "商品资料":
					await Frame.Service_导航.ShowWindows(typeof(GoodsManagerViewModel), null, false, "商品资料");
					break;
				case "顾客资料":
					Business.AppLog.Write("点击顾客资料开始计时", false);
					await Frame.Service_导航.ShowWindows(typeof(CustomerViewModel), null, false, "顾客资料");
					break;
				case "顾客类型":
					await Frame.Service_导航.ShowWindows(typeof(CustomerTypeViewModel), null, false, "顾客类型");
					break;
				case "供应商资料":
					await Frame.Service_导航.ShowWindows(typeof(SupplierViewModel), null, false, "供应商资料");
					break;
				case "仓库资料":
					await Frame.Service_导航.ShowWindows(typeof(LibManagerViewModel), null, false, "仓库资料");
					break;
				case "银行设置":
					await Frame.Service_导航.ShowWindows(typeof(BankManagerViewModel), null, false, "银行设置");
					break;
				case "员工资料":
					await Frame.Service_导航.ShowWindows(typeof(EmployeeManagerViewModel), null, false, "员工资料");
					break;
				case "经营分类":
					await Frame.Service_导航.ShowWindows(typeof(JingYingFenLeiViewModel), null, false, "经营分类");
					break;
				// Any label without a case above ends up here, for example one whose button exists
				// with no navigation target.
				default:
					await DisplayAlert("暂未实现该功能：" + msg, "提示", "确认");
					break;
			}
		}

	}
}
