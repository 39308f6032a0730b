/*
 * Binding converter that turns a null date into DateTime.MinValue and passes every other value
 * through unchanged in both directions.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 时间数据转换处理 如果数据为null 则处理配置为MinValue
    /// </summary>
    public class DateTimeNullConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var newValue = value;
            // A non-null value must be a boxed DateTime, or the cast throws InvalidCastException.
            if (newValue == null || (DateTime)newValue == DateTime.MinValue)
            {
                newValue = DateTime.MinValue;
            }
            return newValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
