using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    /// <summary>The lines of one sales slip, in the columns chosen under 自定义列.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryPiaoOutDetialView : ContentView
    {
        public QueryPiaoOutDetialView()
        {
            InitializeComponent();
        }
    }
}
