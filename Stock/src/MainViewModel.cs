/*
 * Drives the home tab: InitializeAsync reads the profit-view right, runs the refresh once, then
 * refreshes again whenever the sales or return screens send their messages. The refresh fills four
 * summary figures, loads stock warning totals and finally broadcasts RefreshShouYeData. Each
 * figure is kept twice, as a raw string and a displayed txt copy, and the eye toggle copies either
 * the raw string or a mask into the txt copy. The remaining commands open the scan, goods, query,
 * warning and login screens, and MainView calls Clear_忙状态 before the app exits.
 */
using Business;
using Frame;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class MainViewModel : ViewModelBase
    {
        /// <summary>
        /// Each read of the property builds a new Command; a failed summary query shows a toast and
        /// stops, so stock warnings and the broadcast are skipped as well.
        /// </summary>
        public ICommand RefrshData_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    if (IsHave进价利润查看权)
                    {
                        //进行刷新
                        BizResult<Business.MainViewData> result_界面概述 = Biz_所有业务.query_综合查询.界面概述_查询(System.DateTime.Now);
                        if (!string.IsNullOrEmpty(result_界面概述.ErrorMessage))
                        {
                            Toast(result_界面概述.ErrorMessage);
                            return;
                        }

                        // The chained assignment puts the same text in both copies, so a sales
                        // value of 1200 shows as "1200元" in each.
                        this.今日销售额txt = this.今日销售额 = result_界面概述.Result_Data.今日销售额.ToString() + "元";
                        this.今日来客量txt = this.今日来客量 = result_界面概述.Result_Data.今日来客量.ToString() + "单";
                        this.今日利润额txt = this.今日利润额 = result_界面概述.Result_Data.今日利润.ToString() + "元";
                        this.本月销售额txt = this.本月销售额 = result_界面概述.Result_Data.本月销售额.ToString() + "元";
                    }
                    else
                    {
                        // Without the right only the raw fields are masked; the txt copies keep
                        // their old text until the eye toggle copies these masks into them.
                        this.今日来客量 = "******";
                        this.今日销售额 = "******";
                        this.本月销售额 = "******";
                        this.今日利润额 = "******";
                    }

                    //库存预警查询
                    BizResult<NowLibYuJing_HeJi> result_库存预警查询 = Biz_所有业务.nowLib_查询.库存预警_查询_合计("");
                    if (!string.IsNullOrEmpty(result_库存预警查询.ErrorMessage))
                    {
                        Toast(result_库存预警查询.ErrorMessage);
                        return;
                    }
                    this.预警提醒 = result_库存预警查询.Result_Data;

                    // Sent only after both queries have succeeded.
                    MessagingCenter.Send<MainViewModel>(this, "RefreshShouYeData");
                });
            }
        }

        /// <summary>
        /// Stock warning totals from the last successful refresh; the setter raises change
        /// notification so bound views update.
        /// </summary>
        Business.NowLibYuJing_HeJi _预警提醒;
        public Business.NowLibYuJing_HeJi 预警提醒
        {
            get { return _预警提醒; }
            set
            {
                _预警提醒 = value;
                OnPropertyChanged("预警提醒");
            }
        }

        string _ImageSource;
        public string ImageSource
        {
            get { return _ImageSource; }
            set
            {
                _ImageSource = value;
                OnPropertyChanged("ImageSource");
            }
        }


        /// <summary>
        /// Raw figure strings, holding either the value with its unit or the mask, used as the
        /// source for the txt copies.
        /// </summary>
        string _今日销售额;
        public string 今日销售额
        {
            get { return _今日销售额; }
            set
            {
                _今日销售额 = value;
                OnPropertyChanged("今日销售额");
            }
        }

        string _今日利润额;
        public string 今日利润额
        {
            get { return _今日利润额; }
            set
            {
                _今日利润额 = value;
                OnPropertyChanged("今日利润额");
            }
        }

        string _本月销售额;
        public string 本月销售额
        {
            get { return _本月销售额; }
            set
            {
                _本月销售额 = value;
                OnPropertyChanged("本月销售额");
            }
        }


        string _今日来客量;
        public string 今日来客量
        {
            get { return _今日来客量; }
            set
            {
                _今日来客量 = value;
                OnPropertyChanged("今日来客量");
            }
        }

        /// <summary>
        /// Displayed copies that the eye toggle switches between the raw figures and "******".
        /// </summary>
        string _今日销售额txt;
        public string 今日销售额txt
        {
            get { return _今日销售额txt; }
            set
            {
                _今日销售额txt = value;
                OnPropertyChanged("今日销售额txt");
            }
        }
        string _今日利润额txt;
        public string 今日利润额txt
        {
            get { return _今日利润额txt; }
            set
            {
                _今日利润额txt = value;
                OnPropertyChanged("今日利润额txt");
            }
        }
        string _本月销售额txt;
        public string 本月销售额txt
        {
            get { return _本月销售额txt; }
            set
            {
                _本月销售额txt = value;
                OnPropertyChanged("本月销售额txt");
            }
        }
        string _今日来客量txt;
        public string 今日来客量txt
        {
            get { return _今日来客量txt; }
            set
            {
                _今日来客量txt = value;
                OnPropertyChanged("今日来客量txt");
            }
        }

        /// <summary>
        /// obj is cast to bool, so a null or non-bool parameter throws; true copies the raw
        /// figures, which are still masks when the right is missing.
        /// </summary>
        public ICommand Switch睁眼闭眼_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    if ((bool)obj)
                    {
                        this.今日销售额txt = this.今日销售额;
                        this.今日来客量txt = this.今日来客量;
                        this.今日利润额txt = this.今日利润额;
                        this.本月销售额txt = this.本月销售额;
                    }
                    else
                    {
                        this.今日销售额txt = "******";
                        this.今日来客量txt = "******";
                        this.今日利润额txt = "******";
                        this.本月销售额txt = "******";
                    }
                });
            }
        }

        /// <summary>
        /// Set in InitializeAsync before the first refresh and read by the refresh to choose
        /// between real figures and masks.
        /// </summary>
        bool _IsHave进价利润查看权;
        public bool IsHave进价利润查看权
        {
            get { return _IsHave进价利润查看权; }
            set { _IsHave进价利润查看权 = value; OnPropertyChanged("IsHave进价利润查看权"); }
        }

        /// <summary>
        /// Returns silently when no IDevice instance is found and shows a toast without camera
        /// permission; otherwise a new scan page is built, its result handler attached and the page
        /// shown.
        /// </summary>
        public ICommand Scan_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    IDevice api = ToolHepler.Get_接口对应的实例<IDevice>() as IDevice;
                    if (api == null)
                        return;
                    //检查是否有摄像头权限
                    if (api.GrantedCamera() == false)
                    {
                        Service_对话框.Toast("缺少摄像头权限，请打开权限"); return;
                    }
                    scanPage = new CustomScanPage();
                    scanPage.MyOnScanResult += ScanPage_MyOnScanResult;
                    await Service_导航.ShowWindows(scanPage);
                });
            }
        }


        /// <summary>
        /// Opens the goods management screen with the scanned code as navigation data.
        /// </summary>
        private async void ScanPage_MyOnScanResult(string code)
        {
            await Service_导航.ShowWindows(typeof(GoodsManagerViewModel), code, false, "商品管理");
        }

        /// <summary>
        /// Holds the most recent scan page; replaced by each run of Scan_Command.
        /// </summary>
        CustomScanPage scanPage;

        public ICommand QuitLogin_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // Stored card name, password and current user are cleared before the login
                    // page is shown in login mode.
                    global_Set.Instance.LastCardName = null;
                    global_Set.Instance.LastCardPass = null;
                    global_Set.Instance.NowUserCardID = null;
                    global_Set.Instance.NowUserPassWord = null;

                    await Service_导航.ShowWindows(typeof(RegisterViewModel), RegisterViewModel.LoginOrRegister.登录, true, "登录");
                });
            }
        }



        /// <summary>
        /// 查询
        /// </summary>
        public ICommand Query_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    await Service_导航.ShowWindows(typeof(QueryAllViewModel), null, false, "综合查询");
                });
            }
        }



        /// <summary>
        /// Opens the stock warning screen with no navigation data, like Query_Command above.
        /// </summary>
        public ICommand QueryNowLibWarning_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    await Service_导航.ShowWindows(typeof(NowLibWarningViewModel), null, false, "库存预警查询");
                });
            }
        }



        #region 初始化相关

        public override void InitializeAsync(Object navigationData)
        {

            // Read before the refresh runs, so the first refresh already takes the right branch.
            IsHave进价利润查看权 = Business.Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权();


            // The refresh lambda ignores its parameter, so true here and null below behave the
            // same.
            RefrshData_Command.Execute(true);

            // Sales and return editing screens send these messages after changes, and each one
            // triggers a full refresh.
            MessagingCenter.Subscribe<EditPiaoOutViewModel>(this, "RefreshMainFromPiaoOut", (sender) =>
            {
                RefrshData_Command.Execute(null); //销售界面之前修改过，刷新下界面。

            });

            MessagingCenter.Subscribe<EditPiaoOutTuiHuoViewModel>(this, "RefreshMainFromPiaoOutTuiHuo", (sender) =>
            {
                RefrshData_Command.Execute(null); //销售界面之前修改过，退货后，刷新下界面。
            });
        }

        //清空忙状态
        public async Task<bool> Clear_忙状态()
        {
            // Clears busy records for this device's benJiHao; an error gives a toast and false, so
            // MainView keeps the app open, otherwise the business result decides.
            BizResult<bool> result_清空 = Business.Biz_所有业务.sys_忙状态.clear_all_by_BenJiHao(global_Set.Instance.benJiHao);
            if (!string.IsNullOrEmpty(result_清空.ErrorMessage))
            {
                Toast(result_清空.ErrorMessage);
                return false;
            }
            else
                return result_清空.Result_Data;
        }

        #endregion
    }
}
