namespace Business
{
    /// <summary>
    /// 收付款类
    /// -不绑定
    /// 仅用采购界面
    /// </summary>
    public class Buy_ShouFuKuan : ShouFuKuan
    {
        
    }
}
