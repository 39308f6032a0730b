/*
 * Client-side sales orders: save, approve, reverse approval, delete and several queries, plus
 * helpers over in-memory lists of order lines. Save_票 follows the same pattern as the sales-slip
 * save, with three differences. It locks under the 销售订单 busy type, sets the lock on 单独保存 rather
 * than 普通保存, and returns the new ID only inside the result. Every query sends the order state as
 * an empty string for 全部 and as the enum member's name otherwise. Lines are matched by their Guid.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Business
{
    /// <summary>
    /// 销售订单类
    /// </summary>
    public class Biz_销售_订单
    {
        #region 服务器交互

        /// <summary>
        /// Throws on a missing order or empty line list, but reports service and lock failures
        /// through the result instead.
        /// </summary>
        public BizResult<int> Save_票(SavePiaoOutOrder piaoOutOrder, IList<SaveZhangOutOrder> zhangOutOrders, Enum_SaveType savetype, bool is是否新增, int 本机号)
        {
            if (piaoOutOrder == null)
            {
                throw new Exception("订单为空");
            }

            if (zhangOutOrders == null || zhangOutOrders.Count == 0)
            {
                throw new Exception("订单明细为空");
            }

            // The values follow the parameter-name string in the same order as the names: piao,
            // zhangs, bjh.
            BizResult<int> result = myNetwork.request_BizResult<int>("save_PiaoOutOrder", "piao,zhangs,bjh", piaoOutOrder, zhangOutOrders, 本机号);

            // A zero order ID is treated as failure even when no error message came back.
            if (!string.IsNullOrEmpty(result.ErrorMessage) || result.Result_Data == 0)
            {
                return new BizResult<int>("保存订单失败!" + result.ErrorMessage);
            }

            // Only a 单独保存 of a new order marks it busy on this machine. A 普通保存 never touches the
            // lock in this class.
            if (savetype == Enum_SaveType.单独保存 && is是否新增)
            {
                BizResult<bool> userResult = Biz_所有业务.sys_忙状态.Set_票(BusyStatePiaoType.销售订单, 本机号, result.Result_Data);
                if (!string.IsNullOrEmpty(userResult.ErrorMessage) || userResult.Result_Data == false)
                {
                    return new BizResult<int>("设置忙状态失败");
                }
            }

            // Exiting on an existing order releases its lock. A failure here returns a
            // clear-specific message that differs from the set failure above.
            if (savetype == Enum_SaveType.退出保存 && !is是否新增)
            {
                BizResult<bool> uResult = Biz_所有业务.sys_忙状态.Clear_票(BusyStatePiaoType.销售订单, 本机号, result.Result_Data);
                if (!string.IsNullOrEmpty(uResult.ErrorMessage) || uResult.Result_Data == false)
                {
                    return new BizResult<int>("清除忙状态失败");
                }
            }

            return result;
        }

        /// <summary>
        /// Approval sends this machine's number, while reversal and delete send only the order ID.
        /// </summary>
        public BizResult<bool> ShenHe_票(int 票ID, int 本机号)
        {
            if (票ID == 0)
            {
                return new BizResult<bool>("票ID为空");
            }

            return myNetwork.request_BizResult<bool>("shenHe_PiaoOutOrder", "orderID,bjh", 票ID, 本机号);
        }

        public BizResult<bool> FanShenHe_票(int 票ID)
        {
            if (票ID == 0)
            {
                return new BizResult<bool>("票ID为空");
            }

            return myNetwork.request_BizResult<bool>("fanShenHe_PiaoOutOrder", "orderID", 票ID);
        }

        public BizResult<bool> Delete_票(int 票ID)
        {
            if (票ID == 0)
            {
                return new BizResult<bool>("票ID为空");
            }

            return myNetwork.request_BizResult<bool>("delete_PiaoOutOrder", "orderID", 票ID);
        }

        /// <summary>
        /// 查询销售订单汇总明细
        /// </summary>
        public BizResult<IList<Query_ZhangOutOrder_HuiZong_MingXi>> Query_销售订单汇总明细(DateTime 开始日期, DateTime 结束日期, int 仓库ID, int 页号, int 页长, PiaoOutOrderState 票状态, int 商品ID)
        {
            // DateTime.MinValue stands for "no date" and is rejected. Nothing checks that the
            // start date is on or before the end date.
            if (开始日期 == DateTime.MinValue)
            {
                return new BizResult<IList<Query_ZhangOutOrder_HuiZong_MingXi>>("开始日期为空");
            }

            if (结束日期 == DateTime.MinValue)
            {
                return new BizResult<IList<Query_ZhangOutOrder_HuiZong_MingXi>>("结束日期为空");
            }

            // 票状态 is sent as "" for 全部 and as its enum name for any other state.
            return myNetwork.request_BizResult<IList<Query_ZhangOutOrder_HuiZong_MingXi>>(
                "query_ZhangOutOrder_MingXi",
                "startTime,endTime,libID,pn,ps,type,goodsID",
                开始日期,
                结束日期,
                仓库ID,
                页号,
                页长,
                票状态 == PiaoOutOrderState.全部 ? "" : 票状态.ToString(),
                商品ID);
        }

        /// <summary>
        /// 查询销售订单汇总明细_合计
        /// </summary>
        public BizResult<Query_ZhangOutOrder_HuiZong_MingXi_HeJi> Query_销售订单汇总明细_合计(DateTime 开始日期, DateTime 结束日期, int 仓库ID, PiaoOutOrderState 票状态, int 商品ID)
        {
            if (开始日期 == DateTime.MinValue)
            {
                return new BizResult<Query_ZhangOutOrder_HuiZong_MingXi_HeJi>("开始日期为空");
            }

            if (结束日期 == DateTime.MinValue)
            {
                return new BizResult<Query_ZhangOutOrder_HuiZong_MingXi_HeJi>("结束日期为空");
            }

            // Takes the same filters as Query_销售订单汇总明细 but no page number or page size.
            return myNetwork.request_BizResult<Query_ZhangOutOrder_HuiZong_MingXi_HeJi>(
                "query_ZhangOutOrder_MingXi_HeJi",
                "startTime,endTime,libID,type,goodsID",
                开始日期,
                结束日期,
                仓库ID,
                票状态 == PiaoOutOrderState.全部 ? "" : 票状态.ToString(),
                商品ID);
        }
        #endregion

        #region 方法

        /// <summary>
        /// 是否包含，按Guid比较
        /// </summary>
        public bool is包含(IList<QueryZhangOutOrder> list, QueryZhangOutOrder zhangOutOrder)
        {
            // True when getIndex finds a line with the same Guid. A null list or null line gives
            // false.
            return getIndex(list, zhangOutOrder) >= 0;
        }

        /// <summary>
        /// 获取下标，按Guid比较
        /// </summary>
        public int getIndex(IList<QueryZhangOutOrder> list, QueryZhangOutOrder zhangOutOrder)
        {
            if (list == null || zhangOutOrder == null)
            {
                return -1;
            }

            // This is a linear scan that stops at the first match, so with duplicate Guids the
            // lowest index wins.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Guid == zhangOutOrder.Guid)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// 根据GUID获取对象
        /// </summary>
        public QueryZhangOutOrder get_By_GUID(IList<QueryZhangOutOrder> list, string guid)
        {
            if (list == null)
            {
                return null;
            }

            // Returns null both for a null list and when no line has that Guid.
            return list.FirstOrDefault(item => item.Guid == guid);
        }

        /// <summary>
        /// 获取总订单金额
        /// </summary>
        public decimal get_总订单金额(IList<QueryZhangOutOrder> list)
        {
            // A null or empty list gives 0 without calling the service.
            if (list == null || list.Count == 0)
            {
                return 0m;
            }

            // For example, two lines with 订单金额 10.5 and 4.5 give 15.0.
            return (from o in list select o.订单金额).Sum();
        }
        #endregion

        /// <summary>
        /// 查询销售订单：草稿单不限日期(开始、结束日期传最小值)
        /// </summary>
        public BizResult<IList<PiaoOutOrder>> Query_销售订单(DateTime 开始日期, DateTime 结束日期, int 仓库ID, int 页号, int 页长, PiaoOutOrderState 票状态)
        {
            // Unlike the other queries, the dates are not checked, so DateTime.MinValue passes
            // through unchanged, as drafts need.
            return myNetwork.request_BizResult<IList<PiaoOutOrder>>(
                "query_PiaoOutOrder",
                "startTime,endTime,libID,pn,ps,type",
                开始日期,
                结束日期,
                仓库ID,
                页号,
                页长,
                票状态 == PiaoOutOrderState.全部 ? "" : 票状态.ToString());
        }

        /// <summary>
        /// 查询一张销售订单
        /// </summary>
        public BizResult<Query_PiaoOutOrder_ByID> Query_一张销售订单(int 票ID)
        {
            // A zero ID is returned as an error result without contacting the service.
            if (票ID == 0)
            {
                return new BizResult<Query_PiaoOutOrder_ByID>("票ID为空");
            }

            return myNetwork.request_BizResult<Query_PiaoOutOrder_ByID>("query_PiaoOutOrder_ByID", "orderID", 票ID);
        }

        /// <summary>
        /// 查询销售订单汇总：按商品汇总订单帐
        /// </summary>
        public BizResult<IList<Query_ZhangOutOrder_HuiZong>> Query_销售订单汇总(DateTime 开始日期, DateTime 结束日期, string 搜索关键字, int 仓库ID, int 页号, int 页长, PiaoOutOrderState 票状态)
        {
            if (开始日期 == DateTime.MinValue)
            {
                return new BizResult<IList<Query_ZhangOutOrder_HuiZong>>("开始日期为空");
            }

            if (结束日期 == DateTime.MinValue)
            {
                return new BizResult<IList<Query_ZhangOutOrder_HuiZong>>("结束日期为空");
            }

            // 搜索关键字 is sent as given, including null or empty.
            return myNetwork.request_BizResult<IList<Query_ZhangOutOrder_HuiZong>>(
                "query_ZhangOutOrder_HuiZong",
                "startTime,endTime,searchKeywords,libID,pn,ps,type",
                开始日期,
                结束日期,
                搜索关键字,
                仓库ID,
                页号,
                页长,
                票状态 == PiaoOutOrderState.全部 ? "" : 票状态.ToString());
        }
    }
}
