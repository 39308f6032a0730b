/*
 * A single form row: a fixed-width label on the left and an entry filling the rest. Four bindable
 * properties push their values into the two inner controls through change callbacks, and typing in
 * the entry writes back to Value, which binds two-way by default so the bound view-model property
 * follows the text.
 */
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 左边标题、右边输入框的一行
    /// </summary>
    public class TitleEntry : ContentView
    {
        /// <summary>
        /// The title doubles as the entry's placeholder, so an empty field still shows what it asks
        /// for.
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create("Title", typeof(string), typeof(TitleEntry), null,
            propertyChanged: (bindable, oldValue, newValue) => ((TitleEntry)bindable).label.Text = ((TitleEntry)bindable).entry.Placeholder = (string)newValue);
        /// <summary>
        /// Setting Entry.Text raises TextChanged, which sets Value again with the same string; the
        /// round trip ends there because setting an unchanged value raises no further change.
        /// </summary>
        public static readonly BindableProperty ValueProperty = BindableProperty.Create("Value", typeof(string), typeof(TitleEntry), null, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((TitleEntry)bindable).entry.Text = (string)newValue);
        /// <summary>
        /// The default of 14 matches the inner controls' starting font size, so label and entry
        /// agree even before TextSize is ever set.
        /// </summary>
        public static readonly BindableProperty TextSizeProperty = BindableProperty.Create("TextSize", typeof(double), typeof(TitleEntry), 14.0,
            propertyChanged: (bindable, oldValue, newValue) => ((TitleEntry)bindable).label.FontSize = ((TitleEntry)bindable).entry.FontSize = (double)newValue);
        public static readonly BindableProperty IsPassProperty = BindableProperty.Create("IsPass", typeof(bool), typeof(TitleEntry), false,
            propertyChanged: (bindable, oldValue, newValue) => ((TitleEntry)bindable).entry.IsPassword = (bool)newValue);

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public double TextSize
        {
            get { return (double)GetValue(TextSizeProperty); }
            set { SetValue(TextSizeProperty, value); }
        }

        public bool IsPass
        {
            get { return (bool)GetValue(IsPassProperty); }
            set { SetValue(IsPassProperty, value); }
        }

        readonly Label label = new Label { FontSize = 14, WidthRequest = 60, VerticalOptions = LayoutOptions.Center };
        readonly Entry entry = new Entry { FontSize = 14, HorizontalOptions = LayoutOptions.FillAndExpand };

        public TitleEntry()
        {
            // The entry-to-property half of the two-way link: every keystroke updates Value.
            entry.TextChanged += (sender, e) => Value = e.NewTextValue;
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(10, 0), Children = { label, entry } };
        }
    }
}
