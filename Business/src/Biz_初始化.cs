/*
 * Fetches the app's startup settings from the network for a given software flag and version, and
 * turns each failure into a BizResult that carries a message.
 */
using J_SQLHelper;

namespace Business
{
    // 程序开始的时候要调用的
    public class Biz_初始化
    {
        public BizResult<AppInitSetting> get_APP实始化参数(string str_软件标识, string str_软件版本号)
        {
            if (string.IsNullOrEmpty(str_软件标识))
            {
                return new BizResult<AppInitSetting>("软件标识为空");
            }

            if (string.IsNullOrEmpty(str_软件版本号))
            {
                return new BizResult<AppInitSetting>("软件版本号为空");
            }

            // The two values follow the order of the comma-separated names. A null reply becomes
            // an error message rather than being returned as data.
            AppInitSetting mo = myNetwork.request<AppInitSetting>("", "softFlag,softVerion", str_软件标识, str_软件版本号);
            if (mo == null)
            {
                return new BizResult<AppInitSetting>("获取实始化参数为空");
            }

            return new BizResult<AppInitSetting> { Result_Data = mo };
        }
    }
}
