/*
 * Builds a page of permission-filtered menu buttons grouped into five sections, and opens the
 * matching view model when one is tapped. On appearing, a background task fetches the operator's
 * entries for 开单. It makes a Menubutton for each button-type entry and sorts them into lists by
 * ButtonType2. The UI thread then fills the wrap layouts, pads rows to three and hides empty
 * sections. Each button carries its MenuButtonRight in Tag, which Btn_click reads to resolve a
 * view model type by name and navigate through Service_导航.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Business;
using Frame;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    /// <summary>
    /// 开单界面
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class KaiDanView
    {
        public KaiDanView()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The lookup runs on a started Task, off the UI thread; every change to layouts is
            // pushed back through MainThread.BeginInvokeOnMainThread below.
            new Task(() =>
            {
                Add_MenuButton();
            }).Start();
        }
        private void Add_MenuButton()
        {
            IList < Menubutton > 采购List = new List<Menubutton>();
            IList<Menubutton> 销售List = new List<Menubutton>();
            IList<Menubutton> 财务List = new List<Menubutton>();
            IList<Menubutton> 库存List = new List<Menubutton>();
            IList<Menubutton> 更多List = new List<Menubutton>();

            // The entries are fetched for 开单, and the result of the second call below replaces the
            // first list before it is read.
            IList<MenuButtonRight> list = Biz_所有业务.sys_操作员.Get_操作员已有权限(MenuButton_菜单或业务.开单);
            list = Biz_所有业务.sys_操作员.Get_操作员权限(list);

            for (int i = 0; i < list.Count; i++)
            {
                // Entries whose ButtonType is not 按钮 produce no button at all.
                if (list[i].ButtonType == MenuButtonType.按钮)
                {
                    Menubutton menu = new Menubutton();
                    menu.HeightRequest = 80;
                    menu.ImagePadding = new Thickness(20, 0, 20, 0);
                    // Width is a third of the 采购 layout's width less 10, so a layout 310 wide
                    // gives buttons 100 wide; every section uses this same width.
                    menu.WidthRequest = (CGwrapLayout_采购.Width - 10) / 3;
                    menu.ImageSource = list[i].ImageSource;
                    menu.Title = list[i].Title;
                    menu.click += Btn_click;
                    // Tag holds the permission entry so Btn_click can find the title and view
                    // model name later.
                    menu.Tag = list[i];
                    // An entry whose ButtonType2 matches none of these five cases is dropped.
                    switch (list[i].ButtonType2)
                    {
                        case MenuButtonType2.采购:
                            采购List.Add(menu);
                            break;
                        case MenuButtonType2.销售:
                            销售List.Add(menu);
                            break;
                        case MenuButtonType2.库存:
                            库存List.Add(menu);
                            break;
                        case MenuButtonType2.财务:
                            财务List.Add(menu);
                            break;
                        case MenuButtonType2.更多:
                            更多List.Add(menu);
                            break;
                    }

                }
            }
            
            MainThread.BeginInvokeOnMainThread(() =>
            {
                // Clearing first keeps buttons from doubling when the page appears again.
                CGwrapLayout_采购.Children.Clear();
                XSwrapLayout_销售.Children.Clear();
                CWwrapLayout_财务.Children.Clear();
                KCwrapLayout_库存.Children.Clear();
                GDwrapLayout_更多.Children.Clear();
                foreach (var menu in 采购List)
                {
                    this.CGwrapLayout_采购.Children.Add(menu);
                }
                foreach(var menu in 销售List)
                {
                    this.XSwrapLayout_销售.Children.Add(menu);
                }
                foreach(var menu in 财务List)
                {
                    this.CWwrapLayout_财务.Children.Add(menu);
                }
                foreach (var menu in 库存List)
                {
                    this.KCwrapLayout_库存.Children.Add(menu);
                }
                foreach (var menu in 更多List)
                {
                    this.GDwrapLayout_更多.Children.Add(menu);
                }

                // Padding runs after all real buttons are added, so the remainder is computed on
                // the real count.
                LineFeed(CGwrapLayout_采购);
                LineFeed(XSwrapLayout_销售);
                LineFeed(KCwrapLayout_库存);
                LineFeed(CWwrapLayout_财务);
                LineFeed(GDwrapLayout_更多);

                // A section with no buttons stays empty after padding, because 0 % 3 is 0, so its
                // StackLayout is hidden; nothing here sets it visible again.
                if (CGwrapLayout_采购.Children.Count == 0)
                {
                    StackLayout_采购.IsVisible = false;
                }
                if (XSwrapLayout_销售.Children.Count == 0)
                {
                    StackLayout_销售.IsVisible = false;
                }
                if (KCwrapLayout_库存.Children.Count == 0)
                {
                    StackLayout_库存.IsVisible = false;
                }
                if (CWwrapLayout_财务.Children.Count == 0)
                {
                    StackLayout_财务.IsVisible = false;
                }
                if (GDwrapLayout_更多.Children.Count == 0)
                {
                    StackLayout_更多.IsVisible = false;
                }
            });
        }

        private void LineFeed(WrapLayout layout)
        {
            // With 7 children, i is 1, so 2 blank buttons are added to fill the last row of three
            // to 9.
            int i = layout.Children.Count % 3;
            if (i > 0)
            {
                for (int j = 0; j < 3 - i; j++)
                {
                    layout.Children.Add(new Menubutton(80, (layout.Width - 10) / 3));
                }
            }
        }
        private async void Btn_click(object Sender)
        {
            // Calls with a null sender, a sender whose exact type is not Menubutton, or no Tag
            // return without doing anything.
            if (Sender == null)
            {
                return;
            }
            if (Sender.GetType() != typeof(Menubutton))
            {
                return;
            }
            Menubutton v_param = (Menubutton)Sender;
            if (v_param.Tag == null)
            {
                return;
            }
            MenuButtonRight menuButton = (MenuButtonRight)v_param.Tag;

            // The page title is set before navigation, even if the view model type later fails to
            // resolve.
            global_Set.Instance.PageTitle = menuButton.Title;

            try
            {
                // Type.GetType returns null when the name cannot be resolved, which falls through
                // to the alert below.
                Type _typeViewModel = Type.GetType(menuButton.ViewModel);
                if (_typeViewModel != null)
                {
                    // The choice uses the button's displayed Title, and these two titles pass an
                    // income or expense category to the opened window.
                    if (v_param.Title.Equals("记收入"))
                    {
                        await Service_导航.ShowWindows(_typeViewModel, JingYingFenLeiType.收入, false, v_param.Title);
                        return;
                    }
                    else if (v_param.Title.Equals("记支出"))
                    {
                        await Service_导航.ShowWindows(_typeViewModel, JingYingFenLeiType.支出, false, v_param.Title);
                        return;
                    }
                    else
                    {
                        await Service_导航.ShowWindows(_typeViewModel, null, false, v_param.Title);
                        return;
                    }
                }
                await DisplayAlert("暂未实现该功能：" + menuButton.Title, "提示", "确认");
            }
            catch (Exception)
            {

            }
        }
        async void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            // Opens EditPiaoOutViewModel directly with no category and a fixed title, without
            // checking permissions.
            await Service_导航.ShowWindows(typeof(EditPiaoOutViewModel), null, false, "销售出库");
        }
    }
}
