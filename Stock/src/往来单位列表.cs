using System;
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// What the customer and supplier lists of the finance pages do alike: the keyword and the search condition reload
    /// the list, a tapped row goes to the view model, the last row coming into sight loads the next page, and the title
    /// bar's query icon ("SearchCond") opens the condition picker.
    /// </summary>
    static class 往来单位列表
    {
        public static void 接上<T>(ContentView view, ListView list, Entry keyword, Picker condition, Func<T, ICommand> refresh, Func<T, ICommand> select) where T : class
        {
            T vm() => view.BindingContext as T;
            keyword.Completed += (s, e) => refresh(vm()).Execute(false);
            condition.SelectedIndexChanged += (s, e) => { if (vm() != null) refresh(vm()).Execute(false); };
            list.ItemSelected += (s, e) =>
            {
                if (e.SelectedItem == null) return;
                select(vm()).Execute(e.SelectedItem);
                list.SelectedItem = null;
            };
            list.ItemAppearing += (s, e) =>
            {
                var rows = (IList)list.ItemsSource;
                if (rows != null && rows.Count > 0 && e.Item == rows[rows.Count - 1]) refresh(vm()).Execute(true);
            };
            MessagingCenter.Subscribe<T>(view, "SearchCond", sender => { if (sender == vm()) condition.Focus(); });
        }
    }
}
