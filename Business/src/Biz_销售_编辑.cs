/*
 * Client-side calls for editing sales slips and customer points. Each method first checks its
 * arguments here. It then sends a method name, a comma-separated list of parameter names and the
 * matching values, in the same order, through myNetwork.request_BizResult, and passes back the
 * BizResult. Failures come back through its ErrorMessage. After a successful save, Save_票 also
 * sets or clears this machine's busy-state lock on the slip through Biz_所有业务.sys_忙状态. Which one
 * depends on the save type and on whether the slip is new.
 */
using System;
using System.Collections.Generic;

namespace Business
{
    /// <summary>
    /// 销售模块相关的业务处理
    /// </summary>
    public class Biz_销售_编辑
    {
        /// <summary>
        /// Throws when the slip or its line list is missing, but reports service and lock failures
        /// as an error result. 销售票ID is written only after the service returns a non-zero ID.
        /// </summary>
        public BizResult<int> Save_票(SavePiaoOut piaoOut, IList<SaveZhangOut> zhangOuts, Enum_SaveType savetype, bool is是否新增, int 本机号, ref int 销售票ID)
        {
            if (piaoOut == null) { throw new Exception("销售票为空"); }
            if (zhangOuts == null || zhangOuts.Count == 0) { throw new Exception("销售明细为空"); }

            BizResult<int> biz_rlt = myNetwork.request_BizResult<int>("save_PiaoOut", "piao,zhangs,bjh", new object[] { piaoOut, zhangOuts, 本机号 });
            // A zero ID counts as failure even when the service sent no error message.
            if (!string.IsNullOrEmpty(biz_rlt.ErrorMessage) || biz_rlt.Result_Data == 0)
            {
                return new BizResult<int>("保存销售票失败！" + biz_rlt.ErrorMessage);
            }

            // This is set before the busy-state step, so a caller that gets a lock error back
            // still holds the saved slip's ID.
            销售票ID = biz_rlt.Result_Data;

            // Any 销售方式 other than the two strings checked below keeps 销售出库 as the busy-state type.
            BusyStatePiaoType ChuKuFangShi_enum = BusyStatePiaoType.销售出库;
            if (piaoOut.销售方式.Equals("销售出库")) { ChuKuFangShi_enum = BusyStatePiaoType.销售出库; }
            else if (piaoOut.销售方式.Equals("销售退货")) { ChuKuFangShi_enum = BusyStatePiaoType.销售退货; }

            // Only a normal save of a new slip marks it busy. For example, a first save of a 销售退货
            // slip with ID 57 on machine 3 locks (销售退货, 3, 57). Other combinations of save type
            // and newness set no lock here.
            if (savetype == Enum_SaveType.普通保存 && is是否新增)
            {
                BizResult<bool> bizrlt_bool = Biz_所有业务.sys_忙状态.Set_票(ChuKuFangShi_enum, 本机号, biz_rlt.Result_Data);
                if (!string.IsNullOrEmpty(bizrlt_bool.ErrorMessage) || bizrlt_bool.Result_Data == false)
                {
                    return new BizResult<int>("设置忙状态失败");
                }
            }

            // Leaving the editor on an existing slip releases the lock set earlier. Exiting on a
            // new slip clears nothing.
            if (savetype == Enum_SaveType.退出保存 && !is是否新增)
            {
                BizResult<bool> bizrlt_bool = Biz_所有业务.sys_忙状态.Clear_票(ChuKuFangShi_enum, 本机号, biz_rlt.Result_Data);
                if (!string.IsNullOrEmpty(bizrlt_bool.ErrorMessage) || bizrlt_bool.Result_Data == false)
                {
                    return new BizResult<int>("设置忙状态失败");
                }
            }

            return biz_rlt;
        }

        public BizResult<bool> Delete_票(int 票ID)
        {
            // Unlike Save_票, a bad ID is returned as an error result instead of being thrown.
            if (票ID == 0) { return new BizResult<bool>("销售票ID错误"); }

            return myNetwork.request_BizResult<bool>("delete_PiaoOut", "piaoOutID", new object[] { 票ID });
        }

