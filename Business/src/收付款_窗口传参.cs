/*
 * Parameters passed to a receipt/payment window: display totals, the related party, and a list of
 * purchase/sales vouchers that is created on demand. Add票 creates the list on first use, and
 * Get_票数量 treats a null list as zero vouchers.
 */
using System.Collections.Generic;

namespace Business
{
    /// <summary>
    /// 收付款窗口传参
    /// </summary>
    public class 收付款_窗口传参
    {
        public decimal 总应收付金额 { get; set; }//用于显示

        public decimal 预收付金额 { get; set; }//用于默认使用预付款金额

        public int 关联单位ID { get; set; }

        public string 单位名称 { get; set; }//用于显示

        public IList<收付款_采购销售票> 票列表 { get; set; }

        public void Add票(收付款_采购销售票 票)
        {
            if (票列表==null)
            {
                票列表 = new List<收付款_采购销售票>();
            }

            票列表.Add(票);
        }

        public int Get_票数量()
        {
            if (票列表==null)
            {
                return 0;
            }

            return 票列表.Count;
        }
    }

    public class 收付款_采购销售票
    {
        public int 票ID { get; set; }
        public decimal 收付款金额 { get; set; }
    }
}
