/*
 * Code-behind that forwards the search button, row taps and list scrolling to
 * QueryZhangInViewModel's commands.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryZhangInView : ContentView
    {
        public QueryZhangInView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Cast on each use, so it always follows the current BindingContext.
        /// </summary>
        QueryZhangInViewModel vm => (QueryZhangInViewModel)BindingContext;

        void Button_Clicked(object sender, EventArgs e)
        {
            // false asks for a reload from the first page.
            vm.RefreshPiao_Command.Execute(false);
        }

        void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            vm.QueryDetial_Command.Execute(e.Item);
            // Clearing the selection removes the highlight the tap leaves.
            myListView.SelectedItem = null;
        }

        /// <summary>
        /// 显示到最后一行时，加载下一页
        /// </summary>
        void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (vm.zhangInQueries != null && vm.zhangInQueries.LastOrDefault() == e.Item)
            {
                vm.RefreshPiao_Command.Execute(true);
            }
        }
    }
}
