/*
 * Code-behind for the operator list: tapping an entry hands the chosen Operator to
 * SelectOperator_Command on the bound SelectOperatorViewModel.
 */
using Business;
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectOperatorView : ContentView
    {
        public SelectOperatorView()
        {
            InitializeComponent();
        }

        private void lv_Operators_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;

            var item = lv_Operators.SelectedItem as Operator;

            (this.BindingContext as SelectOperatorViewModel).SelectedOperator_Command.Execute(item);

            // Clearing the selection lets the same operator be tapped again. The clear fires this
            // handler again with a null item, which the check at the top ignores.
            lv_Operators.SelectedItem = null;
        }
    }
}
