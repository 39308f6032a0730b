/*
 * Code-behind view whose date picker handler makes the bound view model reload its data whenever a
 * new date is chosen.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CharBarDayView : ContentView
    {
        public CharBarDayView()
        {
            InitializeComponent();
        }


        private void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            // The BindingContext must already be a CharBarDayViewModel when a date is picked.
            var vm = (CharBarDayViewModel)this.BindingContext;
            vm.RefreshData_Command.Execute(null);
        }
    }
}
