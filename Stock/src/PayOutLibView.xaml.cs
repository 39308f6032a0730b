using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    /// <summary>
    /// The sales payment page: method, amount received, change or debt, the 抹零 discount, payer, payee and remark.
    /// The sales-return payment page shows the same (PayOutLibTuiHuoView).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PayOutLibView : ContentView
    {
        public PayOutLibView()
        {
            InitializeComponent();
        }

        private void entry_收款金额_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The amount is first shown before the page has its payment parameters; there is nothing to work out then.
            ICommand changed = BindingContext switch
            {
                PayOutLibTuiHuoViewModel tuiHuo when tuiHuo.收付款窗口传参 != null => tuiHuo.收款金额_TextChanged_Command,
                PayOutLibViewModel vm when vm.收付款窗口传参 != null => vm.收款金额_TextChanged_Command,
                _ => null,
            };
            changed?.Execute(null);
        }
    }

    /// <summary>The sales-return payment page: the sales payment page bound to PayOutLibTuiHuoViewModel.</summary>
    public class PayOutLibTuiHuoView : PayOutLibView
    {
    }
}
