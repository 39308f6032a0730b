using System.Collections;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 可调整行顺序的列表(行用 DraggableViewCell)，顺序直接改在 ItemsSource 里
    /// </summary>
    public class DraggableListView : ListView
    {
        /// <summary>
        /// Moves the item by offset places within ItemsSource (an IList), staying inside the list.
        /// </summary>
        internal void MoveItem(object item, int offset)
        {
            IList list = ItemsSource as IList;
            int from = list?.IndexOf(item) ?? -1;
            int to = from + offset;
            if (from < 0 || to < 0 || to >= list.Count)
                return;
            list.RemoveAt(from);
            list.Insert(to, item);
        }
    }
}
