/*
 * Models a grouped list. Each group is an observable collection of named items, with its own title
 * and name, and a static property holds one shared list of groups.
 */
using System.Collections.ObjectModel;

namespace Business
{
    public class ListViewItem
    {
        ///Item名称
        public string ItemName
        { get; set; }

        /// <summary>
        /// Items are visible by default.
        /// </summary>
        public bool IsShow
        {
            get;
            set;
        } = true;
    
    }
    public class ListViewGroup : ObservableCollection<ListViewItem>
    {
        public string GroupTitle { get; set; }
        public string GroupName { get; set; }
        public static ObservableCollection<ListViewGroup> ListViewItem { get; set; }
    }
}
