/*
 * Forwards the void context action to the view model. The MenuItem's CommandParameter is unboxed
 * as int, so it must hold a boxed int payment record ID.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YingFu_FuKuanJiLuView : ContentView
    {
        public YingFu_FuKuanJiLuView()
        {
            InitializeComponent();
        }

        private void MenuItem_作废_Clicked(object sender, EventArgs e) =>
            ((YingFu_FuKuanJiLuViewModel)BindingContext).ZuoFei_Command.Execute((int)((MenuItem)sender).CommandParameter);
    }
}
