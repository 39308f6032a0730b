/*
 * Builds the home page: a grid of menu tiles drawn from the operator's permitted menu entries, a
 * side menu that slides in from the left, and an eye toggle that switches displayed figures. On
 * each appearance a background task builds the tiles and posts them to the main thread, where they
 * are sized to the grid width. Tile taps look up a view model type by name and open it through
 * Service_导航. The IsShowMenu flag is shared by most tap handlers: while the side menu is open, a
 * tap only closes it. Other handlers forward to commands on the MainViewModel found in
 * BindingContext.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Frame;
using Acr.UserDialogs;
using Business;
using System.Timers;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShouYeView : ContentPage, Frame.INavigationModal
    {
        /// <summary>
        /// Whether figures are shown; flipped by the eye tap, passed to the query and switch
        /// commands, and required to be true for swipe refresh.
        /// </summary>
        public bool IsShow { get; set; } = true;
        public ShouYeView()
        {
            InitializeComponent();
            // Subscribes once per page instance, with this page as the subscriber.
            do_注册消息();
            // Before layout the width is not positive, so sizes computed earlier are replaced here
            // once the grid has a real width.
            wrapLayout.SizeChanged += (s, e) => ResizeButtons();
        }

        private void ResizeButtons()
        {
            var width = wrapLayout.Width;
            // Skips sizing without a width, since the formula would give zero or negative sizes.
            if (width <= 0)
                return;
            foreach (var view in wrapLayout.Children)
            {
                // Applies to every child, filler tiles included.
                view.WidthRequest = (width - 10) / 3;
                view.HeightRequest = (width - 10) / 3;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Hides the stock warning section when the operator lacks the warning menu right.
            if (Biz_所有业务.sys_操作员.isHaveRight_菜单_预警提醒()==false)
            {
                Layout_库存预警.IsVisible = false;
                Layout_库存预警.IsVisible = false;
            }

            // The task is started but not awaited, so OnAppearing returns before the tiles exist;
            // RefreshButton posts its UI changes back to the main thread.
            Task show = new Task(new Action(() =>
            {
                RefreshButton();
            }));
            show.Start();

            // The starting eye image follows the profit-view right, not IsShow, which keeps its
            // previous value.
            Image_眼睛.Source = Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权() ?  "zhengyan.png":"biyan.png";
        }

        private void RefreshButton()
        {
            // The full home menu list comes from global settings and is then narrowed to what the
            // operator may use.
            IList<MenuButtonRight> listTemp = global_Set.Instance.Get_ShouYe_MenuButtonRight();

            //权限，过滤
            listTemp = Biz_所有业务.sys_操作员.Get_操作员权限(listTemp);

            IList<Menubutton> addList = new List<Menubutton>();
            // Read off the main thread, so it can still be non-positive before the first layout.
            var width = wrapLayout.Width;
            for (int i = 0; i < listTemp.Count; i++)
            {
                Menubutton menubutton = new Menubutton();
                menubutton.ImageSource = listTemp[i].ImageSource;
                menubutton.ImagePadding = 20;
                // Each tile is a third of the grid width less 10, so three fit per row; e.g. width
                // 370 gives 120 per side. Sizes are set again on the main thread once the grid
                // has a width.
                menubutton.WidthRequest = (width - 10) / 3;
                menubutton.HeightRequest = (width - 10) / 3;
                menubutton.Title = listTemp[i].Title;
                // Tag carries the entry so Btn_click can find its view model name; filler tiles
                // get neither a tag nor a click handler.
                menubutton.Tag = listTemp[i];
                menubutton.click += Btn_click;
                addList.Add(menubutton);
            }
            // Pads the grid with blank tiles: under 9 entries it fills to a 3x3 block (5 entries
            // get 4 fillers); at 9 or more it completes the last row (10 entries get 2, giving
            // 12). Multiples of 3 from 9 up get none.
            int num = addList.Count;
            if (num < 9)
            {
                for (int i = 0; i < 9 - num; i++)
                {
                    Menubutton menubutton = new Menubutton();
                    menubutton.WidthRequest = (width - 10) / 3;
                    menubutton.HeightRequest = (width - 10) / 3;
                    menubutton.Title = "";
                    addList.Add(menubutton);
                }
            }
            else if (num % 3 != 0)
            {
                for (int i = 0; i < 3 - (num % 3); i++)
                {
                    Menubutton menubutton = new Menubutton();
                    menubutton.WidthRequest = (width - 10) / 3;
                    menubutton.HeightRequest = (width - 10) / 3;
                    menubutton.Title = "";
                    addList.Add(menubutton);
                }
            }
            // Clearing before adding replaces the previous appearance's tiles; ResizeButtons then
            // corrects sizes with the current width.
            Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
            {
                wrapLayout.Children.Clear();
                foreach (var item in addList)
                {
                    wrapLayout.Children.Add(item);
                }
                ResizeButtons();
            });

        }

        /// <summary>
        /// When the side menu is open, a tap only closes it. Otherwise Type.GetType resolves the
        /// entry's view model name; a null result shows a not-implemented alert. The income and
        /// expense tiles pass their cash-flow category as the parameter. Any exception from lookup
        /// or navigation ends the handler with no message.
        /// </summary>
        private async void Btn_click(object Sender)
        {
            if (IsShowMenu)
            {
                // These two animations are awaited in turn; the other handlers start them without
                // waiting, so they run together.
                await MenuLayout.TranslateTo(-250, 0, 350);
                await MainLayout.TranslateTo(0, 0, 350);
                IsShowMenu = false;
                return;
            }
            if (Sender != null)
            {
                if (Sender.GetType() == typeof(Menubutton))
                {
                    var Menubutton = Sender as Menubutton;
                    if (Menubutton.Tag != null)
                    {
                        MenuButtonRight right = Menubutton.Tag as MenuButtonRight;
                        // PageTitle is set before the lookup, so it changes even when no view
                        // model is found.
                        global_Set.Instance.PageTitle = right.Title;
                        try
                        {
                            Type type = Type.GetType(right.ViewModel);
                            if (type != null)
                            {
                                if (Menubutton.Title.Equals("记收入"))
                                {
                                    await Service_导航.ShowWindows(type, JingYingFenLeiType.现金流入, false, Menubutton.Title);
                                }
                                else if (Menubutton.Title.Equals("记支出"))
                                {
                                    await Service_导航.ShowWindows(type, JingYingFenLeiType.现金流出, false, Menubutton.Title);
                                }
                                else
                                {
                                    await Service_导航.ShowWindows(type, null, false, Menubutton.Title);
                                }
                                return;
                            }
                            await DisplayAlert("暂未实现该功能：" + right.Title, "提示", "确认");
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
            }
        }

        /// <summary>
        /// These four members implement INavigationModal by forwarding to this page's Navigation.
        /// </summary>
        public async Task PushModalAsync(ContentPage page, bool is_执行页面动画 = true)
        {
            await Navigation.PushModalAsync(page, is_执行页面动画);
        }
        public async Task PushAsync(ContentPage page, bool is_执行页面动画 = true)
        {
            await Navigation.PushAsync(page, is_执行页面动画);
        }
        public async Task PopModalAsync(bool is_执行页面动画 = true)
        {
            await Navigation.PopModalAsync(is_执行页面动画);
        }
        public async Task PopAsync(bool is_执行页面动画 = true)
        {
            await Navigation.PopAsync(is_执行页面动画);
        }

        /// <summary>
        /// Closes the side menu if open; otherwise runs the query command with the current IsShow
        /// value.
        /// </summary>
        private void HomePage_Query_Tapped(object sender, EventArgs e)
        {
            if (IsShowMenu)
            {
                MenuLayout.TranslateTo(-250, 0, 350);
                MainLayout.TranslateTo(0, 0, 350);
                IsShowMenu = false;
                return;
            }
            (this.BindingContext as MainViewModel).Query_Command.Execute(IsShow);
        }

        public bool IsShowMenu { get; set; }
        /// <summary>
        /// Flips IsShow, swaps the eye image to match, and passes the new value to the view model.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            IsShow = !IsShow;
            if (IsShow)
            {
                Image_眼睛.Source = "zhengyan.png";
            }
            else
            {
                Image_眼睛.Source = "biyan.png";
            }

            (this.BindingContext as MainViewModel).Switch睁眼闭眼_Command.Execute(IsShow);
        }

        /// <summary>
        /// Uses the same close-the-menu-first rule before querying stock warnings.
        /// </summary>
        private void 库存预警_Clicked(object sender, EventArgs e)
        {
            if (IsShowMenu)
            {
                MenuLayout.TranslateTo(-250, 0, 350);
                MainLayout.TranslateTo(0, 0, 350);
                IsShowMenu = false;
                return;
            }

            (this.BindingContext as MainViewModel).QueryNowLibWarning_Command.Execute(null);
        }

        /// <summary>
        /// Opening moves both the menu and the main content right by 250, and closing moves them
        /// back to -250 and 0. The flag flips at once, without waiting for the animations.
        /// </summary>
        private void MenuLayout_Clicked(object sender, EventArgs e)
        {
            if (IsShowMenu == false)
            {
                MenuLayout.TranslateTo(250, 0, 350);
                MainLayout.TranslateTo(250, 0, 350);
                IsShowMenu = true;
            }
            else
            {
                MenuLayout.TranslateTo(-250, 0, 350);
                MainLayout.TranslateTo(0, 0, 350);
                IsShowMenu = false;
            }
        }

        /// <summary>
        /// Only ever closes; it does nothing when the menu is already closed.
        /// </summary>
        private void CloseMenuLayout(object sender, EventArgs e)
        {
            if (IsShowMenu == true)
            {
                MenuLayout.TranslateTo(-250, 0, 350);
                MainLayout.TranslateTo(0, 0, 350);
                IsShowMenu = false;
            }
        }

        /// <summary>
        /// Side-menu items are told apart by their label text, which also becomes the page title;
        /// unknown labels show an alert.
        /// </summary>
        async private void MyImageButton_click(string msg)
        {
            global_Set.Instance.PageTitle = msg;
            switch (msg)
            {
                case "购买软件":
                    await Service_导航.ShowWindows(typeof(GouMaiRuanJianViewModel), null, false, "购买软件");
                    break;
                case "联系客服":
                    await Service_导航.ShowWindows(typeof(LianXiKeFuViewModel), null, false, "联系客服");
                    break;
                case "关于":
                    await Service_导航.ShowWindows(typeof(AboutViewModel), null, false, "关于");
                    break;
                case "隐私政策":
                    // The web view model receives a page address as its parameter.
                    await Service_导航.ShowWindows(typeof(ShowWebViewModel), "https://service.vendor.example/apple/xieyi.html", false, "隐私政策");
                    break;
                default:
                    await DisplayAlert("暂未实现该功能：" + msg, "提示", "确认");
                    break;
            }
        }

        /// <summary>
        /// Unlike the other handlers, scanning does not check or close the side menu.
        /// </summary>
        private void Scan_Clicked(object sender, EventArgs e)
        {
            (this.BindingContext as MainViewModel).Scan_Command.Execute(null);
        }

        /// <summary>
        /// Runs only while figures are shown. It lowers the layout by 60, spins the loading image
        /// five turns over five seconds, and only then runs the refresh command. The layout is
        /// moved back when the RefreshShouYeData message arrives.
        /// </summary>
        async private void SwipeGestureRecognizer_Swiped(object sender, SwipedEventArgs e)
        {
            if (this.IsShow == true)
            {
                this.Label_刷新销售.IsVisible = true;
                await this.MainLayout.TranslateTo(0, 60, 200);
                await this.image_loading.RelRotateTo(360 * 5, 5000);
                (this.BindingContext as MainViewModel).RefrshData_Command.Execute(null);
                this.Label_刷新销售.IsVisible = false;
            }
        }
        public void do_注册消息()
        {
            // Returns the main layout to offset 0 after a swipe refresh lowered it.
            MessagingCenter.Subscribe<MainViewModel>(this, "RefreshShouYeData", async (sender) =>
            {
                await MainLayout.TranslateTo(0, 0, 200);
            });
        }

        /// <summary>
        /// Resets the background of Menubutton children to transparent on every scroll event; other
        /// child types are left as they are.
        /// </summary>
        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            foreach (var view in wrapLayout.Children)
            {
                if (view.GetType() == typeof(Menubutton))
                {
                    view.BackgroundColor = Color.Transparent;
                }
            }
        }
    }
}
