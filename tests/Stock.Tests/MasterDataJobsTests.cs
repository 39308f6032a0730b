/*
 * Drives the app through its master-data screens against a local server and checks the visible
 * screen text after each scripted step. Each test opens one tile on the 资料 tab through Open,
 * enters data, and asserts on Screen for rows, toasts, pickers and entries. The server started in
 * the constructor serves the whole test, and the inherited job is pointed at its base URL.
 * Disposal tears down the job first, then the server.
 */
using System;
using Newtonsoft.Json.Linq;
using StockServer;
using Xunit;

namespace Stock.Tests
{
    /// <summary>The 资料 tab's master data: customers, customer types, suppliers, warehouses, employees, categories, banks.</summary>
    public class MasterDataJobsTests : PhoneJob, IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance for every test, so each test gets its own freshly
        /// started server and data.
        /// </summary>
        readonly StockServerHost server;

        /// <summary>
        /// The server is started before the base constructor runs, because the base constructor
        /// needs the server's URL.
        /// </summary>
        public MasterDataJobsTests() : this(StockServerHost.Start()) { }
        MasterDataJobsTests(StockServerHost server) : base(server.BaseUrl) { this.server = server; }

        void IDisposable.Dispose()
        {
            Dispose();
            server.Dispose();
        }

        /// <summary>
        /// Every test enters through the trial login, then the 资料 tab, then the named tile.
        /// </summary>
        string Open(string tile) => Do("tap 免费试用", "tab 资料", "tap " + tile);

        [Fact]
        public void Customers_AddWithOpeningAmount_Search_Edit()
        {
            Open("顾客资料");
            Assert.Contains("row 1: 零售顾客", Screen);

            Do("tap jiahao.png", "tap 保存");
            Assert.Contains("toast \"顾客名称为空\"", Screen);
            // An opening amount of 50 must show as 应收额 50 with 预收款 0 on the new row.
            Do("type 顾客名称 张三", "type 期初应收额 50", "type 联系电话 13800000001", "pick #Picker_默认付款方式 现金", "tap 保存");
            Assert.Contains("row 2: 张三 应收额：50 预收款：0 顾客类型：普通顾客 联系电话：13800000001", Screen);

            Do("type #SearchEntry 张三");
            Assert.DoesNotContain("零售顾客", Screen);
            Do("row 1 张三");
            Assert.Contains("entry \"ZS\" (拼音码)", Screen);
            Assert.Contains("picker #Picker_默认付款方式 \"现金\"", Screen);
        }

        [Fact]
        public void CustomerTypes_AddWithDiscount_TypeInUseStays_ListRefreshedOnClose()
        {
            Open("顾客类型");
            // A discount of 150 is rejected with a toast and the entry is reset to 100, so the
            // highest discount allowed is 100.
            Do("tap 新增", "type #Entry_折扣 150");
            Assert.Contains("toast \"折扣不能大于100%\"", Screen);
            Assert.Contains("entry #Entry_折扣 \"100\"", Screen);
            Do("type #Entry_类型名称 会员", "type #Entry_折扣 90", "tap 保存");
            // An entered discount of 90 is listed as the fraction 0.9.
            Assert.Contains("row 2: 会员 折扣：0.9", Screen);

            Do("row 1 普通顾客", "tap 删除", "answer 确认");
            Assert.Contains("toast \"该类型下还有顾客，不能删除\"", Screen);

            // Going back twice and reopening 顾客资料 checks that the type picker now lists the new 会员
            // type.
            Do("back", "back", "tap 顾客资料");
            Assert.Contains("picker #picker_顾客类型 \"全部\" [全部|普通顾客|会员]", Screen);
        }

