/*
 * Runs a view with two lists, listViewNew and listViewOld, bound to an InLibViewModel, and shows
 * one of their layouts at a time, as tracked by isCaogao. Clicking a tab swaps the button styles
 * and layouts, scrolls the newly shown list to its first item and runs the matching refresh
 * command with false. When the last row appears, the same command runs with true instead. Messages
 * from the view model attach those row-appearing handlers and ask for scroll-to-top, and tapping a
 * row runs EditPiao_Command. Every handler casts BindingContext to InLibViewModel directly, so it
 * must be set to one before any event fires.
 */
using System;
using System.Linq;
using Business;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InLibView : ContentView
    {

        /// <summary>
        /// True while layout_草稿单 is shown, and it starts true to match the styles set in the
        /// constructor. The click handlers check it so that tapping the tab already active does
        /// nothing.
        /// </summary>
        private bool isCaogao = true;

        public InLibView()
        {
            InitializeComponent();

            //默认选择，草稿单
            Btn_草稿单.Resources["SelectBtnStyle"] = this.Resources["AlreadySelectBtnStyle"];
            Btn_审核单.Resources["SelectBtnStyle"] = this.Resources["UnSelectBtnStyle"];

            // 注销消息中心事件
            MessagingCenter.Unsubscribe<InLibViewModel>(this, "InitEvent");
            // Removing this instance's subscriptions first means each message has at most one
            // handler from this view when the Subscribe calls below run.
            MessagingCenter.Unsubscribe<InLibViewModel>(this, "NewScrollTop");
            MessagingCenter.Unsubscribe<InLibViewModel>(this, "OldScrollTop");


            //添加滚动事件的处理
            MessagingCenter.Subscribe<InLibViewModel>(this, "InitEvent", (sender) =>
            {
                // UI线程操作
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    //当 ListView 的最后一行显示的时候，加载下一组行
                    listViewNew.ItemAppearing += listViewTest_ItemAppearing;
                    // These handlers are attached only when InitEvent arrives, so rows that appear
                    // before that message never trigger paging.
                    listViewOld.ItemAppearing += listViewOld_ItemAppearing;

                });
            });


            MessagingCenter.Subscribe<InLibViewModel>(this, "NewScrollTop", (sender) =>
            {
                // UI线程操作
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // The cast happens when the message is handled, so it uses whatever
                    // BindingContext the view has at that moment.
                    InLibViewModel vm = (InLibViewModel)BindingContext;
                    //当查询数据的时候，滚动页面到最上层
                    if (vm.PiaoInfos_new != null && vm.PiaoInfos_new.Count != 0)
                    {
                        // Passing false jumps straight to the first item without animating,
                        // placing it at the top of the list.
                        listViewNew.ScrollTo(vm.PiaoInfos_new[0], ScrollToPosition.Start, false);
                    }

                });
            });

            MessagingCenter.Subscribe<InLibViewModel>(this, "OldScrollTop", (sender) =>
            {
                // UI线程操作
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    InLibViewModel vm = (InLibViewModel)BindingContext;
                    //当查询数据的时候，滚动页面到最上层
                    if (vm.PiaoInfos_old != null && vm.PiaoInfos_old.Count != 0)
                    {
                        listViewOld.ScrollTo(vm.PiaoInfos_old[0], ScrollToPosition.Start, false);
                    }

                });
            });



        }


        /// <summary>
        /// Changing the date reruns the query on the 审核单 list: it jumps to the top, then refreshes
        /// with false, which the existing comments mark as a new query rather than the next page.
        /// </summary>
        void DatePicker_DateSelected(System.Object sender, Xamarin.Forms.DateChangedEventArgs e)
        {
            InLibViewModel vm = (InLibViewModel)BindingContext;
            //当查询数据的时候，滚动页面到最上层
            if (vm.PiaoInfos_old != null && vm.PiaoInfos_old.Count != 0)
            {
                listViewOld.ScrollTo(vm.PiaoInfos_old[0], ScrollToPosition.Start, false);
            }

            //更新查询的数据
            vm.RefreshPiaoOld_Command.Execute(false);
        }


        //点击草稿单
        public void OnClick_草稿单(System.Object sender, EventArgs args)
        {
            //处于审核单的时候，才执行操作
            if (isCaogao == false)
            {
                Btn_草稿单.Resources["SelectBtnStyle"] = this.Resources["AlreadySelectBtnStyle"];
                Btn_审核单.Resources["SelectBtnStyle"] = this.Resources["UnSelectBtnStyle"];
                layout_草稿单.IsVisible = true;
                layout_审核单.IsVisible = false;

                // The flag is set before the refresh so that a second tap during loading is
                // ignored by the guard above.
                isCaogao = true;
                InLibViewModel vm = (InLibViewModel)BindingContext;

                //当查询数据的时候，滚动页面到最上层
                if (vm.PiaoInfos_new != null && vm.PiaoInfos_new.Count != 0)
                {
                    listViewNew.ScrollTo(vm.PiaoInfos_new[0], ScrollToPosition.Start, false);
                }


                //更新查询的数据
                vm.RefreshPiaoNew_Command.Execute(false);
            }

        }


        //点击审核单
        public void OnClick_审核单(System.Object sender, EventArgs args)
        {
            //处于草稿单的时候，才执行操作
            if (isCaogao==true)
            {
                Btn_草稿单.Resources["SelectBtnStyle"] = this.Resources["UnSelectBtnStyle"];
                Btn_审核单.Resources["SelectBtnStyle"] = this.Resources["AlreadySelectBtnStyle"];
                layout_草稿单.IsVisible = false;
                layout_审核单.IsVisible = true;
                isCaogao = false;

                InLibViewModel vm = (InLibViewModel)BindingContext;
                //当查询数据的时候，滚动页面到最上层
                if (vm.PiaoInfos_old != null && vm.PiaoInfos_old.Count != 0)
                {
                    listViewOld.ScrollTo(vm.PiaoInfos_old[0], ScrollToPosition.Start, false);
                }


                //更新查询的数据
                vm.RefreshPiaoOld_Command.Execute(false);

            }
        }



        /// <summary>
        /// Compares the appearing item by reference with the last item in PiaoInfos_new, so only
        /// reaching the final row asks for the next page (Execute(true)).
        /// </summary>
        void listViewTest_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            InLibViewModel vm = (InLibViewModel)BindingContext;
            //当 ListView 的最后一行显示的时候，加载下一组行
            if (vm.PiaoInfos_new != null && vm.PiaoInfos_new.Last() == e.Item)
            {
                vm.RefreshPiaoNew_Command.Execute(true);
            }
        }



        /// <summary>
        /// Same paging rule as the handler above, applied to PiaoInfos_old and
        /// RefreshPiaoOld_Command.
        /// </summary>
        void listViewOld_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            InLibViewModel vm = (InLibViewModel)BindingContext;
            //当 ListView 的最后一行显示的时候，加载下一组行
            if (vm.PiaoInfos_old != null && vm.PiaoInfos_old.Last() == e.Item)
            {
                vm.RefreshPiaoOld_Command.Execute(true);
            }

        }


        void listViewOld_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null at the end raises ItemSelected again with a null item,
            // and this return ignores that second event.
            if (e.SelectedItem == null)
            {
                return;
            }

            //触发编辑历史采购票
            InLibViewModel vm = (InLibViewModel)BindingContext;
            vm.EditPiao_Command.Execute(e.SelectedItem);

            // Clearing the selection lets the same row be tapped again, because ItemSelected fires
            // only when the selection changes.
            listViewOld.SelectedItem = null;
        }



        void listViewNew_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }

            //触发编辑采购票
            InLibViewModel vm = (InLibViewModel)BindingContext;
            vm.EditPiao_Command.Execute(e.SelectedItem);

            // Same reset as for listViewOld, so a row in listViewNew can be opened for editing
            // again.
            listViewNew.SelectedItem = null;
        }

    }
}
