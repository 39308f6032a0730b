/*
 * Plain holder for server-side system settings. It uses auto-properties with no change
 * notification, unlike the bindable records, so UI bindings do not refresh when a value is
 * changed.
 */
namespace Business
{
    /// <summary>
    /// 服务端的系统设置（不是Frame.global_Set）
    /// </summary>
    public class Global_Set
    {
        public bool is连锁模式 { get; set; }
        public bool is允许销售产生负库存 { get; set; }
        public bool is启用商品有效期 { get; set; }
        public bool is启用库存区分供应商 { get; set; }
        public bool is特价商品计算会员积分 { get; set; }
        public string 企业名称 { get; set; }
        public string 单品折扣与会员折扣 { get; set; }
        public string 售价方案 { get; set; }
        public string 成本核算方式 { get; set; }
        public int 售完X天不退货 { get; set; }
        public int 售完X天删除库存 { get; set; }
        public int 消费多少元获得1积分 { get; set; }
        public int 积分小数位数 { get; set; }
        public int 积分折现金 { get; set; }
    }
}
