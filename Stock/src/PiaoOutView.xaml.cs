/*
 * Switches between two list layouts whose items come from the PiaoOutViewModel in BindingContext:
 * listViewNew shows Piaoinfo_News and listViewOld shows Piaoinfo_Olds. The constructor subscribes
 * to three view model messages, InitEvent to attach the list and date handlers and the two
 * ScrollTop messages to scroll a list to its first item. The two buttons swap styles and
 * visibility, scroll the shown list to the top and run its refresh command with false, while
 * reaching a list's last item runs that command with true. Selecting an item passes it to
 * EditPiao_Command.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Business;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PiaoOutView : ContentView
    {
        /// <summary>
        /// True while layout_草稿单 is shown; each click handler checks it so pressing the button that
        /// is already selected does nothing.
        /// </summary>
        private bool isCaogao = true;

        public PiaoOutView()
        {
            InitializeComponent();

            // Matches the starting value of isCaogao by replacing each button's own SelectBtnStyle
            // resource with one of this view's two styles.
            Btn_草稿单.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];
            Btn_审核单.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];

            // MessagingCenter keys subscriptions by subscriber and message, so removing them first
            // keeps this instance from being subscribed twice to the same message.
            MessagingCenter.Unsubscribe<PiaoOutViewModel>(this, "InitEvent");
            MessagingCenter.Unsubscribe<PiaoOutViewModel>(this, "NewScrollTop");
            MessagingCenter.Unsubscribe<PiaoOutViewModel>(this, "OldScrollTop");

            // The ItemAppearing and DateSelected handlers are attached only when the view model
            // sends InitEvent, and on the main thread because they touch UI controls.
            MessagingCenter.Subscribe<PiaoOutViewModel>(this, "InitEvent", sender =>
            {
                Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                {
                    listViewNew.ItemAppearing += this.listViewTest_ItemAppearing;
                    listViewOld.ItemAppearing += this.listViewOld_ItemAppearing;
                    dp_审核单日期.DateSelected += DatePicker_DateSelected;
                });
            });


            // Scrolls without animation; the check skips a null or empty collection because
            // ScrollTo needs an actual item.
            MessagingCenter.Subscribe<PiaoOutViewModel>(this, "NewScrollTop", sender =>
            {
                Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                {
                    var viewModel = (PiaoOutViewModel)this.BindingContext;
                    if (viewModel.Piaoinfo_News != null && viewModel.Piaoinfo_News.Count > 0)
                    {
                        listViewNew.ScrollTo(viewModel.Piaoinfo_News[0], ScrollToPosition.Start, false);
                    }
                });
            });


            MessagingCenter.Subscribe<PiaoOutViewModel>(this, "OldScrollTop", sender =>
            {
                Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                {
                    var viewModel = (PiaoOutViewModel)this.BindingContext;
                    if (viewModel.Piaoinfo_Olds != null && viewModel.Piaoinfo_Olds.Count > 0)
                    {
                        listViewOld.ScrollTo(viewModel.Piaoinfo_Olds[0], ScrollToPosition.Start, false);
                    }
                });
            });
        }

        /// <summary>
        /// The list is scrolled to its current first item before the refresh runs, so the scroll
        /// uses the items shown at that moment.
        /// </summary>
        private void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            PiaoOutViewModel viewModel = (PiaoOutViewModel)this.BindingContext;
            if (viewModel.Piaoinfo_Olds != null && viewModel.Piaoinfo_Olds.Count > 0)
            {
                listViewOld.ScrollTo(viewModel.Piaoinfo_Olds[0], ScrollToPosition.Start, false);
            }

            // Passes false, as the button handlers do; only the last-item handlers pass true.
            viewModel.RefreshPiaoOld_Command.Execute(false);
        }

        public void OnClick_草稿单(Object sender, EventArgs args)
        {
            if (!isCaogao)
            {
                Btn_草稿单.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];
                Btn_审核单.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
                layout_草稿单.IsVisible = true;
                layout_审核单.IsVisible = false;
                isCaogao = true;
                //调整滚动位置
                var viewModel = (PiaoOutViewModel)this.BindingContext;
                if (viewModel.Piaoinfo_News != null && viewModel.Piaoinfo_News.Count > 0)
                {
                    listViewNew.ScrollTo(viewModel.Piaoinfo_News[0], ScrollToPosition.Start, false);
                }
                viewModel.RefreshPiaoNew_Command.Execute(false);
            }
        }

        /// <summary>
        /// Does the same steps as OnClick_草稿单 for the other layout, list and collection, and sets
        /// isCaogao to false.
        /// </summary>
        public void OnClick_审核单(Object sender, EventArgs args)
        {
            if (isCaogao)
            {
                Btn_草稿单.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
                Btn_审核单.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];
                layout_草稿单.IsVisible = false;
                layout_审核单.IsVisible = true;
                isCaogao = false;
                //调整滚动位置
                var viewModel = (PiaoOutViewModel)this.BindingContext;
                if (viewModel.Piaoinfo_Olds != null && viewModel.Piaoinfo_Olds.Count > 0)
                {
                    listViewOld.ScrollTo(viewModel.Piaoinfo_Olds[0], ScrollToPosition.Start, false);
                }

                viewModel.RefreshPiaoOld_Command.Execute(false);
            }
        }

        /// <summary>
        /// The appearing item is compared to the collection's last element by reference; only when
        /// that last element comes into view is RefreshPiaoNew_Command run with true.
        /// </summary>
        private void listViewTest_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var viewModel = (PiaoOutViewModel)this.BindingContext;

            if (viewModel.Piaoinfo_News != null && (object)viewModel.Piaoinfo_News.Last() == e.Item)
            {
                viewModel.RefreshPiaoNew_Command.Execute(true);
            }
        }

        private void listViewOld_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var viewModel = (PiaoOutViewModel)this.BindingContext;

            if (viewModel.Piaoinfo_Olds != null && (object)viewModel.Piaoinfo_Olds.Last() == e.Item)
            {
                viewModel.RefreshPiaoOld_Command.Execute(true);
            }
        }

        /// <summary>
        /// Setting SelectedItem to null raises ItemSelected again with a null item, so the early
        /// return stops a second command call; clearing the selection lets the same item be tapped
        /// again.
        /// </summary>
        private void listViewOld_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) return;

            var viewModel = (PiaoOutViewModel)this.BindingContext;
            viewModel.EditPiao_Command.Execute(e.SelectedItem);
            listViewOld.SelectedItem = null;
        }

        private void listViewNew_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) return;

            var viewModel = (PiaoOutViewModel)this.BindingContext;
            viewModel.EditPiao_Command.Execute(e.SelectedItem);
            listViewNew.SelectedItem = null;
        }
    }
}
