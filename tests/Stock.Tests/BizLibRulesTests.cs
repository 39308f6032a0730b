/*
 * Checks that purchase, sale, stock and stock-taking calls answer with a fixed ErrorMessage when
 * given DateTime.MinValue as a date, a zero ID or null payment data; each case pairs the expected
 * text with a delegate that makes the call.
 */
using System;
using System.Collections.Generic;
using Business;
using Xunit;

namespace Stock.Tests
{
    /// <summary>
    /// Purchase, sale, order, stock and stock-taking calls that must be refused before anything is sent.
    /// </summary>
    public class BizLibRulesTests
    {
        /// <summary>
        /// The calls sit inside lambdas so that they run in the test method, not when xUnit reads
        /// the data.
        /// </summary>
        public static IEnumerable<object[]> 发送前拒绝 => new[]
        {
            new object[] { "开始日期为空", (Func<string>)(() => new Biz_采购_查询().Query_采购明细_汇总(DateTime.MinValue, DateTime.Today, "", 0, 1, 20, Enum_PiaoInState.全部, Enum_PiaoIn入库方式.全部).ErrorMessage) },
            new object[] { "结束日期为空", (Func<string>)(() => new Biz_销售_订单().Query_销售订单汇总明细_合计(DateTime.Today, DateTime.MinValue, 0, PiaoOutOrderState.全部, 0).ErrorMessage) },
            new object[] { "商品ID为空", (Func<string>)(() => new Biz_库存_查询().Choose_库存_有库存数量(0, 0).ErrorMessage) },
            new object[] { "仓库ID为空", (Func<string>)(() => new Biz_库存_盘点().ShenHe_盘点单(1, 0).ErrorMessage) },
            new object[] { "收款参数错误", (Func<string>)(() => new Biz_销售_编辑().ShenHe_票(1, null, 1).ErrorMessage) },
            new object[] { "顾客ID错误", (Func<string>)(() => new Biz_销售_编辑().ShenHe_积分调整(0, 10m, "", "管理员").ErrorMessage) },
        };

        [Theory]
        [MemberData(nameof(发送前拒绝))]
        public void 缺少必需参数时不发请求(string 错误, Func<string> 调用)
        {
            Assert.Equal(错误, 调用());
        }
    }
}
