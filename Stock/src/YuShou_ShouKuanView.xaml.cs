/*
 * Prepayment entry page; the code only loads its XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YuShou_ShouKuanView : ContentView
    {
        public YuShou_ShouKuanView()
        {
            InitializeComponent();
        }
    }
}
