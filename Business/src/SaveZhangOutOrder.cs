/*
 * Plain fields for saving one sales order line; 折扣 is stored as given, and no amount is computed
 * here.
 */
namespace Business
{
    /// <summary>
    /// 保存销售订单明细
    /// </summary>
    public class SaveZhangOutOrder
    {
        public int 订单帐ID { get; set; }
        public int 商品ID { get; set; }
        public decimal 售价 { get; set; }
        public decimal 数量 { get; set; }
        public decimal 折扣 { get; set; }
        public string 帐备注 { get; set; }
    }
}
