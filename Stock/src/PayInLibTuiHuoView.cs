namespace Stock
{
    /// <summary>
    /// 采购退货付款：采购付款的页面，绑定 PayInLibTuiHuoViewModel
    /// </summary>
    public class PayInLibTuiHuoView : PayInLibView
    {
    }
}
