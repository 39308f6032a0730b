/*
 * Plain property bag with no behavior: zhangTao holds one 帐套 value, zhangTaoList the available
 * ones, and operatorList the Operator records.
 */
using System.Collections.Generic;

namespace Business
{
    /// <summary>
    /// 帐套缓存：按卡号登录后得到的帐套、通信口令、操作员和到期天数
    /// </summary>
    public class AccountCache
    {
        public string zhangTao { get; set; }
        public string safetyPassword { get; set; }
        public IList<Operator> operatorList { get; set; }
        public IList<string> zhangTaoList { get; set; }
        public int DaoQiTianShu { get; set; }
    }
}
