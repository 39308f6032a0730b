/*
 * A small dialog with one text box. 确定 sends the text through MessagingCenter under the caller's
 * key, with this view as the sender, then closes the dialog through Service_导航.CloseDialog. 取消
 * only closes.
 */
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 输入小窗口：确定时用 MessagingCenter 以 messageKey 发出输入的文字，然后关闭
    /// </summary>
    public class DiaLogEntry : ContentView
    {
        public DiaLogEntry(string messageKey, string value)
        {
            HeightRequest = 150;
            var entry = new Entry { Text = value, Placeholder = "请输入", FontSize = 15, Margin = new Thickness(20, 20, 20, 0) };
            var btn_确定 = new Button { Text = "确定", HorizontalOptions = LayoutOptions.FillAndExpand };
            var btn_取消 = new Button { Text = "取消", HorizontalOptions = LayoutOptions.FillAndExpand };
            btn_确定.Clicked += async (sender, e) =>
            {
                // The message is sent before the dialog closes. A subscriber must use DiaLogEntry
                // as the sender type and string as the argument type, or it will not receive the
                // message.
                MessagingCenter.Send(this, messageKey, entry.Text);
                await Service_导航.CloseDialog();
            };
            btn_取消.Clicked += async (sender, e) => await Service_导航.CloseDialog();
            Content = new StackLayout
            {
                Children =
                {
                    entry,
                    new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness(20, 10), Children = { btn_取消, btn_确定 } }
                }
            };
        }
    }
}
