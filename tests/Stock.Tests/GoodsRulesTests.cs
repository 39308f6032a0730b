/*
 * Checks that the goods and goods-category calls on Biz_所有业务.doc_商品 return a fixed error message
 * for a null argument, a zero ID or a category without a name. Each case pairs the expected
 * message with a deferred call, and one theory compares the two.
 */
using System;
using System.Collections.Generic;
using Business;
using Xunit;

namespace Stock.Tests
{
    /// <summary>The goods and goods-category checks of Biz_资料_商品, made before any server call.</summary>
    public class GoodsRulesTests
    {
        public static IEnumerable<object[]> 商品资料的检查 => new[]
        {
            Case("商品为空", () => Biz_所有业务.doc_商品.Save_商品(null).ErrorMessage),
            Case("商品ID为空", () => Biz_所有业务.doc_商品.Query_商品资料(0).ErrorMessage),
            Case("商品ID为空", () => Biz_所有业务.doc_商品.Delete_商品(0).ErrorMessage),
            Case("商品分类为空", () => Biz_所有业务.doc_商品.Save_商品分类(null, 0).ErrorMessage),
            Case("分类名称为空", () => Biz_所有业务.doc_商品.Save_商品分类(new GoodsTypeQuery(), 1).ErrorMessage),
            Case("商品分类ID为空", () => Biz_所有业务.doc_商品.Delete_商品分类(0).ErrorMessage),
        };

        /// <summary>
        /// Wrapping the call in a Func delays it until the theory invokes it, so building the
        /// member data never calls the Biz methods.
        /// </summary>
        static object[] Case(string expected, Func<string> call) => new object[] { expected, call };

        [Theory]
        [MemberData(nameof(商品资料的检查))]
        public void 参数不对时不请求服务器而返回错误(string expected, Func<string> call)
        {
            Assert.Equal(expected, call());
        }
    }
}
