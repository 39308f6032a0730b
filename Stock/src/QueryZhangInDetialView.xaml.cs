/*
 * Code-behind for the purchase-line list. When the last loaded row scrolls into view, it asks its
 * QueryZhangInDetialViewModel for the next page.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryZhangInDetialView : ContentView
    {
        public QueryZhangInDetialView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 显示到最后一行时，加载下一页
        /// </summary>
        void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var vm = (QueryZhangInDetialViewModel)BindingContext;
            // The check compares the appearing item by reference with the last loaded row; a null
            // list means nothing has loaded yet, so no page is requested.
            if (vm.zhangInQuery_PiaoIns != null && vm.zhangInQuery_PiaoIns.LastOrDefault() == e.Item)
            {
                vm.RefreshPiao_Command.Execute(true);
            }
        }
    }
}
