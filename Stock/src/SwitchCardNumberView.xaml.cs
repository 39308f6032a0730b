/*
 * Xamarin.Forms content view whose search handler only passes a fixed placeholder message to
 * Service_对话框.Toast instead of running a search.
 */
using System;
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SwitchCardNumberView : ContentView
    {
        public SwitchCardNumberView()
        {
            // Loads the compiled XAML markup, so named elements from it exist only after this
            // call.
            InitializeComponent();
        }

        void Search_Supplier_SearchButtonPressed(object sender, EventArgs e)
        {
            Service_对话框.Toast("模拟 触发了搜索事件");
        }

    }
}
