using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JiFenGuanLiView : ContentView
    {
        public JiFenGuanLiView()
        {
            InitializeComponent();
        }

        // The last row coming into sight loads the next page of the customer's points changes.
        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var vm = (JiFenGuanLiViewModel)BindingContext;
            if (vm.customerID != 0 && e.Item == vm.JiFenBianHuas.LastOrDefault()) vm.RefreshJiFenGuanLi_Command.Execute(true);
        }
    }
}
