/*
 * Code-behind for the supplier editor; it focuses the name field when its view model sends
 * focusSupplierName.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditSupplierView : ContentView
    {
        public EditSupplierView()
        {
            InitializeComponent();
            // A new supplier starts in its name field.
            MessagingCenter.Unsubscribe<EditSupplierViewModel>(this, "focusSupplierName");
            MessagingCenter.Subscribe<EditSupplierViewModel>(this, "focusSupplierName", sender =>
            {
                // Another open editor's view model may send the same message, so only this view's
                // own view model moves the focus.
                if (sender == BindingContext) Entry_名称.Focus();
            });
        }
    }
}
