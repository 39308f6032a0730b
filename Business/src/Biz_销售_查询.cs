/*
 * Wraps the sales queries sent to the server, plus a few helpers that work on lists already
 * loaded. Each server method first checks its IDs or dates. When a check fails it returns a
 * BizResult built from a message and sends nothing. Otherwise it calls myNetwork.request_BizResult
 * with an action name, a comma-separated list of parameter names, and an object array whose
 * entries must match those names by position. The public sale-list queries all go through one
 * private Query_销售单, which decides whether isQianKuanPiao is sent. Enum filters set to 全部 go out
 * as an empty string, and any other value goes out as its enum name.
 */
using Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Business
{
    /// <summary>
    /// 销售类
    /// -查询类
    /// 140816创建
    /// </summary>
    public class Biz_销售_查询 : Biz_Network
    {
        #region 服务器交互

        /// <summary>
        /// 查询草稿
        /// </summary>
        /// <param name="仓库ID"></param>
        /// <param name="销售方式"></param>
        /// <param name="页号"></param>
        /// <param name="页长"></param>
        /// <returns></returns>
        public BizResult<IList<PiaoOutQuery>> Query_草稿单(int 仓库ID, PiaoOut_XiaoShouFangShi 销售方式, int 页号, int 页长)
        {
            // Draft lookup. It fixes the status to 草稿 and sets both dates to DateTime.MinValue,
            // the value the summary queries below reject as an empty date. It sends no customer
            // name, sale ticket ID or customer ID, and passes null for the arrears flag, so
            // isQianKuanPiao is left out of the request.
            return Query_销售单(
                    DateTime.MinValue,
                    DateTime.MinValue,
                    PiaoOut_ZhuangTai.草稿,
                    仓库ID,
                    "",
                    销售方式,
                    0,
                    页号,
                    页长,
                    0,
                    null);
        }

        /// <summary>
        /// 查询销售单
        /// </summary>
        /// <param name="日期"></param>
        /// <param name="仓库ID"></param>
        /// <param name="销售方式"></param>
        /// <param name="页号"></param>
        /// <param name="页长"></param>
        /// <returns></returns>
        public BizResult<IList<PiaoOutQuery>> Query_审核单(DateTime 日期, int 仓库ID, PiaoOut_XiaoShouFangShi 销售方式, int 页号, int 页长)
        {
            // Uses the single 日期 as both start and end time and fixes the status to 已收款. The other
            // defaults match Query_草稿单, including null for the arrears flag.
            return Query_销售单(
                    日期, 日期,
                    PiaoOut_ZhuangTai.已收款,
                    仓库ID,
                    "",
                    销售方式,
                    0,
                    页号,
                    页长,
                    0,
                    null);
        }

        /// <summary>
        /// 查询销售单
        /// </summary>
        /// <param name="开始日期"></param>
        /// <param name="结束日期"></param>
        /// <param name="票状态"></param>
        /// <param name="仓库ID"></param>
        /// <param name="顾客名称"></param>
        /// <returns></returns>
        public BizResult<IList<PiaoOutQuery>> Query_销售单(DateTime 开始日期, DateTime 结束日期, PiaoOut_ZhuangTai 票状态, int 仓库ID, string 顾客名称, PiaoOut_XiaoShouFangShi 销售方式, int 页号, int 页长)
        {
            // Passes its filters through unchanged and adds 0 for the sale ticket ID and the
            // customer ID. It also passes null for the arrears flag, so only the ten-name request
            // shape is used.
            return Query_销售单(开始日期, 结束日期, 票状态, 仓库ID, 顾客名称, 销售方式, 0, 页号, 页长, 0, null);
        }

        /// <summary>
        /// 查询销售单_合计
        /// </summary>
        /// <param name="开始日期"></param>
        /// <param name="结束日期"></param>
        /// <param name="票状态"></param>
        /// <param name="仓库ID"></param>
        /// <param name="顾客名称"></param>
        /// <param name="销售方式"></param>
        /// <returns></returns>
        public BizResult<PiaoOutQuery_HeJi> Query_销售单_合计(DateTime 开始日期, DateTime 结束日期, PiaoOut_ZhuangTai 票状态, int 仓库ID, string 顾客名称, PiaoOut_XiaoShouFangShi 销售方式)
        {
            // Totals for the same filters as Query_销售单, sent to query_PiaoOut_HeJi with no paging.
            // The names list has nine entries, so the array ends with 0 for piaoOutID, 0 for
            // customerID and null for isQianKuanPiao, which keeps each value in its name's slot.
            // Adding or removing a name means changing the array at the same position.
            return myNetwork.request_BizResult<PiaoOutQuery_HeJi>(
                "query_PiaoOut_HeJi",
                "startTime,endTime,type,libID,guKeMingCheng,xiaoShouFangShi,piaoOutID,customerID,isQianKuanPiao",
                new object[] { 
                                 开始日期, 
                                 结束日期,
                                 票状态 == PiaoOut_ZhuangTai.全部 ? "" : 票状态.ToString(),
                                 仓库ID, 
                                 顾客名称, 
                                 销售方式 == PiaoOut_XiaoShouFangShi.全部 ? "" : 销售方式.ToString(),
                                 0,
                                 0,
                                 null
                             });
        }

        /// <summary>
        /// Arrears lookup for one customer. It is the only method here that passes true for the
        /// arrears flag, which makes the private overload send isQianKuanPiao.
        /// </summary>
        public BizResult<IList<PiaoOutQuery>> Query_欠款单(int 顾客ID)
        {
            // A customer ID of 0 ends the call with an error result and no request.
            if (顾客ID == 0)
            {
                return new BizResult<IList<PiaoOutQuery>>("顾客ID错误");
            }

            // Asks for 已收款 tickets of this customer across all warehouses and sale modes. Both
            // dates are DateTime.MinValue, and the page number and page length are both 0.
            return Query_销售单(
                DateTime.MinValue,
                DateTime.MinValue, 
                PiaoOut_ZhuangTai.已收款, 
                0, 
                "", 
                PiaoOut_XiaoShouFangShi.全部,
                0, 
                0,0, 
                顾客ID,
                true);
        }

        /// <summary>
        /// 查询一张销售单
        /// </summary>
        /// <param name="票ID"></param>
        /// <returns></returns>
        public BizResult<PiaoOutZhangOutCustomerQuery> Query_一张销售单(int 票ID)
        {
            // Fetches a single ticket by ID. An ID of 0 is rejected before any request; otherwise
            // query_PiaoOut_ByID gets piaoOutID alone.
            if (票ID == 0)
            {
                return new BizResult<PiaoOutZhangOutCustomerQuery>("顾客ID错误");
            }

            return myNetwork.request_BizResult<PiaoOutZhangOutCustomerQuery>(
                "query_PiaoOut_ByID",
                "piaoOutID",
                new object[] {  票ID});
        }

        /// <summary>
        /// 查询销售明细
        /// </summary>
        /// <param name="开始日期"></param>
        /// <param name="结束日期"></param>
        /// <param name="搜索关键字"></param>
        /// <param name="仓库ID"></param>
        /// <param name="页号"></param>
        /// <param name="页长"></param>
        /// <param name="票状态"></param>
        /// <param name="销售方式"></param>
        /// <returns></returns>
        public BizResult<IList<ZhangOutQueryHuiZong>> Query_销售明汇总(DateTime 开始日期, DateTime 结束日期, string 搜索关键字, int 仓库ID, int 页号, int 页长, PiaoOut_ZhuangTai 票状态, PiaoOut_XiaoShouFangShi 销售方式)
        {
            // Both dates are required. DateTime.MinValue, the default of an unset DateTime, counts
            // as empty. The start date is checked first, so if both are unset the error names the
            // start date.
            if (开始日期 == DateTime.MinValue)
            {
                return new BizResult<IList<ZhangOutQueryHuiZong>>("开始日期为空");
            }

            if (结束日期 == DateTime.MinValue)
            {
                return new BizResult<IList<ZhangOutQueryHuiZong>>("结束日期为空");
            }

            // Unlike the ticket queries, this one sends pn and ps before the status and sale-mode
            // filters, and the array follows that order. For example, page 1 of 20 rows with
            // status 全部 sends …, 1, 20, "", ….
            return myNetwork.request_BizResult<IList<ZhangOutQueryHuiZong>>(
                "query_Zhang_HuiZong",
                "startTime,endTime,searchKeywords,libID,pn,ps,type,xiaoShouFangShi",               
                 new object[] { 
                                 开始日期,                                  
                                 结束日期,
                                 搜索关键字, 
                                 仓库ID, 
                                 页号, 
                                 页长,
                                 票状态 == PiaoOut_ZhuangTai.全部 ? "" : 票状态.ToString(),
                                 销售方式 == PiaoOut_XiaoShouFangShi.全部 ? "" : 销售方式.ToString()
                             });
        }

        /// <summary>
        /// 查询销售明细_明细
        /// </summary>
        /// <param name="开始日期"></param>
        /// <param name="结束日期"></param>
        /// <param name="商品ID"></param>
        /// <param name="仓库ID"></param>
        /// <param name="页号"></param>
        /// <param name="页长"></param>
        /// <param name="票状态"></param>
        /// <param name="销售方式"></param>
        /// <returns></returns>
        public BizResult<IList<ZhangOutQueryHuiZong_MingXi>> Query_销售明汇总_明细(DateTime 开始日期, DateTime 结束日期, int 商品ID, int 仓库ID, int 页号, int 页长, PiaoOut_ZhuangTai 票状态, PiaoOut_XiaoShouFangShi 销售方式)
        {
            // Detail rows under one summary entry. The date checks and request layout are the same
            // as Query_销售明汇总, except that a goods ID is sent as goodsID in place of the search
            // keywords.
            if (开始日期 == DateTime.MinValue)
            {
                return new BizResult<IList<ZhangOutQueryHuiZong_MingXi>>("开始日期为空");
            }

            if (结束日期 == DateTime.MinValue)
            {
                return new BizResult<IList<ZhangOutQueryHuiZong_MingXi>>("结束日期为空");
            }

            return myNetwork.request_BizResult<IList<ZhangOutQueryHuiZong_MingXi>>(
                "query_Zhang_HuiZong_MingXi",
                "startTime,endTime,goodsID,libID,pn,ps,type,xiaoShouFangShi",               
                 new object[] { 
                                 开始日期,                                  
                                 结束日期,
                                 商品ID, 
                                 仓库ID, 
                                 页号, 
                                 页长,
                                 票状态 == PiaoOut_ZhuangTai.全部 ? "" : 票状态.ToString(),
                                 销售方式 == PiaoOut_XiaoShouFangShi.全部 ? "" : 销售方式.ToString()
                             });
        }

        

        /// <summary>
        /// 查询合计
        /// </summary>
        /// <param name="开始日期"></param>
        /// <param name="结束日期"></param>
        /// <param name="搜索关键字"></param>
        /// <param name="仓库ID"></param>
        /// <param name="票状态"></param>
        /// <param name="销售方式"></param>
        /// <returns></returns>
        public BizResult<ZhangOutQueryHuiZong_HeJi> Query_销售明汇总_合计(DateTime 开始日期, DateTime 结束日期, string 搜索关键字, int 仓库ID, PiaoOut_ZhuangTai 票状态, PiaoOut_XiaoShouFangShi 销售方式)
        {
            // Grand totals for the summary view. The date checks and filters match Query_销售明汇总 but
            // there is no paging, so there are six names and six values.
            if (开始日期 == DateTime.MinValue)
            {
                return new BizResult<ZhangOutQueryHuiZong_HeJi>("开始日期为空");
            }

            if (结束日期 == DateTime.MinValue)
            {
                return new BizResult<ZhangOutQueryHuiZong_HeJi>("结束日期为空");
            }

            return myNetwork.request_BizResult<ZhangOutQueryHuiZong_HeJi>(
                "query_Zhang_HuiZong_HeJi",
                "startTime,endTime,searchKeywords,libID,type,xiaoShouFangShi",               
                 new object[] { 
                                 开始日期,                                  
                                 结束日期,
                                 搜索关键字, 
                                 仓库ID,        
                                 票状态 == PiaoOut_ZhuangTai.全部 ? "" : 票状态.ToString(),                                 
                                 销售方式 == PiaoOut_XiaoShouFangShi.全部 ? "" : 销售方式.ToString()
                             });
        }

        /// <summary>
        /// 查询售价
        /// </summary>
        /// <param name="is历史价优先"></param>
        /// <param name="顾客ID"></param>
        /// <param name="商品ID"></param>
        /// <returns></returns>
        public BizResult<decimal> Query_售价(bool is历史价优先, int 顾客ID, int 商品ID)
        {
            // Both IDs must be non-zero, and the customer ID is checked first. The request names
            // customerID before goodsID, the reverse of the parameter order here, and the array
            // follows the names, not the signature.
            if (顾客ID == 0)
            {
                return new BizResult<decimal>("顾客ID为空");
            }

            if (商品ID == 0)
            {
                return new BizResult<decimal>("商品ID为空");
            }

            return myNetwork.request_BizResult<decimal>(
                "query_ShouJia",
                "customerID,goodsID,isliShiJiaYouXian", new object[] { 顾客ID, 商品ID, is历史价优先 });
        }

        /// <summary>
        /// 获取历史价
        /// </summary>
        /// <param name="商品ID"></param>
        /// <param name="顾客ID"></param>
        /// <returns></returns>
        public BizResult<HistoryPrice> get_历史价(int 商品ID, int 顾客ID)
        {
            // Checks the goods ID before the customer ID, the opposite order from Query_售价. With
            // both at 0, the error is about the goods ID.
            if (商品ID == 0)
            {
                return new BizResult<HistoryPrice>("商品ID错误");
            }

            if (顾客ID == 0)
            {
                return new BizResult<HistoryPrice>("顾客ID错误");
            }

            return myNetwork.request_BizResult<HistoryPrice>("HistoryPrice_Query", "goodsID,customerID", new object[] { 商品ID, 顾客ID });
        }

        /// <summary>
        /// 查询积分
        /// </summary>
        /// <param name="商品名称"></param>
        /// <returns></returns>
        public BizResult<IList<JiFenDuiXian_Query>> Query_JiFen(string 商品名称)
        {
            // The goods name is not checked, so null or an empty name is passed on under the
            // single parameter goods exactly as given.
            return myNetwork.request_BizResult<IList<JiFenDuiXian_Query>>("query_SetJiFen", "goods", new object[] { 商品名称 });
        }

        /// <summary>
        /// 查询积分变化
        /// </summary>
        /// <param name="顾客ID"></param>
        /// <param name="页号"></param>
        /// <param name="页长"></param>
        /// <param name="开始日期"></param>
        /// <param name="开始结束"></param>
        /// <returns></returns>
        public BizResult<IList<JiFenBianHua_Query>> Query_积分变化(int 顾客ID, int 页号, int 页长, DateTime 开始日期, DateTime 开始结束)
        {
            // Only the customer ID is checked. The dates are passed through without the MinValue
            // test the summary queries make, and the second date is sent as endTime.
            if (顾客ID == 0)
            {
                return new BizResult<IList<JiFenBianHua_Query>>("顾客ID为空");
            }

            return myNetwork.request_BizResult<IList<JiFenBianHua_Query>>("query_JiFenBianHua", "customerID,pn,ps,startTime,endTime", new object[] { 顾客ID, 页号, 页长, 开始日期, 开始结束 });
        }
        #endregion

        #region 方法

        /// <summary>
        /// 是否选中
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public IList<PiaoOutQuery> Query_选中(IList<PiaoOutQuery> list)
        {
            // Keeps rows whose is选中 is true, in their original order, in a new list. The rows are
            // the same objects, so editing one also changes the row in the caller's list.
            IList<PiaoOutQuery> xuanzhongList = (from item in list
                                                 where item.is选中 == true
                                                 select item).ToList();

            return xuanzhongList;
        }

        /// <summary>
        /// 获取销售金额
        /// </summary>
        /// <returns></returns>
        public decimal get_总销售额(List<ZhangOutQuery> list)
        {
            // Adds up 销售金额 over all rows, and a null or empty list gives 0. For example, amounts
            // 12.5, 7 and 0.5 give 20.
            if (list == null || list.Count == 0)
            {
                return 0m;
            }
            return (from o in list select o.销售金额).Sum();
        }

        /// <summary>
        /// 是否包含
        /// </summary>
        /// <param name="zhangOutQueries"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public bool Is包含(IList<ZhangOutQuery> zhangOutQueries, string guid)
        {
            // True when Get_ZhangOutQuery finds a row with this Guid, so it follows the same
            // empty-list and first-match rules.
            ZhangOutQuery zhangOutQuery1 = Get_ZhangOutQuery(zhangOutQueries, guid);

            if (zhangOutQuery1 == null)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// 根据GUID获取对象
        /// </summary>
        /// <param name="zhangOutQueries"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public ZhangOutQuery Get_ZhangOutQuery(IList<ZhangOutQuery> zhangOutQueries, string guid)
        {
            // A null or empty list returns null without searching.
            if (zhangOutQueries == null || zhangOutQueries.Count == 0)
            {
                return null;
            }

            // The string == comparison is exact and case-sensitive. When several rows share a
            // Guid, the first in list order wins: for Guids "a", "b", "a", searching for "a"
            // returns the row at index 0.
            IList<ZhangOutQuery> zhangOutQueries1 = (from item in zhangOutQueries
                                                     where item.Guid == guid
                                                     select item).ToList();

            if (zhangOutQueries1 == null || zhangOutQueries1.Count == 0)
            {
                return null;
            }

            return zhangOutQueries1[0];
        }

        /// <summary>
        /// 获取下标
        /// </summary>
        /// <param name="zhangOutQueries"></param>
        /// <param name="zhangOutQuery"></param>
        /// <returns></returns>
        public int GetIndex(IList<ZhangOutQuery> zhangOutQueries, ZhangOutQuery zhangOutQuery)
        {
            // Returns -1 for a null or empty list, or for a null row.
            if (zhangOutQueries == null || zhangOutQueries.Count == 0)
            {
                return -1;
            }

            if (zhangOutQuery == null)
            {
                return -1;
            }

            // Matches by Guid, not by reference, so a copy of a row still finds the original's
            // position. The first match wins: for Guids x, y, x, a row with Guid x gives 0.
            for (int i = 0; i < zhangOutQueries.Count; i++)
            {
                if (zhangOutQueries[i].Guid == zhangOutQuery.Guid)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// 查询大于零的选中数量
        /// </summary>
        /// <param name="zhangOutQueries"></param>
        /// <returns></returns>
        public IList<ZhangOutQuery> Query_选中数量大于零(IList<ZhangOutQuery> zhangOutQueries)
        {
            // A null or empty input returns null, while a list with no positive 数量 returns an
            // empty list, so callers must handle both.
            if (zhangOutQueries == null || zhangOutQueries.Count == 0)
            {
                return null;
            }

            // Keeps rows with 数量 strictly above 0; rows with zero or negative quantities are
            // dropped.
            return (from item in zhangOutQueries
                    where item.数量 > 0
                    select item).ToList();
        }

        /// <summary>
        /// 获取销售数量
        /// </summary>
        /// <param name="zhangOutQueries"></param>
        /// <returns></returns>
        public decimal Query_数量(IList<ZhangOutQuery> zhangOutQueries)
        {
            // Sums 数量 over every row, zero and negative ones included, and a null or empty list
            // gives 0. For example, 2, 3.5 and -1 give 4.5.
            if (zhangOutQueries == null || zhangOutQueries.Count == 0)
            {
                return 0m;
            }

            return (from o in zhangOutQueries select o.数量).Sum();
        }

        /// <summary>
        /// 根据GUID获取对象
        /// </summary>
        /// <param name="list"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public ZhangOutQuery get_By_GUID(IList<ZhangOutQuery> list, string guid)
        {
            // Same first-match Guid lookup as Get_ZhangOutQuery, but without the empty-list check
            // beforehand. An empty list still ends in null through the count test below.
            IList<ZhangOutQuery> list1 = (from item in list
                                          where item.Guid == guid
                                          select item).ToList();

            if (list1 == null || list1.Count == 0)
            {
                return null;
            }

            return list1[0];
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// Shared body of the sale-list queries. The arrears flag decides the request shape. When
        /// it has a value, isQianKuanPiao is appended as the eleventh name and value; when it is
        /// null, the name is left out entirely rather than sent as null.
        /// </summary>
        private BizResult<IList<PiaoOutQuery>> Query_销售单(DateTime 开始日期, DateTime 结束日期, PiaoOut_ZhuangTai 票状态, int 仓库ID, string 顾客名称, PiaoOut_XiaoShouFangShi 销售方式, int 销售票ID, int 页号, int 页长, int 顾客ID,bool? 是否显示欠款票)
        {
            //月结
            if (是否显示欠款票.HasValue)
            {
                // Both branches must keep the first ten names and values in the same order; only
                // the tail differs.
                return myNetwork.request_BizResult<IList<PiaoOutQuery>>(
               "query_PiaoOut",
               "startTime,endTime,type,libID,guKeMingCheng,xiaoShouFangShi,piaoOutID,pn,ps,customerID,isQianKuanPiao",
                new object[] {                                 
                                 开始日期, 
                                 结束日期,
                                 票状态 == PiaoOut_ZhuangTai.全部 ? "" : 票状态.ToString(),
                                 仓库ID, 
                                 顾客名称, 
                                 销售方式 == PiaoOut_XiaoShouFangShi.全部 ? "" : 销售方式.ToString(),                                 
                                 销售票ID,
                                 页号,
                                 页长,
                                 顾客ID,
                                 是否显示欠款票 
                             });
            }
            else
            {
                return myNetwork.request_BizResult<IList<PiaoOutQuery>>(
               "query_PiaoOut",
               "startTime,endTime,type,libID,guKeMingCheng,xiaoShouFangShi,piaoOutID,pn,ps,customerID",
                new object[] {                                 
                                 开始日期, 
                                 结束日期,
                                 票状态 == PiaoOut_ZhuangTai.全部 ? "" : 票状态.ToString(),
                                 仓库ID, 
                                 顾客名称, 
                                 销售方式 == PiaoOut_XiaoShouFangShi.全部 ? "" : 销售方式.ToString(),                                 
                                 销售票ID,
                                 页号,
                                 页长,
                                 顾客ID
                             });
            }
        }
        #endregion
    }
}
