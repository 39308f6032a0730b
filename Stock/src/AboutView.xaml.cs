/*
 * Code-behind for the about view; it only loads its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutView : ContentView
    {
        public AboutView()
        {
            InitializeComponent();
        }
    }
}
