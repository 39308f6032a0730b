/*
 * Code-behind for the business-category edit view; it only loads the compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditJingYingFenLeiView : ContentView
    {
        public EditJingYingFenLeiView()
        {
            InitializeComponent();
        }
    }
}
