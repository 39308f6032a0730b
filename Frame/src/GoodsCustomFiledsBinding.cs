/*
 * Exposes the display names of up to four custom goods fields as static properties, reading them
 * by position from global_Set.Instance.goodsFileds on every access. When the list is null or too
 * short for a position, the property returns its own default label text instead.
 */
namespace Frame
{
    /// <summary>
    /// 商品自定义字段
    /// </summary>
 public   class GoodsCustomFiledsBinding
    {
        /// <summary>
        /// 自定义1
        /// </summary>
        public  static string 自定义1
        { 
            get {
                string a = "自定义1";
                // The Count check guards the index: with two configured names, 自定义1 and 自定义2 come
                // from the list, while 自定义3 and 自定义4 fall back to their literal labels.
                if (global_Set.Instance.goodsFileds != null && global_Set.Instance.goodsFileds.Count >= 1)
                {
                    a = global_Set.Instance.goodsFileds[0];

                } return a;
            } }
        /// <summary>
        /// 自定义2
        /// </summary>
        public static string 自定义2
        {
            get
            {
                string a = "自定义2";
                if (global_Set.Instance.goodsFileds != null && global_Set.Instance.goodsFileds.Count >= 2)
                {
                    a = global_Set.Instance.goodsFileds[1];
                }
                return a;
            }
        }

        /// <summary>
        /// 自定义3
        /// </summary>
        public static string 自定义3
        {
            get
            {
                string a = "自定义3";
                if (global_Set.Instance.goodsFileds != null && global_Set.Instance.goodsFileds.Count >= 3)
                {
                    a = global_Set.Instance.goodsFileds[2];
                }
                return a;
            }
           
        }
        /// <summary>
        /// 自定义4
        /// </summary>
        public static string 自定义4
        {
            get
            {
                string a = "自定义4";
                // This needs at least four entries; any entries after the fourth are never read by
                // this class.
                if (global_Set.Instance.goodsFileds != null && global_Set.Instance.goodsFileds.Count >= 4)
                {
                    a = global_Set.Instance.goodsFileds[3];
                }
                return a;
            }
        }
    }
}
