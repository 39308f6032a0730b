using System;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 勾选框：点一下切换 Checked，并发出 CheckedChanged(新值)
    /// </summary>
    public class CheckBox : ContentView
    {
        public static readonly BindableProperty CheckedProperty = BindableProperty.Create("Checked", typeof(bool), typeof(CheckBox), false, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((CheckBox)bindable).OnCheckedChanged((bool)newValue));

        public bool Checked
        {
            get { return (bool)GetValue(CheckedProperty); }
            set { SetValue(CheckedProperty, value); }
        }

        public event EventHandler<bool> CheckedChanged;

        readonly Xamarin.Forms.CheckBox box = new Xamarin.Forms.CheckBox();

        public CheckBox()
        {
            box.CheckedChanged += (sender, e) => Checked = e.Value;
            Content = box;
        }

        void OnCheckedChanged(bool value)
        {
            box.IsChecked = value;
            CheckedChanged?.Invoke(this, value);
        }
    }
}
