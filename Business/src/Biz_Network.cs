namespace Common
{
    /// <summary>
    /// 通过 myNetwork 与服务器交互的业务类的基类
    /// </summary>
    public class Biz_Network
    {
    }
}
