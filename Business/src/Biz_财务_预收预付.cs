/*
 * Approves a customer's advance receipt. Zero operator or customer IDs, or null payment data,
 * return a message result without a request; otherwise all three values are sent to the server in
 * one request.
 */
namespace Business
{
    public class Biz_财务_预收预付
    {

        /// <summary>
        /// 顾客预收款审核
        /// </summary>
        /// <param name="操作员ID">操作员ID</param>
        /// <param name="顾客ID">顾客ID</param>
        /// <param name="审核收付款">收款信息</param>
        public BizResult<bool> 顾客预收_审核(int 操作员ID, int 顾客ID, YuShouFuKuan 审核收付款)
        {
            if (操作员ID == 0) { return new BizResult<bool>("操作员ID错误"); }
            if (顾客ID == 0) { return new BizResult<bool>("顾客ID错误"); }
            if (审核收付款 == null) { return new BizResult<bool>("收款信息为空"); }
            BizResult<bool> _biz = myNetwork.request_BizResult<bool>("customer_YuShou_ShenHe", "operatorID,shouKuanCanShu,customerID", 操作员ID, 审核收付款, 顾客ID);
            return _biz;
        }


    }
}
