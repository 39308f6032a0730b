/*
 * Code-behind for the employee edit view; it only loads the compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditEmployeeView : ContentView
    {
        public EditEmployeeView()
        {
            InitializeComponent();
        }
    }
}
