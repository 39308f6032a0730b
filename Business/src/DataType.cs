/*
 * Conversion helpers: an object's text read as an int, and decimals formatted for printing.
 */
namespace Business
{
    public class DataType
    {
        public int int_from_obj(object obj)
        {
            int value;
            // Null, "abc" and "12.5" all give 0, the same as a genuine 0.
            return obj != null && int.TryParse(obj.ToString(), out value) ? value : 0;
        }

        /// <summary>
        /// 打印用：最多两位小数，去掉末尾的 0，如 7.50 → "7.5"
        /// </summary>
        public string string_from_decimal(decimal money)
        {
            return money.ToString("0.##");
        }
    }
}
