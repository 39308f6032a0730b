/*
 * Code-behind for a view that switches between two panels, layout_资金 and layout_流水, and forwards
 * its taps, menu clicks, date and checkbox changes to commands on the view model. IsShow资金 records
 * which panel is shown and is kept in step with the button styles and panel visibility. Each
 * handler casts BindingContext to ZiJinGuanLiViewModel, so the cast throws if another context is
 * bound.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Frame;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZiJinGuanLiView : ContentView
    {
        /// <summary>
        /// Starts true to match the styles the constructor applies, and lets each click handler
        /// ignore a click on the already-selected panel.
        /// </summary>
        bool IsShow资金 = true;
        public ZiJinGuanLiView()
        {
            InitializeComponent();
            ThisLayout.HeightRequest = App.ScreenHeight - 60;
            // Each button's own "ZLSelectBtnStyle" resource is replaced with one of this view's
            // styles, so the two buttons always show opposite looks.
            btn_资金.Resources["ZLSelectBtnStyle"] = Resources["ZJLSSelectBtnStyle"];
            btn_流水.Resources["ZLSelectBtnStyle"] = Resources["ZJLSUnSelectBtnStyle"];
        }

        private void Btn_资金_Clicked(object sender, EventArgs e)
        {
            // Returning early stops the switch command from running again for the panel already
            // shown.
            if (IsShow资金 == true) return;
            IsShow资金 = true;
            btn_资金.Resources["ZLSelectBtnStyle"] = Resources["ZJLSSelectBtnStyle"];
            btn_流水.Resources["ZLSelectBtnStyle"] = Resources["ZJLSUnSelectBtnStyle"];
            layout_资金.IsVisible = true;
            layout_流水.IsVisible = false;
            ((ZiJinGuanLiViewModel)BindingContext).SwitchZiJinLiuShui_Command.Execute(true);
        }      
        private void Btn_流水_Clicked(object sender, EventArgs e)
        {
            if (IsShow资金 == false) return;
            IsShow资金 = false;
            btn_资金.Resources["ZLSelectBtnStyle"] = Resources["ZJLSUnSelectBtnStyle"];
            btn_流水.Resources["ZLSelectBtnStyle"] = Resources["ZJLSSelectBtnStyle"];
            layout_资金.IsVisible = false;
            layout_流水.IsVisible = true;
            ((ZiJinGuanLiViewModel)BindingContext).SwitchZiJinLiuShui_Command.Execute(false);
        }


        private async void Btn_click(object msg)
        {
            ZiJinGuanLiViewModel vm = (ZiJinGuanLiViewModel)BindingContext;
            Menubutton butt = (Menubutton)msg;
            // Only these three titles do anything; any other title falls through with no effect.
            switch (butt.Title)
            {
                case "记收入":                  
                    vm.JiShouRuZhiChu_Command.Execute(Business.JingYingFenLeiType.收入);
                    break;
                case "记支出":
                    vm.JiShouRuZhiChu_Command.Execute(Business.JingYingFenLeiType.支出);
                    break;
                case "记流转":
                    vm.JiLiuZhuan_Command.Execute(null);
                    break;
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e) => ((ZiJinGuanLiViewModel)BindingContext).RefreshZiJinMingXi_Command.Execute(true);

        private void DatePicker_DateSelected(object sender, DateChangedEventArgs e) => ((ZiJinGuanLiViewModel)BindingContext).RefreshZiJinLiuShui_Command.Execute(false);
        private void MenuItem_作废_Clicked(object sender, EventArgs e)
        {
            // The cast assumes CommandParameter holds an int; any other value throws.
            int id = (int)((MenuItem)sender).CommandParameter;
            ((ZiJinGuanLiViewModel)BindingContext).LiuShuiZuoFei_Command.Execute(id);
        }
        private void ListView_资金流水_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) return;
            ((ZiJinGuanLiViewModel)BindingContext).ShowLiuShuiDetail_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same row be tapped again; the resulting null event
            // is ignored by the check above.
            ListView_资金流水.SelectedItem = null;
        }
        private void CheckBox_CheckedChanged(object sender, bool e) => ((ZiJinGuanLiViewModel)BindingContext).RefreshZiJinLiuShui_Command.Execute(false);
    }
}
