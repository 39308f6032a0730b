/*
 * One payment line; 金额 and 优惠额 are stored separately, and nothing here computes or checks them.
 */
namespace Business
{
    /// <summary>
    /// 收付款明细：一种付款方式的金额
    /// </summary>
    public class ShouFuKuan_MingXi
    {
        public string 付款方式 { get; set; }
        public int 资产分类ID { get; set; }
        public decimal 金额 { get; set; }
        public decimal 优惠额 { get; set; }
        public bool 使用预付款 { get; set; }
    }
}
