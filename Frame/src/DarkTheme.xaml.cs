/*
 * Resource dictionary populated from its paired XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Frame
{
    public partial class DarkTheme : ResourceDictionary
    {
        public DarkTheme()
        {
            // Without this call the dictionary stays empty.
            this.InitializeComponent();
        }
    }
}
