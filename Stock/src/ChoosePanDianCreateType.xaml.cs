/*
 * Code-behind for the stock-take split dialog; it only loads its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    /// <summary>
    /// 盘点方式对话框：导航按视图模型名去掉 "Model" 找视图，ChoosePanDianCreateTypeModel 对应本类
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChoosePanDianCreateType : ContentView
    {
        public ChoosePanDianCreateType()
        {
            InitializeComponent();
        }
    }
}
