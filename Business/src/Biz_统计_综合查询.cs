/*
 * Wraps the statistics and combined-search requests of the business layer. Each method of
 * Biz_统计_综合查询 checks a few of its arguments and returns a BizResult holding a message when one is
 * unset. Otherwise it hands three things to myNetwork.request_BizResult: an endpoint name, a
 * comma-separated list of parameter names, and the matching values. The other classes are the row
 * types those calls are typed to return: overview figures, daily and monthly sales,
 * purchase/stock/sale totals, and search hits. Each row type derives from the Xamarin.Forms
 * BindableObject and calls OnPropertyChanged in every setter, so bound views pick up new values.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// Holds no fields, so one instance can serve any number of calls in any order.
    /// </summary>
    public class Biz_统计_综合查询
    {
        /// <summary>
        /// Only an unset date (DateTime.MinValue, the default of an unassigned DateTime) is
        /// rejected; 仓库ID is sent as given, zero included. The names in "tongJiDate,libID" are
        /// listed in the same order as the values that follow, so a new parameter must be added to
        /// both in the same position.
        /// </summary>
        public BizResult<IList<DaySaleReport>> 日销售统计_查询(DateTime 统计日期, int 仓库ID)
        {
            if (统计日期 == DateTime.MinValue)
            {
                return new BizResult<IList<DaySaleReport>>("统计日期为空");
            }
            return myNetwork.request_BizResult<IList<DaySaleReport>>(
                "day_sale_report", "tongJiDate,libID", 统计日期, 仓库ID);
        }
        /// <summary>
        /// Only zero is rejected, and the year is checked first, so a call with both zero reports
        /// only 统计年为空; any other value, such as month 13, is sent unchanged.
        /// </summary>
        public BizResult<IList<MonthSaleReport>> 月销售统计_查询(int 统计年, int 统计月, int 仓库ID)
        {
            if (统计年 == 0)
                return new BizResult<IList<MonthSaleReport>>("统计年为空");
            if (统计月 == 0)
                return new BizResult<IList<MonthSaleReport>>("统计月为空");

            return myNetwork.request_BizResult<IList<MonthSaleReport>>(
                "month_sale_report", "tongJiYear,tongJiMonth,libID", 统计年, 统计月, 仓库ID);
        }

        /// <summary>
        /// Both dates must be set, with the start checked first; whether the start comes before the
        /// end is not checked here.
        /// </summary>
        public BizResult<IList<JinXiaoCunTongJi_Query>> 进销存统计_查询(DateTime 开始日期, DateTime 结束日期, int 仓库ID)
        {
            if (开始日期 == DateTime.MinValue)
                return new BizResult<IList<JinXiaoCunTongJi_Query>>("开始日期为空");
            if (结束日期 == DateTime.MinValue)
                return new BizResult<IList<JinXiaoCunTongJi_Query>>("结束日期为空");

            return myNetwork.request_BizResult<IList<JinXiaoCunTongJi_Query>>(
                "JinXiaoCunTongJi_query", "startTime,endTime,libID", 开始日期, 结束日期, 仓库ID);
        }

        /// <summary>
        /// Nothing is checked, so even DateTime.MinValue is sent as the time value.
        /// </summary>
        public BizResult <MainViewData> 界面概述_查询(DateTime 日期)
        {
            return myNetwork.request_BizResult<MainViewData>(
                "query_JieMianGaiShu", "time", 日期);
        }

        /// <summary>
        /// For a defined member, ToString() sends the enum member's name, not its number, so
        /// renaming a GoodsCustomerSupplierType member changes what is sent. The page number and
        /// page length are passed on without any range check.
        /// </summary>
        public BizResult<IList<GoodsCustomerSupplier_Query>> 综合查询(string 搜索关键字, GoodsCustomerSupplierType goodsCustomerSupplierType,int 页号, int 页长)
        {
            return myNetwork.request_BizResult<IList<GoodsCustomerSupplier_Query>>(
                "GoodsCustomerSupplier_Query", "searchKeywords,type,pn,ps", 搜索关键字,goodsCustomerSupplierType.ToString(), 页号, 页长);
        }

    }

    /// <summary>
    /// Bindable holder for the four figures that 界面概述_查询 returns.
    /// </summary>
    public class MainViewData : BindableObject
    {
        decimal _今日销售额;
        decimal _本月销售额;
        decimal _今日利润;
        int _今日来客量;

        public decimal 今日销售额
        {
            get { return _今日销售额; }
            // There is no equality check, so every assignment raises the change notification, even
            // when the value is the same; the other setters in this file follow the same pattern.
            set
            {
                _今日销售额 = value;
                OnPropertyChanged(nameof(今日销售额));
            }
        }

        public decimal 本月销售额
        {
            get { return _本月销售额; }
            set
            {
                _本月销售额 = value;
                OnPropertyChanged(nameof(本月销售额));
            }
        }

        public decimal 今日利润
        {
            get { return _今日利润; }
            set
            {
                _今日利润 = value;
                OnPropertyChanged(nameof(今日利润));
            }
        }

        public int 今日来客量
        {
            get { return _今日来客量; }
            set
            {
                _今日来客量 = value;
                OnPropertyChanged(nameof(今日来客量));
            }
        }
    }

    /// <summary>
    /// One row of 日销售统计_查询, using the same notify-on-every-set properties as MainViewData.
    /// </summary>
    public class DaySaleReport:BindableObject
    {
        decimal _销售额;
        decimal _利润;
        int _客单;
        DateTime _日期;

        public decimal 销售额
        {
            get { return _销售额; }
            set
            {
                _销售额 = value;
                OnPropertyChanged(nameof(销售额));
            }
        }
        public decimal 利润
        {
            get { return _利润; }
            set
            {
                _利润 = value;
                OnPropertyChanged(nameof(利润));
            }
        }
        public int 客单
        {
            get { return _客单; }
            set
            {
                _客单 = value;
                OnPropertyChanged(nameof(客单));
            }
        }
        public DateTime 日期
        {
            get { return _日期; }
            set
            {
                _日期 = value;
                OnPropertyChanged(nameof(日期));
            }
        }
    }

    /// <summary>
    /// One row of 月销售统计_查询; the period 年月 is kept as a string, so no date parsing happens in this
    /// class.
    /// </summary>
    public class MonthSaleReport:BindableObject
    {
        decimal _销售额;
        decimal _利润;
        int _客单;
        string _年月;

        public decimal 销售额
        {
            get { return _销售额; }
            set
            {
                _销售额 = value;
                OnPropertyChanged(nameof(销售额));
            }
        }

        public decimal 利润
        {
            get { return _利润; }
            set
            {
                _利润 = value;
                OnPropertyChanged(nameof(利润));
            }
        }

        public int 客单
        {
            get { return _客单; }
            set
            {
                _客单 = value;
                OnPropertyChanged(nameof(客单));
            }
        }
        public string 年月
        {
            get { return _年月; }
            set
            {
                _年月 = value;
                OnPropertyChanged(nameof(年月));
            }
        }
    }

    /// <summary>
    /// One row of 进销存统计_查询, holding eight decimal amounts. Nothing here derives one amount from
    /// another, so 利润 is whatever value was assigned.
    /// </summary>
    public class JinXiaoCunTongJi_Query : BindableObject
    {
        decimal _采购金额;
        decimal _采购退货;
        decimal _报损报溢;
        decimal _调库金额;
        decimal _销售金额;
        decimal _销售退货;
        decimal _成本金额;
        decimal _利润;

        public decimal 采购金额
        {
            get { return _采购金额; }
            set
            {
                _采购金额 = value;
                OnPropertyChanged(nameof(采购金额));
            }
        }
        public decimal 采购退货
        {
            get { return _采购退货; }
            set
            {
                _采购退货 = value;
                OnPropertyChanged(nameof(采购退货));
            }
        }
        public decimal 报损报溢
        {
            get { return _报损报溢; }
            set
            {
                _报损报溢 = value;
                OnPropertyChanged(nameof(报损报溢));
            }
        }

        public decimal 调库金额
        {
            get { return _调库金额; }
            set
            {
                _调库金额 = value;
                OnPropertyChanged(nameof(调库金额));
            }
        }

        public decimal 销售金额
        {
            get { return _销售金额; }
            set
            {
                _销售金额 = value;
                OnPropertyChanged(nameof(销售金额));
            }
        }
        public decimal 销售退货
        {
            get { return _销售退货; }
            set
            {
                _销售退货 = value;
                OnPropertyChanged(nameof(销售退货));
            }
        }
        public decimal 成本金额
        {
            get { return _成本金额; }
            set
            {
                _成本金额 = value;
                OnPropertyChanged(nameof(成本金额));
            }

        }
        public decimal 利润
        {
            get { return _利润; }
            set
            {
                _利润 = value;
                OnPropertyChanged(nameof(利润));
            }
        }
    }

    /// <summary>
    /// One hit of 综合查询; 类型 is a plain string here, while the query itself takes a
    /// GoodsCustomerSupplierType.
    /// </summary>
    public class GoodsCustomerSupplier_Query:BindableObject
    {
        int _ID;
        string _名称;
        string _类型;
        string _说明1;
        string _说明2;



        public int ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
                OnPropertyChanged(nameof(ID));
            }

        }
        public string 名称
        {
            get { return _名称; }
            set
            {
                _名称 = value;
                OnPropertyChanged(nameof(名称));
            }
        }
        public string 类型
        {
            get { return _类型; }
            set
            {
                _类型 = value;
                OnPropertyChanged(nameof(类型));
            }
        }
        public string 说明1
        {
            get { return _说明1; }
            set
            {
                _说明1 = value;
                OnPropertyChanged(nameof(说明1));
            }
        }
        public string 说明2
        {
            get { return _说明2; }
            set
            {
                _说明2 = value;
                OnPropertyChanged(nameof(说明2));
            }
        }

        // 综合查询的列表行显示：名称 + 说明
        public string 文本名称_名称 => 名称;
        /// <summary>
        /// Joins the two notes with a space and then trims, so a missing part leaves no stray
        /// blank. For example, 说明1 "A" with 说明2 null gives "A " and then "A"; both null give " "
        /// and then an empty string, since C# concatenation treats null as empty. Being computed,
        /// it raises no notification of its own when 说明1 or 说明2 changes.
        /// </summary>
        public string 备注 => (说明1 + " " + 说明2).Trim();

    }
}
