/*
 * An image that raises click with the row's Guid string when tapped. The deletion itself is left
 * to the subscriber.
 */
using System;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 列表行里的删除按钮，点击时 click(Guid)
    /// </summary>
    public class ListViewDeleteBtn : ContentView
    {
        public static readonly BindableProperty GuidProperty = BindableProperty.Create("Guid", typeof(string), typeof(ListViewDeleteBtn), null);

        public string Guid
        {
            get { return (string)GetValue(GuidProperty); }
            set { SetValue(GuidProperty, value); }
        }

        public event EventHandler<string> click;

        public ListViewDeleteBtn()
        {
            var image = new Image { Source = "dele.png" };
            var tap = new TapGestureRecognizer();
            // Guid is read at tap time, so a recycled row reports its current binding. With no
            // subscriber, the tap does nothing.
            tap.Tapped += (sender, e) => click?.Invoke(this, Guid);
            image.GestureRecognizers.Add(tap);
            Content = image;
        }
    }
}
