/*
 * Wraps a date picker behind a checkbox and exposes the choice as a two-way bindable DateTime in
 * which DateTime.MinValue stands for "no date". Outside changes to the value reach the checkbox
 * and picker visibility through the property-changed callback. Checking the box with no date seeds
 * the current time, and unchecking resets the value to MinValue, which the TwoWay mode carries
 * back to the bound source.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Frame
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckDatePicker : ContentView
    {
        public static readonly BindableProperty BindingDateTimeProperty =
            BindableProperty.Create(propertyName: "BindingDateTime",
                returnType: typeof(DateTime),
                declaringType: typeof(CheckDatePicker),
                defaultValue: DateTime.MinValue,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: OnBindingDateTimeChanged);

        private static void OnBindingDateTimeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (CheckDatePicker)bindable;
            // Any real date gives true and shows the picker; MinValue gives false and hides it.
            bool hasDate = (DateTime)newValue != DateTime.MinValue;
            control.MyCheck.Checked = hasDate;
            control.MyDatePicker.IsVisible = hasDate;
        }
        public DateTime BindingDateTime
        {
            get { return (DateTime)GetValue(BindingDateTimeProperty); }
            // This path updates the checkbox only; picker visibility follows from the
            // property-changed callback.
            set
            {
                SetValue(BindingDateTimeProperty, value);
                // Values arriving through the binding call SetValue directly and are synced by the
                // property-changed callback.
                if (BindingDateTime != DateTime.MinValue)
                {
                    MyCheck.Checked = true;
                }
                else
                {
                    MyCheck.Checked = false;
                }
            }
        }

        public CheckDatePicker()
        {
            InitializeComponent();

            // Bindable properties raise no change callback for their default, so visibility is set
            // here; with the MinValue default the picker starts hidden.
            if (BindingDateTime == DateTime.MinValue)
            {
                MyDatePicker.IsVisible = false;
            }
            else
            {
                MyDatePicker.IsVisible = true;
            }
        }
        /// <summary>
        /// An existing date is kept when rechecking; only an empty value is replaced by
        /// DateTime.Now.
        /// </summary>
        private void MyCheck_CheckedChanged(object sender, bool e)
        {
            if (MyCheck.Checked)
            {
                MyDatePicker.IsVisible = true;
                if (BindingDateTime == DateTime.MinValue)
                {
                    BindingDateTime = DateTime.Now;
                }
            }
            else
            {
                MyDatePicker.IsVisible = false;
                BindingDateTime = DateTime.MinValue;
            }
        }
    }
}
