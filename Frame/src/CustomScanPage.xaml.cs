/*
 * Builds a barcode scanning page in code by layering a ZXing camera view, an overlay with prompt
 * text and an optional torch button, and a cancel button. Scanning runs only while the page is
 * visible. The first result stops analysis on the main thread, awaits Service_导航.CloseWindows, and
 * only then raises MyOnScanResult with the decoded text; any exception becomes a toast instead.
 * The back button and cancel button also call CloseWindows, and the INavigationModal methods
 * forward to the page's Navigation.
 */
using System;
using ZXing;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;
using System.Threading.Tasks;

namespace Frame
{
    public class CustomScanPage : ContentPage, INavigationModal
    {
        public ZXingScannerView zxing;
        public delegate void OnScanResult(string code);
        /// <summary>
        /// Subscribers get result.Text only after CloseWindows completes; if it throws, the event
        /// is not raised.
        /// </summary>
        public event OnScanResult MyOnScanResult;
        //自定义图层
        ZXingDefaultOverlay overlay;
        Button btn_Close;
        public CustomScanPage()
        {
            //如果是iOS系统
            if (Device.RuntimePlatform == Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            zxing = new ZXingScannerView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                AutomationId = "zxingScannerView",
            };
            zxing.OnScanResult += (result) =>
            {
                // The scanner callback may run off the UI thread; handling it on the main thread
                // serializes the IsAnalyzing check, so a second queued result returns early and
                // the event fires once.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    //扫描成功后停止分析
                    if (!zxing.IsAnalyzing)
                    {
                        return;
                    }
                    zxing.IsAnalyzing = false;
                    // 成功后处理
                    try
                    {
                        // IsAnalyzing stays false after this, including on failure, so this page
                        // handles no further results.
                        await Service_导航.CloseWindows();
                        MyOnScanResult?.Invoke(result.Text);
                    }
                    catch (Exception ex)
                    {
                        Service_对话框.Toast("扫码异常:" + ex.Message);
                    }
                });
            };


            overlay = new ZXingDefaultOverlay() 
            { 
                TopText = "请将您的手机对准条形码", 
                BottomText = "扫描将自动进行", 
                //是否显示闪光灯按钮
                ShowFlashButton = zxing.HasTorch,
                AutomationId = "zxingDefaultOverlay",

            };
            overlay.FlashButtonClicked += (sender, e) =>
            {
                zxing.IsTorchOn = !zxing.IsTorchOn;
            };
            //创建取消按钮
            btn_Close = new Button() 
            { 
                Text = "取消", 
                HorizontalOptions = LayoutOptions.FillAndExpand, 
                VerticalOptions = LayoutOptions.End,
            };
            btn_Close.Clicked += btn_Close_Clicked;

            // With no row or column definitions all three children share one cell and overlap in
            // add order, camera at the back and the End-aligned button on top.
            var grid = new Grid()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            grid.Children.Add(zxing);
            grid.Children.Add(overlay);
            grid.Children.Add(btn_Close);
            Content = grid;
        }

        /// <summary>
        /// Returning true suppresses default back navigation; CloseWindows is not awaited because
        /// this override is synchronous.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Service_导航.CloseWindows();
            return true;
        }
        private async void btn_Close_Clicked(object sender, EventArgs e)
        {
            await Service_导航.CloseWindows();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The camera is started here and stopped in OnDisappearing, tying scanning to page
            // visibility.
            zxing.IsScanning = true;
        }
        protected override void OnDisappearing()
        {
            zxing.IsScanning = false;
            base.OnDisappearing();
        }
        /// <summary>
        /// Navigation calls are passed straight to this page's Navigation with the given animation
        /// flag.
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
    }
}