        /// <summary>
        /// An empty 收款明细 is allowed: a sale left wholly on credit sends no payment line.
        /// </summary>
        public BizResult<bool> ShenHe_票(int 票ID, Sale_ShouKuan sale_ShouKuan, int 本机号)
        {
            if (票ID == 0) { return new BizResult<bool>("销售票ID错误"); }
            // A null payment object is rejected, which is not the same as an object whose 收款明细 is
            // empty.
            if (sale_ShouKuan == null) { return new BizResult<bool>("收款参数错误"); }

            return myNetwork.request_BizResult<bool>("shenHe_PiaoOut", "piaoOutID,shouKuanCanShu,bjh", new object[] { 票ID, sale_ShouKuan, 本机号 });
        }

        public BizResult<bool> FanShenHe_票(int 票ID)
        {
            if (票ID == 0) { return new BizResult<bool>("销售票ID错误"); }

            return myNetwork.request_BizResult<bool>("fanShenHe_PiaoOut", "piaoOutID", new object[] { 票ID });
        }

        /// <summary>
        /// Copies an approved slip into a new draft recorded against the given operator.
        /// </summary>
        public BizResult<int> Copy_票(int 票ID, int 操作员ID)
        {
            // Only the slip ID is checked; an operator ID of 0 is still sent.
            if (票ID == 0) { return new BizResult<int>("销售票ID错误"); }

            return myNetwork.request_BizResult<int>("copy_PiaoOut", "piaoOutID,operatorID", new object[] { 票ID, 操作员ID });
        }

        /// <summary>
        /// Sets the customer's points to 积分 and logs the change under the operator's name.
        /// </summary>
        public BizResult<bool> ShenHe_积分调整(int 顾客ID, decimal 积分, string 备注, string 操作员)
        {
            if (顾客ID == 0) { return new BizResult<bool>("顾客ID错误"); }

            // 积分 is sent without a range check, so zero or negative values reach the service.
            return myNetwork.request_BizResult<bool>("shenHe_JiFenTiaoZheng", "customerID,jiFen,beiZhu,operator", new object[] { 顾客ID, 积分, 备注, 操作员 });
        }

        /// <summary>
        /// 积分兑现设置：积分兑现ID为0时新增
        /// </summary>
        public BizResult<bool> Save_积分兑现设置(JiFenDuiXian_Query 设置)
        {
            if (设置 == null) { return new BizResult<bool>("积分兑现设置为空"); }
            // Both a null and an empty 兑现商品 are rejected.
            if (string.IsNullOrEmpty(设置.兑现商品)) { return new BizResult<bool>("兑现商品为空"); }
            // For example, 兑现积分 = 0 or −5 stops here and no request is made.
            if (设置.兑现积分 <= 0) { return new BizResult<bool>("兑现积分应大于零"); }

            return myNetwork.request_BizResult<bool>("save_SetJiFen", "setJiFen", new object[] { 设置 });
        }

        public BizResult<bool> Delete_积分兑现设置(int 积分兑现ID)
        {
            if (积分兑现ID == 0) { return new BizResult<bool>("积分兑现ID错误"); }

            return myNetwork.request_BizResult<bool>("delete_SetJiFen", "setJiFenID", new object[] { 积分兑现ID });
        }

        /// <summary>
        /// Takes 使用积分 off the customer's points for 兑现数量 units of one redemption setting.
        /// </summary>
        public BizResult<bool> ShenHe_积分兑现(int 顾客ID, int 积分兑现ID, decimal 兑现数量, decimal 使用积分, string 备注, string 操作员)
        {
            if (顾客ID == 0) { return new BizResult<bool>("顾客ID错误"); }
            if (积分兑现ID == 0) { return new BizResult<bool>("积分兑现ID错误"); }
            // Only the quantity is range-checked; 使用积分 is sent as given, even zero or negative.
            if (兑现数量 <= 0) { return new BizResult<bool>("兑现数量应大于零"); }

            return myNetwork.request_BizResult<bool>("shenHe_JiFenDuiXian", "customerID,setJiFenID,count,jiFen,beiZhu,operator", new object[] { 顾客ID, 积分兑现ID, 兑现数量, 使用积分, 备注, 操作员 });
        }
    }
}
