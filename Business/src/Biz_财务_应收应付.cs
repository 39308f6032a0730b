/*
 * Sends receivable and payable approvals, record queries and the voiding of a payable record to
 * the server through myNetwork.request_BizResult. Each method checks its required arguments in a
 * fixed order. At the first failing check it returns a BizResult holding a message and makes no
 * network call. Approval payloads are sent as whole objects: YingShouFuKuan for receipts and
 * payments, and YuShouFuKuan for the supplier opening approval.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Business
{
    public class Biz_财务_应收应付
    {
        /// <summary>
        /// Checks run in order: operator, payload, 收款明细, then 票明细, and each failure returns false
        /// with its message. An empty list is treated the same as null. 本机号 is not checked and is
        /// sent as bjh.
        /// </summary>
        public BizResult<bool> 顾客应收审核(int 操作员ID, YingShouFuKuan 收款信息,int 本机号)
        {
            if (操作员ID == 0)
            {
                return new BizResult<bool>("操作员ID为零", false);
            }
            if (收款信息 == null)
            {
                return new BizResult<bool>("收款信息为空", false);
            }
            if (收款信息.收款明细 == null || 收款信息.收款明细.Count == 0)
            {
                return new BizResult<bool>("没有付款方式", false);
            }
            if (收款信息.票明细 == null || 收款信息.票明细.Count == 0)
            {
                return new BizResult<bool>("没有收款票信息", false);
            }

            return myNetwork.request_BizResult<bool>(
                "customer_YingShou_Shenhe", "shouKuanCanShu,operatorID,bjh", 
                收款信息 , 操作员ID, 本机号);
        }
        /// <summary>
        /// Runs the same checks as 顾客应收审核 on the same YingShouFuKuan type; only the endpoint and
        /// the payload's parameter name, fuKuanCanShu, differ.
        /// </summary>
        public BizResult<bool> 供应商应付审核(int 操作员ID, YingShouFuKuan 收款信息,int 本机号)
        {
            if (操作员ID == 0)
            {
                return new BizResult<bool>("操作员ID为零", false);
            }
            if (收款信息 == null)
            {
                return new BizResult<bool>("收款信息为空", false);
            }
            if (收款信息.收款明细 == null || 收款信息.收款明细.Count == 0)
            {
                return new BizResult<bool>("没有付款方式", false);
            }
            if (收款信息.票明细 == null || 收款信息.票明细.Count == 0)
            {
                return new BizResult<bool>("没有收款票信息", false);
            }

            return myNetwork.request_BizResult<bool>(
                "supplier_YingFu_Shenhe", "fuKuanCanShu,operatorID,bjh", 收款信息, 操作员ID, 本机号);

        }
        /// <summary>
        /// Unlike the two approvals above, this uses the one-argument BizResult constructor and
        /// requires a nonzero supplier. The operator comes first in both the name list and the
        /// values.
        /// </summary>
        public BizResult<bool> 供应商期初_审核(int 操作员ID, int 供应商ID, YuShouFuKuan 审核收付款,int 本机号)
        {
            if (操作员ID == 0)
            {
                return new BizResult<bool>("操作员ID错误");
            }
            if (供应商ID == 0)
            {
                return new BizResult<bool>("顾客ID错误");
            }
            if (审核收付款 == null)
            {
                return new BizResult<bool>("收款信息为空");
            }

            return myNetwork.request_BizResult<bool>(
                "supplier_QiChu_Shenhe", "operatorID,supplierID,fuKuanCanShu,bjh", 操作员ID, 供应商ID, 审核收付款, 本机号);
        }

        /// <summary>
        /// Both dates must be set; 顾客ID is sent unchecked, so a zero reaches the server.
        /// </summary>
        public BizResult<IList<Customer_YingShou_Query >> Query_应收记录查询(DateTime 开始日期, DateTime 结束日期, int 顾客ID)
        {
            if (开始日期 == DateTime.MinValue)
            {
                return new BizResult<IList<Customer_YingShou_Query>>("开始日期为这空");
            }
            if (结束日期 == DateTime.MinValue)
            {
                return new BizResult<IList<Customer_YingShou_Query>>("结束日期为这空");
            }

            return myNetwork.request_BizResult<IList<Customer_YingShou_Query>>("customer_YingShou_Query",
                "startTime,endTime,customerID", 开始日期, 结束日期, 顾客ID);
        }

        /// <summary>
        /// Mirrors Query_应收记录查询 for suppliers, with the same date checks and an unchecked 供应商ID.
        /// </summary>
        public BizResult<IList<Supplier_Yingfu_Query>> Query_应付记录查询(DateTime 开始日期, DateTime 结束日期, int 供应商ID)
        {
            if (开始日期 == DateTime.MinValue)
            {
                return new BizResult<IList<Supplier_Yingfu_Query>>("开始日期为这空");
            }
            if (结束日期 == DateTime.MinValue)
            {
                return new BizResult<IList<Supplier_Yingfu_Query>>("结束日期为这空");
            }

            return myNetwork.request_BizResult<IList<Supplier_Yingfu_Query>>(
                "supplier_Yingfu_Query", "startTime,endTime,supplierID", 开始日期, 结束日期, 供应商ID);
        }

        /// <summary>
        /// Only a zero ID is refused; the ID is sent under the name yingSFID.
        /// </summary>
        public BizResult<bool> Set_供应商应付款记录_作废(int 付款记录ID)
        {
            if (付款记录ID == 0)
            {
                return new BizResult<bool>("付款记录ID为零");
            }
            return myNetwork.request_BizResult<bool>(
                "supplier_Yingfu_ZuoFei", "yingSFID", 付款记录ID);

        }

    }
}
