/*
 * Code-behind for a XAML content view, whose constructor loads its compiled markup.
 */
using Business;
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EditSmallItemView : ContentView
	{
		public EditSmallItemView()
		{
			InitializeComponent();
		}
	}
}
