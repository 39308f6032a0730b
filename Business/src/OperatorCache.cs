/*
 * Plain holder for what login returns. Its auto-properties raise no change events, each list stays
 * null until assigned, and isPWDRight is a bool result.
 */
using System.Collections.Generic;

namespace Business
{
    /// <summary>
    /// 操作员登录后的缓存：密码是否正确、本机号、权限、售价选项、顾客类型、系统设置、仓库
    /// </summary>
    public class OperatorCache
    {
        public bool isPWDRight { get; set; }
        public int benJiHao { get; set; }
        public IList<OperatorRight> operatorRightList { get; set; }
        public IList<string> shouJiaXuanXiang { get; set; }
        public IList<CustomerType> customerTypeList { get; set; }
        public Global_Set globalSet { get; set; }
        public IList<Lib> libList { get; set; }
    }
}
