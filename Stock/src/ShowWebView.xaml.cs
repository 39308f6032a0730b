/*
 * Sizes the web view to the full screen width and to 60 units less than the screen height.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowWebView : ContentView
    {
        public ShowWebView()
        {
            InitializeComponent();

            this.HeightRequest = App.ScreenHeight-60;
            this.WidthRequest = App.ScreenWidth;
        }
    }
}
