/*
 * Loads the system settings held in the global settings singleton into bindable properties, lets
 * the settings screen edit them, and on save sends them to the business layer and writes them back
 * into that singleton. InitializeAsync must run before the save command, because it fills the
 * option lists and sets the selected strings that the save code compares and copies. Saving takes
 * one path: a warehouse check for chain mode, a call to Save_系统设置, then, only if no error came
 * back, an update of the global settings, a toast and closing the window. A partial view class
 * ties the visibility of two menu buttons to a property named is零售 on the view's binding context.
 */
using Acr.UserDialogs;
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
	public partial class SystemSetupView : ContentView
	{
		/// <summary>
		/// Both the points-settings and sales-settings buttons follow the same is零售 property of the
		/// BindingContext, so they are shown or hidden together.
		/// </summary>
		private void Set_零售绑定()
		{
             MenuButton_积分设置.SetBinding(IsVisibleProperty, new Binding("is零售", BindingMode.TwoWay));
             MenuButton_销售设置.SetBinding(IsVisibleProperty, new Binding("is零售", BindingMode.TwoWay));
        }
	}


    public class SystemSetupViewModel : ViewModelBase
    {
        #region 变量
        string _企业名称;
        int _int消费金额;
        int _int积分折现金;
        int _int删除库存天数;
        int _int不能退货天数;
        bool _is启用有效期;
        bool _is启用库存区分供应商;
        bool _is允许负库存;
        bool _is计算会员积分;
        bool _is历史价优先;
        bool _is连锁模式;

        int _xWidth;
        ObservableCollection<Lib> _Libs;
        Lib _Lib_Now;

        ObservableCollection<string> _入库价格输入方式s;
        string _入库价格输入方式_Now;

        ObservableCollection<string> _售价方案s;
        string _售价方案_Now;

        ObservableCollection<string> _折扣计算s;
        string _折扣计算_Now;

        ObservableCollection<string> _成本核算方式s;
        string _成本核算方式_Now;

        ObservableCollection<string> _积分小数位数s;
        string _积分小数位数_Now;
        #endregion

        #region 绑定指令
        public System.Windows.Input.ICommand Save_SystemSetup
        {
            get
            {
                return new Command(async obj => {

                    // The warehouse is required when either the on-screen chain-mode toggle or the
                    // stored global flag is on. Without one, the command shows a toast and returns
                    // before anything is saved.
                    if ((is连锁模式 || global_Set.Instance.seriviceGlobalSet.is连锁模式) && Lib_Now == null)
                    {
                        Service_对话框.Toast("启用连锁模式时，必须选择一个仓库");

                        return;
                    }

                    // The decimal-places choice is mapped from its label. "保留整数" gives 0, "保留一位小数"
                    // gives 1, and any other label gives 2. This object does not carry is连锁模式,
                    // is历史价优先 or the purchase-price input mode.
                    Global_Set g_Set = new Global_Set()
                    {
                        is启用商品有效期 = is启用有效期 ,//启用商品有效期按钮
                        消费多少元获得1积分 = int消费金额, //消费多少元获得1积分按钮
                        积分小数位数 = 积分小数位数_Now.Equals("保留整数") ? 0 : (积分小数位数_Now.Equals("保留一位小数") ? 1 : 2), //积分小数位数按钮
                        积分折现金 = int积分折现金,//积分折现
                        企业名称 = 企业名称 ,//企业名称按钮
                        售价方案 = 售价方案_Now , //售价方案
                        单品折扣与会员折扣 =  折扣计算_Now ,//折扣计算
                        is特价商品计算会员积分 = is计算会员积分, //特价商品是否计算会员积分
                        售完X天删除库存 = int删除库存天数 , //售完X天删除库存按钮
                        售完X天不退货 = int不能退货天数, //售完X天不退货按钮
                        成本核算方式 = 成本核算方式_Now ,//成本核算方式按钮
                        is启用库存区分供应商 = is启用库存区分供应商,  //启用库存区分供应商
                        is允许销售产生负库存 = is允许负库存, //允许销售产生负库存
                    };

                    // The save is tied to the machine number held in global_Set.Instance. A
                    // non-empty ErrorMessage stops the command before any global value changes, so
                    // the in-memory settings still match what was last saved.
                    var ret = Biz_所有业务.sys_系统设置.Save_系统设置(g_Set , global_Set.Instance.benJiHao);
                    if (!string.IsNullOrEmpty(ret.ErrorMessage))
                    {
                        Toast(ret.ErrorMessage);
                        return;
                    }

                    global_Set.Instance.seriviceGlobalSet.积分小数位数 = 0; //积分小数位数按钮 
                    // Uses the same label-to-number mapping as the object passed to the save call,
                    // so the local copy and the saved copy agree.
                    global_Set.Instance.seriviceGlobalSet.积分小数位数 = 积分小数位数_Now.Equals("保留整数") ? 0 : (积分小数位数_Now.Equals("保留一位小数") ? 1 : 2); //积分小数位数按钮 
                    global_Set.Instance.seriviceGlobalSet.is启用商品有效期 = is启用有效期;//启用商品有效期按钮
                    global_Set.Instance.seriviceGlobalSet.消费多少元获得1积分 = int消费金额; //消费多少元获得1积分按钮 
                    global_Set.Instance.seriviceGlobalSet.积分折现金 = int积分折现金;//积分折现
                    global_Set.Instance.seriviceGlobalSet.企业名称 = 企业名称;//企业名称按钮 
                    global_Set.Instance.seriviceGlobalSet.售价方案 = 售价方案_Now; //售价方案
                    global_Set.Instance.seriviceGlobalSet.单品折扣与会员折扣 = 折扣计算_Now;//折扣计算
                    global_Set.Instance.seriviceGlobalSet.is特价商品计算会员积分 = is计算会员积分; //特价商品是否计算会员积分 
                    global_Set.Instance.seriviceGlobalSet.售完X天删除库存 = int删除库存天数; //售完X天删除库存按钮 
                    global_Set.Instance.seriviceGlobalSet.售完X天不退货 = int不能退货天数; //售完X天不退货按钮 
                    global_Set.Instance.seriviceGlobalSet.成本核算方式 = 成本核算方式_Now;//成本核算方式按钮 
                    global_Set.Instance.seriviceGlobalSet.is启用库存区分供应商 = is启用库存区分供应商;  //启用库存区分供应商 
                    global_Set.Instance.seriviceGlobalSet.is允许销售产生负库存 = is允许负库存; //允许销售产生负库存 
                    // History-price priority and the purchase-price input mode are stored only on
                    // global_Set.Instance. They are not part of the object sent to Save_系统设置.
                    global_Set.Instance.IsHistoryPrice = is历史价优先;

                    global_Set.Instance.入库价格输入方式_Now = 入库价格输入方式_Now;

                    // Chooses on the stored global chain-mode flag, not the on-screen toggle, and
                    // this command never writes that toggle back. Lib_Now cannot be null here,
                    // because the check at the start of the command returns early when the global
                    // flag is on and no warehouse is chosen. When the flag is off, ChainModeLibID
                    // is reset to 0.
                    if (global_Set.Instance.seriviceGlobalSet.is连锁模式)
                    {
                        global_Set.Instance.ChainModeLibID = Lib_Now.仓库ID;
                    }
                    else
                    {
                        global_Set.Instance.ChainModeLibID = 0;
                    }

                    Toast("保存成功!");
                    // The window closes only after a successful save. The early returns above
                    // leave it open so the user can correct the input.
                    await Service_导航.CloseWindows();
                });
            }
        }
        #endregion

        #region 绑定属性
        /// <summary>
        /// Each bound property below follows the same pattern: store the value, then raise
        /// OnPropertyChanged with the property's name as a string literal. Renaming a property
        /// means changing that string as well, or the UI stops updating.
        /// </summary>
        public string 企业名称
        {
            set
            {
                _企业名称 = value;

                OnPropertyChanged("企业名称");
            }
            get
            {
                return _企业名称;
            }
        }

        public int int消费金额
        {
            get
            {
                return _int消费金额;
            }
            set
            {
                _int消费金额 = value;

                OnPropertyChanged("int消费金额");
            }
        }

        public int int积分折现金
        {
            get
            {
                return _int积分折现金;
            }
            set
            {
                _int积分折现金 = value;

                OnPropertyChanged("int积分折现金");
            }
        }

        public int int删除库存天数
        {
            get
            {
                return _int删除库存天数;
            }
            set
            {
                _int删除库存天数 = value;

                OnPropertyChanged("int删除库存天数");
            }
        }

        public int int不能退货天数
        {
            get
            {
                return _int不能退货天数;
            }
            set
            {
                _int不能退货天数 = value;

                OnPropertyChanged("int不能退货天数");
            }
        }

        public bool is启用有效期
        {
            set
            {
                _is启用有效期 = value;

                OnPropertyChanged("is启用有效期");
            }
            get
            {
                return _is启用有效期;
            }
        }

        public bool is启用库存区分供应商
        {
            set
            {
                _is启用库存区分供应商 = value;

                OnPropertyChanged("is启用库存区分供应商");
            }
            get
            {
                return _is启用库存区分供应商;
            }
        }

        public bool is允许负库存
        {
            set
            {
                _is允许负库存 = value;

                OnPropertyChanged("is允许负库存");
            }
            get
            {
                return _is允许负库存;
            }
        }
        public bool is计算会员积分
        {
            set
            {
                _is计算会员积分 = value;

                OnPropertyChanged("is计算会员积分");
            }
            get
            {
                return _is计算会员积分;
            }
        }
        public bool is历史价优先
        {
            set
            {
                _is历史价优先 = value;

                OnPropertyChanged("is历史价优先");
            }
            get
            {
                return _is历史价优先;
            }
        }

        public bool is连锁模式
        {
            set
            {
                _is连锁模式 = value;

                OnPropertyChanged("is连锁模式");
            }
            get
            {
                return _is连锁模式;
            }
        }

        /// <summary>
        /// Holds the screen width as a whole number, taken from App.ScreenWidth in InitializeAsync.
        /// </summary>
        public int xWidth
        {
            set
            {
                _xWidth = value;

                OnPropertyChanged("xWidth");
            }
            get
            {
                return _xWidth;
            }
        }

        public ObservableCollection<Lib> Libs
        {
            set
            {
                _Libs = value;

                OnPropertyChanged("Libs");
            }
            get
            {
                return _Libs;
            }
        }
        /// <summary>
        /// Starts out null and stays null unless a nonzero ChainModeLibID is found at
        /// initialization or the user picks a warehouse. The save command tests it against null.
        /// </summary>
        public Lib Lib_Now
        {
            set
            {
                _Lib_Now = value;

                OnPropertyChanged("Lib_Now");
            }
            get
            {
                return _Lib_Now;
            }
        }


        public ObservableCollection<string> 入库价格输入方式s
        {
            set
            {
                _入库价格输入方式s = value;

                OnPropertyChanged("入库价格输入方式s");
            }
            get
            {
                return _入库价格输入方式s;
            }
        }
        public string 入库价格输入方式_Now
        {
            set
            {
                _入库价格输入方式_Now = value;

                OnPropertyChanged("入库价格输入方式_Now");
            }
            get
            {
                return _入库价格输入方式_Now;
            }
        }

        public ObservableCollection<string> 售价方案s
        {
            set
            {
                _售价方案s = value;
                OnPropertyChanged("售价方案s");
            }
            get
            {
                return _售价方案s;
            }
        }
        public string 售价方案_Now
        {
            set
            {
                _售价方案_Now = value;
                OnPropertyChanged("售价方案_Now");
            }
            get
            {
                return _售价方案_Now;
            }
        }


        public ObservableCollection<string> 折扣计算s
        {
            set
            {
                _折扣计算s = value;
                OnPropertyChanged("折扣计算s");
            }
            get
            {
                return _折扣计算s;
            }
        }
        public string 折扣计算_Now
        {
            set
            {
                _折扣计算_Now = value;
                OnPropertyChanged("折扣计算_Now");
            }
            get
            {
                return _折扣计算_Now;
            }
        }


        public ObservableCollection<string> 成本核算方式s
        {
            set
            {
                _成本核算方式s = value;
                OnPropertyChanged("成本核算方式s");
            }
            get
            {
                return _成本核算方式s;
            }
        }
        public string 成本核算方式_Now
        {
            set
            {
                _成本核算方式_Now = value;
                OnPropertyChanged("成本核算方式_Now");
            }
            get
            {
                return _成本核算方式_Now;
            }
        }


        public ObservableCollection<string> 积分小数位数s
        {
            set
            {
                _积分小数位数s = value;
                OnPropertyChanged("积分小数位数s");
            }
            get
            {
                return _积分小数位数s;
            }
        }
        /// <summary>
        /// Must hold one of the three labels in 积分小数位数s. The save command calls Equals on it, so it
        /// has to be non-null before saving.
        /// </summary>
        public string 积分小数位数_Now
        {
            set
            {
                _积分小数位数_Now = value;
                OnPropertyChanged("积分小数位数_Now");
            }
            get
            {
                return _积分小数位数_Now;
            }
        }
        #endregion

        /// <summary>
        /// Builds the option lists first and then sets each selected value from the global
        /// settings. The lists must exist before the purchase-price fallback indexes one, and
        /// before the warehouse lookup searches Libs.
        /// </summary>
        public override void InitializeAsync(object obj)
        {
            // Rounds to the nearest whole number, then casts. For example, 411.4 becomes 411 and
            // 411.6 becomes 412.
            xWidth = (int)Math.Round(App.ScreenWidth, 0);
            Libs = new ObservableCollection<Lib>();

            // These labels must match the strings compared elsewhere. The decimal-places labels in
            // particular are matched literally both in the save command and below.
            折扣计算s = new ObservableCollection<string>() { "单商品折扣优先","会员折扣优先","取两者的低折扣"};
            成本核算方式s = new ObservableCollection<string>() { "个别计价法", "移动加权平均法" };
            售价方案s = new ObservableCollection<string>() { "折扣计算", "选定价格" };
            入库价格输入方式s = new ObservableCollection<string>() { "手工输入", "默认进价(商品资料)" , "最新进价" };
            积分小数位数s = new ObservableCollection<string>() { "保留整数", "保留一位小数", "保留两位小数" };

            // Copies the global warehouse list into the fresh Libs collection. The
            // ObservableCollection itself is kept, so any UI bound to it keeps the same instance.
            ToolHepler.AddRange<Lib>(Libs, global_Set.Instance.libList);

            #region 显示信息
            折扣计算_Now = global_Set.Instance.seriviceGlobalSet.单品折扣与会员折扣;
            成本核算方式_Now = global_Set.Instance.seriviceGlobalSet.成本核算方式;
            // Turns the stored number back into a label. 0 gives "保留整数", 1 gives "保留一位小数", and any
            // other value, such as 2 or 3, gives "保留两位小数".
            if (global_Set.Instance.seriviceGlobalSet.积分小数位数 == 0)
            {
                积分小数位数_Now = "保留整数";
            }
            else
            积分小数位数_Now = global_Set.Instance.seriviceGlobalSet.积分小数位数 == 1 ? "保留一位小数" : "保留两位小数";  
            // The price-scheme, discount and costing selections are taken from the stored strings
            // unchanged. A stored value that is not in its list still becomes the selection.
            售价方案_Now = global_Set.Instance.seriviceGlobalSet.售价方案;

            // An empty stored input mode falls back to the first option, "手工输入". Any other stored
            // value is used as it is.
            入库价格输入方式_Now = global_Set.Instance.入库价格输入方式_Now.Equals("") ? 入库价格输入方式s[0] : global_Set.Instance.入库价格输入方式_Now;
            企业名称 = global_Set.Instance.seriviceGlobalSet.企业名称;  
            is历史价优先 = global_Set.Instance.IsHistoryPrice;
            // The on-screen toggle starts from the stored chain-mode flag. Later changes to the
            // toggle only affect the warehouse check in the save command.
            is连锁模式 = global_Set.Instance.seriviceGlobalSet.is连锁模式;
            is启用有效期 = global_Set.Instance.seriviceGlobalSet.is启用商品有效期; 
            is允许负库存 = global_Set.Instance.seriviceGlobalSet.is允许销售产生负库存; 
            is启用库存区分供应商 = global_Set.Instance.seriviceGlobalSet.is启用库存区分供应商; 
            is计算会员积分 = global_Set.Instance.seriviceGlobalSet.is特价商品计算会员积分;

            // A ChainModeLibID of 0 means no warehouse was saved, so no lookup is made. The lookup
            // searches the Libs collection filled above, not the global list.
            if(global_Set.Instance.ChainModeLibID != 0)
            {
                Lib_Now = Biz_所有业务.doc_仓库.get_仓库_By_仓库ID(Libs, global_Set.Instance.ChainModeLibID);
            }

            // The day limits and the points values are loaded last. They go back into the global
            // settings unchanged when saved, with no range checks in the code shown.
            int不能退货天数 = global_Set.Instance.seriviceGlobalSet.售完X天不退货; 
            int删除库存天数 = global_Set.Instance.seriviceGlobalSet.售完X天删除库存;
            int消费金额 = global_Set.Instance.seriviceGlobalSet.消费多少元获得1积分;
            int积分折现金 = global_Set.Instance.seriviceGlobalSet.积分折现金; 
            #endregion
        }
    }
}
