/*
 * Pairs an Entry with a 搜索 button and keeps the Entry's text and TextValue in step in both
 * directions. Pressing enter or the button runs SearchCommand with a null parameter. Each
 * keystroke also re-raises the Entry's TextChanged, with the same arguments, from this view.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 搜索框：输入框 + 搜索按钮；回车或点按钮执行 SearchCommand
    /// </summary>
    public class SearchView : ContentView
    {
        /// <summary>
        /// Setting TextValue writes entry.Text. The entry's TextChanged then writes TextValue back
        /// with the same value, so the property raises no further change and the loop stops.
        /// </summary>
        public static readonly BindableProperty TextValueProperty = BindableProperty.Create("TextValue", typeof(string), typeof(SearchView), null, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((SearchView)bindable).entry.Text = (string)newValue);
        public static readonly BindableProperty SearchCommandProperty = BindableProperty.Create("SearchCommand", typeof(ICommand), typeof(SearchView), null);

        public string TextValue
        {
            get { return (string)GetValue(TextValueProperty); }
            set { SetValue(TextValueProperty, value); }
        }

        public ICommand SearchCommand
        {
            get { return (ICommand)GetValue(SearchCommandProperty); }
            set { SetValue(SearchCommandProperty, value); }
        }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        readonly Entry entry = new Entry { Placeholder = "名称/拼音码/条码", FontSize = 14, HorizontalOptions = LayoutOptions.FillAndExpand };

        public SearchView()
        {
            var button = new Button { Text = "搜索", FontSize = 14, WidthRequest = 70 };
            entry.TextChanged += (sender, e) =>
            {
                TextValue = e.NewTextValue;
                TextChanged?.Invoke(this, e);
            };
            // CanExecute is not consulted: Execute runs whenever a command is set.
            entry.Completed += (sender, e) => SearchCommand?.Execute(null);
            button.Clicked += (sender, e) => SearchCommand?.Execute(null);
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { entry, button } };
        }
    }
}
