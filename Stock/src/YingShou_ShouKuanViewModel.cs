/*
 * A view model for collecting payment from a customer against several outstanding sale tickets.
 * InitializeAsync takes an InitParameter, presets each ticket to be paid in full with no discount,
 * loads the customer's payment methods and selects the first one. refreshHeJi then sums the
 * tickets into the bound totals. ShouKuan_Command re-sums the totals, checks them, asks for
 * confirmation, then submits one receipt that covers every ticket. After that it clears the
 * customer busy state, sends "RefreshCustomer" and closes two pages. InitializeAsync must run
 * first, because the command and refreshHeJi both read the data it sets.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class YingShou_ShouKuanViewModel : ViewModelBase
    {
        #region 绑定
        /// <summary>
        /// The expression body builds a new Command object each time the property is read.
        /// </summary>
        public ICommand ShouKuan_Command => new Command<object>(async (obj) =>
        {
            // initParameter stays null when InitializeAsync was given no InitParameter, so the
            // command then does nothing.
            if (initParameter == null)
            {
                return;
            }
            // Totals are only recomputed here and in InitializeAsync. Ticket amounts edited since
            // then are summed again before any check uses them.
            refreshHeJi();
            if (付款方式_Now == null)
            {
                Toast("请选择付款方式");
                return;
            }
            // For example, 应收金额 500 with 收款金额 450 and 优惠金额 60 gives 510, which is more than 500,
            // so the command stops.
            if (应收金额 < 收款金额 + 优惠金额)
            {
                Toast("总收款金额+总优惠金额 不能大于总应收金额");
                return;
            }
            // When paying from the customer's prepayment (预收款), the collected amount, excluding the
            // discount, must be covered by that balance.
            if (Biz_所有业务.finance_资金管理.is顾客预收款(付款方式_Now) && initParameter.customer.预收款 < 收款金额)
            {
                Toast("顾客预收款金额不足");
                return;
            }
            // A 销售优惠限额 of 0 means the discount limit is not checked.
            if (global_Set.Instance.nowOperator.销售优惠限额 != 0 && 优惠金额 > global_Set.Instance.nowOperator.销售优惠限额)
            {
                Toast("优惠金额超过最大允许值");
                return;
            }

            if (!await ShowConfirmAsync("确认审核收款吗?", "提示", "确认", "取消"))
            {
                return;
            }

            #region 校验所有的票，看看是否超过欠款额了
            // A positive 欠款额 must be at least 收款额 + 优惠额. A zero or negative 欠款额 must be at most
            // that sum. For example, 欠款额 -100 with 收款额 -120 fails. Both cases show the same
            // message.
            foreach (var item in piaoOuts)
            {
                if (item.欠款额 > 0)
                {
                    if (item.欠款额 < item.收款额 + item.优惠额)
                    {
                        Toast(item.票号 + "的收款额加优惠额的和超出欠款额");
                        return;
                    }
                }
                else if (item.欠款额 > item.收款额 + item.优惠额)
                {
                    Toast(item.票号 + "的收款额加优惠额的和超出欠款额");
                    return;
                }
            }
            #endregion

            #region 构建请求数据
            // Each ticket gets a line, including tickets where 收款额 and 优惠额 are both 0.
            IList<YingShouFuPiao> yingShouFuPiaos = new List<YingShouFuPiao>();
            foreach (var item in piaoOuts)
            {
                YingShouFuPiao yingShouFuPiao = new YingShouFuPiao();
                yingShouFuPiao.票ID = item.销售票ID;
                yingShouFuPiao.付款额 = item.收款额;
                yingShouFuPiao.优惠额 = item.优惠额;
                yingShouFuPiaos.Add(yingShouFuPiao);
            }
            // A single payment detail carries the whole 收款金额 and 优惠金额 for the selected method.
            // 使用预付款 uses the same prepayment test as the balance check above.
            ShouFuKuan_MingXi shouFuKuan_MingXi = new ShouFuKuan_MingXi();
            shouFuKuan_MingXi.资产分类ID = 付款方式_Now.资产分类ID;
            shouFuKuan_MingXi.付款方式 = 付款方式_Now.名称;
            shouFuKuan_MingXi.金额 = 收款金额;
            shouFuKuan_MingXi.使用预付款 = Biz_所有业务.finance_资金管理.is顾客预收款(付款方式_Now);

            shouFuKuan_MingXi.优惠额 = 优惠金额;

            YingShouFuKuan yingShoukuan = new YingShouFuKuan();
            yingShoukuan.总金额 = 收款金额;
            yingShoukuan.优惠额 = 优惠金额;
            yingShoukuan.备注 = "";
            // Only the calendar date is kept; the time of day is dropped.
            yingShoukuan.日期 = DateTime.Now.Date;
            yingShoukuan.收款人 = 收款人;
            yingShoukuan.付款人 = 付款人;
            yingShoukuan.Add_收付款明细(shouFuKuan_MingXi);

            yingShoukuan.票明细 = yingShouFuPiaos;
            #endregion

            //发送请求数据
            var Result = Biz_所有业务.finance_应收应付.顾客应收审核(global_Set.Instance.nowOperator.操作员ID, yingShoukuan, global_Set.Instance.benJiHao);
            // If submission fails, the busy state is left as it is and the page stays open.
            if (!string.IsNullOrEmpty(Result.ErrorMessage))
            {
                Toast(Result.ErrorMessage);
                return;
            }
            // Runs only after a successful submission. A failure from here on is reported, but the
            // receipt has already been sent.
            var result_rst = Biz_所有业务.sys_忙状态.Clear_顾客忙状态(BusyStateCustomerSupplierType.顾客, global_Set.Instance.benJiHao);
            if (!string.IsNullOrEmpty(result_rst.ErrorMessage))
            {
                Toast(result_rst.ErrorMessage);
                return;
            }
            // The call can return no error message and still report failure through a false
            // Result_Data.
            if (!result_rst.Result_Data)
            {
                Toast("清除忙状态失败");
                return;
            }
            // Subscribers reload customer data. The two CloseWindows calls then close this page
            // and the page beneath it.
            MessagingCenter.Send(this, "RefreshCustomer");
            await Service_导航.CloseWindows();
            await Service_导航.CloseWindows();
        });
        #endregion


        #region 绑定属性
        InitParameter _initParameter;
        /// <summary>
        /// 构造函数传过来的参数
        /// </summary>
        public new InitParameter initParameter
        {
            get { return _initParameter; }
            set
            {
                _initParameter = value;
                this.OnPropertyChanged("initParameter");
            }
        }
        ObservableCollection<FinanceZiChan> _付款方式s;
        public ObservableCollection<FinanceZiChan> 付款方式s
        {
            get { return _付款方式s; }
            set
            {
                _付款方式s = value;
                this.OnPropertyChanged("付款方式s");
            }
        }
        /// <summary>
        /// Remains null until InitializeAsync finds at least one payment method. The command
        /// refuses to run while it is null.
        /// </summary>
        FinanceZiChan _付款方式_Now;
        /// <summary>
        /// 付款方式，所有资产
        /// </summary>
        public FinanceZiChan 付款方式_Now
        {
            get { return _付款方式_Now; }
            set
            {
                _付款方式_Now = value;
                this.OnPropertyChanged("付款方式_Now");
            }
        }
        ObservableCollection<PiaoOutQuery> _piaoOuts;
        public ObservableCollection<PiaoOutQuery> piaoOuts
        {
            get { return _piaoOuts; }
            set
            {
                _piaoOuts = value;
                this.OnPropertyChanged("piaoOuts");
            }
        }
        decimal _应收金额;
        public decimal 应收金额
        {
            get { return _应收金额; }
            set
            {
                _应收金额 = value;
                this.OnPropertyChanged("应收金额");
            }
        }
        decimal _收款金额;
        /// <summary>
        /// 收款金额合计
        /// </summary>
        public decimal 收款金额
        {
            get { return _收款金额; }
            set
            {
                _收款金额 = value;
                this.OnPropertyChanged("收款金额");
            }
        }
        /// <summary>
        /// Only refreshHeJi assigns this, as 应收金额 minus the sum of 收款金额 and 优惠金额.
        /// </summary>
        decimal _剩余应收;
        /// <summary>
        /// 剩余应收额
        /// </summary>
        public decimal 剩余应收
        {
            get { return _剩余应收; }
            set
            {
                _剩余应收 = value;
                this.OnPropertyChanged("剩余应收");
            }
        }
        decimal _优惠金额;
        /// <summary>
        /// 优惠金额合计
        /// </summary>
        public decimal 优惠金额
        {
            get { return _优惠金额; }
            set
            {
                _优惠金额 = value;
                this.OnPropertyChanged("优惠金额");
            }
        }
        string _付款人;
        /// <summary>
        /// 付款人
        /// </summary>
        public string 付款人
        {
            get { return _付款人; }
            set
            {
                _付款人 = value;
                this.OnPropertyChanged("付款人");
            }
        }
        string _收款人;
        /// <summary>
        /// 收款人
        /// </summary>
        public string 收款人
        {
            get { return _收款人; }
            set
            {
                _收款人 = value;
                this.OnPropertyChanged("收款人");
            }
        }
        #endregion


        #region 初始化
        public override void InitializeAsync(object navigationData)
        {
            // The type must match exactly, so a subclass instance is ignored just like null.
            if (navigationData == null || navigationData.GetType() != typeof(InitParameter))
            {
                return;
            }
            initParameter = (InitParameter)navigationData;

            //初始化每次的收款额和优惠额
            foreach (var item in initParameter.qianKuanList)
            {
                // This changes the PiaoOutQuery objects the caller passed in, so the caller sees
                // the preset amounts too.
                item.收款额 = item.欠款额;
                item.优惠额 = 0;
            }
            // The collection copies the list, but it holds the same item objects.
            piaoOuts = new ObservableCollection<PiaoOutQuery>(initParameter.qianKuanList);

            // If this query fails, the method returns before refreshHeJi runs. The totals keep
            // their previous values until the command recomputes them.
            var Result = Biz_所有业务.finance_资金管理.Query_收款方式(ShouKuanType.顾客应收, initParameter.customer.顾客ID);
            if (!string.IsNullOrEmpty(Result.ErrorMessage))
            {
                Toast(Result.ErrorMessage);
                return;
            }
            付款方式s = new ObservableCollection<FinanceZiChan>(Result.Result_Data);
            if (付款方式s != null && 付款方式s.Count != 0)
            {
                // The first returned method is selected by default.
                付款方式_Now = 付款方式s[0];
            }
            refreshHeJi();
        }
        #endregion


        #region 功能区
        /// <summary>
        /// piaoOuts must already be set, or the foreach fails. Local variables with the property
        /// names collect the sums. For example, tickets with 欠款额 300 and 200, 收款额 300 and 150, and
        /// 优惠额 0 and 20 give 应收金额 500, 收款金额 450, 优惠金额 20 and 剩余应收 30.
        /// </summary>
        public void refreshHeJi()
        {
            decimal 应收金额 = 0;
            decimal 收款金额 = 0;
            decimal 优惠金额 = 0;
            decimal 剩余应收 = 0;
            foreach (var item in piaoOuts)
            {
                应收金额 += item.欠款额;
                收款金额 += item.收款额;
                优惠金额 += item.优惠额;
            }
            剩余应收 = 应收金额 - (收款金额 + 优惠金额);
            // Totals are assigned only after the loop, so each bound property raises one change
            // notification per refresh.
            this.应收金额 = 应收金额;
            this.收款金额 = 收款金额;
            this.优惠金额 = 优惠金额;
            this.剩余应收 = 剩余应收;
        }
        #endregion


        #region ViewModel的点击事件
        /// <summary>
        /// 点击返回返回前 all page
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            // Closing behaviour is left entirely to the base class.
            return base.OnEvent_关闭页();
        }
        /// <summary>
        /// 请求弹出菜单 可重写
        /// </summary>
        public override void OnEvent_请求弹出菜单列表()
        {
            base.OnEvent_请求弹出菜单列表();
        }
        #endregion

        #region 传给下页的数据
        /// <summary>
        /// Navigation payload for InitializeAsync. The qianKuanList items are edited in place and
        /// then shown as piaoOuts.
        /// </summary>
        public class InitParameter
        {
            public Customer customer { get; set; }
            public IList<PiaoOutQuery> qianKuanList { get; set; }
        }
        #endregion
    }
}
