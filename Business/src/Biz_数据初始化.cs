/*
 * Asks the server to clear the chosen kinds of data, sending them as one comma-separated string of
 * enum names.
 */
using System;
using System.Collections.Generic;
using J_SQLHelper;

namespace Business
{
    public class Biz_数据初始化
    {
        /// <summary>
        /// 清空部分的数据
        /// </summary>
        public BizResult<bool> Set_数据清空(IList<ClearDataTypes> clearDataTypes)
        {
            if (clearDataTypes == null || clearDataTypes.Count == 0)
            {
                return new BizResult<bool>("要清空的内容为空");
            }

            string typeStr = "";
            foreach (ClearDataTypes type in clearDataTypes)
            {
                // For example, two values named X and Y build "X,Y,"; the trailing comma is then
                // trimmed to give "X,Y".
                typeStr += type.ToString() + ",";
            }

            typeStr = typeStr.TrimEnd(',');

            return myNetwork.request_BizResult<bool>("ClearData", "types", typeStr);
        }       
    }
}
