/*
 * A settings page that hides three menu buttons each time it appears if the current operator lacks
 * the matching right. It also turns button clicks, identified by their message string, into
 * navigation calls that open the matching view model with a title. The click handler stores the
 * message as the global page title before it navigates.
 */
using System;
using Business;
using Frame;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SheZhiView : ContentPage
    {
        public SheZhiView()
        {
            InitializeComponent();
        }

        public const string Url_联系客服 = "https://tb.53kf.com/code/app/YOUR_APP_ID/1";
        public const string Url_购买软件 = "https://tb.53kf.com/code/app/YOUR_APP_ID/1";
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Rights are rechecked on every appearance, but this code only ever sets IsVisible to
            // false, so a button hidden once stays hidden while the page instance lives.
            if (!Biz_所有业务.sys_操作员.isHaveRight_菜单_操作员维护())
            {
                btn_操作员管理.IsVisible = false;
            }
            if (!Biz_所有业务.sys_操作员.isHaveRight_菜单_系统设置())
            {
                btn_系统设置.IsVisible = false;
            }
            if (!Biz_所有业务.sys_操作员.isHaveRight_菜单_修改密码())
            {
                btn_修改操作员密码.IsVisible = false;
            }
        }
        /// <summary>
        /// Dispatch uses the exact message text, and the page title is set first, so it holds msg
        /// even when no case matches.
        /// </summary>
        async void MyImageButton_click(string msg)
        {
            global_Set.Instance.PageTitle = msg;
            switch (msg)
            {
                case "操作员管理":
                    await Service_导航.ShowWindows(typeof(OperatorViewModel), null, false, "操作员管理");
                    break;
                case "系统设置":
                    await Service_导航.ShowWindows(typeof(SystemSetupViewModel), null, false, "系统设置");
                    break;
                case "修改操作员密码":
                   await Service_导航.ShowWindows(typeof(ChangePassViewModel), null, false, "修改密码");
                    break;
                case "打印设置":
                    await Service_导航.ShowWindows(typeof(PrintSetupViewModel), null, false, "打印设置");
                    break;
                case "购买软件":
                    await Service_导航.ShowWindows(typeof(GouMaiRuanJianViewModel), null,false, "购买软件");
                    break;
                case "联系客服":
                    // This case alone passes a parameter, Url_联系客服, to the opened view model;
                    // every other case passes null.
                    await Service_导航.ShowWindows(typeof(LianXiKeFuViewModel), Url_联系客服, false, "联系客服");
                    break;
                case "关于":
                    await Service_导航.ShowWindows(typeof(AboutViewModel), null, false, "关于");
                    break;
                default:
                    // Any msg without a case shows an alert with msg appended instead of
                    // navigating.
                    await DisplayAlert("暂未实现该功能：" + msg, "提示", "确认");
                    break;
            }
        }
    }
}
