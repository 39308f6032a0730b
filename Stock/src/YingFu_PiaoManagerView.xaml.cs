using Business;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YingFu_PiaoManagerView : ContentView
    {
        public YingFu_PiaoManagerView()
        {
            InitializeComponent();
        }

        // Tapping a slip selects it for the receipt, or leaves it out again.
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) return;
            var piao = (Query_PiaoIn)e.SelectedItem;
            piao.is选中 = !piao.is选中;
            ListView_欠款单.SelectedItem = null;
        }
    }
}
