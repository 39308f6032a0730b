/*
 * Builds purchase (入库) queries for the server, plus a few local helpers over in-memory
 * Query_ZhangIn lines. Every request passes an action name, a comma list of parameter names and an
 * object array whose values line up with those names in order. The state and 入库方式 enums are sent
 * as an empty string for 全部 and as their enum names otherwise. Query_审核单 and Query_草稿单 are presets
 * over Query_采购单查询, and each 汇总 query rejects DateTime.MinValue dates before any request. The
 * local helpers identify lines by their Guid string rather than by reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Business
{
    /// <summary>
    /// 采购类
    /// -查询类
    /// </summary>
    public class Biz_采购_查询
    {
        #region 服务器交互

        /// <summary>
        /// 查询一张采购票
        /// </summary>
        public BizResult<Query_PiaoIn_ByID> Query_一张采购票(int 入库票ID)
        {
            if (入库票ID == 0)
            {
                return new BizResult<Query_PiaoIn_ByID>("入库票ID错误");
            }

            return myNetwork.request_BizResult<Query_PiaoIn_ByID>("query_PiaoIn_ByID", "piaoInID", new object[] { 入库票ID });
        }

        /// <summary>
        /// 查询审核单：开始与结束都取同一日期
        /// </summary>
        public BizResult<IList<Query_PiaoIn>> Query_审核单(int 仓库ID, int 页号, int 页长, Enum_PiaoIn入库方式 入库方式, DateTime 日期)
        {
            // Fixes the state to 已入库 and the supplier filter to "". It sends 日期 as both startTime
            // and endTime, so the range is that one DateTime value, including any time part it
            // carries.
            return Query_采购单查询(日期, 日期, Enum_PiaoInState.已入库, 入库方式, 仓库ID, "", 页号, 页长);
        }

        /// <summary>
        /// 查询草稿单：不限日期
        /// </summary>
        public BizResult<IList<Query_PiaoIn>> Query_草稿单(int 仓库ID, Enum_PiaoIn入库方式 入库方式, int 页号, int 页长)
        {
            // Both dates are DateTime.MinValue. Query_采购单查询 has no MinValue check, so unlike the
            // 汇总 queries this call goes through, and MinValue is sent for both ends.
            return Query_采购单查询(DateTime.MinValue, DateTime.MinValue, Enum_PiaoInState.草稿, 入库方式, 仓库ID, "", 页号, 页长);
        }

        /// <summary>
        /// 查询采购单
        /// </summary>
        public BizResult<IList<Query_PiaoIn>> Query_采购单查询(DateTime 开始日期, DateTime 结束日期, Enum_PiaoInState 票状态, Enum_PiaoIn入库方式 入库方式, int 仓库ID, string 供应商名称, int 页号, int 页长)
        {
            // No local checks: dates, 仓库ID and 供应商名称 are forwarded unchanged.
            return myNetwork.request_BizResult<IList<Query_PiaoIn>>(
                "query_PiaoIn",
                "startTime,endTime,type,ruKuFangShi,libID,gongYingShang,pn,ps",
                new object[] {
                                 开始日期,
                                 结束日期,
                                 票状态 == Enum_PiaoInState.全部 ? "" : 票状态.ToString(),
                                 入库方式 == Enum_PiaoIn入库方式.全部 ? "" : 入库方式.ToString(),
                                 仓库ID,
                                 供应商名称,
                                 页号,
                                 页长
                             });
        }

        /// <summary>
        /// 查询采购单_合计
        /// </summary>
        public BizResult<Query_PiaoIn_HeJi> Query_采购单查询_合计(DateTime 开始日期, DateTime 结束日期, Enum_PiaoInState 票状态, Enum_PiaoIn入库方式 入库方式, int 仓库ID, string 供应商名称, bool? 是否显示欠款票)
        {
            // Takes the list filter without paging, plus 是否显示欠款票, a nullable bool sent as
            // isQianKuanPiao exactly as given, null included.
            return myNetwork.request_BizResult<Query_PiaoIn_HeJi>(
                "query_PiaoIn_HeJi",
                "startTime,endTime,type,ruKuFangShi,libID,gongYingShang,isQianKuanPiao",
                new object[] {
                                 开始日期,
                                 结束日期,
                                 票状态 == Enum_PiaoInState.全部 ? "" : 票状态.ToString(),
                                 入库方式 == Enum_PiaoIn入库方式.全部 ? "" : 入库方式.ToString(),
                                 仓库ID,
                                 供应商名称,
                                 是否显示欠款票
                             });
        }

        /// <summary>
        /// 查询采购明细汇总
        /// </summary>
        public BizResult<IList<Query_ZhangIn_HuiZong>> Query_采购明细_汇总(DateTime 开始日期, DateTime 结束日期, string 搜索关键字, int 仓库ID, int 页号, int 页长, Enum_PiaoInState 票状态, Enum_PiaoIn入库方式 入库方式)
        {
            // DateTime.MinValue is treated as no date and rejected. The start is checked before
            // the end, so when both are unset only 开始日期为空 comes back.
            if (开始日期 == DateTime.MinValue)
            {
                return new BizResult<IList<Query_ZhangIn_HuiZong>>("开始日期为空");
            }

            if (结束日期 == DateTime.MinValue)
            {
                return new BizResult<IList<Query_ZhangIn_HuiZong>>("结束日期为空");
            }

            // Value order matches the name list: paging comes before the state and 入库方式, which
            // differs from Query_采购单查询, where paging comes last.
            return myNetwork.request_BizResult<IList<Query_ZhangIn_HuiZong>>(
                "query_ZhangIn_HuiZong",
                "startTime,endTime,searchKeywords,libID,pn,ps,type,ruKuFangShi",
                new object[] {
                                 开始日期,
                                 结束日期,
                                 搜索关键字,
                                 仓库ID,
                                 页号,
                                 页长,
                                 票状态 == Enum_PiaoInState.全部 ? "" : 票状态.ToString(),
                                 入库方式 == Enum_PiaoIn入库方式.全部 ? "" : 入库方式.ToString()
                             });
        }

        /// <summary>
        /// 查询采购明细汇总_合计
        /// </summary>
        public BizResult<Query_ZhangIn_HuiZong_HeJi> Query_采购明细_汇总_合计(DateTime 开始日期, DateTime 结束日期, string 搜索关键字, int 仓库ID, Enum_PiaoInState 票状态, Enum_PiaoIn入库方式 入库方式)
        {
            if (开始日期 == DateTime.MinValue)
            {
                return new BizResult<Query_ZhangIn_HuiZong_HeJi>("开始日期为空");
            }

            if (结束日期 == DateTime.MinValue)
            {
                return new BizResult<Query_ZhangIn_HuiZong_HeJi>("结束日期为空");
            }

            return myNetwork.request_BizResult<Query_ZhangIn_HuiZong_HeJi>(
                "query_ZhangIn_HuiZong_HeJi",
                "startTime,endTime,searchKeywords,libID,type,ruKuFangShi",
                new object[] {
                                 开始日期,
                                 结束日期,
                                 搜索关键字,
                                 仓库ID,
                                 票状态 == Enum_PiaoInState.全部 ? "" : 票状态.ToString(),
                                 入库方式 == Enum_PiaoIn入库方式.全部 ? "" : 入库方式.ToString()
                             });
        }

        /// <summary>
        /// 查询进价：入库价格输入方式为 手工输入、默认进价(商品资料) 或 最新进价
        /// </summary>
        public BizResult<decimal> Query_进价(int 商品ID, string 入库价格输入方式)
        {
            if (商品ID == 0)
            {
                return new BizResult<decimal>("商品ID为空");
            }

            // 入库价格输入方式 is a free string sent as fangShi; only 商品ID 0 is rejected locally.
            return myNetwork.request_BizResult<decimal>("query_JinJia", "goodsID,fangShi", new object[] { 商品ID, 入库价格输入方式 });
        }
        #endregion

        #region 方法

        /// <summary>
        /// 根据GUID获取对象
        /// </summary>
        public Query_ZhangIn getByGuid(IList<Query_ZhangIn> list, string guid)
        {
            if (list == null)
            {
                return null;
            }

            // Returns the first line whose Guid string equals guid (ordinal ==), or null when none
            // matches or list is null.
            return list.FirstOrDefault(item => item.Guid == guid);
        }

        /// <summary>
        /// 获取下标，按Guid比较
        /// </summary>
        public int getIndex(IList<Query_ZhangIn> list, Query_ZhangIn zhangIn)
        {
            if (list == null || zhangIn == null)
            {
                return -1;
            }

            // Linear scan by Guid, so a different object carrying the same Guid is found. For
            // example, Guids a, b, c and an item with Guid b give 1, and no match gives -1.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Guid == zhangIn.Guid)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// 帐是否已在列表中
        /// </summary>
        public bool is帐存在列表中(IList<Query_ZhangIn> list, Query_ZhangIn zhangIn)
        {
            // True only when getIndex finds a line, so a null list or null line gives false.
            return getIndex(list, zhangIn) >= 0;
        }

        /// <summary>
        /// 获取总入库金额
        /// </summary>
        public decimal get_总入库金额(IList<Query_ZhangIn> list)
        {
            if (list == null || list.Count == 0)
            {
                // A null list gives 0; an empty list would sum to 0 anyway. Example: lines with 金额
                // 10 and 5 return 15.
                return 0m;
            }

            return (from o in list select o.金额).Sum();
        }
        #endregion

        /// <summary>
        /// 查询采购明细汇总_明细：一个商品在各张采购票里的帐
        /// </summary>
        public BizResult<IList<Query_ZhangIn_HuiZong_MingXi>> Query_采购明细_汇总_明细(DateTime 开始日期, DateTime 结束日期, int 商品ID, int 仓库ID, int 页号, int 页长, Enum_PiaoInState 票状态, Enum_PiaoIn入库方式 入库方式)
        {
            // Uses the same MinValue checks as the other 汇总 queries. 商品ID is not checked, so 0 is
            // sent as goodsID.
            if (开始日期 == DateTime.MinValue)
            {
                return new BizResult<IList<Query_ZhangIn_HuiZong_MingXi>>("开始日期为空");
            }

            if (结束日期 == DateTime.MinValue)
            {
                return new BizResult<IList<Query_ZhangIn_HuiZong_MingXi>>("结束日期为空");
            }

            // Value order matches Query_采购明细_汇总, with goodsID where that method sends
            // searchKeywords.
            return myNetwork.request_BizResult<IList<Query_ZhangIn_HuiZong_MingXi>>(
                "query_ZhangIn_HuiZong_MingXi",
                "startTime,endTime,goodsID,libID,pn,ps,type,ruKuFangShi",
                new object[] {
                                 开始日期,
                                 结束日期,
                                 商品ID,
                                 仓库ID,
                                 页号,
                                 页长,
                                 票状态 == Enum_PiaoInState.全部 ? "" : 票状态.ToString(),
                                 入库方式 == Enum_PiaoIn入库方式.全部 ? "" : 入库方式.ToString()
                             });
        }
    }
}
