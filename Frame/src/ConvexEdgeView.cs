/*
 * A two-label result card. Its bindable properties push their values straight into the labels from
 * their change callbacks.
 */
using Xamarin.Forms;

namespace Frame.Contrls
{
    /// <summary>
    /// 查询结果卡片：名称一行，备注一行
    /// </summary>
    public class ConvexEdgeView : ContentView
    {
        public static readonly BindableProperty PropertyChangingTextProperty = BindableProperty.Create("PropertyChangingText", typeof(string), typeof(ConvexEdgeView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((ConvexEdgeView)bindable).text.Text = (string)newValue);
        /// <summary>
        /// The remarks label is hidden whenever its value is null or empty, so a card without
        /// remarks collapses to a single line.
        /// </summary>
        public static readonly BindableProperty PropertyRemarksProperty = BindableProperty.Create("PropertyRemarks", typeof(string), typeof(ConvexEdgeView), null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var view = (ConvexEdgeView)bindable;
                view.remarks.Text = (string)newValue;
                view.remarks.IsVisible = !string.IsNullOrEmpty((string)newValue);
            });

        public string PropertyChangingText
        {
            get { return (string)GetValue(PropertyChangingTextProperty); }
            set { SetValue(PropertyChangingTextProperty, value); }
        }

        public string PropertyRemarks
        {
            get { return (string)GetValue(PropertyRemarksProperty); }
            set { SetValue(PropertyRemarksProperty, value); }
        }

        readonly Label text = new Label { FontSize = 15 };
        /// <summary>
        /// Starts hidden to match the null default, because change callbacks do not run for the
        /// default value.
        /// </summary>
        readonly Label remarks = new Label { FontSize = 12, TextColor = Color.Gray, IsVisible = false };

        public ConvexEdgeView()
        {
            Content = new StackLayout { Spacing = 4, Children = { text, remarks } };
        }
    }
}
