/*
 * A Xamarin.Forms view whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditZhangSpilloverView : ContentView
    {
        public EditZhangSpilloverView()
        {
            // Builds the elements declared in the XAML.
            InitializeComponent();
        }

    }
}
