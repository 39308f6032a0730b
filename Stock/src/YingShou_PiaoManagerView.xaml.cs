using Business;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YingShou_PiaoManagerView : ContentView
    {
        public YingShou_PiaoManagerView()
        {
            InitializeComponent();
        }

        // Tapping a slip selects it for the receipt, or leaves it out again.
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) return;
            var piao = (PiaoOutQuery)e.SelectedItem;
            piao.is选中 = !piao.is选中;
            ListView_欠款单.SelectedItem = null;
        }
    }
}
