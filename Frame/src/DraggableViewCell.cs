/*
 * Adds 上移 and 下移 context actions that ask the parent DraggableListView to move this row's
 * BindingContext by -1 or +1. If the parent is not a DraggableListView, the action does nothing.
 */
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// DraggableListView 的行：长按菜单"上移"/"下移"移动本行
    /// </summary>
    public class DraggableViewCell : ViewCell
    {
        public DraggableViewCell()
        {
            var up = new MenuItem { Text = "上移" };
            var down = new MenuItem { Text = "下移" };
            up.Clicked += (sender, e) => (Parent as DraggableListView)?.MoveItem(BindingContext, -1);
            down.Clicked += (sender, e) => (Parent as DraggableListView)?.MoveItem(BindingContext, 1);
            ContextActions.Add(up);
            ContextActions.Add(down);
        }
    }
}
