/*
 * Code-behind for a XAML-compiled view that reruns its view model's refresh command whenever the
 * picker's selection changes.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CharBarMonthView : ContentView
    {
        public CharBarMonthView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// BindingContext must already be a CharBarMonthViewModel here, or the cast throws.
        /// </summary>
        private void Picker_门店_SelectedIndexChanged(object sender, EventArgs e)
        {
            ((CharBarMonthViewModel)BindingContext).RefreshData_Command.Execute(null);
        }
    }
}
