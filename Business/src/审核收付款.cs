/*
 * Plain data for approving a receipt or payment: the counterparty, asset category, method, amounts
 * and the people involved. 票付款明细 splits the payment across single vouchers by ID, each with its
 * own paid amount and discount.
 */
using System;

namespace Business
{
    public class 审核收付款
    {
        public int 顾客或供应商ID { get; set; }
        public int 资产分类ID { get; set; }
        public string 付款方式 { get; set; }
        public bool 使用预付款 { get; set; }

        public string 顾客或供应商 { get; set; }
        public decimal 金额 { get; set; }
        public decimal 优惠额 { get; set; }

        public string 付款人 { get; set; }
        public string 收款人 { get; set; }

        public string 备注 { get; set; }
        public DateTime 日期 { get; set; }
        public 单票付款信息[] 票付款明细 { get; set; }
    }
    public class 单票付款信息
    {
        public int 票ID { get; set; }
        public decimal 付款额 { get; set; }
        public decimal 优惠额 { get; set; }
    }

}
