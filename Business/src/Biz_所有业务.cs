/*
 * Static readonly fields hold one instance of each business class, all created by the static
 * initializers on first use of this class and never replaced. The business classes shown keep no
 * instance fields, so sharing one instance carries no per-call state. Biz_操作员 keeps its permission
 * cache in static fields, so that cache is shared even with instances created elsewhere.
 */
namespace Business
{
    /// <summary>
    /// 所有业务类的实例
    /// </summary>
    public static class Biz_所有业务
    {
        public static readonly Biz_登录验证 sys_登录验证 = new Biz_登录验证();
        public static readonly Biz_初始化 sys_初始化 = new Biz_初始化();
        public static readonly Biz_忙状态 sys_忙状态 = new Biz_忙状态();
        public static readonly Biz_设置 sys_系统设置 = new Biz_设置();
        /// <summary>
        /// Permission checks through this instance read the static cache filled by
        /// Biz_操作员.SetOperatorRightsCache.
        /// </summary>
        public static readonly Biz_操作员 sys_操作员 = new Biz_操作员();

        public static readonly Biz_资料_仓库 doc_仓库 = new Biz_资料_仓库();
        public static readonly Biz_资料_供应商 doc_供应商 = new Biz_资料_供应商();
        public static readonly Biz_资料_顾客 doc_顾客 = new Biz_资料_顾客();
        public static readonly Biz_资料_商品 doc_商品 = new Biz_资料_商品();
        public static readonly Biz_资料_员工 doc_员工 = new Biz_资料_员工();
        public static readonly Biz_资料_小资料 doc_小资料 = new Biz_资料_小资料();

        public static readonly Biz_采购_查询 libIn_查询 = new Biz_采购_查询();
        public static readonly Biz_采购_编辑 libIn_编辑 = new Biz_采购_编辑();

        public static readonly Biz_销售_查询 libOut_查询 = new Biz_销售_查询();
        public static readonly Biz_销售_编辑 libOut_编辑 = new Biz_销售_编辑();
        public static readonly Biz_销售_订单 libOut_订单 = new Biz_销售_订单();

        public static readonly Biz_库存_查询 nowLib_查询 = new Biz_库存_查询();
        public static readonly Biz_库存_报损报溢 nowLib_报损报溢 = new Biz_库存_报损报溢();
        public static readonly Biz_库存_盘点 nowLib_盘点 = new Biz_库存_盘点();

        public static readonly Biz_财务_资金管理 finance_资金管理 = new Biz_财务_资金管理();
        public static readonly Biz_财务_应收应付 finance_应收应付 = new Biz_财务_应收应付();
        public static readonly Biz_财务_预收预付 finance_预收预付 = new Biz_财务_预收预付();

        public static readonly Biz_统计_综合查询 query_综合查询 = new Biz_统计_综合查询();

        /// <summary>
        /// Does only local parsing and makes no server requests.
        /// </summary>
        public static readonly Biz_基本数据 util_基本数据 = new Biz_基本数据();
    }
}
