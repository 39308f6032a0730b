using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    /// <summary>One line of a sales return: quantity (saved as a negative one), refund price and remark.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditZhangOutTuiHuoView : ContentView
    {
        public EditZhangOutTuiHuoView()
        {
            InitializeComponent();
        }
    }
}
