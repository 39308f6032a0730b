/*
 * Prefixes a non-empty 规格 with a slash so it can follow the product name; for example, "500ml"
 * becomes "/500ml". When DataTypeParse.string_from_obj yields "", the result is "". ConvertBack is
 * not supported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 规格接在品名后面显示为 "/规格"，没有规格时不显示
    /// </summary>
    public class Converter_规格斜杠 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string 规格 = DataTypeParse.string_from_obj(value);
            return 规格 == "" ? "" : "/" + 规格;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
