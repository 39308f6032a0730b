/*
 * Xamarin.Forms content view whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using Frame;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditZhangOutView : ContentView
    {
        public EditZhangOutView()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();


        }

        private void chk_赠品_CheckedChanged(object sender, bool e)
        {

        }
    }


}
