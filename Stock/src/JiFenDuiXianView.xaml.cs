using System;
using Business;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JiFenDuiXianView : ContentView
    {

        public JiFenDuiXianView()
        {
            // Builds the controls declared in the XAML, including the picker and quantity entry
            // that the handlers below use.
            InitializeComponent();
        }

        void Picker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The handler can fire before a view model is attached, and casting a null
            // BindingContext would fail when the command is read.
            if (BindingContext == null)
            {
                return;
            }

            ((JiFenDuiXianViewModel)BindingContext).JiFenChanged_Command.Execute(null);
            // A new selection starts the redemption quantity at 1.
            entry_兑现数量.Text = "1";
        }

        void Picker_Focus_Tapped(object sender, System.EventArgs e)
        {
            // Passes a tap on the surrounding area to the goods picker by giving it focus.
            Picker_SelectGoods.Focus();
        }

        void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (BindingContext == null)
            {
                return;
            }

            // A cleared entry is turned into "0" before the command runs.
            if (entry_兑现数量.Text.Equals(""))
            {
                entry_兑现数量.Text = "0";
            }

            ((JiFenDuiXianViewModel)BindingContext).JiFenChanged_Command.Execute(null);
        }
    }
}
