/*
 * Code-behind for a Xamarin.Forms view whose XAML markup is compiled at build time and loaded in
 * the constructor.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditZhangOutOrderView : ContentView {
        public EditZhangOutOrderView() {
            // Creates the controls declared in XAML; named elements stay null until this runs.
            InitializeComponent();
        }

        void chk_赠品_CheckedChanged(System.Object sender, bool e) {
        }
    }
}
