/*
 * Code-behind for a XAML-compiled content view; it only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LiuShuiDetailView : ContentView
    {
        public LiuShuiDetailView()
        {
            InitializeComponent();
        }
    }
}
