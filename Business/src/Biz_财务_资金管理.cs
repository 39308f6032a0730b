/*
 * Sends finance and fund-management requests to the server through myNetwork.request_BizResult and
 * returns each BizResult unchanged. Every call gives a server action name, a comma-separated list
 * of parameter names, and the values in that same order. A few methods first check an ID or
 * argument, and on a bad value return a BizResult built from a message without making any request.
 * The class keeps no state besides one constant, so its methods can be called in any order. The
 * helper methods near the end never call the server. They work on FinanceZiChan lists the caller
 * already holds, such as those from Query_付款方式 or Query_收款方式, picking one entry by name or ID or
 * testing an entry against fixed names or the constant.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Business
{
    public class Biz_财务_资金管理
    {
        /// <summary>
        /// is全额欠款 compares an entry's 资产分类ID with this value. Any FinanceZiChan carrying -1
        /// matches, whatever its 名称.
        /// </summary>
        public const int 供应商全额欠款_资产ID = -1;

        /// <summary>
        /// 日记账流水作废
        /// </summary>
        /// <param name="费用ID"></param>
        /// <returns></returns>
        public BizResult<bool> Cancel_流水作废(int 费用ID)
        {
            // The 费用ID is sent as feiYongID with no local check, so 0 or a negative value reaches
            // the server as given.
            return myNetwork.request_BizResult<bool>("financeRecord_ZuoFei", "feiYongID", 费用ID);
        }


        #region 经营分类
        /// <summary>
        /// 查询经营分类
        /// </summary>
        /// <param name="类型"></param>
        /// <param name="名称"></param>
        /// <returns></returns>
        public BizResult<IList<JingYingFenLei>> Query_经营分类(JingYingFenLeiType 类型, string 名称)
        {
            // From here isShowXiTongZiDuan is always sent as false, and 名称 is passed through even
            // when it is null or empty.
            BizResult<IList<JingYingFenLei>> biz = myNetwork.request_BizResult<IList<JingYingFenLei>>("query_Finance_JingYing"
                                                                                                       , "type,name,isShowXiTongZiDuan"
                                                                                                       , 类型, 名称, false);
            return biz;
        }
        /// <summary>
        /// 根据Id查询经营分类
        /// </summary>
        /// <param name="经营分类ID"></param>
        /// <returns></returns>
        public BizResult<JingYingFenLei> Query_经营分类ByID(int 经营分类ID)
        {
            // Zero is rejected locally with a message result and no request. Negative IDs still go
            // to the server.
            if (经营分类ID == 0) { return new BizResult<JingYingFenLei>("经营分类ID为空"); }
            BizResult<JingYingFenLei> biz = myNetwork.request_BizResult<JingYingFenLei>("query_Finance_JingYing_ByID", "JingYingID", 经营分类ID);
            return biz;
        }
        #endregion
        #region 资金流水

        /// <summary>
        /// 查询资金流水
        /// </summary>
        /// <param name="开始时间"></param>
        /// <param name="结束时间"></param>
        /// <param name="资产ID"></param>
        /// <param name="页号"></param>
        /// <param name="页长"></param>
        /// <param name="是否作废"></param>
        /// <returns></returns>
        public BizResult<IList<ZiJinLiuShui>> Query_资金流水(DateTime 开始时间, DateTime 结束时间, int 资产ID, int 页号, int 页长, bool 是否作废)
        {
            // The server receives isZuoFei as text, so the bool is turned into 是 for true and 否
            // for false before sending.
            string IzFei = 是否作废 ? "是" : "否";

            // 页号 and 页长 are sent unchecked, so zero or negative paging values are left to the
            // server.
            BizResult<IList<ZiJinLiuShui>> biz = myNetwork.request_BizResult<IList<ZiJinLiuShui>>("query_FinanceRecord", "startTime,endTime,ZiChanID,pn,ps,isZuoFei", 开始时间, 结束时间, 资产ID, 页号, 页长, IzFei);
            return biz;
        }
        /// <summary>
        /// Takes the same arguments as Query_资金流水 and sends them under the same parameter names to
        /// a separate action that returns one ZiJinLiuShui_HeJi, so a caller can pass one set of
        /// filter values to both methods and get the rows and their totals.
        /// </summary>
        public BizResult<ZiJinLiuShui_HeJi> Query_资金流水_合计(DateTime 开始时间, DateTime 结束时间, int 资产ID, int 页号, int 页长, bool 是否作废)
        {
            string IzFei = 是否作废 ? "是" : "否";

            BizResult<ZiJinLiuShui_HeJi> biz = myNetwork.request_BizResult<ZiJinLiuShui_HeJi>("query_FinanceRecord_HeJi", "startTime,endTime,ZiChanID,pn,ps,isZuoFei", 开始时间, 结束时间, 资产ID, 页号, 页长, IzFei);
            return biz;
        }

        #endregion
        #region 资金概述
        public BizResult<ZiJinGaiShu> Query_资金概述()
        {
            // An empty parameter-name list with no values sends the action with no arguments.
            BizResult<ZiJinGaiShu> biz = myNetwork.request_BizResult<ZiJinGaiShu>("query_ZiJinGaiShu", "");
            return biz;
        }
        #endregion
        #region 资金明细
        public BizResult<ZiJinMingXi> Query_资金明细()
        {
            // Like Query_资金概述, this sends no parameters and returns whatever single object the
            // server yields.
            BizResult<ZiJinMingXi> biz = myNetwork.request_BizResult<ZiJinMingXi>("query_ZiJinMingXi", "");
            return biz;
        }
        #endregion
        #region 经营分类
        /// <summary>
        /// 保存经营分类
        /// </summary>
        /// <param name="经营分类"></param>
        /// <returns></returns>
        public BizResult<bool> Save_经营分类(JingYingFenLei 经营分类)
        {
            // The JingYingFenLei object is sent as the single jingYing parameter, with no null or
            // field check here.
            BizResult<bool> biz = myNetwork.request_BizResult<bool>("save_Finance_JingYing", "jingYing", 经营分类);
            return biz;
        }

        /// <summary>
        /// 删除经营分类
        /// </summary>
        /// <param name="经营分类id"></param>
        /// <returns></returns>
        public BizResult<bool> Delete_经营分类(int 经营分类id)
        {
            // Unlike Query_经营分类ByID, there is no zero check here, so an ID of 0 is sent to the
            // server.
            BizResult<bool> biz = myNetwork.request_BizResult<bool>("delete_Finance_JingYing_ByID", "JingYingID", 经营分类id);
            return biz;
        }
        #endregion
        #region 资产
        #region 付款方式
        public BizResult<IList<FinanceZiChan>> Query_付款方式(FuKuanType 类型, int 供应商ID)
        {
            // The FuKuanType value is handed over as the enum itself, not turned into text the way
            // Query_资产 does it.
            BizResult<IList<FinanceZiChan>> biz = myNetwork.request_BizResult<IList<FinanceZiChan>>("query_FinanceZiChan_FuKuan", "type,gongYingShangID", 类型, 供应商ID);
            return biz;
        }
        /// <summary>
        /// Returns the first entry whose 名称 exactly equals the given name, in list order, or null
        /// when none matches. A null list is not guarded here, so LINQ's Where throws
        /// ArgumentNullException.
        /// </summary>
        public FinanceZiChan get_付款方式_By_姓名(IList<FinanceZiChan> list, string 名称)
        {
            IList<FinanceZiChan> financeZiChans = list.Where(i => i.名称 == 名称).ToList();
            // When several entries share the name, the earliest one in the list is returned.
            if (financeZiChans == null || financeZiChans.Count == 0) { return null; }
            return financeZiChans[0];
        }

        /// <summary>
        /// Returns the first entry whose 资产分类ID equals the argument, or null for a null list or no
        /// match. For example, libs holding IDs 3, -1 and 3 with an argument of 3 returns the first
        /// of the two 3 entries.
        /// </summary>
        public FinanceZiChan get_资产分类_By_资产分类ID(IList<FinanceZiChan> libs, int 资产分类ID)
        {
            if (libs == null) { return null; }
            List<FinanceZiChan> select = libs.Where(item => item.资产分类ID == 资产分类ID).ToList();
            if (select == null || select.Count == 0) { return null; }

            return select[0];

        }


        #endregion
        #region 收款方式
        public BizResult<IList<FinanceZiChan>> Query_收款方式(ShouKuanType 类型, int 顾客ID)
        {
            // The enum is sent as is, and the customer ID goes under the lower-case key
            // customerid.
            BizResult<IList<FinanceZiChan>> biz = myNetwork.request_BizResult<IList<FinanceZiChan>>("query_FinanceZiChan_ShouKuan", "type,customerid", 类型, 顾客ID);

            return biz;
        }
        #endregion
        #region 查询，输出，更新

        /// <summary>
        /// 查询资产列表
        /// </summary>
        /// <param name="type"></param>
        /// <param name="资产类别"></param>
        /// <returns></returns>
        public BizResult<IList<Finance_ZiChan>> Query_资产(ZiChanType type, string 资产类别)
        {
            // ZiChanType.全部 becomes an empty string. Any other member is sent as its enum name
            // through ToString.
            BizResult<IList<Finance_ZiChan>> biz = myNetwork.request_BizResult<IList<Finance_ZiChan>>("query_Finance_ZiChan", "types,name", type == ZiChanType.全部 ? "" : type.ToString(), 资产类别);
            return biz;
        }
        /// <summary>
        /// 查询资产列表
        /// </summary>
        /// <param name="types"></param>
        /// <param name="资产类别"></param>
        /// <returns></returns>
        public BizResult<IList<Finance_ZiChan>> Query_资产(string types, string 资产类别)
        {
            // The types string is sent unchanged, so a caller can pass a value that the enum
            // overload cannot produce.
            BizResult<IList<Finance_ZiChan>> biz = myNetwork.request_BizResult<IList<Finance_ZiChan>>("query_Finance_ZiChan", "types,name", types, 资产类别);
            return biz;
        }

        #endregion
        #endregion

        #region  记收入支出
        /// <summary>
        /// 新建记收入支出
        /// </summary>
        /// <param name="jiShouRuZhiChu"></param>
        /// <returns></returns>
        public BizResult<bool> Save_记收入支出(JiShouRuZhiChu jiShouRuZhiChu)
        {
            // The record is sent without local validation. There is no null, ID or amount check
            // before the request.
            BizResult<bool> biz = myNetwork.request_BizResult<bool>("save_JiShouRuZhiChu", "JiShouRuZhiChu", jiShouRuZhiChu);
            return biz;
        }
        #endregion

        #region 记流转
        /// <summary>
        /// 新建记流转
        /// </summary>
        /// <param name="jiLiuZhuan"></param>
        /// <returns></returns>
        public BizResult<bool> Save_记流转(JiLiuZhuan jiLiuZhuan)
        {
            // 从资产分类ID and 到资产分类ID are not compared here, so equal IDs are sent as given.
            BizResult<bool> biz = myNetwork.request_BizResult<bool>("save_JiLiuZhuan", "JiLiuZhuan", jiLiuZhuan);
            return biz;
        }




        #endregion

        #region 资产
        /// <summary>
        /// 根据ID查询资产
        /// </summary>
        /// <param name="资产ID"></param>
        /// <returns></returns>
        public BizResult<Finance_ZiChan> Query_资产ByID(int 资产ID)
        {
            // Zero returns a message result without a request. Negative values, including the -1
            // constant, are not blocked.
            if (资产ID == 0) { return new BizResult<Finance_ZiChan>("资产ID为空"); }
            BizResult<Finance_ZiChan> biz = myNetwork.request_BizResult<Finance_ZiChan>("query_Finance_ZiChan_ByID", "ZiChanID", 资产ID);
            return biz;
        }

        /// <summary>
        /// 保存资产
        /// </summary>
        /// <param name="saveFinance_ZiChan"></param>
        /// <returns></returns>
        public BizResult<bool> Save_资产(SaveFinance_ZiChan saveFinance_ZiChan)
        {
            // Both checks run before any request: first a null argument, then a null or empty 名称,
            // each returning a message result. A whitespace-only 名称 passes IsNullOrEmpty and is
            // sent.
            if (saveFinance_ZiChan == null) { return new BizResult<bool>("传入参数这空"); }
            if (string.IsNullOrEmpty(saveFinance_ZiChan.名称)) { return new BizResult<bool>("名称为空"); }

            BizResult<bool> biz = myNetwork.request_BizResult<bool>("save_Finance_ZiChan", "ziChan", saveFinance_ZiChan);
            return biz;
        }

        /// <summary>
        /// 根据ID删除资产
        /// </summary>
        /// <param name="资产ID"></param>
        /// <returns></returns>
        public BizResult<bool> Delete_资产(int 资产ID)
        {
            // Zero is rejected locally. Any other value, negative included, is sent as ZiChanID.
            if (资产ID == 0) { return new BizResult<bool>("资产ID为空"); }
            BizResult<bool> biz = myNetwork.request_BizResult<bool>("delete_Finance_ZiChan_ByID", "ZiChanID", 资产ID);
            return biz;
        }
        #endregion
        #region  帮助
        /// <summary>
        /// 获取资产分类
        /// </summary>
        /// <returns></returns>
        public FinanceZiChan GetFinanceZiChan(IList<FinanceZiChan> financeZiChans, int 资产ID)
        {
            // Does the same lookup as get_资产分类_By_资产分类ID, matching the 资产ID argument against
            // 资产分类ID, but has no null-list guard, so a null list throws ArgumentNullException from
            // Where.
            var queryList = financeZiChans.Where(item => item.资产分类ID == 资产ID).ToList();
            if (queryList == null || queryList.Count == 0) { return null; }

            return queryList[0];
        }

        public bool is全额欠款(FinanceZiChan finance_ZiChan)
        {
            // A null entry gives false. Otherwise only 资产分类ID is compared with 供应商全额欠款_资产ID, so an
            // ID of -1 gives true regardless of 名称.
            if (finance_ZiChan == null) { return false; }
            if (finance_ZiChan.资产分类ID == 供应商全额欠款_资产ID) { return true; }
            return false;

        }
        public bool is现金(FinanceZiChan finance_ZiChan)
        {
            // These name tests use exact ordinal string equality and read 名称 without a null check.
            // A null FinanceZiChan therefore throws NullReferenceException, while a null 名称 just
            // returns false.
            if (finance_ZiChan.名称 == "现金") { return true; }
            return false;

        }
        public bool is供应商预付款(FinanceZiChan finance_ZiChan)
        {
            // The match must include the surrounding parentheses, so 供应商预付款 written without them
            // returns false.
            if (finance_ZiChan.名称 == "(供应商预付款)") { return true; }
            return false;

        }
        public bool is顾客预收款(FinanceZiChan finance_ZiChan)
        {
            // This is the same exact-name test as is供应商预付款, with the parenthesised customer name.
            if (finance_ZiChan.名称 == "(顾客预收款)") { return true; }
            return false;

        }
        public bool is顾客欠款(FinanceZiChan finance_ZiChan)
        {
            // The parentheses are part of the compared text, so 欠款 alone does not match.
            if (finance_ZiChan.名称 == "(欠款)") { return true; }
            return false;
        }
        #endregion
    }
}
