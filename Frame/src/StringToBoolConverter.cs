/*
 * Maps the text "是" to true and anything else, null included, to false; converting back turns the
 * bool into "是" or "否".
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// "是"/"否" 与勾选状态互转
    /// </summary>
    public class StringToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return "是".Equals(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value ? "是" : "否";
        }
    }
}
