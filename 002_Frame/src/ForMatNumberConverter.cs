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
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // value must not be null, since ToString is called on it.
            string valueStr = value.ToString();
            // The longer pattern is tested first, because "12.0000" also contains ".00" and would
            // otherwise end as "12.00". The cuts assume the match sits at the end: "12.0000"
            // becomes "12", "12.00" becomes "12" and "12.50" becomes "12.5".
            if (valueStr.Contains(".0000"))
            {
                valueStr = valueStr.Substring(0, valueStr.Length - 5);
            }
            else if (valueStr.Contains(".00"))
            {
                valueStr = valueStr.Substring(0, valueStr.Length - 3);
            }
            else if (valueStr.Contains(".10") || valueStr.Contains(".20") || valueStr.Contains(".30") || valueStr.Contains(".40") || valueStr.Contains(".50") || valueStr.Contains(".60") || valueStr.Contains(".70") || valueStr.Contains(".80") || valueStr.Contains(".90"))
            {
                valueStr = valueStr.Substring(0, valueStr.Length - 1);
            }
            return valueStr;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Truncates rather than rounds, so "3.14159" becomes "3.14" and "3.1" stays as it is.
            // The result is still a string.
            string valueStr = value.ToString();
            if (valueStr.Contains("."))
            {
                int indexDian = valueStr.IndexOf(".");
                string xiaoshu = valueStr.Substring(indexDian + 1, valueStr.Length - indexDian - 1);
                int len = xiaoshu.Length;
                if (len > 2)
                {
                    xiaoshu = xiaoshu.Substring(0, 2);
                    valueStr = valueStr.Substring(0, valueStr.Length - len) + xiaoshu;
                }
            }
            return valueStr;
        }



    }

}
