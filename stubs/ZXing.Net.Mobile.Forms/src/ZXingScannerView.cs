// Stand-in for the ZXing.Net.Mobile.Forms library (camera scanner view and its overlay), written from its callers.
// There is no camera: the host hands a decoded ZXing.Result to RaiseScanResult.
using System;
using Xamarin.Forms;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerView : View
    {
        public delegate void ScanResultDelegate(Result result);
        public event ScanResultDelegate OnScanResult;

        public bool IsAnalyzing { get; set; } = true;
        public bool IsScanning { get; set; }
        /// <summary>
        /// Always false in this stub, whereas the library reports whether the camera has a torch.
        /// </summary>
        public bool HasTorch => false;
        /// <summary>
        /// This stub only stores the value, whereas in the library setting it switches the torch.
        /// </summary>
        public bool IsTorchOn { get; set; }

        public void RaiseScanResult(Result result)
        {
            if (IsScanning && IsAnalyzing) OnScanResult?.Invoke(result);
        }
    }

    public class ZXingDefaultOverlay : Grid
    {
        readonly Label top = new Label { VerticalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Center };
        readonly Label bottom = new Label { VerticalOptions = LayoutOptions.End, HorizontalTextAlignment = TextAlignment.Center };
        readonly Button flash = new Button { Text = "闪光灯", IsVisible = false, VerticalOptions = LayoutOptions.End, HorizontalOptions = LayoutOptions.End };

        public event EventHandler FlashButtonClicked;

        public ZXingDefaultOverlay()
        {
            Children.Add(top);
            Children.Add(bottom);
            Children.Add(flash);
            flash.Clicked += (s, e) => FlashButtonClicked?.Invoke(flash, e);
        }

        public string TopText { get => top.Text; set => top.Text = value; }
        public string BottomText { get => bottom.Text; set => bottom.Text = value; }
        public bool ShowFlashButton { get => flash.IsVisible; set => flash.IsVisible = value; }
    }
}
