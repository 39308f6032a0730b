/*
 * Lays out and filters the labels inside a WrapLayout from a bound string of selected column
 * names. Whenever any property of the attached view changes, each Label child is sized to half the
 * layout width less 10, with height 30. A label is shown only when its StyleId occurs in
 * SelectedColumnNames.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 列表显示列设置处理
    /// </summary>
    public class DgvColumnSetBehavior : BehaviorBase<View>
    {
        /// <summary>
        /// Two-way by default and null until set; while it is null, the property-change handler
        /// does nothing.
        /// </summary>
        public static readonly BindableProperty SelectedColumnNamesProperty = BindableProperty.Create("SelectedColumnNames", typeof(string), typeof(DgvColumnSetBehavior), default(string), BindingMode.TwoWay, null);

        public string SelectedColumnNames
        {
            get { return (string)GetValue(SelectedColumnNamesProperty); }
            set { SetValue(SelectedColumnNamesProperty, value); }
        }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.PropertyChanged += Bindable_PropertyChanged;
        }

        protected override void OnDetachingFrom(View bindable)
        {
            
            base.OnDetachingFrom(bindable);
        }

        private void Bindable_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (SelectedColumnNames == null)
                return;
            WrapLayout wrapLayout = sender as WrapLayout;
            if (wrapLayout == null)
                return;
            // For a layout 330 wide, each label gets (330 - 10) / 2 = 160.
            Double realWith = (wrapLayout.Width - 10) / 2;
            IList<View> selectedLables = new List<View>();
            foreach (View vi in wrapLayout.Children)
            {
                Label lble = vi as Label;
                if (lble != null)
                {
                    lble.WidthRequest = realWith;
                    lble.HeightRequest = 30;
                    // This is a substring test on the whole string, so StyleId "Price" is also
                    // found in "SalePrice,Qty".
                    if (SelectedColumnNames.Contains(lble.StyleId.ToString()))
                    {
                        lble.IsVisible = true;
                        selectedLables.Add(vi);
                    }
                    else
                        lble.IsVisible = false;
                }
            }
        }
    }
}
