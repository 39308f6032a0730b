/*
 * Works like ForMatNumberConverter, but at four decimal places. Trailing zeros of four-place text
 * are trimmed for display, and typed input is truncated to four decimals when written back.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 格式化小数点 最后支持四位小数点的数据
    /// </summary>
    public class ForMatNumberFourConverter : IValueConverter
    {
        int index = 0;
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ToString is called directly, so a null value throws here.
            string valueStr = value.ToString();
            if (valueStr.Contains(".0000"))
            {
                valueStr = valueStr.Substring(0, valueStr.Length - 5);
            }
            else if (valueStr.Contains(".1000") || valueStr.Contains(".2000") || valueStr.Contains(".3000") || valueStr.Contains(".4000") || valueStr.Contains(".5000") || valueStr.Contains(".6000") || valueStr.Contains(".7000") || valueStr.Contains(".8000") || valueStr.Contains(".9000"))
            {
                // The last three characters are removed, so "2.5000" becomes "2.5"; the ".0000"
                // case above removes the point too, turning "7.0000" into "7".
                valueStr = valueStr.Substring(0, valueStr.Length - 3);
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
                if (len > 4)
                {
                    xiaoshu = xiaoshu.Substring(0, 4);
                    // Truncates without rounding: "1.234567" keeps the fraction digits "2345" and
                    // becomes "1.2345".
                    valueStr = valueStr.Substring(0, valueStr.Length - len) + xiaoshu;
                }
            }
            return valueStr;
        }
    }
}
