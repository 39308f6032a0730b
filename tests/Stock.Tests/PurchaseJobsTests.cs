/*
 * Drives purchase-in, purchase-return and the two purchase queries through the App against a
 * StockServerHost whose trial account set gains the goods 可乐. Tests either build slips through the
 * screens and then read stock, supplier debt, slips and the asset rows straight from the server's
 * JSON, or put approved slips into that JSON first and check the query screens. 另一台机器打开 posts
 * directly to the server as a second device to hold a slip's lock. The helpers 采购票 and 已审核的采购票
 * build slip and line rows with matching IDs.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using StockServer;
using Xunit;

namespace Stock.Tests
{
    /// <summary>Purchase in, purchase return, the purchase slip query and the purchase line query.</summary>
    public class PurchaseJobsTests : PhoneJob, IDisposable
    {
        readonly StockServerHost server;
        readonly JObject data;

        public PurchaseJobsTests() : this(StockServerHost.Start()) { }
        PurchaseJobsTests(StockServerHost server) : base(server.BaseUrl)
        {
            this.server = server;
            // 可乐's barcode and default cost of 2.5 are what the scan step and the cost-entry check
            // below rely on.
            data = server.帐套数据("888888", "试用帐套");
            ((JArray)data["Goods"]).Add(new JObject { ["商品ID"] = 1, ["品名"] = "可乐", ["条码"] = "6901234567890", ["默认进价"] = 2.5m, ["是否已停用"] = "否" });
        }

        void IDisposable.Dispose()
        {
            Dispose();
            server.Dispose();
        }

        /// <summary>
        /// The first supplier row; tests read its 应付额 and change its defaults before the App runs.
        /// </summary>
        JToken 供应商 => data["Supplier"][0];
        /// <summary>
        /// Sums 数量 over every NowLib row of the goods in warehouse 1, so several batches of one
        /// item add up.
        /// </summary>
        decimal 库存(int 商品ID) => data["NowLib"].Where(s => (int)s["商品ID"] == 商品ID && (int)s["仓库ID"] == 1).Sum(s => (decimal)s["数量"]);

        /// <summary>Another machine (本机号 99) holds the busy lock of a slip, as its own login and set_piao would.</summary>
        void 另一台机器打开(int 入库票ID)
        {
            // Acts as a second device that logs in and opens the given slip, so the App's own
            // attempt to open it meets the lock.
            using var http = new HttpClient();
            // Sends the JSON body with the card, hardware, token and URL-escaped account-set
            // headers, then returns the reply's Result_Data; the read blocks on .Result.
            JToken Post(string method, JObject body, string token)
            {
                var request = new HttpRequestMessage(HttpMethod.Post, server.BaseUrl + "/" + method) { Content = new StringContent(body.ToString(), Encoding.UTF8, "application/json") };
                foreach (var (name, value) in new[] { ("X-CardNo", "888888"), ("X-HardwareNo", "another"), ("X-Token", token), ("X-ZhangTao", Uri.EscapeDataString("试用帐套")) })
                    request.Headers.Add(name, value);
                return JObject.Parse(http.Send(request).Content.ReadAsStringAsync().Result)["Result_Data"];
            }
            // Logs in with an empty token; the safetyPassword from the reply becomes the token for
            // the next call.
            string token = (string)Post("get_init_cache_by_cardName", new JObject { ["cardName"] = "888888", ["cardPwd"] = "888888", ["zhangTao"] = "试用帐套" }, "")["safetyPassword"];
            // set_piao with bjh 99 marks the slip as opened by machine 99, and the server must
            // answer true for the test to go on.
            Assert.True((bool)Post("set_piao", new JObject { ["piaoID"] = 入库票ID, ["piaoleixing"] = "采购入库", ["bjh"] = 99 }, token));
        }

        /// <summary>
        /// Builds an approved slip that is paid in full except for 1. For example, 4 × 2.5 gives
        /// 入库金额 10, 付款额 9 and 欠款额 1.
        /// </summary>
        JObject 采购票(int id, string 方式, string 日期, decimal 数量, decimal 进价) =>
            new JObject
            {
                ["入库票ID"] = id, ["供应商ID"] = 1, ["仓库ID"] = 1, ["入库方式"] = 方式, ["日期"] = DateTime.Parse(日期), ["票号"] = "CG" + id, ["操作员"] = "管理员",
                ["采购员"] = "默认员工", ["品种数"] = 1, ["入库金额"] = 数量 * 进价, ["付款方式"] = "现金", ["付款额"] = 数量 * 进价 - 1, ["欠款额"] = 1m, ["优惠额"] = 0m, ["票状态"] = "已入库",
            };

        /// <summary>
        /// Creates PiaoIn and ZhangIn if they are missing, then adds one slip and one line for each
        /// tuple, using the same ID for the slip, the line and the slip reference.
        /// </summary>
        void 已审核的采购票(params (int id, string 方式, string 日期, decimal 数量, decimal 进价, int 商品ID)[] slips)
        {
            foreach (var (id, 方式, 日期, 数量, 进价, 商品ID) in slips)
            {
                ((JArray)(data["PiaoIn"] ??= new JArray())).Add(采购票(id, 方式, 日期, 数量, 进价));
                ((JArray)(data["ZhangIn"] ??= new JArray())).Add(new JObject { ["入库帐ID"] = id, ["入库票ID"] = id, ["商品ID"] = 商品ID, ["数量"] = 数量, ["进价"] = 进价, ["金额"] = 数量 * 进价, ["批号"] = "", ["有效期"] = DateTime.MinValue, ["帐备注"] = "" });
            }
        }

        [Fact]
        public void PurchaseIn_DraftKeptOnClose_ApprovedWithPartPayment_StockAndPayableRise_LockedSlipRefused()
        {
            Do("tap 免费试用", "tab 开单", "tap 采购入库", "tap 新增");
            Assert.Contains("page ModalPage/EditPiaoView", Screen);
            Assert.Contains("label \"默认供应商\"", Screen);

            // Scanning the barcode finds 可乐 and fills its default cost of 2.5.
            Do("tap 添加商品", "tap scan.png", "scan 6901234567890", "tap 可乐");
            Assert.Contains("entry #Entry_进价 \"2.5\"", Screen);
            Do("type #Entry_数量 4", "tap 保存", "tap 选好了");
            Assert.Contains("row 1: 可乐 4 × 2.5 = 10", Screen);

            // Leaving the editor keeps the slip on the server as a draft whose number is CG, then
            // today's date, then 001.
            Do("back");
            Assert.Contains("row 1: 默认供应商 票号:CG" + DateTime.Today.ToString("yyyyMMdd") + "001", Screen);
            Assert.Equal("草稿", (string)data["PiaoIn"][0]["票状态"]);

            Do("row 1 默认供应商", "tap 审核收款");
            Assert.Contains("picker #Picker_付款方式 \"现金\" [现金|(供应商预付款)|(全额欠款)]", Screen);
            // Paying 6 of the 10 in cash gives stock of 4 and leaves 4 owed on both the supplier
            // and the slip, while the first Finance_ZiChan row falls by 6.
            Do("type #Entry_付款金额 6", "tap 审核", "answer 确认");
            Assert.Contains("toast \"审核采购票成功\"", Screen);
            Assert.Equal(4m, 库存(1));
            Assert.Equal(4m, (decimal)供应商["应付额"]);
            Assert.Equal(4m, (decimal)data["PiaoIn"][0]["欠款额"]);
            Assert.Equal(-6m, (decimal)data["Finance_ZiChan"][0]["金额"]);

            // With the slip held by machine 99, reopening it from the approved list is refused and
            // the list screen stays.
            另一台机器打开((int)data["PiaoIn"][0]["入库票ID"]);
            Do("tap 审核单", "row 1 默认供应商");
            Assert.Contains("toast \"这张票已经被别人打开\"", Screen);
            Assert.Contains("page ModalPage/InLibView", Screen);
        }

        [Fact]
        public void PurchaseReturn_FromTheChosenStockRow_NegativeQuantity_SupplierDefaultFullDebt_OwedLessToSupplier_StockFalls()
        {
            // 默认资产分类ID of -1 makes this supplier's payment method default to (全额欠款), as the picker
            // check below shows. NowLib gets two batches of 可乐 in warehouse 1: B1 with 10 at cost
            // 2, and B2 with 5 at cost 3.
            供应商["默认资产分类ID"] = -1;
            ((JArray)data["NowLib"]).Add(new JObject { ["库存ID"] = 1, ["商品ID"] = 1, ["仓库ID"] = 1, ["供应商ID"] = 0, ["批号"] = "B1", ["进价"] = 2m, ["数量"] = 10m });
            ((JArray)data["NowLib"]).Add(new JObject { ["库存ID"] = 2, ["商品ID"] = 1, ["仓库ID"] = 1, ["供应商ID"] = 0, ["批号"] = "B2", ["进价"] = 3m, ["数量"] = 5m });
            Do("tap 免费试用", "tab 开单", "tap 采购退货");
            Assert.Contains("page ModalPage/InLibTuiHuoView", Screen);

            Do("tap 新增", "tap 添加商品", "tap 搜索", "tap 可乐");
            Assert.Contains("row 2: 总仓库 批号:B2 数量:5 进价:3", Screen);
            // Choosing the B1 row fills in its batch and its cost of 2, so a return of 3 shows as
            // -3 × 2 = -6.
            Do("row #lv_库存 B1");
            Assert.Contains("entry #Entry_批号 \"B1\"", Screen);
            Do("type #Entry_数量 3", "tap 保存", "tap 选好了");
            Assert.Contains("row 1: 可乐 -3 × 2 = -6", Screen);

            Do("tap 审核收款");
            Assert.Contains("picker #Picker_付款方式 \"(全额欠款)\"", Screen);
            Do("tap 审核", "answer 确认");
            Assert.Contains("toast \"审核采购票成功\"", Screen);
            // Only B1 falls (10 − 3 = 7) while B2 stays at 5, and the full-debt return brings the
            // supplier's 应付额 to -6.
            Assert.Equal(7m, (decimal)data["NowLib"][0]["数量"]);
            Assert.Equal(5m, (decimal)data["NowLib"][1]["数量"]);
            Assert.Equal(-6m, (decimal)供应商["应付额"]);
            Assert.Equal("采购退货", (string)data["PiaoIn"][0]["入库方式"]);

            Do("tap 审核单");
            Assert.Contains("入库金额:-6", Screen);

            // Opens a new return and adds one 可乐 line from B1 without typing a quantity.
            string 新退货() => Do("tap 新增", "tap 添加商品", "tap 搜索", "tap 可乐", "row #lv_库存 B1", "tap 保存", "tap 选好了");
            Do("tap 草稿单");
            新退货();
            // The first new return is deleted from the draft list; the second is approved without
            // the drafts-only refusal, and the approved list gains a second row.
            Do("back", "row 1 默认供应商", "tap liebiao.png", "tap 删除草稿票", "answer 确认");
            新退货();
            Do("tap 审核收款", "tap 审核", "answer 确认");
            Assert.Contains("toast \"审核采购票成功\"", Screen);
            Assert.DoesNotContain("只有草稿才允许审核", Screen);
            Assert.Contains("row 2:", Do("tap 审核单"));
        }

        [Fact]
        public void PurchaseSlipQuery_SlipsOfTheRangeAndWay_Totals_Columns_Details()
        {
            string today = DateTime.Today.ToString("yyyy-MM-dd"), old = DateTime.Today.AddDays(-30).ToString("yyyy-MM-dd");
            // Slips 1 and 2 are dated today and slip 3 is 30 days old. Only CG1 is listed, so the
            // return CG2 and the old CG3 are both filtered out.
            已审核的采购票((1, "采购入库", today, 4m, 2.5m, 1), (2, "采购退货", today, -1m, 2.5m, 1), (3, "采购入库", old, 9m, 1m, 1));
            Do("tap 免费试用", "tab 查询", "tap 采购单查询");
            Assert.Contains("row 1: 默认供应商 日期：" + today + " 票号：CG1", Screen);
            Assert.DoesNotContain("CG2", Screen);
            Assert.DoesNotContain("CG3", Screen);

            Do("tap liebiao.png", "tap 合计信息");
            // The totals come from CG1 alone: 4 × 2.5 = 10, with 1 owed and 9 paid.
            Assert.Contains("button \"入库总金额:10\"\n  button \"总欠款额:1\"\n  button \"优惠总金额:0\"\n  button \"付款总额:9\"", Screen);
            Do("back", "tap liebiao.png", "tap 自定义列");
            Assert.Contains("label \"仓库\"\n  button \"确定\"", Screen);
            Do("back", "row 1 CG1");
            Assert.Contains("page ModalPage/QueryPiaoInDetialView", Screen);
            Assert.Contains("row 1: 可乐 单位： 数量：4 进价：2.5 金额：10", Screen);
        }

        [Fact]
        public void PurchaseLineQuery_LinesSummedPerGoods_Totals_Details()
        {
            ((JArray)data["Goods"]).Add(new JObject { ["商品ID"] = 2, ["品名"] = "雪碧", ["是否已停用"] = "否" });
            string today = DateTime.Today.ToString("yyyy-MM-dd");
            // 可乐 sums to 4 × 2.5 + 6 × 2 = 22 over 10 units, and 雪碧 to 5 × 3 = 15, so the totals
            // are 15 units and 37.
            已审核的采购票((1, "采购入库", today, 4m, 2.5m, 1), (2, "采购入库", today, 6m, 2m, 1), (3, "采购入库", today, 5m, 3m, 2));
            Do("tap 免费试用", "tab 查询", "tap 采购明细查询");
            Assert.Contains("row 1: 可乐  (总仓库) 单位： 品牌： 数量：10 金额：22", Screen);
            Assert.Contains("row 2: 雪碧  (总仓库) 单位： 品牌： 数量：5 金额：15", Screen);

            Do("tap liebiao.png", "tap 合计信息");
            Assert.Contains("button \"总数量15\"\n  button \"总金额37\"", Screen);
            Do("back", "row 1 可乐");
            Assert.Contains("page ModalPage/QueryZhangInDetialView", Screen);
            // The goods detail lists CG2 before CG1.
            Assert.Contains("row 1: 可乐 票号：CG2", Screen);
            Assert.Contains("row 2: 可乐 票号：CG1 日期：" + today + " 数量：4 单位： 进价：2.5 金额：10", Screen);
        }

        [Fact]
        public void PurchaseChecks_NoSupplier_NegativePrice_PaymentAboveOwed_EmptyDraftRemoved_SupplierDefaultFullDebt_MenuDelete()
        {
            // With no default supplier, a new slip has none, so adding goods is refused until one
            // is chosen.
            供应商["默认供应商"] = 0;
            Do("tap 免费试用", "tab 开单", "tap 采购入库", "tap 新增", "tap 添加商品");
            Assert.Contains("toast \"请选择供应商\"", Screen);
            Do("tap 选择供应商", "tap 搜索", "row #lv_Supplier 默认供应商", "tap 添加商品", "tap 搜索", "tap 可乐", "type #Entry_进价 -1", "tap 保存");
            Assert.Contains("toast \"进价不能小于零\"", Screen);
            // The line is 2, and paying 9 against it is refused.
            Do("type #Entry_进价 2", "tap 保存", "tap 选好了", "tap 审核收款", "type #Entry_付款金额 9", "tap 审核");
            Assert.Contains("toast \"付款金额应小于应付金额\"", Screen);
            // Paying 1 out of the supplier's prepayment is refused as not enough.
            Do("pick #Picker_付款方式 (供应商预付款)", "type #Entry_付款金额 1", "tap 审核");
            Assert.Contains("toast \"供应商预付款金额不足\"", Screen);

            // Backing out of both screens leaves a single draft on the server.
            Do("back", "back");
            Assert.Equal("草稿", (string)data["PiaoIn"].Single()["票状态"]);
            // Deleting the draft's only line and leaving removes the empty draft together with its
            // lines.
            Do("row 1 默认供应商", "tap 可乐", "tap 删除帐", "answer 确定", "back");
            Assert.Empty(data["PiaoIn"]);
            Assert.Empty(data["ZhangIn"]);

            // Once the default supplier is restored with full-debt payment, approving a slip of 2
            // leaves 2 owed and the first asset row at 0.
            供应商["默认供应商"] = 1;
            供应商["默认资产分类ID"] = -1;
            Do("tap 新增", "tap 添加商品", "tap 搜索", "tap 可乐", "type #Entry_进价 2", "tap 保存", "tap 选好了", "tap 审核收款");
            Assert.Contains("picker #Picker_付款方式 \"(全额欠款)\"", Screen);
            Do("tap 审核", "answer 确认");
            Assert.Contains("toast \"审核采购票成功\"", Screen);
            Assert.Equal((2m, 0m), ((decimal)供应商["应付额"], (decimal)data["Finance_ZiChan"][0]["金额"]));

            // A draft deleted from the menu leaves only the approved slip on the server and an
            // empty draft list.
            Do("tap 新增", "tap 添加商品", "tap 搜索", "tap 可乐", "tap 保存", "tap 选好了", "back", "row 1 默认供应商", "tap liebiao.png", "tap 删除草稿票", "answer 确认");
            Assert.Equal("已入库", (string)data["PiaoIn"].Single()["票状态"]);
            Assert.DoesNotContain("row 1:", Screen);
            Do("tap 新增", "tap 添加商品", "tap 搜索", "tap 可乐", "tap 保存", "tap 选好了", "tap 审核收款", "tap 审核", "answer 确认");
            Assert.Contains("toast \"审核采购票成功\"", Screen);
            Assert.DoesNotContain("只有草稿才允许审核", Screen);
            Assert.Contains("row 2:", Do("tap 审核单"));
        }
    }
}
