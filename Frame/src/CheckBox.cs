/*
 * Draws a check box as a single Label whose glyph follows Checked. A tap anywhere on the view
 * flips Checked, and the property-changed callback then swaps the glyph and raises CheckedChanged.
 */
using System;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 勾选框：点一下切换 Checked，并发出 CheckedChanged(新值)
    /// </summary>
    public class CheckBox : ContentView
    {
        /// <summary>
        /// TwoWay by default, so a tap writes back to the bound source. The callback runs only when
        /// the value actually changes, so setting the same value raises no CheckedChanged. Setting
        /// Checked from code does raise it.
        /// </summary>
        public static readonly BindableProperty CheckedProperty = BindableProperty.Create("Checked", typeof(bool), typeof(CheckBox), false, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((CheckBox)bindable).OnCheckedChanged((bool)newValue));

        public bool Checked
        {
            get { return (bool)GetValue(CheckedProperty); }
            set { SetValue(CheckedProperty, value); }
        }

        public event EventHandler<bool> CheckedChanged;

        /// <summary>
        /// The glyph starts unchecked to match the false default, because the callback does not run
        /// for the default value.
        /// </summary>
        readonly Label box = new Label { Text = "☐", FontSize = 22, TextColor = Color.FromHex("#407AFF"), HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };

        public CheckBox()
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => Checked = !Checked;
            GestureRecognizers.Add(tap);
            Content = box;
        }

        void OnCheckedChanged(bool value)
        {
            box.Text = value ? "☑" : "☐";
            CheckedChanged?.Invoke(this, value);
        }
    }
}
