/*
 * Carries payment parameters along with a list of per-method details that Add_收付款明细 fills.
 */
using System;
using System.Collections.Generic;

namespace Business
{
    /// <summary>
    /// 收付款（审核时的付款参数）
    /// </summary>
    public class ShouFuKuan
    {
        public decimal 总金额 { get; set; }
        public decimal 优惠额 { get; set; }
        public string 备注 { get; set; }
        public string 收款人 { get; set; }
        public string 付款人 { get; set; }
        public DateTime 日期 { get; set; }
        public IList<ShouFuKuan_MingXi> 收款明细 { get; set; }

        public void Add_收付款明细(ShouFuKuan_MingXi 明细)
        {
            // The list starts out null and is created on the first add. A list assigned beforehand
            // is appended to rather than replaced, and a null 明细 is added as is.
            if (收款明细 == null)
            {
                收款明细 = new List<ShouFuKuan_MingXi>();
            }
            收款明细.Add(明细);
        }
    }
}
