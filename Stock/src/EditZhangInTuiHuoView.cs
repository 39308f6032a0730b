namespace Stock
{
    /// <summary>
    /// 采购退货帐：采购帐的编辑小窗口，绑定 EditZhangInTuiHuoViewModel
    /// </summary>
    public class EditZhangInTuiHuoView : EditZhangInView
    {
    }
}
