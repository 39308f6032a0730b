/*
 * Code-behind for an employee list view. It passes row taps and picker changes to commands on the
 * bound view model, and it scrolls the list back to its first employee when that view model sends
 * a "ScrollTop" message.
 */
using Business;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmployeeManagerView : ContentView
    {
        public EmployeeManagerView()
        {
            InitializeComponent();
            MessagingCenter.Unsubscribe<EmployeeManagerViewModel>(this, "ScrollTop");
            MessagingCenter.Subscribe<EmployeeManagerViewModel>(this, "ScrollTop", (sender) =>
            {
                // The scroll touches UI controls, so it is marshalled to the main thread in case
                // the message arrives from another thread.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    EmployeeManagerViewModel vm = (EmployeeManagerViewModel)BindingContext;
                    // Index 0 would throw on an empty list, so scrolling only happens when
                    // employees exist.
                    if (vm.Employees != null && vm.Employees.Count != 0)
                    {
                        ListView_Employee.ScrollTo(vm.Employees[0], ScrollToPosition.Start, false);
                    }
                });
            });
        }
        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((EmployeeManagerViewModel)BindingContext).QueryEmployeeDetail_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same row be tapped again and raise ItemSelected.
            ListView_Employee.SelectedItem = null;
        }

        private void 员工类别选择Picker_Click(object sender, EventArgs e)
        {
            // Focusing the picker opens its selection list, so another control can act as its
            // trigger.
            Picker_员工类别.Focus();
        }

        private void Picker_员工类别_SelectedIndexChanged(object sender, EventArgs e)
        {
            ((EmployeeManagerViewModel)BindingContext).RefreshEmployee_Command.Execute(null);
        }
    }
}
