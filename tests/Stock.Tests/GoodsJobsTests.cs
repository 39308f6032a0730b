/*
 * Drives the phone app through goods screens against a test stock server, covering the goods list,
 * the category tree, the global search and a barcode scan from home. Each test starts its own
 * server and seeds goods, brands, categories, customers or suppliers straight into the trial
 * account set's data through the 商品 helper or the tables. It then scripts taps and typing through
 * the PhoneJob base. The asserts check both the screen text and the rows the server stored, such
 * as a saved goods row's category code.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using StockServer;
using Xunit;

namespace Stock.Tests
{
    /// <summary>Goods master data, goods categories, the global search and scanning a barcode from home.</summary>
    public class GoodsJobsTests : PhoneJob, IDisposable
    {
        readonly StockServerHost server;
        readonly JObject data;

        public GoodsJobsTests() : this(StockServerHost.Start()) { }
        /// <summary>
        /// The server has to exist before the base constructor runs, because the base needs its
        /// BaseUrl, so the public constructor starts it and hands it to this private one to keep
        /// for Dispose.
        /// </summary>
        GoodsJobsTests(StockServerHost server) : base(server.BaseUrl)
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
        /// Adds a goods row with only the fields these tests rely on; retail price is always 3 and
        /// the goods are active unless stated.
        /// </summary>
        void 商品(int id, string 品名, string 条码 = "", string 品牌 = "", string 是否已停用 = "否") =>
            ((JArray)data["Goods"]).Add(new JObject { ["商品ID"] = id, ["品名"] = 品名, ["条码"] = 条码, ["品牌"] = 品牌, ["是否已停用"] = 是否已停用, ["零售价"] = 3m });

        [Fact]
        public void GoodsManager_NewAndEditedGoodsListed_UnitBrandCategoryChosen_Filters_EmptyNameRefused()
        {
            for (int i = 1; i <= 20; i++)
                商品(i, "饼干" + i, 品牌: "康师傅");
            // One brand and a two-level category, parent code 001 and child 001001, for the edit
            // page's pickers.
            data["SmallItems"] = new JArray(new JObject { ["MainID"] = 1, ["类型"] = "商品品牌", ["名称"] = "康师傅", ["序号"] = 0 });
            data["GoodsType"] = new JArray(new JObject { ["分类ID"] = 1, ["分类编号"] = "001", ["名称"] = "饮料" },
                new JObject { ["分类ID"] = 2, ["分类编号"] = "001001", ["名称"] = "碳酸饮料" });

            Do("tap 免费试用", "tab 资料", "tap 商品资料");
            Assert.Contains("page ModalPage/GoodsManagerView", Screen);
            Assert.Contains("row 20: 饼干20 品牌：康师傅", Screen);
            Assert.DoesNotContain("row 21:", Screen);
            商品(21, "饼干21", 品牌: "康师傅");
            // A row added after the list opened appears once the list is scrolled, so scrolling
            // asks the server again rather than showing only what was loaded first.
            Assert.Contains("row 21: 饼干21", Do("scroll #Goods_listView"));

            // Saving a new goods item with an empty name is refused with this toast.
            Do("tap jiahao.png", "tap 保存");
            Assert.Contains("toast \"品名为空\"", Screen);
            Do("type #entry_品名 可口可乐", "tap #btn_编辑单位", "tap 新建", "type #grid_Dialog 箱", "tap 保存");
            Assert.Contains("row 1: 箱", Screen);
            Do("back", "pick #Pikcer_单位 箱", "pick #Pikcer_品牌 康师傅", "tap 分类", "row #lv_上级分类 饮料", "row #lv_下级分类 碳酸饮料", "tap 确定");
            Assert.Contains("label \"碳酸饮料\"", Screen);
            Do("tap 保存", "type #SearchEntry 可口");
            Assert.Contains("row 1: 可口可乐 品牌：康师傅 单位：箱", Screen);
            // The goods row saved last carries the six-character code of the chosen child
            // category.
            Assert.Equal("001001", (string)data["Goods"].Last["分类编号"]);

            Do("row 1 可口可乐", "type #entry_品名 可口可乐330ml", "tap 显示更多信息", "toggle #Switch_已停用", "tap 保存");
            Assert.Contains("row 1: 可口可乐330ml 品牌：康师傅", Screen);

            // Clearing the search text first means only the shelf-status filter applies, so the
            // single disabled item is the only row.
            Do("type #SearchEntry ", "pick #Picker_下架状态 已下架", "tap 查询");
            Assert.Contains("row 1: 可口可乐330ml", Screen);
            Assert.DoesNotContain("row 2:", Screen);
            // Not-disabled plus the brand shows the 20 biscuits and hides the disabled cola.
            Do("pick #Picker_下架状态 未下架", "pick #Picker_品牌 康师傅", "tap 查询");
            Assert.Contains("row 20: 饼干20", Screen);
            Assert.DoesNotContain("可口可乐330ml", Screen);
        }

        [Fact]
        public void GoodsClass_TreeOf3And6CharCodes_AddEditChoose_Checks()
        {
            Do("tap 免费试用", "tab 资料", "tap 商品资料", "tap jiahao.png", "tap 分类");
            Assert.Contains("page ModalPage/SelectGoodsClassView", Screen);
            // With no categories saved, the picker opens with this toast, and both confirm and
            // edit are refused until one is selected.
            Assert.Contains("toast \"未能搜索到该商品分类。\"", Screen);
            Assert.Contains("toast \"请选择商品分类！\"", Do("tap 确定"));
            Assert.Contains("toast \"请选择要编辑的商品分类！\"", Do("tap pencil.png"));

            // A new top-level category gets a three-character code. Adding while a parent is
            // selected gives the child the parent's code plus three more, so the two become 001
            // and 001001.
            Do("tap jiahao.png", "type 请输入分类名称 饮料", "tap 保存", "row #lv_上级分类 饮料", "tap jiahao.png", "type 请输入分类名称 碳酸饮料", "tap 保存");
            Assert.Equal(new[] { "001 饮料", "001001 碳酸饮料" }, data["GoodsType"].Select(t => t["分类编号"] + " " + t["名称"]));

            // Renaming keeps the category's place; picking it and confirming returns to the goods
            // edit page with the new name shown.
            Do("row #lv_上级分类 饮料", "row #lv_下级分类 碳酸饮料", "tap pencil.png", "type 请输入分类名称 汽水", "tap 保存", "row #lv_上级分类 饮料");
            Assert.Contains("row 1: 汽水", Screen);
            Do("row #lv_下级分类 汽水", "tap 确定");
            Assert.Contains("page ModalPage/EditGoodsView", Screen);
            Assert.Contains("label \"汽水\"", Screen);
        }

        [Fact]
        public void QueryAll_KeywordFindsGoodsCustomersSuppliersByTab_GoodsOpens()
        {
            商品(1, "可口可乐", "6901234567890");
            商品(2, "饼干");
            ((JArray)data["Customer"]).Add(new JObject { ["顾客ID"] = 2, ["顾客名称"] = "可乐批发部", ["联系电话"] = "13900000001" });
            ((JArray)data["Supplier"]).Add(new JObject { ["供应商ID"] = 2, ["名称"] = "可乐饮料厂", ["联系电话"] = "13900000002" });

            // The keyword is matched against goods on the default goods tab; the biscuit row does
            // not match and stays out.
            Do("tap 免费试用", "tap whitequery.png", "type 品名/条码/拼音码 可乐", "tap query.png");
            Assert.Contains("page ModalPage/QueryAllView", Screen);
            Assert.Contains("row 1: 可口可乐 6901234567890", Screen);
            Assert.DoesNotContain("饼干", Screen);

            // Switching tab and searching again lists only matching customers, so the default
            // retail customer does not appear; the supplier tab works the same way.
            Do("tap 客户", "tap query.png");
            Assert.Contains("row 1: 可乐批发部 13900000001", Screen);
            Assert.DoesNotContain("零售顾客", Screen);
            Do("tap 供应商", "tap query.png");
            Assert.Contains("row 1: 可乐饮料厂 13900000002", Screen);
            Assert.DoesNotContain("默认供应商", Screen);

            // Tapping a goods result opens its edit page filled with that item.
            Do("tap 商品", "row #商品_Layout 可口可乐");
            Assert.Contains("page ModalPage/EditGoodsView", Screen);
            Assert.Contains("entry #entry_品名 \"可口可乐\"", Screen);
        }

        [Fact]
        public void ScanFromHome_OpensGoodsManagementSearchingTheBarcode()
        {
            商品(1, "可口可乐", "6901234567890");
            商品(2, "饼干", "6900000000001");

            Do("tap 免费试用", "tap scan.png");
            Assert.Contains("page CustomScanPage", Screen);
            // A scanned barcode opens the goods list with the code already in the search box,
            // showing only the matching item.
            Do("scan 6901234567890");
            Assert.Contains("page ModalPage/GoodsManagerView", Screen);
            Assert.Contains("entry #SearchEntry \"6901234567890\"", Screen);
            Assert.Contains("row 1: 可口可乐", Screen);
            Assert.DoesNotContain("饼干", Screen);
        }
    }
}
