/*
 * Shows only the selected columns of a goods list. Whenever a property of the attached WrapLayout
 * changes, each Label child gets the full layout width less 10 and a height of 30, and is visible
 * only if its StyleId occurs in SelectedColumnNames. Unlike in DgvColumnSetBehavior, the label
 * width is not halved.
 */
using System;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 商品列表显示列设置处理
    /// </summary>
    public class GoodsDgvColumnSetBehavior : BehaviorBase<View>
    {
        /// <summary>
        /// Two-way by default; the initial null value makes the handler return without touching any
        /// label.
        /// </summary>
        public static readonly BindableProperty SelectedColumnNamesProperty = BindableProperty.Create("SelectedColumnNames", typeof(string), typeof(GoodsDgvColumnSetBehavior), default(string), BindingMode.TwoWay, null);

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
            // A layout 330 wide gives labels 320 wide.
            Double realWith = (wrapLayout.Width )-10;
            foreach (View vi in wrapLayout.Children)
            {
                Label lble = vi as Label;
                if (lble != null)
                {
                    lble.WidthRequest = realWith;
                    lble.HeightRequest = 30;
                    // Matching is by substring, so a StyleId found anywhere inside the string
                    // counts as selected.
                    if (SelectedColumnNames.Contains(lble.StyleId.ToString()))
                    {
                        lble.IsVisible = true;                        
                    }                      
                    else
                        lble.IsVisible = false;
                }
            }
        }
    }
}
