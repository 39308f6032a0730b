using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using StockServer;
using Xunit;
using Xunit.Abstractions;

namespace Stock.Tests
{
    /// <summary>Stock jobs: stock-taking, loss and overflow slips, the stock query, stock warnings and the in/out/stock report.</summary>
    public class StockJobsTests : PhoneJob, IDisposable
    {
        readonly StockServerHost server;
        readonly JObject data;
        readonly ITestOutputHelper o;

        public StockJobsTests(ITestOutputHelper o) : this(StockServerHost.Start()) { this.o = o; }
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

        JArray T(string table) => (JArray)(data[table] ??= new JArray());

        void 商品(int id, string 品名, string 条码, decimal 零售价, decimal 预警下限 = 0) =>
            T("Goods").Add(new JObject { ["商品ID"] = id, ["品名"] = 品名, ["拼音码"] = "", ["条码"] = 条码, ["商家编码"] = "", ["规格"] = "", ["单位"] = "个",
                ["品牌"] = "", ["商品备注"] = "", ["分类编号"] = "", ["零售价"] = 零售价, ["预警下限"] = 预警下限 });

        void 库存(int 商品ID, int 仓库ID, decimal 进价, decimal 数量, string 批号 = "") =>
            T("NowLib").Add(new JObject { ["库存ID"] = T("NowLib").Count + 1, ["商品ID"] = 商品ID, ["仓库ID"] = 仓库ID, ["供应商ID"] = 0, ["批号"] = 批号,
                ["进价"] = 进价, ["数量"] = 数量, ["入库日期"] = DateTime.Now, ["有效期"] = DateTime.MinValue });

        decimal 库存数量(int 商品ID) => T("NowLib").Where(s => (int)s["商品ID"] == 商品ID).Sum(s => (decimal)s["数量"]);

        string D(params string[] commands) { foreach (var c in commands) { Do(c); o.WriteLine("> " + c); o.WriteLine(Screen); } return Screen; }

        [Fact]
        public void 库存盘点_CountedStockBecomesCountedQuantity()
        {
            商品(1, "可乐", "690001", 3m);
            商品(2, "雪碧", "690002", 3m);
            库存(1, 1, 2m, 10m);
            库存(2, 1, 2m, 4m);

            Do("tap 免费试用", "tab 开单", "tap 库存盘点", "tap 新增盘点");
            Assert.Contains("switch #sw_批号 off", Screen);
            Do("tap 确定", "row #ListView_Libs 总仓库");
            Assert.Contains("label \"总仓库\"", Screen);

            Do("type 品名/拼音码/条码 可乐", "tap 搜索商品", "type #entry_盘点数量 3", "tap 确定");
            Do("tap scanblue.png", "scan 690001");
            Assert.Contains("label \"可乐\"", Screen);
            Do("type #entry_盘点数量 2", "tap 确定", "tap 盘点详情");
            Assert.Contains("row 1: 品名:可乐 条码:690001 规格: 品牌: 盘点数量:5", Screen);

            Do("back", "tap 修正库存");
            Assert.Contains("row 1: 可乐 库存数量:10 盘点数量:5 差异数量:5", Screen);
            Do("tap 审核");
            Assert.Contains("page ModalPage/PanDianMangerView", Screen);
            Assert.DoesNotContain("row 1", Screen);
            Assert.Equal(5m, 库存数量(1));
            Assert.Equal(4m, 库存数量(2));
        }
    }
}
