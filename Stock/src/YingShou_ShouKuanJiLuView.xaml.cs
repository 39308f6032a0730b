/*
 * Receipt-record page; the code only loads its XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YingShou_ShouKuanJiLuView : ContentView
    {
        public YingShou_ShouKuanJiLuView()
        {
            InitializeComponent();
        }
    }
}
