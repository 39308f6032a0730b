/*
 * A two-tab view that switches between the 草稿单 layout (listViewNew, bound to Piaoinfo_News) and
 * the 审核单 layout (listViewOld, bound to Piaoinfo_Olds), with each list's data held by the
 * PiaoOutOrderViewModel in BindingContext. The view model drives the view through MessagingCenter:
 * "InitEvent" wires the list and date-picker handlers, and the two ScrollTop messages jump a list
 * back to its first item. Tab clicks and date changes scroll to the top and run a refresh command
 * with false. Reaching a list's last item runs the same command with true.
 */
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PiaoOutOrderView : ContentView
	{
        /// <summary>
        /// True while the 草稿单 layout is shown; it starts true to match the styles set in the
        /// constructor, and each click handler checks it so a tap on the already-selected tab does
        /// nothing.
        /// </summary>
        bool isCaogao = true;


        public PiaoOutOrderView ()
		{
			InitializeComponent ();
            // Each button has its own "SelectBtnStyle" resource, which is swapped between the
            // view's two styles to mark the selected tab.
            Btn_草稿单.Resources["SelectBtnStyle"] = this.Resources["AlreadySelectBtnStyle"];
            Btn_审核单.Resources["SelectBtnStyle"] = this.Resources["UnSelectBtnStyle"];



            // Removes any earlier registrations for this view, so the Subscribe calls below are
            // not doubled for it.
            MessagingCenter.Unsubscribe<PiaoOutOrderViewModel>(this, "InitEvent");
            MessagingCenter.Unsubscribe<PiaoOutOrderViewModel>(this, "NewScrollTop");
            MessagingCenter.Unsubscribe<PiaoOutOrderViewModel>(this, "OldScrollTop");
            // The scroll and date handlers are attached only when the view model sends
            // "InitEvent", so until then the lists never trigger refreshes; marshalled to the main
            // thread because it touches UI elements.
            MessagingCenter.Subscribe<PiaoOutOrderViewModel>(this, "InitEvent", sender =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    this.listViewNew.ItemAppearing += listViewTest_ItemAppearing;
                    this.listViewOld.ItemAppearing += listViewOld_ItemAppearing;
                    this.dp_审核单日期.DateSelected += DatePicker_DateSelected;
                });
            });




            // Scrolls only when the list has items, since ScrollTo needs an existing item to
            // target.
            MessagingCenter.Subscribe<PiaoOutOrderViewModel>(this, "NewScrollTop", sender =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    var viewModel = (PiaoOutOrderViewModel)this.BindingContext;
                    if (viewModel.Piaoinfo_News != null
                        && viewModel.Piaoinfo_News.Count != 0)
                    {
                       this.listViewNew.ScrollTo(viewModel.Piaoinfo_News[0], ScrollToPosition.MakeVisible, false);
                    }
              
                   
                });
            });

            MessagingCenter.Subscribe<PiaoOutOrderViewModel>(this, "OldScrollTop", sender =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    var viewModel = (PiaoOutOrderViewModel)this.BindingContext;
                    if (viewModel.Piaoinfo_Olds != null
                        && viewModel.Piaoinfo_Olds.Count != 0)
                    {
                       this.listViewOld.ScrollTo(viewModel.Piaoinfo_Olds[0], ScrollToPosition.MakeVisible, false);
                    }

                });
            });
        }

        /// <summary>
        /// Scrolls to the first item before refreshing, so the list does not stay scrolled down
        /// while the 审核单 data is reloaded.
        /// </summary>
        private void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            var viewModel = (PiaoOutOrderViewModel)this.BindingContext;
            if (viewModel.Piaoinfo_Olds != null
                        && viewModel.Piaoinfo_Olds.Count != 0)
            {
                this.listViewOld.ScrollTo(viewModel.Piaoinfo_Olds[0], ScrollToPosition.MakeVisible, false);
            }

            viewModel.RefreshPiaoOld_Command.Execute(false);
        }

        /// <summary>
        /// Switches to the 草稿单 layout and refreshes its list with false, only when the 审核单 layout
        /// is currently shown.
        /// </summary>
        public void OnClick_草稿单(object sender, EventArgs args)
        {
            if(this.isCaogao == false)
            {
                Btn_草稿单.Resources["SelectBtnStyle"] = this.Resources["AlreadySelectBtnStyle"];
                Btn_审核单.Resources["SelectBtnStyle"] = this.Resources["UnSelectBtnStyle"];
                this.layout_草稿单.IsVisible = true;
                this.layout_审核单.IsVisible = false;
                this.isCaogao = true;

                var viewModel = (PiaoOutOrderViewModel)this.BindingContext;
                if(viewModel.Piaoinfo_News !=null
                    && viewModel.Piaoinfo_News.Count!=0)
                {
                    listViewNew.ScrollTo(viewModel.Piaoinfo_News[0], ScrollToPosition.MakeVisible, false);
                }
                viewModel.RefreshPiaoNew_Command.Execute(false);
            }
        }

        /// <summary>
        /// The mirror of OnClick_草稿单, switching to the 审核单 layout and refreshing Piaoinfo_Olds.
        /// </summary>
        public void OnClick_审核单(object sender, EventArgs args)
        {
            if (this.isCaogao == true)
            {
                Btn_草稿单.Resources["SelectBtnStyle"] = this.Resources["UnSelectBtnStyle"];
                Btn_审核单.Resources["SelectBtnStyle"] = this.Resources["AlreadySelectBtnStyle"];
                this.layout_草稿单.IsVisible = false;
                this.layout_审核单.IsVisible = true;
                this.isCaogao = false;

                var viewModel = (PiaoOutOrderViewModel)this.BindingContext;

                if (viewModel.Piaoinfo_Olds != null
                   && viewModel.Piaoinfo_Olds.Count != 0)
                {
                    listViewOld.ScrollTo(viewModel.Piaoinfo_Olds[0], ScrollToPosition.MakeVisible, false);
                }
             
                viewModel.RefreshPiaoOld_Command.Execute(false);
            }
        }

        /// <summary>
        /// Runs the refresh with true only when the appearing item is the last one in
        /// Piaoinfo_News; for a list of 20 items, only the 20th appearing triggers it.
        /// </summary>
        private void listViewTest_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var tempViewModel = (PiaoOutOrderViewModel)this.BindingContext;

            if( (tempViewModel.Piaoinfo_News !=null)
                      &&(tempViewModel.Piaoinfo_News.Last()==(e.Item)))
            {
                tempViewModel.RefreshPiaoNew_Command.Execute( true );
            }
        }


        /// <summary>
        /// Same last-item rule as listViewTest_ItemAppearing, applied to Piaoinfo_Olds.
        /// </summary>
        private void listViewOld_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {

            var tempViewModel = (PiaoOutOrderViewModel)this.BindingContext;
            if ((tempViewModel.Piaoinfo_Olds != null)
                      && (tempViewModel.Piaoinfo_Olds.Last() == (e.Item)))
            {
                tempViewModel.RefreshPiaoOld_Command.Execute(true);
            }
        }

        /// <summary>
        /// Clearing SelectedItem raises ItemSelected again with null, which the early return
        /// ignores; the clearing also lets the same row be tapped again.
        /// </summary>
        void listViewOld_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            var viewModel = (PiaoOutOrderViewModel)this.BindingContext;
            viewModel.EditPiao_Command.Execute(e.SelectedItem);
            ((ListView)(sender)).SelectedItem = null;
        }

        /// <summary>
        /// Same handling as listViewOld_ItemSelected; both lists open the tapped item through
        /// EditPiao_Command.
        /// </summary>
        void listViewNew_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }

            var viewModel = (PiaoOutOrderViewModel)this.BindingContext;
            viewModel.EditPiao_Command.Execute(e.SelectedItem);
            ((ListView)(sender)).SelectedItem = null;
        }
    }
}
