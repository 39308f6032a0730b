/*
 * Receipt page that recounts the view model's totals whenever a slip's amount or discount text
 * changes.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YingShou_ShouKuanView : ContentView
    {
        public YingShou_ShouKuanView()
        {
            InitializeComponent();
        }

        // A slip's amount or discount changed: the totals follow.
        private void Amount_Changed(object sender, TextChangedEventArgs e)
        {
            // Skips the recount until the view model and its slips are loaded.
            if (BindingContext is YingShou_ShouKuanViewModel vm && vm.piaoOuts != null) vm.refreshHeJi();
        }
    }
}
