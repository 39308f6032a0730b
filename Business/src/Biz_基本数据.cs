/*
 * Parses with decimal.TryParse: IsNumber reports whether parsing succeeds, and decimal_from_obj
 * turns null or unparsable input into 0, so "abc" and null both give 0m.
 */
namespace Business
{
    /// <summary>
    /// 本地的数据转换，不访问服务器
    /// </summary>
    public class Biz_基本数据
    {
        public bool IsNumber(string str)
        {
            decimal value;
            return decimal.TryParse(str, out value);
        }

        public decimal decimal_from_obj(object obj)
        {
            decimal value;
            return obj != null && decimal.TryParse(obj.ToString(), out value) ? value : 0m;
        }
    }
}
