/*
 * Code-behind for a Xamarin.Forms view whose layout comes from compiled XAML.
 */
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EditZhangLossView : ContentView
	{
		public EditZhangLossView()
		{
			// Builds the XAML-defined content; without this call the view stays empty.
			InitializeComponent();
		}
	}
}
