/*
 * Code-behind for a view with two switchable lists, listViewNew inside layout_草稿单 and listViewOld
 * inside layout_審核单, both driven by a ReportLossViewModel taken from BindingContext. Switching
 * tabs swaps the button styles, shows one layout, scrolls that list to its first item and runs the
 * matching refresh command with false. When the last item of a list appears, the same command runs
 * with true, which the region comment below describes as loading more. The view model talks back
 * through MessagingCenter: "InitEvent" attaches the list and date handlers, and the two ScrollTop
 * messages reset a list to its top.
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
    public partial class ReportLossView : ContentView
    {
        /// <summary>
        /// True while the layout_草稿单 list is shown; the click handlers use it so that tapping the
        /// tab already selected does nothing.
        /// </summary>
        bool isCaogao = true;
        public ReportLossView()
        {
            InitializeComponent();
            // Sets each button's local "SelectBtnStyle" entry to one of this view's styles, so the
            // start state matches isCaogao = true.
            Btn_草稿单.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];
            Btn_审核单.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];

            //消息中心
            MessagingCenter.Unsubscribe<ReportLossViewModel>(this,"InitEvent");
            MessagingCenter.Unsubscribe<ReportLossViewModel>(this,"NewScrollTop");
            MessagingCenter.Unsubscribe<ReportLossViewModel>(this,"OldScrollTop");
            MessagingCenter.Subscribe<ReportLossViewModel>(this,"InitEvent",(ReportLossViewModel sender)=>{
                // The work is posted to the main thread because the message may be sent from
                // another thread, and handlers and scrolling touch UI controls.
                MainThread.BeginInvokeOnMainThread(()=>{
                    this.listViewNew.ItemAppearing += this.listViewTest_ItemAppearing;
                    this.listViewOld.ItemAppearing += listViewOld_ItemAppearing;
                    // Changing the date in dp_审核日期 scrolls listViewOld to its top and reloads it.
                    this.dp_审核日期.DateSelected += DatePicker_DateSelected;
                });
            });
            //将票据列表回归置顶
            MessagingCenter.Subscribe<ReportLossViewModel>(this,"NewScrollTop",(ReportLossViewModel sender)=>{
                MainThread.BeginInvokeOnMainThread(()=>{
                    var vm=(ReportLossViewModel)BindingContext;
                    // ScrollTo needs a real item, so a null or empty list is skipped and only the
                    // reload or message handling goes on.
                    if(vm.Piaoinfo_News!=null && vm.Piaoinfo_News.Count!=0){
                        this.listViewNew.ScrollTo(vm.Piaoinfo_News[0],ScrollToPosition.Start,false);
                    }
                });
            });

            MessagingCenter.Subscribe<ReportLossViewModel>(this,"OldScrollTop",(ReportLossViewModel sender)=>{
                MainThread.BeginInvokeOnMainThread(()=>{
                    var vm=(ReportLossViewModel)BindingContext;
                    if(vm.Piaoinfo_Olds!=null && vm.Piaoinfo_Olds.Count!=0){
                        this.listViewOld.ScrollTo(vm.Piaoinfo_Olds[0],ScrollToPosition.Start,false);
                    }
                });
            });
        }

        void DatePicker_DateSelected(object sender,DateChangedEventArgs e){
            var vm=(ReportLossViewModel)BindingContext;
            if(vm.Piaoinfo_Olds!=null && vm.Piaoinfo_Olds.Count!=0){
                this.listViewOld.ScrollTo(vm.Piaoinfo_Olds[0],ScrollToPosition.Start,false);
            }
            // Runs with false here, the same as a tab switch; true is passed only when the last
            // row appears.
            vm.RefreshPiaoOld_Command.Execute(false);
        }

        public void OnClick_草稿单(System.Object sender, System.EventArgs args)
        {
            if(!isCaogao){
                Btn_草稿单.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];
                Btn_审核单.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
                layout_草稿单.IsVisible = true;
                layout_审核单.IsVisible = false;
                isCaogao = true;
                //滚动到列表最上面
                var vm=(ReportLossViewModel)BindingContext;
                if(vm.Piaoinfo_News!=null && vm.Piaoinfo_News.Count!=0){
                    this.listViewNew.ScrollTo(vm.Piaoinfo_News[0],ScrollToPosition.Start,false);
                }
                // The list is scrolled to the top before the reload, so the new first page starts
                // at the top.
                vm.RefreshPiaoNew_Command.Execute(false);//默认刷新草稿单
            }
        }

        public void OnClick_审核单(System.Object sender, System.EventArgs args)
        {
            if(isCaogao){
                Btn_草稿单.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
                Btn_审核单.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];
                layout_草稿单.IsVisible = false;
                layout_审核单.IsVisible = true;
                isCaogao = false;

                //滚动到列表最上面
                var vm=(ReportLossViewModel)BindingContext;
                if(vm.Piaoinfo_Olds!=null && vm.Piaoinfo_Olds.Count!=0){
                    this.listViewOld.ScrollTo(vm.Piaoinfo_Olds[0],ScrollToPosition.Start,false);
                }
                vm.RefreshPiaoOld_Command.Execute(false);
            }
        }
        #region 影响票据列表自动加载更多两个个方法
        //影响滚动时,滚动到最后一个才触发刷新列表
        void listViewTest_ItemAppearing(object sender,ItemVisibilityEventArgs e){
            var vm=(ReportLossViewModel)this.BindingContext;
            // Only the row equal to the list's last element triggers the load. For example, with
            // 20 rows loaded, only row 20 appearing runs RefreshPiaoNew_Command(true).
            if(vm.Piaoinfo_News!=null && vm.Piaoinfo_News.Last()==e.Item){ 
                vm.RefreshPiaoNew_Command.Execute(true);
            }
        }

        void listViewOld_ItemAppearing(object sender,ItemVisibilityEventArgs e){
            var vm=(ReportLossViewModel)this.BindingContext;
            if(vm.Piaoinfo_Olds!=null && vm.Piaoinfo_Olds.Last()==e.Item){ 
                vm.RefreshPiaoOld_Command.Execute(true);
            }
        }
        #endregion
        void listViewOld_ItemSelected(object sender,SelectedItemChangedEventArgs e){
            // Clearing SelectedItem below raises this event again with null, and this return ends
            // that second call.
            if(e.SelectedItem==null) return;//取消选中状态
            var vm=(ReportLossViewModel)this.BindingContext;
            vm.EditPiao_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same row be tapped again, since ItemSelected fires
            // only when the selection changes.
            listViewOld.SelectedItem=null;
        }

        void listViewNew_ItemSelected(object sender,SelectedItemChangedEventArgs e){
            if(e.SelectedItem==null) return;//取消选中状态
            var vm=(ReportLossViewModel)this.BindingContext;
            vm.EditPiao_Command.Execute(e.SelectedItem);
            listViewNew.SelectedItem=null;
        }

        
    }
}
