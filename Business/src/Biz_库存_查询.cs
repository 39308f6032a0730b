/*
 * Wraps stock queries as server requests. Each public method passes an action name, a
 * comma-separated list of parameter names and the matching values in the same order to
 * myNetwork.request_BizResult, and returns its BizResult. The two Choose methods share one private
 * helper and differ only in the isYouShuLiang flag. Each list query has a 合计 partner that takes
 * the same filter without paging. Only the choose path checks its input locally.
 */
using System;
using System.Collections.Generic;

namespace Business
{
    /// <summary>
    /// 库存类
    /// -查询类
    /// </summary>
    public class Biz_库存_查询
    {
        /// <summary>
        /// 选择库存：只要数量大于零的库存记录。仓库ID为0时不限仓库
        /// </summary>
        public BizResult<IList<NowLib_Query>> Choose_库存_有库存数量(int 仓库ID, int 商品ID)
        {
            return Choose_库存(仓库ID, 商品ID, true);
        }

        /// <summary>
        /// 选择库存：所有库存记录。仓库ID为0时不限仓库
        /// </summary>
        public BizResult<IList<NowLib_Query>> Choose_库存_有库存记录(int 仓库ID, int 商品ID)
        {
            return Choose_库存(仓库ID, 商品ID, false);
        }

        /// <summary>
        /// 查询库存汇总，运算符（&lt;&gt; &gt; = &lt; &gt;= &lt;=）与库存数量比较
        /// </summary>
        public BizResult<IList<NowLib_Query_HuiZong>> Query_库存汇总(int 仓库ID, string 查询条件, string 运算符, decimal 库存数量, int 页号, int 页长)
        {
            // 运算符 is sent as a plain string, with no local check against the allowed operators.
            return myNetwork.request_BizResult<IList<NowLib_Query_HuiZong>>(
                "query_NowLib_HuiZong",
                "libID,searchKeywords,yunSuanFu,shuLiang,pn,ps",
                仓库ID, 查询条件, 运算符, 库存数量, 页号, 页长);
        }

        /// <summary>
        /// 查询库存汇总_合计
        /// </summary>
        public BizResult<NowLib_Query_HuiZong_HeJi> Query_库存汇总_合计(int 仓库ID, string 查询条件, string 运算符, decimal 库存数量)
        {
            return myNetwork.request_BizResult<NowLib_Query_HuiZong_HeJi>(
                "query_NowLib_HuiZong_HeJi",
                "libID,searchKeywords,yunSuanFu,shuLiang",
                仓库ID, 查询条件, 运算符, 库存数量);
        }

        /// <summary>
        /// 库存预警查询
        /// </summary>
        public BizResult<IList<NowLibYuJing>> 库存预警_查询(string 查询条件, int 页号, int 页长)
        {
            return myNetwork.request_BizResult<IList<NowLibYuJing>>("query_NowLib_YuJing", "searchKeywords,pn,ps", 查询条件, 页号, 页长);
        }

        /// <summary>
        /// 库存预警查询_合计
        /// </summary>
        public BizResult<NowLibYuJing_HeJi> 库存预警_查询_合计(string 查询条件)
        {
            return myNetwork.request_BizResult<NowLibYuJing_HeJi>("query_NowLib_YuJing_HeJi", "searchKeywords", 查询条件);
        }

        /// <summary>
        /// Rejects 商品ID 0 by returning a BizResult made from a message string, without a request.
        /// 仓库ID is not checked, so 0 is sent as is. is有数量 goes out as isYouShuLiang: true from
        /// Choose_库存_有库存数量 and false from Choose_库存_有库存记录.
        /// </summary>
        private BizResult<IList<NowLib_Query>> Choose_库存(int 仓库ID, int 商品ID, bool is有数量)
        {
            if (商品ID == 0)
            {
                return new BizResult<IList<NowLib_Query>>("商品ID为空");
            }

            return myNetwork.request_BizResult<IList<NowLib_Query>>("query_NowLib_Choose", "libID,goodsID,isYouShuLiang", 仓库ID, 商品ID, is有数量);
        }
    }
}
