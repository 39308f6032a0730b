/*
 * Code-behind for a XAML view that passes text edits in Entry_折扣 on to the bound view model's
 * TextChanged_Command.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditCustomerTypeView : ContentView
    {
        public EditCustomerTypeView()
        {
            InitializeComponent();
        }

		private void Entry_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Null text skips the command; otherwise BindingContext must already be an
			// EditCustomerTypeViewModel for the cast below to succeed.
			if (this.Entry_折扣.Text == null)
				return;
			
			((EditCustomerTypeViewModel)this.BindingContext).TextChanged_Command.Execute(null);
		}
	}
}
