/*
 * A Xamarin.Forms view that switches between two list panels: layout_草稿单 with listViewNew, and
 * layout_审核单 with listViewOld. It drives the commands of a PiaoOutTuiHuoViewModel, which must be
 * the BindingContext because every handler casts it. Switching tabs swaps the button styles,
 * scrolls the newly shown list to its first item and runs that list's refresh command with false.
 * Reaching a list's last item runs the same command with true. MessagingCenter messages from the
 * view model attach the date handler and ask for scroll-to-top, and that work is marshalled to the
 * main thread.
 */
using Stock;
using System;
using Xamarin.Forms.Xaml;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using static Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;

using System.Linq;
using Business;
using Xamarin.Essentials;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PiaoOutTuiHuoView : ContentView
    {
        /// <summary>
        /// Records which panel is showing, starting on 草稿单 to match the styles set in the
        /// constructor; the click handlers check it so that tapping the tab already shown does
        /// nothing.
        /// </summary>
        private bool isCaogao = true;

        public PiaoOutTuiHuoView()
        {
            InitializeComponent();
            Btn_草稿单.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];
            Btn_审核单.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];

            MessagingCenter.Unsubscribe<PiaoOutTuiHuoViewModel>(this, "InitEvent");
            MessagingCenter.Unsubscribe<PiaoOutTuiHuoViewModel>(this, "NewScrollTop");
            MessagingCenter.Unsubscribe<PiaoOutTuiHuoViewModel>(this, "OldScrollTop");

            // The date picker handler is attached only after the view model sends InitEvent, so
            // date changes before that message trigger no refresh.
            MessagingCenter.Subscribe<PiaoOutTuiHuoViewModel>(this, "InitEvent", (sender) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    dp_审核日期.DateSelected += DatePicker_DateSelected;
                });
           });

            MessagingCenter.Subscribe<PiaoOutTuiHuoViewModel>(this, "NewScrollTop", (sender) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    var vm = (PiaoOutTuiHuoViewModel)BindingContext;
                    // ScrollTo needs an item from the list, so an empty or null collection is
                    // skipped.
                    if (vm.Piaoinfo_News != null && vm.Piaoinfo_News.Count != 0)
                    {
                        listViewNew.ScrollTo(vm.Piaoinfo_News[0], ScrollToPosition.Start, false);
                    }
                });
            });

            MessagingCenter.Subscribe<PiaoOutTuiHuoViewModel>(this, "OldScrollTop", (sender) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    var vm = (PiaoOutTuiHuoViewModel)BindingContext;
                    if (vm.Piaoinfo_Olds != null && vm.Piaoinfo_Olds.Count != 0)
                    {
                        listViewOld.ScrollTo(vm.Piaoinfo_Olds[0], ScrollToPosition.Start, false);
                    }
                });
            });
        }

        /// <summary>
        /// Resets the 审核单 list to its top and then reloads it with false, the same argument used by
        /// a tab switch, rather than the true used at the list end.
        /// </summary>
        private void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            var vm = (PiaoOutTuiHuoViewModel)BindingContext;
            if (vm.Piaoinfo_Olds != null && vm.Piaoinfo_Olds.Count != 0)
            {
                listViewOld.ScrollTo(vm.Piaoinfo_Olds[0], ScrollToPosition.Start, false);
            }

            ((PiaoOutTuiHuoViewModel)BindingContext).RefreshPiaoOld_Command.Execute(false);
        }

        public void OnClick_草稿单(object sender, EventArgs args)
        {
            if (!isCaogao)
            {
                Btn_草稿单.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];
                Btn_审核单.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];

                layout_草稿单.IsVisible = true;
                layout_审核单.IsVisible = false;
                isCaogao = true;

                // The scroll runs before the refresh, so the list is already at the top when its
                // items reload.
                var vm = (PiaoOutTuiHuoViewModel)BindingContext;
                if (vm.Piaoinfo_News != null && vm.Piaoinfo_News.Count != 0)
                {
                    listViewNew.ScrollTo(vm.Piaoinfo_News[0], ScrollToPosition.Start, false);
                }

                vm.RefreshPiaoNew_Command.Execute(false);
            }
        }

        public void OnClick_审核单(object sender, EventArgs args)
        {
            if (isCaogao)
            {
                Btn_草稿单.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
                Btn_审核单.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];
                layout_草稿单.IsVisible = false;
                layout_审核单.IsVisible = true;
                isCaogao = false;

                var vm = (PiaoOutTuiHuoViewModel)BindingContext;
                if (vm.Piaoinfo_Olds != null && vm.Piaoinfo_Olds.Count != 0)
                {
                    listViewOld.ScrollTo(vm.Piaoinfo_Olds[0], ScrollToPosition.Start, false);
                }

                vm.RefreshPiaoOld_Command.Execute(false);
            }
        }

        /// <summary>
        /// Runs RefreshPiaoNew_Command with true only when the appearing row is, by reference, the
        /// final element of Piaoinfo_News; rows that are equal but different instances do not
        /// count.
        /// </summary>
        void listViewTest_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var vm = (PiaoOutTuiHuoViewModel)BindingContext;
            if (vm.Piaoinfo_News != null && ReferenceEquals(vm.Piaoinfo_News.Last(), e.Item))
            {
                vm.RefreshPiaoNew_Command.Execute(true);
            }
        }

        /// <summary>
        /// Does the same as the handler above, but for Piaoinfo_Olds and RefreshPiaoOld_Command.
        /// </summary>
        void listViewOld_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var vm = (PiaoOutTuiHuoViewModel)BindingContext;
            if (vm.Piaoinfo_Olds != null && ReferenceEquals(vm.Piaoinfo_Olds.Last(), e.Item))
            {
                vm.RefreshPiaoOld_Command.Execute(true);
            }
        }

        private void listViewOld_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null below raises this event again with a null item;
            // returning here keeps that second call from running the edit command.
            if (e.SelectedItem == null) return;

            ((PiaoOutTuiHuoViewModel)BindingContext).EditPiao_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same row be tapped again to reopen it.
            listViewOld.SelectedItem = null;
        }

        private void listViewNew_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) return;

            ((PiaoOutTuiHuoViewModel)BindingContext).EditPiao_Command.Execute(e.SelectedItem);
            listViewNew.SelectedItem = null;
        }
    }
}
