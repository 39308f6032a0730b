using Common;

namespace Business
{
    /// <summary>
    /// 销售类
    /// -促销类
    /// 140816创建
    /// </summary>
    public class Biz_销售_促销 : Biz_Network
    {
        
    }
}
