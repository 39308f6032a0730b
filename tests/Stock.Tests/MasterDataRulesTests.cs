/*
 * Checks that saves and look-ups on the customer, supplier, warehouse and employee Biz objects
 * return a fixed error message for an empty required name or a zero ID. Each case pairs that
 * message with a deferred call, and the theory compares them.
 */
using System;
using System.Collections.Generic;
using Business;
using Xunit;

namespace Stock.Tests
{
    /// <summary>Master-data saves and look-ups the Biz classes refuse before anything is sent.</summary>
    public class MasterDataRulesTests
    {
        /// <summary>
        /// The casts to Func&lt;string&gt; give each lambda a type it can be stored as in the
        /// object array; none of the calls runs until the theory invokes it.
        /// </summary>
        public static IEnumerable<object[]> 发送前拒绝 => new[]
        {
            new object[] { "类型名称为空", (Func<string>)(() => Biz_所有业务.doc_顾客.Save_CustomerType(new CustomerType()).ErrorMessage) },
            new object[] { "顾客类型ID为空", (Func<string>)(() => Biz_所有业务.doc_顾客.Query_CustomerType_ByID(0).ErrorMessage) },
            new object[] { "顾客ID为空", (Func<string>)(() => Biz_所有业务.doc_顾客.Query_顾客(0).ErrorMessage) },
            new object[] { "供应商名称为空", (Func<string>)(() => Biz_所有业务.doc_供应商.save_供应商(new SupplierSave()).ErrorMessage) },
            new object[] { "供应商ID为空", (Func<string>)(() => Biz_所有业务.doc_供应商.Query_Supplier_byID(0).ErrorMessage) },
            new object[] { "仓库名称为空", (Func<string>)(() => Biz_所有业务.doc_仓库.Save_仓库(new SaveLib()).ErrorMessage) },
            new object[] { "姓名为空", (Func<string>)(() => Biz_所有业务.doc_员工.Save_员工(new Employee()).ErrorMessage) },
        };

        [Theory]
        [MemberData(nameof(发送前拒绝))]
        public void 缺少必需内容时不发请求(string 错误, Func<string> 调用)
        {
            Assert.Equal(错误, 调用());
        }
    }
}
