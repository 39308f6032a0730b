/*
 * Shows business categories at full screen height and hands each tapped item to the view model's
 * SelectJYFL_Command.
 */
using Business;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Xamarin.Forms.Internals.DependencyResolver;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JingYingFenLeiListView : ContentView
    {
        public JingYingFenLeiListView()
        {
            InitializeComponent();

            this.HeightRequest = App.ScreenHeight;
        }

        /// <summary>
        /// 选择
        /// </summary>
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            (this.BindingContext as JingYingFenLeiListViewModel).SelectJYFL_Command.Execute(e.SelectedItem);
            // Clearing lets the same row be tapped again, and the null event this raises is
            // ignored by the guard above.
            list_jyfl.SelectedItem = null;
        }
      
    }


}
