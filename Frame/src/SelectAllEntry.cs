/*
 * Selects all the text whenever the entry gains focus, by putting the cursor at 0 and the
 * selection length at the text length, or 0 for null text.
 */
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 获得焦点时全选内容的输入框，便于直接改写数字
    /// </summary>
    public class SelectAllEntry : Entry
    {
        public SelectAllEntry()
        {
            Focused += (sender, e) =>
            {
                CursorPosition = 0;
                SelectionLength = Text?.Length ?? 0;
            };
        }
    }
}
