/*
 * A Xamarin.Forms view that switches between two panes, layout_草稿单 with listViewNew and layout_审核单
 * with listViewOld, and hands all data work to the ReportSpilloverViewModel in its BindingContext.
 * Each button tap restyles the two buttons, swaps which pane is visible, and runs the matching
 * refresh command with false. Messages from the view model attach the scroll and date handlers and
 * scroll either list back to its first row. When a list's last row appears, the matching refresh
 * command runs with true. Tapping a row passes it to EditPiao_Command.
 */
using System;
using Business;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ReportSpilloverView : ContentView
	{
        /// <summary>
        /// True while the layout_草稿单 pane is active; the click handlers test it, so tapping the
        /// button that is already selected does nothing. It starts as true to match the styles and
        /// pane the constructor sets.
        /// </summary>
        private bool isCaogao = true;
		public ReportSpilloverView ()
		{
			InitializeComponent ();

            // Each button's own "SelectBtnStyle" resource is replaced with one of this view's
            // styles, so whatever uses that key shows the button as selected or unselected.
            Btn_草稿单.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];
            Btn_审核单.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];

            // Dropping any earlier subscriptions held by this instance before subscribing keeps
            // one callback per message.
            MessagingCenter.Unsubscribe<ReportSpilloverViewModel>(this, "InitEvent");
            MessagingCenter.Unsubscribe<ReportSpilloverViewModel>(this, "NewScrollTop");
            MessagingCenter.Unsubscribe<ReportSpilloverViewModel>(this, "OldScrollTop");
            MessagingCenter.Subscribe<ReportSpilloverViewModel>(this, "InitEvent", (sender) =>
            {
                // The message may arrive off the UI thread, so handler wiring and scrolling are
                // posted to the main thread.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // These handlers are attached only once the view model sends "InitEvent".
                    // Until then, reaching the end of listViewNew or changing the date triggers no
                    // refresh.
                    listViewNew.ItemAppearing += listViewTest_ItemAppearing;
                    dp_审核日期.DateSelected += DatePicker_DateSelected;
                });
            });

            MessagingCenter.Subscribe<ReportSpilloverViewModel>(this, "NewScrollTop", (sender) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    ReportSpilloverViewModel rsvm = (ReportSpilloverViewModel)BindingContext;
                    // ScrollTo needs an item that is in the list, so a null or empty collection
                    // skips scrolling.
                    if (rsvm.Piaoinfo_News != null && rsvm.Piaoinfo_News.Count > 0)
                    {
                        listViewNew.ScrollTo(rsvm.Piaoinfo_News[0], ScrollToPosition.Start, false);
                    }
                });
            });

            MessagingCenter.Subscribe<ReportSpilloverViewModel>(this, "OldScrollTop", (sender) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    ReportSpilloverViewModel rsvm = (ReportSpilloverViewModel)BindingContext;
                    if (rsvm.Piaoinfo_Olds != null && rsvm.Piaoinfo_Olds.Count > 0)
                    {
                        listViewOld.ScrollTo(rsvm.Piaoinfo_Olds[0], ScrollToPosition.Start, false);
                    }
                });
            });
        }

        //历史查询
        void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            ReportSpilloverViewModel vm = (ReportSpilloverViewModel)BindingContext;
            // Any date change reloads the listViewOld data, passing false.
            vm.RefreshPiaoOld_Command.Execute(false);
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

                ReportSpilloverViewModel rsvm = (ReportSpilloverViewModel)BindingContext;
                if (rsvm.Piaoinfo_News != null && rsvm.Piaoinfo_News.Count > 0)
                {
                    // The pane returns to its first row before its data is refreshed with false.
                    listViewNew.ScrollTo(rsvm.Piaoinfo_News[0], ScrollToPosition.Start, false);
                }

                rsvm.RefreshPiaoNew_Command.Execute(false);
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
                ReportSpilloverViewModel rsvm = (ReportSpilloverViewModel)BindingContext;
                rsvm.RefreshPiaoOld_Command.Execute(false);
            }
        }

        private void listViewTest_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            ReportSpilloverViewModel rsvm = (ReportSpilloverViewModel)BindingContext;
			// The appearing row is compared by reference with the collection's final element. Only
			// the last row reaching the screen runs the refresh with true.
			if (rsvm.Piaoinfo_News != null && rsvm.Piaoinfo_News.Last() == e.Item)
			{
                rsvm.RefreshPiaoNew_Command.Execute(true);
			}
        }

        private void listViewOld_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            ReportSpilloverViewModel rsvm = (ReportSpilloverViewModel)BindingContext;
            if (rsvm.Piaoinfo_Olds != null && rsvm.Piaoinfo_Olds.Last() == e.Item)
            {
                rsvm.RefreshPiaoOld_Command.Execute(true);
            }
        }

		void listViewOld_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
            // Clearing SelectedItem below raises this event again with null. Returning here keeps
            // EditPiao_Command to one run per tap.
            if (e.SelectedItem == null)
            {
                return;
            }
            ReportSpilloverViewModel rsvm = (ReportSpilloverViewModel)BindingContext;
            rsvm.EditPiao_Command.Execute(e.SelectedItem);
            // Resetting the selection lets the same row be tapped again to reopen it.
            listViewOld.SelectedItem = null;
		}

        void listViewNew_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            ReportSpilloverViewModel rsvm = (ReportSpilloverViewModel)BindingContext;
            rsvm.EditPiao_Command.Execute(e.SelectedItem);
            listViewNew.SelectedItem = null;
        }
    }
}
