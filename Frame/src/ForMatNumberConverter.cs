/*
 * Display converter that strips trailing zeros from decimal text on the way to the view and
 * truncates typed input to two decimal places on the way back. Both directions work on strings and
 * return strings.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 格式化小数点，最多支持2位小数点
    /// </summary>
    public class ForMatNumberConverter : IValueConverter
    {
        /// <summary>
        /// ToString is called on the value, so a null value throws. Text that matches none of the
        /// patterns, such as "12.05" or "12.3", is returned as it is.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string valueStr = value.ToString();
            // The longer pattern is tested first, so that "12.0000" is cut as a whole. The
            // shorter patterns are cut only when the match sits at the end: "12.0000"
            // becomes "12", "12.00" becomes "12" and "12.50" becomes "12.5".
            if (valueStr.Contains(".0000"))
            {
                valueStr = valueStr.Substring(0, valueStr.Length - 5);
            }
            else if (valueStr.EndsWith(".00"))
            {
                valueStr = valueStr.Substring(0, valueStr.Length - 3);
            }
            else if (valueStr.EndsWith(".10") || valueStr.EndsWith(".20") || valueStr.EndsWith(".30") || valueStr.EndsWith(".40") || valueStr.EndsWith(".50") || valueStr.EndsWith(".60") || valueStr.EndsWith(".70") || valueStr.EndsWith(".80") || valueStr.EndsWith(".90"))
            {
                // Only the final zero is dropped, so "3.70" becomes "3.7".
                valueStr = valueStr.Substring(0, valueStr.Length - 1);
            }
            return valueStr;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string valueStr = value.ToString();
            if (valueStr.Contains("."))
            {
                int indexDian = valueStr.IndexOf(".");
                string xiaoshu = valueStr.Substring(indexDian + 1, valueStr.Length - indexDian - 1);
                int len = xiaoshu.Length;
                if (len > 2)
                {
                    xiaoshu = xiaoshu.Substring(0, 2);
                    // Keeps the first two fraction digits without rounding: for "3.14159" the
                    // five-digit fraction is cut off to leave "3.", then "14" is appended to give
                    // "3.14". "3.5" stays unchanged.
                    valueStr = valueStr.Substring(0, valueStr.Length - len) + xiaoshu;
                }
            }
            return valueStr;
        }



    }

}
