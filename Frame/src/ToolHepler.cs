/*
 * Shared helpers: collection and enum utilities, platform service lookup, the local path of a
 * cached goods picture, an uppercase initial-letter code for names, and a visibility test over a
 * layout's children.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 常用工具函数
    /// </summary>
    public static class ToolHepler
    {
        /// <summary>
        /// Adds items one at a time in order, so an ObservableCollection raises one change
        /// notification per item.
        /// </summary>
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
                collection.Add(item);
        }

        /// <summary>
        /// Case-sensitive parse by name; Enum.Parse throws when the name is not a member.
        /// </summary>
        public static T GetEnum<T>(string name)
        {
            return (T)Enum.Parse(typeof(T), name);
        }

        public static List<string> GetListFromEnum(Type enumType)
        {
            return Enum.GetNames(enumType).ToList();
        }

        public static T Get_接口对应的实例<T>() where T : class
        {
            return DependencyService.Get<T>();
        }

        /// <summary>
        /// The local copy of a goods picture; without one the "no picture" image is given.
        /// </summary>
        public static string Get_商品图片保存路径(int 商品ID, int 图片ID, int 图片长度)
        {
            // Example: IDs 12 and 3 with length 4096 give 商品图片/12_3_4096.jpg under the local
            // application data folder, so a picture of another length is a different file.
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "商品图片", $"{商品ID}_{图片ID}_{图片长度}.jpg");
            return File.Exists(path) ? path : "zanwutupian.png";
        }

        //GB2312 一级汉字按拼音排列，每个字母的起始区位码
        static readonly int[] 拼音区位起点 = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52980, 53689, 54481, 55290 };
        const string 拼音首字母 = "ABCDEFGHJKLMNOPQRSTWXYZ";

        /// <summary>
        /// 汉字取拼音首字母(大写)，字母数字原样(字母转大写)，其它字符略过。
        /// Only GB2312 level-1 characters are ordered by pinyin; rarer characters are skipped.
        /// </summary>
        public static string Get_拼音码(string 名称)
        {
            // Code-page encodings such as GB2312 must be registered on .NET Core/Standard before
            // GetEncoding can find them.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            Encoding gb2312 = Encoding.GetEncoding("GB2312");
            StringBuilder ret = new StringBuilder();
            foreach (char c in 名称 ?? "")
            {
                // ASCII letters and digits are kept and uppercased, so "a1-b" gives "A1B"; spaces
                // and punctuation are dropped.
                if (c < 128)
                {
                    if (char.IsLetterOrDigit(c))
                        ret.Append(char.ToUpperInvariant(c));
                    continue;
                }
                byte[] bytes = gb2312.GetBytes(c.ToString());
                // Only a two-byte GB2312 code can fall in the pinyin ranges; anything else is
                // skipped.
                if (bytes.Length != 2)
                    continue;
                // High byte first, giving a number comparable with the start codes.
                int code = bytes[0] * 256 + bytes[1];
                // The start table has one more entry than the letter string, so entry i+1 closes
                // the range of letter i; a code outside every range appends nothing.
                for (int i = 0; i < 拼音首字母.Length; i++)
                {
                    if (code >= 拼音区位起点[i] && code < 拼音区位起点[i + 1])
                    {
                        ret.Append(拼音首字母[i]);
                        break;
                    }
                }
            }
            return ret.ToString();
        }

        public static bool is有可见子控件(Layout<View> layout)
        {
            // False for a layout with no children.
            return layout.Children.Any(c => c.IsVisible);
        }
    }
}
