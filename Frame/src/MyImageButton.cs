/*
 * A 50-high white row of an icon and a text label. Its three bindable properties write into the
 * Image and Label from their change callbacks. A tap on the row raises click with the current
 * Title, so a subscriber shared by several buttons can tell them apart only by their title text.
 */
using System;
using Xamarin.Forms;

namespace Frame.Contrls
{
    /// <summary>
    /// 图标 + 文字的一行按钮，点击时 click(Title)
    /// </summary>
    public class MyImageButton : ContentView
    {
        public static readonly BindableProperty SrcProperty = BindableProperty.Create("Src", typeof(string), typeof(MyImageButton), null,
            propertyChanged: (bindable, oldValue, newValue) => ((MyImageButton)bindable).image.Source = (string)newValue);
        public static readonly BindableProperty TitleProperty = BindableProperty.Create("Title", typeof(string), typeof(MyImageButton), null,
            propertyChanged: (bindable, oldValue, newValue) => ((MyImageButton)bindable).label.Text = (string)newValue);
        /// <summary>
        /// The callback sets both HeightRequest and WidthRequest, so the icon stays square. The
        /// 24.0 default matches the sizes set on the image below, since change callbacks do not run
        /// for the default value.
        /// </summary>
        public static readonly BindableProperty ImageHeightProperty = BindableProperty.Create("ImageHeight", typeof(double), typeof(MyImageButton), 24.0,
            propertyChanged: (bindable, oldValue, newValue) => ((MyImageButton)bindable).image.HeightRequest = ((MyImageButton)bindable).image.WidthRequest = (double)newValue);

        public string Src
        {
            get { return (string)GetValue(SrcProperty); }
            set { SetValue(SrcProperty, value); }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public double ImageHeight
        {
            get { return (double)GetValue(ImageHeightProperty); }
            set { SetValue(ImageHeightProperty, value); }
        }

        public event Action<string> click;

        readonly Image image = new Image { HeightRequest = 24, WidthRequest = 24, VerticalOptions = LayoutOptions.Center };
        readonly Label label = new Label { FontSize = 15, VerticalOptions = LayoutOptions.Center };

        public MyImageButton()
        {
            BackgroundColor = Color.White;
            var row = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(15, 0),
                HeightRequest = 50,
                Spacing = 12,
                Children = { image, label }
            };
            var tap = new TapGestureRecognizer();
            // click is an Action<string>, so subscribers receive only the title and no sender.
            // With no subscriber, the tap is ignored.
            tap.Tapped += (sender, e) => click?.Invoke(Title);
            row.GestureRecognizers.Add(tap);
            Content = row;
        }
    }
}
