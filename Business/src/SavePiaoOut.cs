/*
 * Plain header fields for saving a sale document, with no change notification. 仓库ID, 退入仓库ID and
 * 强制仓库ID are three separate warehouse IDs, and each is 0 when unset.
 */
using System;

namespace Business
{
    /// <summary>
    /// 保存销售票
    /// </summary>
    public class SavePiaoOut
    {
        public int 销售票ID { get; set; }
        public int 顾客ID { get; set; }
        public int 仓库ID { get; set; }
        public int 退入仓库ID { get; set; }
        public int 强制仓库ID { get; set; }
        public int 品种数 { get; set; }
        public string 销售方式 { get; set; }
        public string 操作员 { get; set; }
        public string 业务员 { get; set; }
        public string 备注 { get; set; }
        public DateTime 日期 { get; set; }
    }
}
