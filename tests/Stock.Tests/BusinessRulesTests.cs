/*
 * Gives Biz calls bad arguments (empty text, a zero ID, DateTime.MinValue as a date, null or empty
 * payment data) and compares the ErrorMessage each one returns with an expected text, character
 * for character. Save calls that lack a slip or its lines must instead throw a plain Exception
 * carrying that text. Case pairs each text with a delegate, so each call runs only inside its
 * test. The two facts change myNetwork's shared request settings and STOCK_INIT_URL, so each fact
 * saves them first and restores them in finally.
 */
using Business;
using J_SQLHelper;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace Stock.Tests
{
    /// <summary>
    /// The checks the Biz classes make before they call the server: a refused call answers with its
    /// own message. No server runs here, so a call that went out would answer "网络请求失败…" instead.
    /// </summary>
    public class BusinessRulesTests
    {
        /// <summary>
        /// Adds one empty ShouFuKuan_MingXi and returns the same object, so a case gets past the
        /// check on the details and reaches the next check. For 顾客应收审核, an empty YingShouFuKuan
        /// expects 没有付款方式, while one with a detail expects 没有收款票信息. The generic type keeps the
        /// caller's subclass, so the result still fits the parameter it is passed to.
        /// </summary>
        static T 有收款明细<T>(T data) where T : ShouFuKuan
        {
            data.Add_收付款明细(new ShouFuKuan_MingXi());
            return data;
        }

        /// <summary>
        /// Each row blanks one string and fills the rest, so the message names that argument; the
        /// 注册卡号 rows show its argument order as code, password, phone. The same text can appear on
        /// two rows, as 手机号为空 does for two different calls.
        /// </summary>
        public static IEnumerable<object[]> 空的文字 => new[]
        {
            Case("卡号为空", () => Biz_所有业务.sys_登录验证.get_帐套缓存("", "pwd", "", "3.63", "hw").ErrorMessage),
            Case("卡号密码为空", () => Biz_所有业务.sys_登录验证.get_帐套缓存("13800000000", "", "", "3.63", "hw").ErrorMessage),
            Case("软件版本为空", () => Biz_所有业务.sys_登录验证.get_帐套缓存("13800000000", "pwd", "", "", "hw").ErrorMessage),
            Case("硬件标识为空", () => Biz_所有业务.sys_登录验证.get_帐套缓存("13800000000", "pwd", "", "3.63", "").ErrorMessage),
            Case("手机号为空", () => Biz_所有业务.sys_登录验证.获取验证码("").ErrorMessage),
            Case("验证码为空", () => Biz_所有业务.sys_登录验证.注册卡号("", "pwd", "13800000000").ErrorMessage),
            Case("密码为空", () => Biz_所有业务.sys_登录验证.注册卡号("1234", "", "13800000000").ErrorMessage),
            Case("手机号为空", () => Biz_所有业务.sys_登录验证.注册卡号("1234", "pwd", "").ErrorMessage),
            Case("软件标识为空", () => Biz_所有业务.sys_初始化.get_APP实始化参数("", "3.63").ErrorMessage),
            Case("软件版本号为空", () => Biz_所有业务.sys_初始化.get_APP实始化参数("sg", "").ErrorMessage),
        };

        /// <summary>
        /// Zero stands for a missing ID or machine number. Where a call takes two, one row zeroes
        /// the first and another row the second: Set_顾客忙状态(预收, 0, 1) expects 本机号为空, and (预收, 1, 0)
        /// expects 关联单位ID为空. 月销售统计_查询 with year 0 expects 统计年为空, and with year 2024 and month 0
        /// expects 统计月为空. The wording (为空, 错误, 为零) differs from call to call.
        /// </summary>
        public static IEnumerable<object[]> 为零的ID => new[]
        {
            Case("本机号为空", () => Biz_所有业务.sys_忙状态.clear_all_by_BenJiHao(0).ErrorMessage),
            Case("本机号为空", () => Biz_所有业务.sys_忙状态.Clear_顾客忙状态(BusyStateCustomerSupplierType.预收, 0).ErrorMessage),
            Case("本机号为空", () => Biz_所有业务.sys_忙状态.Set_顾客忙状态(BusyStateCustomerSupplierType.预收, 0, 1).ErrorMessage),
            Case("关联单位ID为空", () => Biz_所有业务.sys_忙状态.Set_顾客忙状态(BusyStateCustomerSupplierType.预收, 1, 0).ErrorMessage),
            Case("本机号为空", () => Biz_所有业务.sys_忙状态.Set_顾客是否被打开(BusyStateCustomerSupplierType.预收, 0, 1).ErrorMessage),
            Case("关联单位ID为空", () => Biz_所有业务.sys_忙状态.Set_顾客是否被打开(BusyStateCustomerSupplierType.预收, 1, 0).ErrorMessage),
            Case("本机号为空", () => Biz_所有业务.sys_忙状态.Clear_供应商忙状态(BusyStateCustomerSupplierType.预付, 0).ErrorMessage),
            Case("本机号为空", () => Biz_所有业务.sys_忙状态.Set_供应商忙状态(BusyStateCustomerSupplierType.预付, 0, 1).ErrorMessage),
            Case("关联单位ID为空", () => Biz_所有业务.sys_忙状态.Set_供应商忙状态(BusyStateCustomerSupplierType.预付, 1, 0).ErrorMessage),
            Case("本机号为空", () => Biz_所有业务.sys_忙状态.Set_供应商是否被打开(BusyStateCustomerSupplierType.预付, 0, 1).ErrorMessage),
            Case("关联单位ID为空", () => Biz_所有业务.sys_忙状态.Set_供应商是否被打开(BusyStateCustomerSupplierType.预付, 1, 0).ErrorMessage),
            Case("本机号为空", () => Biz_所有业务.sys_忙状态.Clear_票(BusyStatePiaoType.采购入库, 0, 1).ErrorMessage),
            Case("票ID为空", () => Biz_所有业务.sys_忙状态.Clear_票(BusyStatePiaoType.采购入库, 1, 0).ErrorMessage),
            Case("本机号为空", () => Biz_所有业务.sys_忙状态.Set_票(BusyStatePiaoType.采购入库, 0, 1).ErrorMessage),
            Case("票ID为空", () => Biz_所有业务.sys_忙状态.Set_票(BusyStatePiaoType.采购入库, 1, 0).ErrorMessage),
            Case("本机号为空", () => Biz_所有业务.sys_忙状态.Set_票是否被打开(BusyStatePiaoType.采购入库, 0, 1).ErrorMessage),
            Case("票ID为空", () => Biz_所有业务.sys_忙状态.Set_票是否被打开(BusyStatePiaoType.采购入库, 1, 0).ErrorMessage),
            Case("入库票ID错误", () => Biz_所有业务.libIn_编辑.Delete_票(0).ErrorMessage),
            Case("入库票ID错误", () => Biz_所有业务.libIn_编辑.ShenHe_票(0, 有收款明细(new Buy_ShouFuKuan()), 1).ErrorMessage),
            Case("顾客ID错误", () => Biz_所有业务.libOut_查询.Query_欠款单(0).ErrorMessage),
            Case("顾客ID错误", () => Biz_所有业务.libOut_查询.Query_一张销售单(0).ErrorMessage),
            Case("顾客ID为空", () => Biz_所有业务.libOut_查询.Query_售价(true, 0, 1).ErrorMessage),
            Case("商品ID为空", () => Biz_所有业务.libOut_查询.Query_售价(true, 1, 0).ErrorMessage),
            Case("商品ID错误", () => Biz_所有业务.libOut_查询.get_历史价(0, 1).ErrorMessage),
            Case("顾客ID错误", () => Biz_所有业务.libOut_查询.get_历史价(1, 0).ErrorMessage),
            Case("顾客ID为空", () => Biz_所有业务.libOut_查询.Query_积分变化(0, 1, 20, DateTime.Today, DateTime.Today).ErrorMessage),
            Case("票ID为空", () => Biz_所有业务.nowLib_报损报溢.Query_报损报溢单(0).ErrorMessage),
            Case("票ID为空", () => Biz_所有业务.nowLib_报损报溢.ShenHe_票(0, 1).ErrorMessage),
            Case("票ID为空", () => Biz_所有业务.nowLib_报损报溢.Delete_票(0).ErrorMessage),
            Case("经营分类ID为空", () => Biz_所有业务.finance_资金管理.Query_经营分类ByID(0).ErrorMessage),
            Case("资产ID为空", () => Biz_所有业务.finance_资金管理.Query_资产ByID(0).ErrorMessage),
            Case("资产ID为空", () => Biz_所有业务.finance_资金管理.Delete_资产(0).ErrorMessage),
            Case("操作员ID错误", () => Biz_所有业务.finance_预收预付.顾客预收_审核(0, 1, new YuShouFuKuan()).ErrorMessage),
            Case("顾客ID错误", () => Biz_所有业务.finance_预收预付.顾客预收_审核(1, 0, new YuShouFuKuan()).ErrorMessage),
            Case("操作员ID为零", () => Biz_所有业务.finance_应收应付.顾客应收审核(0, new YingShouFuKuan(), 1).ErrorMessage),
            Case("操作员ID为零", () => Biz_所有业务.finance_应收应付.供应商应付审核(0, new YingShouFuKuan(), 1).ErrorMessage),
            Case("操作员ID错误", () => Biz_所有业务.finance_应收应付.供应商期初_审核(0, 1, new YuShouFuKuan(), 1).ErrorMessage),
            Case("顾客ID错误", () => Biz_所有业务.finance_应收应付.供应商期初_审核(1, 0, new YuShouFuKuan(), 1).ErrorMessage),
            Case("付款记录ID为零", () => Biz_所有业务.finance_应收应付.Set_供应商应付款记录_作废(0).ErrorMessage),
            Case("统计年为空", () => Biz_所有业务.query_综合查询.月销售统计_查询(0, 1, 0).ErrorMessage),
            Case("统计月为空", () => Biz_所有业务.query_综合查询.月销售统计_查询(2024, 0, 0).ErrorMessage),
        };

        /// <summary>
        /// DateTime.MinValue stands for an unset date. Each range query appears twice, once with
        /// the start unset and once with the end unset, the other date being today.
        /// </summary>
        public static IEnumerable<object[]> 没有日期 => new[]
        {
            Case("开始日期为空", () => Biz_所有业务.libOut_查询.Query_销售明汇总(DateTime.MinValue, DateTime.Today, "", 0, 1, 20, PiaoOut_ZhuangTai.全部, PiaoOut_XiaoShouFangShi.全部).ErrorMessage),
            Case("结束日期为空", () => Biz_所有业务.libOut_查询.Query_销售明汇总(DateTime.Today, DateTime.MinValue, "", 0, 1, 20, PiaoOut_ZhuangTai.全部, PiaoOut_XiaoShouFangShi.全部).ErrorMessage),
            Case("开始日期为空", () => Biz_所有业务.libOut_查询.Query_销售明汇总_明细(DateTime.MinValue, DateTime.Today, 1, 0, 1, 20, PiaoOut_ZhuangTai.全部, PiaoOut_XiaoShouFangShi.全部).ErrorMessage),
            Case("结束日期为空", () => Biz_所有业务.libOut_查询.Query_销售明汇总_明细(DateTime.Today, DateTime.MinValue, 1, 0, 1, 20, PiaoOut_ZhuangTai.全部, PiaoOut_XiaoShouFangShi.全部).ErrorMessage),
            Case("开始日期为空", () => Biz_所有业务.libOut_查询.Query_销售明汇总_合计(DateTime.MinValue, DateTime.Today, "", 0, PiaoOut_ZhuangTai.全部, PiaoOut_XiaoShouFangShi.全部).ErrorMessage),
            Case("结束日期为空", () => Biz_所有业务.libOut_查询.Query_销售明汇总_合计(DateTime.Today, DateTime.MinValue, "", 0, PiaoOut_ZhuangTai.全部, PiaoOut_XiaoShouFangShi.全部).ErrorMessage),
            Case("开始日期为这空", () => Biz_所有业务.finance_应收应付.Query_应收记录查询(DateTime.MinValue, DateTime.Today, 1).ErrorMessage),
            Case("结束日期为这空", () => Biz_所有业务.finance_应收应付.Query_应收记录查询(DateTime.Today, DateTime.MinValue, 1).ErrorMessage),
            Case("开始日期为这空", () => Biz_所有业务.finance_应收应付.Query_应付记录查询(DateTime.MinValue, DateTime.Today, 1).ErrorMessage),
            Case("结束日期为这空", () => Biz_所有业务.finance_应收应付.Query_应付记录查询(DateTime.Today, DateTime.MinValue, 1).ErrorMessage),
            Case("统计日期为空", () => Biz_所有业务.query_综合查询.日销售统计_查询(DateTime.MinValue, 0).ErrorMessage),
            Case("开始日期为空", () => Biz_所有业务.query_综合查询.进销存统计_查询(DateTime.MinValue, DateTime.Today, 0).ErrorMessage),
            Case("结束日期为空", () => Biz_所有业务.query_综合查询.进销存统计_查询(DateTime.Today, DateTime.MinValue, 0).ErrorMessage),
        };

        /// <summary>
        /// Consecutive rows on one call trace its checks in order: libIn_编辑.ShenHe_票 with null
        /// expects 付款参数错误, and with an empty Buy_ShouFuKuan it expects 付款方式为空. Save_资产 goes from
        /// the null-parameter check to 名称为空 when given an empty SaveFinance_ZiChan.
        /// </summary>
        public static IEnumerable<object[]> 缺少内容 => new[]
        {
            Case("要清空的内容为空", () => new Biz_数据初始化().Set_数据清空(new List<ClearDataTypes>()).ErrorMessage),
            Case("付款参数错误", () => Biz_所有业务.libIn_编辑.ShenHe_票(1, null, 1).ErrorMessage),
            Case("付款方式为空", () => Biz_所有业务.libIn_编辑.ShenHe_票(1, new Buy_ShouFuKuan(), 1).ErrorMessage),
            Case("收款信息为空", () => Biz_所有业务.finance_应收应付.顾客应收审核(1, null, 1).ErrorMessage),
            Case("没有付款方式", () => Biz_所有业务.finance_应收应付.顾客应收审核(1, new YingShouFuKuan(), 1).ErrorMessage),
            Case("没有收款票信息", () => Biz_所有业务.finance_应收应付.顾客应收审核(1, 有收款明细(new YingShouFuKuan()), 1).ErrorMessage),
            Case("收款信息为空", () => Biz_所有业务.finance_应收应付.供应商应付审核(1, null, 1).ErrorMessage),
            Case("没有付款方式", () => Biz_所有业务.finance_应收应付.供应商应付审核(1, new YingShouFuKuan(), 1).ErrorMessage),
            Case("没有收款票信息", () => Biz_所有业务.finance_应收应付.供应商应付审核(1, 有收款明细(new YingShouFuKuan()), 1).ErrorMessage),
            Case("收款信息为空", () => Biz_所有业务.finance_应收应付.供应商期初_审核(1, 1, null, 1).ErrorMessage),
            Case("收款信息为空", () => Biz_所有业务.finance_预收预付.顾客预收_审核(1, 1, null).ErrorMessage),
            Case("传入参数这空", () => Biz_所有业务.finance_资金管理.Save_资产(null).ErrorMessage),
            Case("名称为空", () => Biz_所有业务.finance_资金管理.Save_资产(new SaveFinance_ZiChan()).ErrorMessage),
        };

        /// <summary>
        /// These save calls must throw. Each lambda returns an empty string only to fit
        /// Func&lt;string&gt;, and that return is not reached when the call throws as expected. The
        /// purchase Save_票 hands back its ID by ref, so its lambda needs a local for it.
        /// </summary>
        public static IEnumerable<object[]> 抛出异常 => new[]
        {
            Case("采购票为空", () => { int id = 0; Biz_所有业务.libIn_编辑.Save_票(null, new List<SaveZhangIn> { new SaveZhangIn() }, Enum_SaveType.审核保存, true, 1, ref id); return ""; }),
            Case("采购明细为空", () => { int id = 0; Biz_所有业务.libIn_编辑.Save_票(new SavePiaoIn(), new List<SaveZhangIn>(), Enum_SaveType.审核保存, true, 1, ref id); return ""; }),
            Case("票为空", () => { Biz_所有业务.nowLib_报损报溢.Save_票(null, new List<SaveLossOverflowZhang> { new SaveLossOverflowZhang() }, Enum_SaveType.审核保存, true, 1); return ""; }),
            Case("明细为空", () => { Biz_所有业务.nowLib_报损报溢.Save_票(new SaveLossOverflowPiao(), new List<SaveLossOverflowZhang>(), Enum_SaveType.审核保存, true, 1); return ""; }),
        };

        /// <summary>
        /// Packs one row as the object[] that xUnit spreads over the theory's (expected, call)
        /// parameters.
        /// </summary>
        static object[] Case(string expected, Func<string> call) => new object[] { expected, call };

        [Theory]
        [MemberData(nameof(空的文字))]
        [MemberData(nameof(为零的ID))]
        [MemberData(nameof(没有日期))]
        [MemberData(nameof(缺少内容))]
        public void 参数不对时不请求服务器而返回错误(string expected, Func<string> call)
        {
            // The call runs only here, so whatever it returns or throws is reported under this
            // test case.
            Assert.Equal(expected, call());
        }

        [Theory]
        [MemberData(nameof(抛出异常))]
        public void 保存没有票或明细时抛出异常(string expected, Func<string> call)
        {
            // Assert.Throws<Exception> passes only for an exception of exactly type Exception, not
            // a subclass, and returns that exception so its message can be compared.
            Assert.Equal(expected, Assert.Throws<Exception>(() => call()).Message);
        }

        [Fact]
        public void 重设服务器地址只对同一卡号有效且保留口令和帐套()
        {
            // Saves the process-wide settings; finally puts them back so that the changes made
            // here don't reach later tests.
            myNetwork.RequestInit saved = myNetwork.get_RequestInit();
            try
            {
                // With no settings at all, the three-argument form is expected to answer false.
                myNetwork.set_RequestInit(null);
                Assert.False(Biz_所有业务.sys_登录验证.init_安卓服务器("http://127.0.0.1:1", "13800000000", "hw"));

                // The five-argument form sets the address, card, hardware ID, token and account
                // set; its return value isn't checked.
                Biz_所有业务.sys_登录验证.init_安卓服务器("http://127.0.0.1:1", "13800000000", "hw", "token", "帐套1");
                // A different card number is refused, and the next line checks that the address
                // stays on port 1.
                Assert.False(Biz_所有业务.sys_登录验证.init_安卓服务器("http://127.0.0.1:2", "13900000000", "hw"));
                Assert.Equal("http://127.0.0.1:1", myNetwork.get_RequestInit().安卓服务器网址);

                // The same card with a new address and hardware ID is accepted; the next check
                // shows that those two are replaced while the token and account set from the
                // earlier call are kept.
                Assert.True(Biz_所有业务.sys_登录验证.init_安卓服务器("http://127.0.0.1:2", "13800000000", "hw2"));
                myNetwork.RequestInit now = myNetwork.get_RequestInit();
                Assert.Equal(("http://127.0.0.1:2", "hw2", "token", "帐套1"), (now.安卓服务器网址, now.硬件编号, now.通信安全口令, now.帐套名称));
            }
            finally
            {
                myNetwork.set_RequestInit(saved);
            }
        }

        [Fact]
        public void 服务器不在时返回错误而不抛出异常()
        {
            // A loopback port with nothing listening on it, so the request below fails.
            string url = "http://127.0.0.1:" + ClosedPort();
            myNetwork.RequestInit saved = myNetwork.get_RequestInit();
            string savedInit = Environment.GetEnvironmentVariable("STOCK_INIT_URL");
            try
            {
                Biz_所有业务.sys_登录验证.init_安卓服务器(url, "13800000000", "hw", "token", "帐套1");
                // The failure comes back as an ErrorMessage rather than an exception, and the
                // prefix must be followed by some detail of the failure.
                BizResult<bool> result = Biz_所有业务.sys_忙状态.clear_all_by_BenJiHao(1);
                Assert.StartsWith("网络请求失败：", result.ErrorMessage);
                Assert.True(result.ErrorMessage.Length > "网络请求失败：".Length);

                // With STOCK_INIT_URL at the same dead address, get_APP实始化参数 is expected to answer
                // 获取实始化参数为空, not the network-failure text.
                Environment.SetEnvironmentVariable("STOCK_INIT_URL", url);
                Assert.Equal("获取实始化参数为空", Biz_所有业务.sys_初始化.get_APP实始化参数("sg", "3.63").ErrorMessage);
            }
            finally
            {
                myNetwork.set_RequestInit(saved);
                // savedInit is null when the variable was unset before, and setting it to null
                // removes it again.
                Environment.SetEnvironmentVariable("STOCK_INIT_URL", savedInit);
            }
        }

        /// <summary>
        /// Binding port 0 lets the system pick a free loopback port; after Stop nothing listens
        /// there, which the test above needs.
        /// </summary>
        static int ClosedPort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
