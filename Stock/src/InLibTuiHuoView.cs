namespace Stock
{
    /// <summary>
    /// 采购退货单列表：采购入库单列表的页面，绑定 InLibTuiHuoViewModel
    /// </summary>
    public class InLibTuiHuoView : InLibView
    {
    }
}
