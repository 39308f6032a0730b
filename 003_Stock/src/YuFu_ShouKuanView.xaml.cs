using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YuFu_ShouKuanView : ContentView
    {
        public YuFu_ShouKuanView()
        {
            InitializeComponent();
        }
    }
}
