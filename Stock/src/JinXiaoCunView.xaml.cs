/*
 * Code-behind for a XAML-compiled content view that only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JinXiaoCunView : ContentView
    {
        public JinXiaoCunView()
        {
            InitializeComponent();
        }
    }
}
