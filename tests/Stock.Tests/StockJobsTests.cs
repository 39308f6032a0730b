/*
 * UI tests for stock jobs: stock-taking, loss and overflow slips, the stock query, stock warnings
 * and the in/out/stock totals. As in the settings tests, each test starts its own StockServerHost
 * and works on its trial account data. Helpers write goods, stock batches and slip rows into that
 * data before the app is opened, and sum stock back out after approvals, so each test checks both
 * what the screen shows and what the server stored.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using StockServer;
using Xunit;

namespace Stock.Tests
{
    /// <summary>Stock jobs: stock-taking, loss and overflow slips, the stock query, stock warnings and the in/out/stock report.</summary>
    public class StockJobsTests : PhoneJob, IDisposable
    {
        readonly StockServerHost server;
        readonly JObject data;

        public StockJobsTests() : this(StockServerHost.Start()) { }
        StockJobsTests(StockServerHost server) : base(server.BaseUrl)
        {
            this.server = server;
            data = server.帐套数据("888888", "试用帐套");
        }

        void IDisposable.Dispose()
        {
            Dispose();
            server.Dispose();
        }

        /// <summary>
        /// Returns the named table, first storing an empty array under that name when it is
        /// missing, so seeding works for tables the data does not yet hold.
        /// </summary>
        JArray T(string table) => (JArray)(data[table] ??= new JArray());

        /// <summary>
        /// Fills every goods column, blank where unused, with 单位 fixed to 个 and 预警下限 defaulting to
        /// 0.
        /// </summary>
        void 商品(int id, string 品名, string 条码, decimal 零售价, decimal 预警下限 = 0) =>
            T("Goods").Add(new JObject { ["商品ID"] = id, ["品名"] = 品名, ["拼音码"] = "", ["条码"] = 条码, ["商家编码"] = "", ["规格"] = "", ["单位"] = "个",
                ["品牌"] = "", ["商品备注"] = "", ["分类编号"] = "", ["零售价"] = 零售价, ["预警下限"] = 预警下限 });

        /// <summary>
        /// 库存ID is the row count plus one at the call, so the first batch gets 1 and the second 2;
        /// 入库日期 is now and 有效期 is DateTime.MinValue.
        /// </summary>
        void 库存(int 商品ID, int 仓库ID, decimal 进价, decimal 数量, string 批号 = "") =>
            T("NowLib").Add(new JObject { ["库存ID"] = T("NowLib").Count + 1, ["商品ID"] = 商品ID, ["仓库ID"] = 仓库ID, ["供应商ID"] = 0, ["批号"] = 批号,
                ["进价"] = 进价, ["数量"] = 数量, ["入库日期"] = DateTime.Now, ["有效期"] = DateTime.MinValue });

        /// <summary>
        /// Sums 数量 over every stock row of the goods across warehouses and batches: batches of 10
        /// and 2 give 12, no rows give 0.
        /// </summary>
        decimal 库存数量(int 商品ID) => T("NowLib").Where(s => (int)s["商品ID"] == 商品ID).Sum(s => (decimal)s["数量"]);

        [Fact]
        public void 库存盘点_CountedStockBecomesCountedQuantity()
        {
            商品(1, "可乐", "690001", 3m);
            商品(2, "雪碧", "690002", 3m);
            库存(1, 1, 2m, 10m);
            库存(2, 1, 2m, 4m);

            // A new count starts with batch numbers switched off, then 总仓库 is chosen as its
            // warehouse.
            Do("tap 免费试用", "tab 开单", "tap 库存盘点", "tap 新增盘点");
            Assert.Contains("switch #sw_批号 off", Screen);
            Do("tap 确定", "row #ListView_Libs 总仓库");
            Assert.Contains("label \"总仓库\"", Screen);

            // Details before anything is counted only raise a toast.
            Assert.Contains("toast \"没有盘过点商品，不用查看\"", Do("tap 盘点详情"));

            // Closing the editor saves the count; counts saved later add to it.
            Do("type 品名/拼音码/条码 可乐", "tap 搜索商品", "type #entry_盘点数量 3", "tap 确定", "back");
            Assert.Contains("toast \"正在保存盘点信息...\"", Screen);
            // Reopening the count and scanning the barcode finds 可乐 again; details list just the
            // second count of 2.
            Do("row 1 1", "row #ListView_Libs 总仓库", "tap scanblue.png", "scan 690001");
            Assert.Contains("label \"可乐\"", Screen);
            Do("type #entry_盘点数量 2", "tap 确定", "tap 盘点详情");
            Assert.Contains("row 1: 品名:可乐 条码:690001 规格: 品牌: 盘点数量:2", Screen);

            Do("back", "tap 修正库存");
            // Counts add up: 3 + 2 = 5 against 10 in stock, a difference of 5; approving sets
            // stock to 5 while uncounted 雪碧 keeps its 4.
            Assert.Contains("row 1: 可乐 库存数量:10 盘点数量:5 差异数量:5", Screen);
            Do("tap 审核");
            Assert.Contains("page ModalPage/PanDianMangerView", Screen);
            Assert.DoesNotContain("row 1", Screen);
            Assert.Equal(5m, 库存数量(1));
            Assert.Equal(4m, 库存数量(2));
        }

        [Fact]
        public void 库存查询_PerGoodsWithComparisonTotalsAndRows()
        {
            商品(1, "可乐", "690001", 3m);
            商品(2, "雪碧", "690002", 4m);
            商品(3, "芬达", "690003", 5m);
            库存(1, 1, 2m, 10m, "A");
            库存(1, 1, 2.5m, 2m, "B");
            库存(2, 1, 3m, 1m);

            Do("tap 免费试用", "tab 查询", "tap 库存查询");
            // Stock is summed per goods across batches: 可乐 10 + 2 = 12 at retail 3 gives 36, 雪碧 1
            // × 4 = 4, and 芬达 has no stock row so is not listed.
            Assert.Contains("row 1: 可乐 单位:个 数量:12 零售额:36\nrow 2: 雪碧 单位:个 数量:1 零售额:4\n", Screen);
            Assert.DoesNotContain("芬达", Screen);

            // Filtering on quantity > 1 leaves only 可乐, and totals cover just that row: cost 10 ×
            // 2 + 2 × 2.5 = 25, retail 36.
            Do("tap liebiao.png", "tap 查询库存", "pick #picker_运算符 >", "type #entry_库存数量 1", "tap 查询");
            Assert.DoesNotContain("雪碧", Screen);
            Do("tap liebiao.png", "tap 合计信息");
            Assert.Contains("button \"零售总金额:36\"\n  button \"进价总金额:25\"\n  button \"总数量:12\"", Screen);

            // A goods row opens its batches with their own cost: 10 × 2 = 20 and 2 × 2.5 = 5.
            Do("back", "row 1 可乐");
            Assert.Contains("row 1: 可乐 仓库:总仓库 数量:10 批号:A 供应商: 进价:2 金额:20\nrow 2: 可乐 仓库:总仓库 数量:2 批号:B 供应商: 进价:2.5 金额:5", Screen);
        }

        [Fact]
        public void 库存预警_GoodsUnderTheirLimit()
        {
            // 可乐 holds 3 under its limit of 5 and 雪碧 holds 6 over its limit of 1, so one goods is
            // counted and listed.
            商品(1, "可乐", "690001", 3m, 预警下限: 5m);
            商品(2, "雪碧", "690002", 4m, 预警下限: 1m);
            库存(1, 1, 2m, 3m);
            库存(2, 1, 3m, 6m);

            Do("tap 免费试用");
            Assert.Contains("label \"1种商品低于预警库存\"", Screen);
            Do("tap 库存预警");
            Assert.Contains("row 1: 可乐 规格: 单位:个 品牌: 库存数量:3 预警下限:5", Screen);
            Assert.DoesNotContain("雪碧", Screen);
            Do("tap liebiao.png", "tap 合计信息");
            Assert.Contains("button \"总条数:1\"\n  button \"库存数量:3\"", Screen);

            // Tapping 规格 and 单位 in 自定义列 drops those columns from each row.
            Do("back", "tap liebiao.png", "tap 自定义列", "tap 规格", "tap 单位", "tap 确定");
            Assert.Contains("row 1: 可乐 品牌: 库存数量:3 预警下限:5", Screen);
        }

        [Fact]
        public void 进销存统计_FromApprovedSlips()
        {
            DateTime today = DateTime.Today;
            // Only 已入库 slips count, so the 草稿 slip of 500 is left out; the -20 不需要审核入库 slip shows
            // as 采购退货 20 and the 报损 slip of 6 as 报损报溢 -6.
            T("PiaoIn").Add(new JObject { ["入库票ID"] = 1, ["仓库ID"] = 1, ["入库方式"] = "采购", ["日期"] = today, ["票状态"] = "已入库", ["入库金额"] = 100m });
            T("PiaoIn").Add(new JObject { ["入库票ID"] = 2, ["仓库ID"] = 1, ["入库方式"] = "不需要审核入库", ["日期"] = today, ["票状态"] = "已入库", ["入库金额"] = -20m });
            T("PiaoIn").Add(new JObject { ["入库票ID"] = 3, ["仓库ID"] = 1, ["入库方式"] = "采购", ["日期"] = today, ["票状态"] = "草稿", ["入库金额"] = 500m });
            T("LossOverflow_Piao").Add(new JObject { ["入库票ID"] = 4, ["仓库ID"] = 1, ["入库方式"] = "报损", ["日期"] = today, ["票状态"] = "已入库", ["入库金额"] = 6m });
            // 销售出库 90 counts, the -10 销售退货 shows as 10, and the 70 sale two months back is outside
            // the period; cost 60 - 5 = 55, profit 30 - 5 = 25.
            T("PiaoOut").Add(new JObject { ["销售票ID"] = 1, ["仓库ID"] = 1, ["销售方式"] = "销售出库", ["日期"] = today, ["票状态"] = "已收款", ["销售金额"] = 90m });
            T("PiaoOut").Add(new JObject { ["销售票ID"] = 2, ["仓库ID"] = 1, ["销售方式"] = "销售退货", ["日期"] = today, ["票状态"] = "已收款", ["销售金额"] = -10m });
            T("PiaoOut").Add(new JObject { ["销售票ID"] = 3, ["仓库ID"] = 1, ["销售方式"] = "销售出库", ["日期"] = today.AddMonths(-2), ["票状态"] = "已收款", ["销售金额"] = 70m });
            T("ZhangOut").Add(new JObject { ["销售票ID"] = 1, ["成本金额"] = 60m, ["利润"] = 30m });
            T("ZhangOut").Add(new JObject { ["销售票ID"] = 2, ["成本金额"] = -5m, ["利润"] = -5m });

            Do("tap 免费试用", "tab 查询", "tap 进销存统计");
            Assert.Contains("label \"采购金额:100\"\nlabel \"采购退货:20\"\nlabel \"报损报溢:-6\"\nlabel \"调库金额:0\"\n"
                + "label \"销售金额:90\"\nlabel \"销售退货:10\"\nlabel \"成本金额:55\"\nlabel \"利润:25\"\n", Screen);

            ((JArray)data["OperatorRight"]["1"]).Where(r => (int)r == 304).ToList().ForEach(r => r.Remove());
            // With right 304 removed from operator 1, a fresh login shows the other totals but
            // hides cost and profit.
            Do("back", "tab 首页", "tap liebiao.png", "tap 退出登录", "tap 免费试用", "tab 查询", "tap 进销存统计");
            Assert.Contains("label \"销售退货:10\"", Screen);
            Assert.DoesNotContain("成本金额", Screen);
            Assert.DoesNotContain("利润", Screen);
        }

        [Fact]
        public void 报损单_ApprovedSlipTakesStockOut_DraftDeleted()
        {
            商品(1, "可乐", "690001", 3m);
            库存(1, 1, 2m, 10m);

            // Seeds an older draft 报损 slip with one line, giving a second draft to list and later
            // delete.
            T("LossOverflow_Piao").Add(new JObject { ["入库票ID"] = 50, ["仓库ID"] = 1, ["入库方式"] = "报损", ["日期"] = DateTime.Today, ["票号"] = "旧草稿",
                ["操作员"] = "管理员", ["品种数"] = 1, ["入库金额"] = 2m, ["票状态"] = "草稿" });
            T("LossOverflow_Zhang").Add(new JObject { ["入库帐ID"] = 1, ["入库票ID"] = 50, ["商品ID"] = 1, ["数量"] = 1m, ["进价"] = 2m, ["金额"] = 2m, ["批号"] = "" });

            // A new slip is saved as a draft on leaving its page.
            Do("tap 免费试用", "tab 开单", "tap 报损单", "tap 新增", "tap 添加商品", "type 名称/拼音码/条码 可乐", "tap 搜索", "row #lv_Goods 可乐");
            // Picking 可乐 fills the price from its stock batch, 2.
            Assert.Contains("entry #Entry_Money \"2.0\"", Screen);
            Do("type #Entry_Number 3", "tap 保存", "tap 选好了");
            // The line is 3 × 2 = 6.
            Assert.Contains("row 1: 可乐 数量:3 进价:2 金额:6", Screen);
            Do("back");
            // The new draft is listed first, with a 票号 starting 202, above the seeded draft.
            Assert.Contains("row 1: 仓库名称:总仓库 票号:202", Screen);
            Assert.Contains("row 2: 仓库名称:总仓库 票号:旧草稿", Screen);

            Do("row 1 1", "tap 审核");
            Assert.Contains("confirm \"\" \"确定审核吗?\"", Screen);
            Do("answer 确定");
            // Approving the 3-unit loss takes stock from 10 to 7 and moves the slip off the draft
            // list, leaving only the old draft.
            Assert.Equal(7m, 库存数量(1));
            Assert.Contains("row 1: 仓库名称:总仓库 票号:旧草稿", Screen);
            Assert.DoesNotContain("row 2", Screen);
            Assert.Contains("入库金额:6", Do("tap 审核单"));

            // Deleting the old draft leaves stock at 7.
            Do("tap 草稿单", "row 1 1", "tap liebiao.png", "tap 删除草稿票", "answer 确定");
            Assert.DoesNotContain("row 1", Screen);
            Assert.Equal(7m, 库存数量(1));

            // A refused approval keeps the draft open, and the approved slip's closed page no longer takes its lines.
            Do("tap 新增", "tap 添加商品", "type 名称/拼音码/条码 可乐", "tap 搜索", "row #lv_Goods 可乐", "type #Entry_Number 30", "tap 保存", "tap 选好了",
                "tap 审核", "answer 确定");
            // 30 exceeds the 7 in stock, so approval is refused and the edit page stays open,
            // where deleting the line brings 品种数 to 0.
            Assert.Contains("toast \"可乐库存不足\"", Screen);
            Assert.Contains("page ModalPage/EditLossView", Screen);
            Do("row 1 1", "tap 删除帐", "answer 确定");
            Assert.Contains("label \"品种数:0\"", Screen);
            Assert.DoesNotContain("只有草稿才允许删除", Screen);
        }

        [Fact]
        public void 报溢单_ApprovedSlipPutsStockIn()
        {
            商品(2, "雪碧", "690002", 4m);

            // Goods with no stock row get a blank one.
            Do("tap 免费试用", "tab 开单", "tap 报溢单", "tap 新增", "tap 添加商品", "type 名称/拼音码/条码 雪碧", "tap 搜索", "row #lv_Goods 雪碧");
            // 雪碧 has no stock row, so its price shows 0; a negative quantity is refused.
            Assert.Contains("entry #Entry_Money \"0\"", Screen);
            Assert.Contains("toast \"数量应大于零\"", Do("type #Entry_Number -1", "tap 保存"));
            Do("type #Entry_Number 4", "tap 保存", "tap 选好了");
            Assert.Contains("row 1: 雪碧 数量:4 进价:0 金额:0", Screen);
            // Once the slip is approved, 库存数量 finds the 4 units in stock for 雪碧.
            Do("tap 审核", "answer 确定", "tap 审核单");
            Assert.Contains("page ModalPage/ReportSpilloverView", Screen);
            Assert.Contains("品种数:1", Screen);
            Assert.Equal(4m, 库存数量(2));
        }
    }
}
