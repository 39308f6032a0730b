/*
 * Xamarin.Forms view whose content comes from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PanDianDetailQueryListView : ContentView
	{
		public PanDianDetailQueryListView ()
		{
			// Builds the children declared in the XAML.
			InitializeComponent ();
		}
	}
}
