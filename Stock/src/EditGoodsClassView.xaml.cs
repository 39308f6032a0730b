/*
 * Code-behind for the goods category edit view; it only loads the compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditGoodsClassView : ContentView
    {
        public EditGoodsClassView()
        {
            InitializeComponent();
        }
    }
}
