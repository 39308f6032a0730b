/*
 * Converts a count to true only when DataTypeParse.int_from_obj gives 0, which lets a binding show
 * an empty-list hint. ConvertBack throws, so bindings must be one-way.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 数量为 0 时为 true(用于显示"尚无添加商品")
    /// </summary>
    public class BoolToCountConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DataTypeParse.int_from_obj(value) == 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
