/*
 * Forwards taps on the superior and child category lists to the matching view model commands and
 * ignores null selections. The selection is not cleared, so tapping the already selected row
 * raises no new event.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    /// <summary>
    /// 商品分类：左边一级分类，右边所选一级分类的二级分类
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectGoodsClassView : ContentView
    {
        public SelectGoodsClassView()
        {
            InitializeComponent();
        }

        private void 上级分类_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) return;
            ((SelectGoodsClassViewModel)BindingContext).SelectedSuperior_Command.Execute(e.SelectedItem);
        }

        private void 下级分类_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) return;
            ((SelectGoodsClassViewModel)BindingContext).SelectedChildren_Command.Execute(e.SelectedItem);
        }
    }
}
