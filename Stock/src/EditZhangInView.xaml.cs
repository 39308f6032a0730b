/*
 * Code-behind for the purchase-line edit dialog; EditZhangInTuiHuoView derives from it and reuses
 * this layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditZhangInView : ContentView
    {
        public EditZhangInView()
        {
            InitializeComponent();
        }
    }
}
