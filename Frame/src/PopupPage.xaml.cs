/*
 * Defines a popup page class whose layout comes from compiled XAML, loaded by InitializeComponent
 * during construction.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;

namespace Frame
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public PopupPage(ContentView contentView)
        {
            InitializeComponent();
        }
    }
}
