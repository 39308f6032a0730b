/*
 * A wrapping layout: children flow along the main axis (across when horizontal, down when
 * vertical) and start a new line once the next one would pass the available length. Measuring and
 * arranging share one pass, Arrange, so the size reported by OnMeasure matches where
 * LayoutChildren puts the children. Changing the orientation or either spacing invalidates the
 * layout and so triggers a new measure and arrange.
 */
using System;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 自动换行的布局：横向时从左到右排，排满一行换下一行；纵向时从上到下排，排满一列换下一列
    /// </summary>
    public class WrapLayout : Layout<View>
    {
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create("Orientation", typeof(StackOrientation), typeof(WrapLayout), StackOrientation.Horizontal,
            propertyChanged: (bindable, oldValue, newValue) => ((WrapLayout)bindable).InvalidateLayout());
        public static readonly BindableProperty RowSpacingProperty = BindableProperty.Create("RowSpacing", typeof(double), typeof(WrapLayout), 0.0,
            propertyChanged: (bindable, oldValue, newValue) => ((WrapLayout)bindable).InvalidateLayout());
        public static readonly BindableProperty ColumnSpacingProperty = BindableProperty.Create("ColumnSpacing", typeof(double), typeof(WrapLayout), 0.0,
            propertyChanged: (bindable, oldValue, newValue) => ((WrapLayout)bindable).InvalidateLayout());

        public StackOrientation Orientation
        {
            get { return (StackOrientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        public double RowSpacing
        {
            get { return (double)GetValue(RowSpacingProperty); }
            set { SetValue(RowSpacingProperty, value); }
        }

        public double ColumnSpacing
        {
            get { return (double)GetValue(ColumnSpacingProperty); }
            set { SetValue(ColumnSpacingProperty, value); }
        }

        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            // With no origin Arrange only adds up the size; an infinite main-axis constraint never
            // wraps, so everything is counted on one line.
            return new SizeRequest(Arrange(widthConstraint, heightConstraint, null));
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            // Every child is offset by the x and y passed in.
            Arrange(width, height, new Point(x, y));
        }

        /// <summary>
        /// Places the visible children line by line; with an origin they are laid out, without one
        /// only the size they need is worked out.
        /// </summary>
        Size Arrange(double width, double height, Point? origin)
        {
            bool horizontal = Orientation == StackOrientation.Horizontal;
            // The main axis is the one children follow within a line, the cross axis the one lines
            // stack along; in a horizontal layout ColumnSpacing separates neighbours and
            // RowSpacing separates lines.
            double limit = horizontal ? width : height;
            double mainSpacing = horizontal ? ColumnSpacing : RowSpacing;
            double crossSpacing = horizontal ? RowSpacing : ColumnSpacing;
            double lineMain = 0, lineCross = 0, crossOffset = 0, maxMain = 0;
            bool lineEmpty = true;

            foreach (View child in Children)
            {
                // Hidden children take no space and add no spacing.
                if (!child.IsVisible)
                    continue;
                // Each child gets the full limit along the main axis and unbounded room across it,
                // margins included.
                Size size = (horizontal ? child.Measure(width, double.PositiveInfinity, MeasureFlags.IncludeMargins)
                                        : child.Measure(double.PositiveInfinity, height, MeasureFlags.IncludeMargins)).Request;
                double childMain = horizontal ? size.Width : size.Height;
                double childCross = horizontal ? size.Height : size.Width;

                // Wraps only when the line already holds a child, so a child longer than the limit
                // still gets a line of its own. Example: limit 100, spacing 10, children 40, 40,
                // 40: the second ends at 90, the third would end at 140 and moves to a new line.
                if (!lineEmpty && lineMain + mainSpacing + childMain > limit)
                {
                    // The next line starts past the largest child of the finished line plus the
                    // cross spacing.
                    crossOffset += lineCross + crossSpacing;
                    lineMain = lineCross = 0;
                    lineEmpty = true;
                }
                // The first child of a line sits at 0 with no leading spacing.
                double pos = lineEmpty ? 0 : lineMain + mainSpacing;
                if (origin.HasValue)
                {
                    Rectangle region = horizontal
                        ? new Rectangle(origin.Value.X + pos, origin.Value.Y + crossOffset, childMain, childCross)
                        : new Rectangle(origin.Value.X + crossOffset, origin.Value.Y + pos, childCross, childMain);
                    LayoutChildIntoBoundingRegion(child, region);
                }
                lineMain = pos + childMain;
                lineCross = Math.Max(lineCross, childCross);
                // The longest line becomes the measured main-axis size.
                maxMain = Math.Max(maxMain, lineMain);
                lineEmpty = false;
            }

            // No spacing follows the last line; with no visible children the result is 0 by 0.
            double cross = crossOffset + lineCross;
            return horizontal ? new Size(maxMain, cross) : new Size(cross, maxMain);
        }
    }
}
