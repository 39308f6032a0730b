/*
 * Recomputes the payment totals whenever a bound amount or discount entry's text changes. It does
 * nothing while there is no view model of that type or its piaoIns is still null.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YingFu_FuKuanView : ContentView
    {
        public YingFu_FuKuanView()
        {
            InitializeComponent();
        }

        // A slip's amount or discount changed: the totals follow.
        private void Amount_Changed(object sender, TextChangedEventArgs e)
        {
            if (BindingContext is YingFu_FuKuanViewModel vm && vm.piaoIns != null) vm.refreshHeJi();
        }
    }
}
