/*
 * Thin server wrappers for 小资料 records of a given SmallItemsType: list by type and name, and
 * fetch, save or delete one by MainID. Fetch and delete reject MainID 0, and save rejects a null
 * item or an empty 名称, each returning a BizResult made from a message string without a request.
 */
using System.Collections.Generic;

namespace Business
{
    /// <summary>
    /// 小资料（单位、供应商分类、品牌……）
    /// </summary>
    public class Biz_资料_小资料
    {
        public BizResult<IList<SmallItems>> Query_小资料(SmallItemsType 类型, string 名称)
        {
            // Both filters are forwarded unchecked, so a null or empty 名称 is sent as is.
            return myNetwork.request_BizResult<IList<SmallItems>>("query_SmallItems", "type,name", 类型, 名称);
        }

        public BizResult<SmallItems> Query_小资料detail(int MainID)
        {
            if (MainID == 0)
            {
                return new BizResult<SmallItems>("小资料ID为空");
            }

            return myNetwork.request_BizResult<SmallItems>("query_SmallItems_ByID", "mainID", MainID);
        }

        /// <summary>
        /// MainID为0时新增
        /// </summary>
        public BizResult<bool> Save_小资料(SmallItems 小资料)
        {
            if (小资料 == null)
            {
                return new BizResult<bool>("小资料为空");
            }
            if (string.IsNullOrEmpty(小资料.名称))
            {
                return new BizResult<bool>("名称为空");
            }

            return myNetwork.request_BizResult<bool>("save_SmallItems", "item", 小资料);
        }

        public BizResult<bool> Delete_小资料(int MainID)
        {
            if (MainID == 0)
            {
                return new BizResult<bool>("小资料ID为空");
            }

            return myNetwork.request_BizResult<bool>("delete_SmallItems", "mainID", MainID);
        }
    }
}
