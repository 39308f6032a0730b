/*
 * Extends the payment parameters with sale-screen amounts and a check that they balance.
 */
namespace Business
{
    /// <summary>
    /// 销售收款
    /// -不绑定
    /// 仅用销售界面
    /// </summary>
    public class Sale_ShouKuan : ShouFuKuan
    {
        public decimal 应收金额 { get; set; }
        public decimal 收银 { get; set; }
        public decimal 找零 { get; set; }
        public decimal 欠款额 { get; set; }

        /// <summary>
        /// 收款总金额 + 优惠额 + 欠款额 必须等于应收金额
        /// </summary>
        public BizResult<bool> CheckMoney()
        {
            // Exact decimal comparison with no rounding tolerance: 总金额 90 + 优惠额 5 + 欠款额 5 matches
            // 应收金额 100, but 欠款额 4.99 fails. 收银 and 找零 play no part.
            if (总金额 + 优惠额 + 欠款额 != 应收金额)
            {
                return new BizResult<bool>("收款金额、优惠额与欠款额之和不等于应收金额");
            }
            return new BizResult<bool>("", true);
        }
    }
}
