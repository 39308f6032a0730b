/*
 * Settable data holder for startup values, with no validation or defaults of its own: every string
 * starts null and 强制升级 starts false until something assigns them.
 */
namespace Business
{
    /// <summary>
    /// APP初始化参数（服务端地址、试用卡号、升级信息）
    /// </summary>
    public class AppInitSetting
    {
        public string 服务端地址 { get; set; }
        public string 严重错误 { get; set; }
        public string 通知信息 { get; set; }
        public bool 强制升级 { get; set; }
        public string 强制升级下载路径 { get; set; }
        public string 试用卡号 { get; set; }
        public string 试用卡号密码 { get; set; }
        public string 试用操作员密码 { get; set; }
    }
}
