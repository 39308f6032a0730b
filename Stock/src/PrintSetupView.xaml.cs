/*
 * Code-behind that only loads this print-setup view's compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrintSetupView : ContentView
    {
        public PrintSetupView()
        {
            InitializeComponent();
        }
    }
}
