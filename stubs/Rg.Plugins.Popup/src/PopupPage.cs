// Stand-in for the Rg.Plugins.Popup library's PopupPage (a page shown as a popup), written from its callers.
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage { }
}
