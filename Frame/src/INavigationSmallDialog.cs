/*
 * Shows, closes and reports the visibility of one small dialog view hosted on a page.
 */
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 能承载小型弹出窗口的页面
    /// </summary>
    public interface INavigationSmallDialog
    {
        void ShowSmallDialog(ContentView contentView);
        void CloseSmallDialog();
        bool IsVisibleDialog();
    }
}
