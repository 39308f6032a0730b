using Business;
using Business.BaseClass.Controls;
using Business.BaseClass.設置;
using Business.BusinessTransaction;
using Business.Ŀ;
using STOCK;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EditOperatorView : ContentView
	{
		/// <summary>
		/// Code-behind for the two-page operator editor; both pages bind to the same data context.
		/// </summary>
		public EditOperatorView()
		{
			// Must run first so the named controls exist before any handler touches them.
			this.InitializeComponent();
		}
	}
}
