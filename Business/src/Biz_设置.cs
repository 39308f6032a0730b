/*
 * Reads and saves the global system settings through the network; saving also sends this machine's
 * 本机号. Neither method checks its inputs before sending.
 */
using J_SQLHelper;

namespace Business
{
    public class Biz_设置
    {
        public BizResult<Global_Set> Query_系统设置()
        {
            return myNetwork.request_BizResult<Global_Set>("Query_SysSetting", "");
        }

        /// <summary>
        /// 保存系统设置
        /// </summary>
        public BizResult<bool> Save_系统设置(Global_Set global_Set, int 本机号)
        {
            return myNetwork.request_BizResult<bool>("Save_SysSetting", "globalSet,bjh", global_Set, 本机号);
        }
    }
}
