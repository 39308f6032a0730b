/*
 * Wraps customer and customer-type requests to the server, plus one local conversion to the save
 * shape. Every by-ID fetch, save and delete checks its argument first (zero ID, null object, empty
 * 顾客名称 or 类型名称), and returns a BizResult made from a message string without a request. List
 * queries forward their filters unchecked.
 */
using System.Collections.Generic;

namespace Business
{
    /// <summary>
    /// 顾客资料、顾客类型
    /// </summary>
    public class Biz_资料_顾客
    {
        public BizResult<IList<CustomerType>> Query_CustomerType(string 名称)
        {
            return myNetwork.request_BizResult<IList<CustomerType>>("query_CustomerType", "name", 名称);
        }

        public BizResult<CustomerType> Query_CustomerType_ByID(int 顾客类型ID)
        {
            if (顾客类型ID == 0)
            {
                return new BizResult<CustomerType>("顾客类型ID为空");
            }

            return myNetwork.request_BizResult<CustomerType>("query_CustomerType_ByID", "customerTypeID", 顾客类型ID);
        }

        public BizResult<IList<CustomerQuery>> Query_开票选择顾客(string 拼音码)
        {
            // 拼音码 is sent as pinYiMa with no local check, so an empty value is forwarded as is.
            return myNetwork.request_BizResult<IList<CustomerQuery>>("query_Customer_Choose", "pinYiMa", 拼音码);
        }

        public BizResult<CustomerAndCustomerType> Query_顾客(int 顾客ID)
        {
            if (顾客ID == 0)
            {
                return new BizResult<CustomerAndCustomerType>("顾客ID为空");
            }

            return myNetwork.request_BizResult<CustomerAndCustomerType>("query_Customer_ByID", "customerID", 顾客ID);
        }

        /// <summary>
        /// 条件：""（全部）或 "显示有预收额"
        /// </summary>
        public BizResult<IList<CustomerQuery>> Query_顾客查询(string 搜索关键字, int 页号, int 页长, bool 标志, string 条件)
        {
            // 标志 goes out as flag and 条件 as tiaoJian, after the paging values, in the order the
            // name list gives.
            return myNetwork.request_BizResult<IList<CustomerQuery>>("query_Customer", "searchKeywords,pn,ps,flag,tiaoJian", 搜索关键字, 页号, 页长, 标志, 条件);
        }

        public BizResult<CustomerQuery> Query_默认顾客()
        {
            // Sends an empty parameter-name list and no values.
            return myNetwork.request_BizResult<CustomerQuery>("query_Customer_MoRen", "");
        }

        /// <summary>
        /// 顾客ID为0时新增
        /// </summary>
        public BizResult<bool> Save_顾客(Customer_Save 顾客)
        {
            if (顾客 == null)
            {
                return new BizResult<bool>("顾客为空");
            }
            if (string.IsNullOrEmpty(顾客.顾客名称))
            {
                return new BizResult<bool>("顾客名称为空");
            }

            // Only a null object and an empty 顾客名称 are rejected locally; every other field is
            // forwarded unchecked.
            return myNetwork.request_BizResult<bool>("save_Customer", "customer", 顾客);
        }

        public BizResult<bool> Delete_顾客(int 顾客ID)
        {
            if (顾客ID == 0)
            {
                return new BizResult<bool>("顾客ID为空");
            }

            return myNetwork.request_BizResult<bool>("delete_Customer", "customerID", 顾客ID);
        }

        public Customer_Save ConvertToCustomerSave(Customer 顾客)
        {
            // Null input returns null without copying. Otherwise a new Customer_Save is built from
            // the Customer by JsonUtil.Copy.
            return 顾客 == null ? null : JsonUtil.Copy<Customer_Save>(顾客);
        }

        public BizResult<bool> Save_CustomerType(CustomerType 顾客类型)
        {
            if (顾客类型 == null)
            {
                return new BizResult<bool>("顾客类型为空");
            }
            if (string.IsNullOrEmpty(顾客类型.类型名称))
            {
                return new BizResult<bool>("类型名称为空");
            }

            return myNetwork.request_BizResult<bool>("save_CustomerType", "customerType", 顾客类型);
        }

        public BizResult<bool> Delete_CustomerType(int 顾客类型ID)
        {
            if (顾客类型ID == 0)
            {
                return new BizResult<bool>("顾客类型ID为空");
            }

            return myNetwork.request_BizResult<bool>("delete_CustomerType", "customerTypeID", 顾客类型ID);
        }

        /// <summary>
        /// 顾客资料列表：顾客类型、所属区域为空时不过滤
        /// </summary>
        public BizResult<IList<CustomerQuery>> Query_顾客管理(string 搜索关键字, string 顾客类型, string 所属区域, int 页号, int 页长)
        {
            // 顾客类型 and 所属区域 go out unchanged as customerType and area; nothing here treats empty
            // values specially.
            return myNetwork.request_BizResult<IList<CustomerQuery>>("query_Customer_GuanLi", "searchKeywords,customerType,area,pn,ps", 搜索关键字, 顾客类型, 所属区域, 页号, 页长);
        }
    }
}