        [Fact]
        public void Suppliers_NameRequired_DuplicateNameKeepsDiscount_CategoryAndPaymentMethod_SavedAndDeleted_CodeButtonOffline()
        {
            Open("供应商资料");
            Do("tap jiahao.png", "tap 保存");
            Assert.Contains("toast \"请输入供应商名称\"", Screen);
            Assert.Contains("picker #Picker_默认付款方式 \"\" [现金|(供应商预付款)|(全额欠款)]", Screen);

            Do("tap 编辑", "tap 新建", "type #Entry_名称 食品", "tap 保存", "back");
            // The name repeats the existing 默认供应商 row, so saving fails and the entered discount of
            // 95 must survive the failed save.
            Do("type 名称 默认供应商", "type 采购折扣 95", "pick #Picker_默认付款方式 (全额欠款)", "pick #Picker_供应商分类 食品", "tap 保存");
            Assert.Contains("toast \"供应商名称已存在\"", Screen);
            Assert.Contains("entry \"95\" (采购折扣)", Screen);
            Do("type 名称 华联超市", "tap 生成", "tap 保存");
            Assert.Contains("row 2: 华联超市", Screen);

            Do("row 1 华联超市");
            Assert.Contains("entry \"HLCS\" (拼音码)", Screen);
            Assert.Contains("entry \"95\" (采购折扣)", Screen);
            Assert.Contains("picker #Picker_供应商分类 \"食品\"", Screen);
            Assert.Contains("picker #Picker_默认付款方式 \"(全额欠款)\"", Screen);

            Do("tap liebiao.png", "tap 删除供应商");
            Assert.DoesNotContain("华联超市", Screen);

            // The server is stopped mid-test so that the code button's request fails, and the app
            // must show a network toast instead of crashing.
            server.Dispose();
            Do("tap jiahao.png", "type 名称 华联超市", "tap 生成");
            Assert.Contains("toast \"网络请求失败", Screen);
            Assert.DoesNotContain("crash", Screen);
        }

        [Fact]
        public void Warehouses_AddStopDelete_OneWithStockStays()
        {
            ((JArray)server.帐套数据("888888", "试用帐套")["NowLib"]).Add(new JObject { ["库存ID"] = 1, ["商品ID"] = 1, ["仓库ID"] = 1, ["数量"] = 3m });
            Open("仓库资料");
            Do("tap jiahao.png", "type 仓库名称 二号仓", "tap 保存");
            Assert.Contains("row 2: 二号仓 已停用:否", Screen);

            Do("row 1 二号仓", "toggle #Switch_已停用", "tap 保存");
            Assert.DoesNotContain("二号仓", Screen);
            // Stopped warehouses leave the default list and are found only with the 报废 filter.
            Do("pick #Picker_是否停用 报废", "tap 查询");
            Assert.Contains("row 1: 二号仓 已停用:是", Screen);
            Do("row 1 二号仓", "tap 删除");
            Assert.DoesNotContain("二号仓", Screen);

            Do("pick #Picker_是否停用 仓库中", "tap 查询", "row 1 总仓库", "tap 删除");
            Assert.Contains("toast \"该仓库还有库存，不能删除\"", Screen);
        }

        [Fact]
        public void Employees_AddStorekeeper_ListedByKind()
        {
            Open("员工资料");
            Do("tap 新增员工资料", "type 姓名 李四", "pick #Picker_性别 女", "type 联系电话 139", "toggle #Switch_库管员", "tap 保存");
            Assert.Contains("row 2: 李四 职务： 联系电话：139 是否为采购员：否 是否为业务员：否", Screen);

            // A new employee marked only as storekeeper must not appear under the 采购员 filter.
            Do("pick #Picker_员工类别 采购员");
            Assert.DoesNotContain("李四", Screen);
            Do("pick #Picker_员工类别 库管员", "row 1 李四");
            Assert.Contains("picker #Picker_性别 \"女\"", Screen);
            Assert.Contains("switch #Switch_库管员 on", Screen);
        }

        [Fact]
        public void Categories_AddIncome_ExpenseApart_DeleteConfirmed()
        {
            Open("经营分类");
            Do("tap liebiao.png", "tap 新建经营分类", "type 名称 房租", "toggle #Switch_是否统计为费用", "tap 保存");
            Assert.Contains("toast \"保存成功\"", Screen);
            Assert.Contains("row 1: 房租 统计为费用：是", Screen);

            // The new category must appear under 收入 but not under 支出.
            Do("tap 支出");
            Assert.DoesNotContain("房租", Screen);
            Do("tap 收入", "row 1 房租", "tap 删除");
            Assert.Contains("confirm \"提示\" \"确认删除此经营分类吗?\"", Screen);
            Do("answer 确认");
            Assert.Contains("toast \"删除成功\"", Screen);
            Assert.DoesNotContain("row 1", Screen);
        }

        [Fact]
        public void Banks_NameRequired_AddStopDelete()
        {
            Open("银行设置");
            Do("tap 新增", "tap 保存");
            Assert.Contains("toast \"名称为空\"", Screen);
            Do("type 名称 工商银行", "tap 保存");
            Assert.Contains("row 1: 工商银行 余额：0", Screen);

            Do("row 1 工商银行", "toggle #Switch_停用", "tap 保存");
            Assert.Contains("row 1: 工商银行 余额：0 停用", Screen);
            Do("row 1 工商银行", "tap 删除");
            Assert.DoesNotContain("工商银行", Screen);
        }
    }
}
