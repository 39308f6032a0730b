/*
 * Static helpers that turn loosely typed values, such as database cells or text, into numbers,
 * strings and dates. Each parse failure is swallowed and a fixed fallback is returned instead:
 * zero, an empty string, false or DateTime.MinValue. Object overloads go through ToString first,
 * string overloads parse directly, and all parsing uses the current culture.
 */
using System;

namespace Frame
{
    public class DataTypeParse
    {
        public DataTypeParse()
        {

        }

        static public decimal decimal_from_obj(object obj1)
        {
            if (obj1 == null)
            {
                return decimal.Zero;
            }
            // A database null is recognised by its type name and counts as zero, like a real null.
            if (obj1.GetType().ToString() == "System.DBNull")
            {
                return decimal.Zero;
            }
            try
            {
                // Text the current culture cannot read as a decimal, for example "abc", lands in
                // the catch and yields zero.
                return decimal.Parse(obj1.ToString());
            }
            catch
            {
                return decimal.Zero;
            }
        }

        static public int int_from_obj(object obj1)
        {
            if (obj1 == null)
            {
                return 0;
            }
            if (obj1.GetType().ToString() == "System.DBNull")
            {
                return 0;
            }
            try
            {
                // Empty text returns zero before parsing; "12.5" or a number above int.MaxValue
                // throws inside Parse and is caught, also giving 0.
                if (obj1.ToString() == "")
                    return 0;
                return int.Parse(obj1.ToString());
            }
            catch
            {
                return 0;
            }
        }

        static public string string_from_obj(object obj1)
        {
            if (obj1 == null)
            {
                return "";
            }
            try
            {
                return obj1.ToString();
            }
            catch
            {
                return "";
            }

        }

        /// <summary>
        /// There is no DBNull check here; any value whose text does not parse as a float falls back
        /// to 0.
        /// </summary>
        static public float float_from_obj(object obj1)
        {
            if (obj1 == null)
            {
                return 0;
            }
            try
            {
                return float.Parse(obj1.ToString());
            }
            catch
            {

                return 0;
            }
        }

        /// <summary>
        /// Parses the object's text as a decimal and re-renders it with a .NET format string, e.g.
        /// 3.14159 with "0.00" gives "3.14"; null or unparsable input gives an empty string.
        /// </summary>
        static public string decimal_format(object obj1, string strFormat)
        {
            if (obj1 == null)
            {
                return "";
            }
            try
            {
                decimal value = decimal.Parse(obj1.ToString());
                return value.ToString(strFormat);
            }
            catch

            {
                return "";
            }
        }

        /// <summary>
        /// Empty text short-circuits to 0; null or malformed text makes Parse throw, the empty
        /// catch ignores it, and the initial 0 is returned. strToInt, strToBool, strToLong and
        /// strToDecimal follow the same pattern with their own defaults.
        /// </summary>
        public static double strToDouble(string strSource)
        {
            if (strSource == "")
                return 0;
            double c = 0;
            try
            {
                c = double.Parse(strSource);
            }
            catch
            {

            }
            return c;
        }
        public static int strToInt(string strSource)
        {
            if (strSource == "")
                return 0;
            int c = 0;
            try
            {
                c = int.Parse(strSource);
            }
            catch
            {

            }
            return c;
        }
        /// <summary>
        /// bool.Parse accepts only "True" or "False" in any letter case, ignoring surrounding
        /// whitespace, so "1" or "yes" returns false.
        /// </summary>
        public static bool strToBool(string strSource)
        {
            if (strSource == "")
                return false;
            bool c = false;
            try
            {
                c = bool.Parse(strSource);
            }
            catch
            {

            }
            return c;
        }
        public static long strToLong(string strSource)
        {
            if (strSource == "")
                return 0;
            long c = 0;
            try
            {
                c = long.Parse(strSource);
            }
            catch
            {

            }
            return c;
        }

        public static decimal strToDecimal(string strSource)
        {
            if (strSource == "")
                return decimal.Zero;
            decimal sourceDecimal = 0;
            try
            {
                sourceDecimal = decimal.Parse(strSource);
            }
            catch
            {

            }
            return sourceDecimal;
        }
        /// <summary>
        /// Gives the same result as decimal_format, but takes the number as text.
        /// </summary>
        public static string decimalFormat(string sDecimal, string sFormat)
        {
            if (sDecimal == "")
                return "";
            decimal sDecimalValue = 0;
            try
            {
                sDecimalValue = decimal.Parse(sDecimal);
            }
            catch
            {
                return "";
            }
            return sDecimalValue.ToString(sFormat);
        }


        /// <summary>
        /// Unlike string_from_obj there is no catch, so an exception from the object's ToString
        /// reaches the caller.
        /// </summary>
        public static string ToStr(object obj1)
        {
            if (obj1 == null)
            {
                return "";
            }
            return obj1.ToString();
        }

        /// <summary>
        /// Empty, null or unparsable text all map to DateTime.MinValue, the same value
        /// DateTimeNullConverter uses for a missing date.
        /// </summary>
        public static DateTime ToDateTime(string str_DateTime)
        {
            if (str_DateTime == "")
            {
                return DateTime.MinValue;
            }
            try
            {
                return DateTime.Parse(str_DateTime);
            }
            catch
            {
                return DateTime.MinValue;
            }
        }
    }
}
