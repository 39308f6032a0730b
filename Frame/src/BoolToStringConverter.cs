/*
 * Shows bool values as 是 or 否. Any other value passes through unchanged.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// true/false 显示为 是/否
    /// </summary>
    public class BoolToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b ? (b ? "是" : "否") : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the exact string 是 converts back to true. 否, null or any other value gives
            // false.
            return "是".Equals(value);
        }
    }
}
