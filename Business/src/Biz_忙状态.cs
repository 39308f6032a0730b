/*
 * Wraps the remote busy-state calls that mark customers, suppliers and tickets as opened by one
 * computer, identified by its 本机号. Every method first rejects a zero 本机号, and, where it takes an
 * ID, a zero ID. In those cases it returns a BizResult with a message and makes no network call.
 * Otherwise it forwards to myNetwork.request_BizResult with an action name, a comma-separated list
 * of parameter names, and the values in that same order. The Set_顾客忙状态, Set_供应商忙状态 and Set_票
 * methods mark, the Clear methods release, and the 是否被打开 methods query.
 */
using J_SQLHelper;

namespace Business
{
    public class Biz_忙状态
    {
        /// <summary>
        /// 清空这台电脑的所有忙状态(单位+票)
        /// </summary>
        /// <returns></returns>
        public BizResult<bool> clear_all_by_BenJiHao(int 本机号)
        {
            // Zero counts as no machine number, so a caller that never set one gets this message
            // and nothing is cleared.
            if (本机号 == 0)
            {
                return new BizResult<bool>("本机号为空");
            }

            // Only the machine number is sent, so the remote action decides how much is cleared.
            return myNetwork.request_BizResult<bool>("clear_all_by_BenJiHao", "bjh", 本机号);
        }

        /// <summary>
        /// 清空这台电脑打开的顾客的忙状态
        /// </summary>
        public BizResult<bool> Clear_顾客忙状态(BusyStateCustomerSupplierType type, int 本机号)
        {
            if (本机号 == 0)
            {
                return new BizResult<bool>("本机号为空");
            }

            // The type is sent along with the machine number, and no customer ID is needed because
            // the release is done per machine.
            return myNetwork.request_BizResult<bool>("clear_Customer", "type,bjh", type, 本机号);
        }

        /// <summary>
        /// 打开顾客的时候调用。让顾客确定为忙状态
        /// </summary>
        public BizResult<bool> Set_顾客忙状态(BusyStateCustomerSupplierType type, int 本机号, int 顾客ID)
        {
            if (本机号 == 0)
            {
                return new BizResult<bool>("本机号为空");
            }

            if (顾客ID == 0)
            {
                // The message says "related unit ID"; the customer and supplier ID checks use this
                // same text.
                return new BizResult<bool>("关联单位ID为空");
            }

            return myNetwork.request_BizResult<bool>("set_Customer", "type,bjh,CustomerID", type, 本机号, 顾客ID);
        }

        /// <summary>
        /// 确定顾客的忙状态，如果其它电脑打开的则返回真
        /// </summary>
        public BizResult<bool> Set_顾客是否被打开(BusyStateCustomerSupplierType type, int 本机号, int 顾客ID)
        {
            if (本机号 == 0)
            {
                return new BizResult<bool>("本机号为空");
            }

            if (顾客ID == 0)
            {
                return new BizResult<bool>("关联单位ID为空");
            }

            // Despite the Set prefix, this sends the see_ action, so it queries rather than marks;
            // the bool in the result carries the answer.
            return myNetwork.request_BizResult<bool>("see_Customer_Busy", "type,bjh,CustomerID", type, 本机号, 顾客ID);
        }

        /// <summary>
        /// 清空这台电脑打开的供应商的忙状态
        /// </summary>
        public BizResult<bool> Clear_供应商忙状态(BusyStateCustomerSupplierType type, int 本机号)
        {
            if (本机号 == 0)
            {
                return new BizResult<bool>("本机号为空");
            }

            return myNetwork.request_BizResult<bool>("clear_Supplier", "type,bjh", type, 本机号);
        }

        /// <summary>
        /// 打开供应商的时候调用。让供应商确定为忙状态
        /// </summary>
        public BizResult<bool> Set_供应商忙状态(BusyStateCustomerSupplierType type, int 本机号, int 供应商ID)
        {
            if (本机号 == 0)
            {
                return new BizResult<bool>("本机号为空");
            }

            if (供应商ID == 0)
            {
                return new BizResult<bool>("关联单位ID为空");
            }

            // Here the supplier ID comes before the machine number, matching the name list
            // type,supplierID,bjh. When editing, keep the values and the names in the same order.
            return myNetwork.request_BizResult<bool>("set_Supplier", "type,supplierID,bjh", type, 供应商ID, 本机号);
        }

        /// <summary>
        /// 确定供应商的忙状态，如果其它电脑打开的则返回真
        /// </summary>
        public BizResult<bool> Set_供应商是否被打开(BusyStateCustomerSupplierType type, int 本机号, int 供应商ID)
        {
            if (本机号 == 0)
            {
                return new BizResult<bool>("本机号为空");
            }

            if (供应商ID == 0)
            {
                return new BizResult<bool>("关联单位ID为空");
            }

            return myNetwork.request_BizResult<bool>("see_Supplier_Busy", "type,supplierID,bjh", type, 供应商ID, 本机号);
        }

        /// <summary>
        /// 清空票的忙状态(清空这台机的)
        /// </summary>
        public BizResult<bool> Clear_票(BusyStatePiaoType type, int 本机号, int 票ID)
        {
            if (本机号 == 0)
            {
                return new BizResult<bool>("本机号为空");
            }

            if (票ID == 0)
            {
                return new BizResult<bool>("票ID为空");
            }

            // Ticket calls send the ticket ID first, then the type, then the machine number, as in
            // the name list piaoID,piaoleixing,bjh.
            return myNetwork.request_BizResult<bool>("clear_piao", "piaoID,piaoleixing,bjh", 票ID, type, 本机号);
        }

        /// <summary>
        /// 置票为占用
        /// </summary>
        public BizResult<bool> Set_票(BusyStatePiaoType type, int 本机号, int 票ID)
        {
            if (本机号 == 0)
            {
                return new BizResult<bool>("本机号为空");
            }

            if (票ID == 0)
            {
                return new BizResult<bool>("票ID为空");
            }

            return myNetwork.request_BizResult<bool>("set_piao", "piaoID,piaoleixing,bjh", 票ID, type, 本机号);
        }

        /// <summary>
        /// 查看票是否占用
        /// </summary>
        public BizResult<bool> Set_票是否被打开(BusyStatePiaoType type, int 本机号, int 票ID)
        {
            if (本机号 == 0)
            {
                return new BizResult<bool>("本机号为空");
            }

            if (票ID == 0)
            {
                return new BizResult<bool>("票ID为空");
            }

            // Like the other 是否被打开 methods, this only queries through see_Piao_Busy and marks
            // nothing.
            return myNetwork.request_BizResult<bool>("see_Piao_Busy", "piaoID,piaoleixing,bjh", 票ID, type, 本机号);
        }
    }
}
