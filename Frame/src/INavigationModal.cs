/*
 * Full-screen navigation with push and pop for both modal pages and the page stack. Each call
 * animates unless is_执行页面动画 is false.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 能弹出/关闭全屏窗体的页面
    /// </summary>
    public interface INavigationModal
    {
        Task PushModalAsync(ContentPage page, bool is_执行页面动画 = true);
        Task PushAsync(ContentPage page, bool is_执行页面动画 = true);
        Task PopModalAsync(bool is_执行页面动画 = true);
        Task PopAsync(bool is_执行页面动画 = true);
    }
}
