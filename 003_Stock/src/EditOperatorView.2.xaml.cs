using Business;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
	public partial class EditOperatorView : ContentView
	{
	}
}
