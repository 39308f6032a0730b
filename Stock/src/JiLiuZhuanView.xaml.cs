/*
 * Code-behind for a content view whose two tap handlers each move focus to one XAML-declared
 * control, Pikcer_从 or Pikcer_到.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JiLiuZhuanView : ContentView
    {
        public JiLiuZhuanView()
        {
            // InitializeComponent must run first because it assigns Pikcer_从 and Pikcer_到, which
            // the tap handlers use.
            InitializeComponent();
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Pikcer_从.Focus();
        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            Pikcer_到.Focus();
        }
    }
}
