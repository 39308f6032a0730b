/*
 * Plain header fields for saving a sales order. Both dates are non-nullable, so an unassigned 交货日期
 * or 录入日期 is DateTime.MinValue.
 */
using System;

namespace Business
{
    /// <summary>
    /// 保存销售订单
    /// </summary>
    public class SavePiaoOutOrder
    {
        public int 订单票ID { get; set; }
        public int 顾客ID { get; set; }
        public int 品种数 { get; set; }
        public DateTime 交货日期 { get; set; }
        public DateTime 录入日期 { get; set; }
        public string 备注 { get; set; }
        public string 操作员 { get; set; }
        public string 经办人 { get; set; }
    }
}
