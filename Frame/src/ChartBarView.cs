/*
 * Rebuilds the whole bar chart from a Data_Shape each time one is assigned: a title label over a
 * Grid with one equal star-width column per Shap_Column. Each column is its own four-row Grid
 * holding a value label, empty space, a colored bar and an x label. The bar's height comes from
 * dividing the middle star space by the value's share of the maximum.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 柱状图：标题 + 每个数据一根柱子(柱高按最大值的比例)、柱顶数值、柱下刻度
    /// </summary>
    public class ChartBarView : ContentView
    {
        /// <summary>
        /// Only assigning DataShape redraws the chart. Changing MyTitle, ShapColor or the items of
        /// Shaps on the same object does not call Draw.
        /// </summary>
        public static readonly BindableProperty DataShapeProperty = BindableProperty.Create("DataShape", typeof(Data_Shape), typeof(ChartBarView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((ChartBarView)bindable).Draw());

        public Data_Shape DataShape
        {
            get { return (Data_Shape)GetValue(DataShapeProperty); }
            set { SetValue(DataShapeProperty, value); }
        }

        void Draw()
        {
            Data_Shape shape = DataShape;
            if (shape == null)
            {
                Content = null;
                return;
            }
            // If Shaps is null, the chart draws with no bars.
            var columns = shape.Shaps?.ToList() ?? new System.Collections.Generic.List<Shap_Column>();
            // The SKColor channels are bytes, so the Color overload taking 0–255 channel values is
            // used.
            Color color = Color.FromRgba(shape.ShapColor.Red, shape.ShapColor.Green, shape.ShapColor.Blue, shape.ShapColor.Alpha);
            // An empty list gives a max of 0, and then every bar part is 0.
            float max = columns.Count > 0 ? columns.Max(c => c.Value) : 0;

            var bars = new Grid { ColumnSpacing = 2, VerticalOptions = LayoutOptions.FillAndExpand };
            for (int i = 0; i < columns.Count; i++)
            {
                // For example, values 20 and 50 give a max of 50. The value 20 gets part 0.4, so
                // its rows are 0.6* of space and 0.4* of bar. Negative values are clamped to 0 and
                // show no bar. When max is 0 or less, every bar is empty.
                double part = max > 0 ? Math.Max(columns[i].Value, 0) / max : 0;
                bars.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                var bar = new Grid { RowSpacing = 0 };
                bar.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                bar.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1 - part, GridUnitType.Star) });
                bar.RowDefinitions.Add(new RowDefinition { Height = new GridLength(part, GridUnitType.Star) });
                bar.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The "0.##" format prints 12.5 as "12.5" and 3 as "3".
                bar.Children.Add(new Label { Text = columns[i].Value.ToString("0.##"), FontSize = 8, HorizontalTextAlignment = TextAlignment.Center }, 0, 0);
                bar.Children.Add(new BoxView { Color = color }, 0, 2);
                bar.Children.Add(new Label { Text = columns[i].ScaleValue_x, FontSize = 8, HorizontalTextAlignment = TextAlignment.Center }, 0, 3);
                bars.Children.Add(bar, i, 0);
            }

            Content = new StackLayout
            {
                Children =
                {
                    new Label { Text = shape.MyTitle, FontSize = 15, TextColor = color, HorizontalOptions = LayoutOptions.Center },
                    bars
                }
            };
        }
    }
}
