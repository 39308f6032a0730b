/*
 * Handles supplier requests to the server, and converts a chosen SupplierChoose into the query or
 * save shape locally. Save and delete check the supplier object, its 名称 and the ID before any
 * request. Query_默认供应商 sends no parameters. The management query always sends the fixed 页长 of 20,
 * while 页号 comes from the caller.
 */
using System.Collections.Generic;

namespace Business
{
    /// <summary>
    /// 供应商资料
    /// </summary>
    public class Biz_资料_供应商
    {
        /// <summary>
        /// Sent as ps by 供应商管理查询; callers of that method cannot choose a different page size.
        /// </summary>
        public const int 页长 = 20;

        #region 服务器交互

        public BizResult<IList<SupplierChoose>> Query_开单选择供应商(string 拼音码)
        {
            return myNetwork.request_BizResult<IList<SupplierChoose>>("query_Supplier_Choose", "pinYiMa", 拼音码);
        }

        /// <summary>
        /// 没有默认供应商时 Result_Data 为空
        /// </summary>
        public BizResult<SupplierChoose> Query_默认供应商()
        {
            return myNetwork.request_BizResult<SupplierChoose>("query_Supplier_MoRen", "");
        }

        public BizResult<SupplierAndType> Query_Supplier_byID(int 供应商ID)
        {
            if (供应商ID == 0)
            {
                return new BizResult<SupplierAndType>("供应商ID为空");
            }

            return myNetwork.request_BizResult<SupplierAndType>("query_Supplier_ByID", "supplierID", 供应商ID);
        }

        /// <summary>
        /// 供应商ID为0时新增
        /// </summary>
        public BizResult<bool> save_供应商(SupplierSave 供应商)
        {
            if (供应商 == null)
            {
                return new BizResult<bool>("供应商为空");
            }
            if (string.IsNullOrEmpty(供应商.名称))
            {
                return new BizResult<bool>("供应商名称为空");
            }

            return myNetwork.request_BizResult<bool>("save_Supplier", "supplier", 供应商);
        }

        public BizResult<bool> delete_供应商(int 供应商ID)
        {
            if (供应商ID == 0)
            {
                return new BizResult<bool>("供应商ID为空");
            }

            return myNetwork.request_BizResult<bool>("delete_Supplier", "supplierID", 供应商ID);
        }

        /// <summary>
        /// 条件：显示全部供应商、显示有应付款的供应商、显示有预付款的供应商
        /// </summary>
        public BizResult<IList<SupplierChoose>> 供应商管理查询(string 搜索关键字, int 页号, string 条件)
        {
            // Values follow the name list in order: 搜索关键字, 页号, the constant 页长, then 条件 as
            // tiaoJian.
            return myNetwork.request_BizResult<IList<SupplierChoose>>("query_Supplier", "searchKeywords,pn,ps,tiaoJian", 搜索关键字, 页号, 页长, 条件);
        }
        #endregion

        #region 本地方法（同名属性拷贝）

        public SupplierQuery ConvertToSupplierQuery(SupplierChoose 供应商)
        {
            // Null input returns null without calling JsonUtil.Copy. Otherwise the result is a new
            // SupplierQuery object, since it is a different type from the input.
            return 供应商 == null ? null : JsonUtil.Copy<SupplierQuery>(供应商);
        }

        public SupplierSave ConvertToSupplierSave(SupplierChoose 供应商)
        {
            return 供应商 == null ? null : JsonUtil.Copy<SupplierSave>(供应商);
        }
        #endregion
    }
}
