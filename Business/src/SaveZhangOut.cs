/*
 * Plain fields for saving one sale detail line. Each property has a same-named, same-typed
 * counterpart on ZhangOutQuery, so a line can be copied across by name.
 */
using System;

namespace Business
{
    /// <summary>
    /// 保存销售明细
    /// </summary>
    public class SaveZhangOut
    {
        public int 销售帐ID { get; set; }
        public int 商品ID { get; set; }
        public int 仓库ID { get; set; }
        public int 帐供应商ID { get; set; }
        /// <summary>
        /// An int rather than a bool, and nothing here limits its values.
        /// </summary>
        public int 赠品标志 { get; set; }
        public string 批号 { get; set; }
        public string 序列号 { get; set; }
        public string 帐备注 { get; set; }
        public DateTime 有效期 { get; set; }
        public decimal 进价 { get; set; }
        public decimal 卖价 { get; set; }
        public decimal 数量 { get; set; }
        public decimal 折扣 { get; set; }
        public decimal 销售金额 { get; set; }
        public decimal 成本金额 { get; set; }
        public decimal 利润 { get; set; }
    }
}
