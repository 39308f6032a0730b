/*
 * Holds client-wide settings, session state and the menu catalog on one shared object reached
 * through Instance. Most settings are properties whose getter calls the base class's GetValue or
 * GetObjectValue with a lambda naming the property (GetValue also takes a default), and whose
 * setter passes the new value to AddOrUpdate or AddObjectOrUpdate. The public fields and plain
 * auto-properties hold values only on this object. AllMenuButtonRight is the fixed catalog of menu
 * and permission entries. The home-page menu choice is saved as comma-separated IDs by
 * Set_ShouYe_MenubuttonRight and turned back into catalog entries by Get_ShouYe_MenuButtonRight,
 * which falls back to a default set of titles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Business;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// Extends Base_GlobalSet, whose GetValue, AddOrUpdate, GetObjectValue and AddObjectOrUpdate
    /// back every stored setting here. The class declares no constructor, so the implicit public
    /// one builds the menu catalog and sets the fixed values below.
    /// </summary>
    public class global_Set : Base_GlobalSet
    {

        /// <summary>
        /// Constants are copied into the compiled code of their callers, so a changed softFlag or
        /// softVerion reaches other assemblies only after they are rebuilt.
        /// </summary>
        public const string softFlag = "sg";
        public const string softVerion = "3.63";
        /// <summary>
        /// Plain field, not passed through AddOrUpdate, so unlike the stored settings below its
        /// value lives only on this object and is null until assigned.
        /// </summary>
        public string ServiceUrl;
        /// <summary>
        /// Auto-property with no base-class storage; it stays null until something assigns it.
        /// </summary>
        public string AccessToken { get; set; }


        /// <summary>
        /// Public wrapper over the private auto-property _hardwareNumber; neither goes through the
        /// base class, so the value is null until set and is held only on this object.
        /// </summary>
        public string HardwareNumber { get => _hardwareNumber; set => _hardwareNumber = value; }
        private string _hardwareNumber { get; set; }
        /// <summary>
        /// The second argument to GetValue, here the empty string, is the default for this setting.
        /// The setter passes the same property lambda to AddOrUpdate, so reads and writes use
        /// matching lambdas.
        /// </summary>
        public string NowUserCardID { get => GetValue(() => NowUserCardID, ""); set => AddOrUpdate(() => NowUserCardID, value); }
        //客户端独有

        public bool IsHistoryPrice { get => GetValue(() => IsHistoryPrice, false); set => AddOrUpdate(() => IsHistoryPrice, value); }
        /// <summary>
        /// Stored int that reads 0 through GetValue until a value is stored.
        /// </summary>
        public int ChainModeLibID { get => GetValue(() => ChainModeLibID, 0); set => AddOrUpdate(() => ChainModeLibID, value); }

        /// <summary>
        /// Public fields with no initializers: operators, nowOperator and shouJiaXuanXiang stay
        /// null and printset stays false until assigned, so readers must handle null.
        /// </summary>
        public IList<Operator> operators;
        public Operator nowOperator;
        public IList<string> shouJiaXuanXiang;
        public bool printset;

        /// <summary>
        /// The credential and last-login string settings from here to LastCardPass all default to
        /// the empty string; IsFristLogin is the only one in this group with a default of true.
        /// </summary>
        public string NowUserPassWord { get => GetValue(() => NowUserPassWord, ""); set => AddOrUpdate(() => NowUserPassWord, value); }
        public string NowDatabaseName { get => GetValue(() => NowDatabaseName, ""); set => AddOrUpdate(() => NowDatabaseName, value); }
        public string LastPassWord { get => GetValue(() => LastPassWord, ""); set => AddOrUpdate(() => LastPassWord, value); }
        /// <summary>
        /// Reads true until the setter stores false, so a fresh store reports a first login.
        /// </summary>
        public bool IsFristLogin { get => GetValue(() => IsFristLogin, true); set => AddOrUpdate(() => IsFristLogin, value); }

        public string LastLoginOperatorID { get => GetValue(() => LastLoginOperatorID, ""); set => AddOrUpdate(() => LastLoginOperatorID, value); }
        public string TestCardName { get => GetValue(() => TestCardName, ""); set => AddOrUpdate(() => TestCardName, value); }
        public string TestPassWord { get => GetValue(() => TestPassWord, ""); set => AddOrUpdate(() => TestPassWord, value); }
        public string LastCardName { get => GetValue(() => LastCardName, ""); set => AddOrUpdate(() => LastCardName, value); }
        public string LastCardPass { get => GetValue(() => LastCardPass, ""); set => AddOrUpdate(() => LastCardPass, value); }
        /// <summary>
        /// Uses the object variants GetObjectValue and AddObjectOrUpdate and passes no default, so
        /// what a read returns before any write is decided by the base class.
        /// </summary>
        public DateTime LastLoginTime { get => GetObjectValue(() => LastLoginTime); set => AddObjectOrUpdate(() => LastLoginTime, value); }
        //记住密码
        public bool IsReminded { get => GetValue(() => IsReminded, false); set => AddOrUpdate(() => IsReminded, value); }
        /// <summary>
        /// The collection is stored as JSON text: the setter serializes it with JsonUtil and stores
        /// the string, and each read deserializes the stored text again into a new
        /// ObservableCollection. Items added to or removed from a returned collection are therefore
        /// stored only after the collection is assigned back through the setter.
        /// </summary>
        public ObservableCollection<OperatorPass> OperatorPasses { get => JsonUtil.DeserializeObject<ObservableCollection<OperatorPass>>(GetValue(() => OperatorPasses, "")); set => AddOrUpdate(() => OperatorPasses, JsonUtil.SerializeObject(value)); }
        /// <summary>
        /// Stored separately from IsReminded, with its own default of false; setting one does not
        /// change the other.
        /// </summary>
        public bool IsRemenberPass { get => GetValue(() => IsRemenberPass, false); set => AddOrUpdate(() => IsRemenberPass, value); }

        /// <summary>
        /// Get-only auto-property fixed at 20 by its initializer. It is not stored through the base
        /// class, and nothing in this class can change it.
        /// </summary>
        public int 页长 { get; } = 20;
        /// <summary>
        /// Comma-separated list of MenubuttonRightID values, for example "1,6,9".
        /// Set_ShouYe_MenubuttonRight writes it and Get_ShouYe_MenuButtonRight parses it.
        /// </summary>
        public string ShouYe_MenubuttonRightIDS { get => GetValue(() => ShouYe_MenubuttonRightIDS, ""); set => AddOrUpdate(() => ShouYe_MenubuttonRightIDS, value); }

        /// <summary>
        /// Joins the MenubuttonRightID of each given entry into ShouYe_MenubuttonRightIDS, in the
        /// list's order. For IDs 1, 6 and 9 the loop builds "1,6,9," and the trim turns it into
        /// "1,6,9". A single entry with ID 5 stores "5".
        /// </summary>
        public void Set_ShouYe_MenubuttonRight(IList<MenuButtonRight> menubuttonRights)
        {
            // Starting from the empty string means an empty input list is stored as "" rather than
            // null.
            string ret = "";
            foreach (var item in menubuttonRights)
            {
                // Each ID is followed by a comma, which leaves one extra comma at the end whenever
                // the list is not empty.
                ret += $"{item.MenubuttonRightID},";
            }
            // The property is assigned once, after the loop, so AddOrUpdate receives only the
            // finished string and not a write per item.
            ShouYe_MenubuttonRightIDS = ret.TrimEnd(',');
        }

        /// <summary>
        /// Rebuilds the home-page menu entries from ShouYe_MenubuttonRightIDS. A string that is
        /// null, empty or has no comma yields the catalog entries whose Title is in the default
        /// list. Otherwise each ID is looked up in AllMenuButtonRight, and the entries found are
        /// returned in the saved order.
        /// </summary>
        public IList<MenuButtonRight> Get_ShouYe_MenuButtonRight()
        {
            // In the default branch this list is replaced by the query result; in the other branch
            // entries are appended to it.
            IList<MenuButtonRight> ret = new List<MenuButtonRight>();
            string ids = ShouYe_MenubuttonRightIDS;
            // The no-comma test also catches a saved string holding a single ID. For example, "5"
            // from Set_ShouYe_MenubuttonRight has no comma, so the method returns the default
            // entries rather than entry 5.
            if (string.IsNullOrEmpty(ids) || !ids.Contains(","))
            {
                var defaultTitles = new[] { "商品管理", "顾客资料", "供应商资料", "仓库资料", "采购入库", "资金账户", "销售出库", "更多功能" };
                // Where keeps the order of AllMenuButtonRight, not the order of defaultTitles. It
                // returns only the catalog entries whose Title equals one of these strings
                // exactly.
                ret = AllMenuButtonRight.Where(p => defaultTitles.Contains(p.Title)).ToList();
            }
            else
            {
                // Split keeps empty pieces, such as the one after a trailing comma in "1,6,", and
                // the check below skips them.
                foreach (var item in ids.Split(','))
                {
                    if (string.IsNullOrEmpty(item))
                        continue;
                    // The item is parsed inside the lambda, so DataTypeParse.int_from_obj runs
                    // once for each catalog entry compared. Several permission entries share
                    // MenubuttonRightID 0, so an item that parses to 0 matches the first of them,
                    // the one titled 修改销售价权.
                    var menuButtonRight = AllMenuButtonRight.FirstOrDefault(c => c.MenubuttonRightID == DataTypeParse.int_from_obj(item));
                    // IDs with no catalog entry are dropped without error. An ID that appears
                    // twice in the string adds the same entry twice.
                    if (menuButtonRight != null)
                    {
                        ret.Add(menuButtonRight);
                    }
                }
            }
            // The result is never null. Changing the returned list does not change
            // ShouYe_MenubuttonRightIDS; a new choice is stored only by calling
            // Set_ShouYe_MenubuttonRight.
            return ret;
        }

        /// <summary>
        /// Stored through the object variants with no default, like LastLoginTime, so what a read
        /// returns before any write is decided by the base class.
        /// </summary>
        public Business.PrinterConfig printerConfig { get=>GetObjectValue(()=> printerConfig); set=>AddObjectOrUpdate(()=> printerConfig,value); }
        /// <summary>
        /// The plain auto-properties from here to isQiYongGuKeJiFenZiDingYi are not stored through
        /// the base class. The reference-type ones start as null, benJiHao starts at 0 and the
        /// bools start at false.
        /// </summary>
        public int benJiHao { get; set; }
        public IList<Lib> libList { get; set; }//全部仓库资料
        public IList<OperatorRight> operatorRightList { get; set; }

        public IList<CustomerType> customerTypeList { get; set; }//全部顾客类型的资料
        /// <summary>
        /// The type Global_Set differs from this class, global_Set, only in letter case, and C#
        /// treats the two as distinct types.
        /// </summary>
        public Global_Set seriviceGlobalSet { get; set; }//服务端的globalSet
        public IList<string> goodsFileds { get; set; }//显示的列

        /// <summary>
        /// Plain bool that starts false and keeps only what is assigned on this object.
        /// </summary>
        public bool isQiYongYuShouFuKuan { get; set; }

        public bool isQiYongGuKeJiFenZiDingYi { get; set; }
        /// <summary>
        /// Unlike the other string settings here, its default is not empty but "默认进价(商品资料)". It
        /// reads that text until another value is stored.
        /// </summary>
        public string 入库价格输入方式_Now { get => GetValue(() => 入库价格输入方式_Now, "默认进价(商品资料)"); set => AddOrUpdate(() => 入库价格输入方式_Now, value); }
        /// <summary>
        /// Each NoFirstOpen flag from here down is a separate stored bool that reads false until
        /// its own setter stores true. The flags do not affect one another.
        /// </summary>
        public bool NoFirstOpenPiaoInDetail { get => GetValue(() => NoFirstOpenPiaoInDetail, false); set => AddOrUpdate(() => NoFirstOpenPiaoInDetail, value); }
        public bool NoFirstOpenPiaoIn { get => GetValue(() => NoFirstOpenPiaoIn, false); set => AddOrUpdate(() => NoFirstOpenPiaoIn, value); }
        public bool NoFirstOpenZhangIn { get => GetValue(() => NoFirstOpenZhangIn, false); set => AddOrUpdate(() => NoFirstOpenZhangIn, value); }
        public bool NoFirstOpenZhangInDetail { get => GetValue(() => NoFirstOpenZhangInDetail, false); set => AddOrUpdate(() => NoFirstOpenZhangInDetail, value); }
        public bool NoFirstOpenZhangOut { get => GetValue(() => NoFirstOpenZhangOut, false); set => AddOrUpdate(() => NoFirstOpenZhangOut, value); }
        public bool NoFirstOpenZhangOutOrder { get => GetValue(() => NoFirstOpenZhangOutOrder, false); set => AddOrUpdate(() => NoFirstOpenZhangOutOrder, value); }
        public bool NoFirstOpenQueryNowLib { get => GetValue(() => NoFirstOpenQueryNowLib, false); set => AddOrUpdate(() => NoFirstOpenQueryNowLib, value); }
        public bool NoFirstOpenZhangOutDetail { get => GetValue(() => NoFirstOpenZhangOutDetail, false); set => AddOrUpdate(() => NoFirstOpenZhangOutDetail, value); }
        public bool NoFirstOpenZhangOutOrderDetail { get => GetValue(() => NoFirstOpenZhangOutOrderDetail, false); set => AddOrUpdate(() => NoFirstOpenZhangOutOrderDetail, value); }
        public bool NoFirstOpenPiaoOut { get => GetValue(() => NoFirstOpenPiaoOut, false); set => AddOrUpdate(() => NoFirstOpenPiaoOut, value); }
        public bool NoFirstOpenPiaoOutOrder { get => GetValue(() => NoFirstOpenPiaoOutOrder, false); set => AddOrUpdate(() => NoFirstOpenPiaoOutOrder, value); }
        public bool NoFirstOpenPiaoOutDetail { get => GetValue(() => NoFirstOpenPiaoOutDetail, false); set => AddOrUpdate(() => NoFirstOpenPiaoOutDetail, value); }
        public bool NoFirstOpenPiaoOutOrderDetail { get => GetValue(() => NoFirstOpenPiaoOutOrderDetail, false); set => AddOrUpdate(() => NoFirstOpenPiaoOutOrderDetail, value); }
        public bool NoFirstOpenGoods { get => GetValue(() => NoFirstOpenGoods, false); set => AddOrUpdate(() => NoFirstOpenGoods, value); }//商品管理
        public bool NoFirstOpenCustomer { get => GetValue(() => NoFirstOpenCustomer, false); set => AddOrUpdate(() => NoFirstOpenCustomer, value); }//顾客资料
        public bool NoFirstOpenSupplier { get => GetValue(() => NoFirstOpenSupplier, false); set => AddOrUpdate(() => NoFirstOpenSupplier, value); }//供应商资料
        public bool NoFirstOpenEmployeeManager { get => GetValue(() => NoFirstOpenEmployeeManager, false); set => AddOrUpdate(() => NoFirstOpenEmployeeManager, value); }//员工资料

        /// <summary>
        /// Fixed catalog of every menu entry and permission entry. The readonly modifier fixes
        /// which list the field refers to, but the list itself can still be changed through IList
        /// methods. Entries marked 菜单或右边的说明文字 carry a page type, category, image and ViewModel
        /// name. The entries marked 主页右边的说明文字 near the end set only ServiceRightID and Title, and
        /// all share MenubuttonRightID 0.
        /// </summary>
        public readonly IList<MenuButtonRight> AllMenuButtonRight = new List<MenuButtonRight>
        {
           
            //菜单
            new MenuButtonRight
            {
                // MenubuttonRightID is the value saved in ShouYe_MenubuttonRightIDS, so changing
                // an existing ID makes saved selections resolve to a different entry or to none.
                // The list is not in ID order (17 precedes 15, and 48 follows 28), and some
                // numbers are unused. Some entries share a ServiceRightID, for example 246 for
                // 资金管理, 记收入 and 记支出. ServiceRightID is 0 for 打印设置 through 更多功能. 记收入 and 记支出 also
                // name the same ViewModel.
                MenubuttonRightID = 1,
                ServiceRightID = 267,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "商品管理"  ,
                ButtonType2 = MenuButtonType2.基础资料 ,
                ImageSource = "goods.png" ,
                ButtonType = MenuButtonType.StockPage ,
                ViewModel = "Stock.GoodsManagerViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 2,
                ServiceRightID = 262,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "顾客资料"  ,
                ButtonType2 = MenuButtonType2.基础资料 ,
                ImageSource = "customer.png" ,
                ButtonType = MenuButtonType.StockPage ,
                ViewModel = "Stock.CustomerViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 3,
                ServiceRightID = 259,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "供应商资料"  ,
                ButtonType2 = MenuButtonType2.基础资料 ,
                ImageSource = "supplier.png" ,
                ButtonType = MenuButtonType.StockPage , 
                ViewModel = "Stock.SupplierViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 4,
                ServiceRightID = 273,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "仓库资料"  ,
                ButtonType2 = MenuButtonType2.基础资料 ,
                ImageSource = "lib.png" ,
                ButtonType = MenuButtonType.StockPage ,
                ViewModel = "Stock.LibManagerViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 5,
                ServiceRightID = 275,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "银行设置"  ,
                ButtonType2 = MenuButtonType2.基础资料 ,
                ImageSource = "yinhangshezhi.png" ,
                ButtonType = MenuButtonType.StockPage ,
                ViewModel = "Stock.BankManagerViewModel"
            },


            new MenuButtonRight
            {
                MenubuttonRightID = 6,
                ServiceRightID = 184,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "采购入库"  ,
                ButtonType2 = MenuButtonType2.采购 ,
                ImageSource = "caigouruku.png" ,
                ButtonType = MenuButtonType.DanJuPage ,
                ViewModel = "Stock.InLibViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 7,
                ServiceRightID = 244,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "采购退货"  ,
                ButtonType2 = MenuButtonType2.采购 ,
                ImageSource = "caigoutuihuo.png" ,
                ButtonType = MenuButtonType.DanJuPage ,
                ViewModel = "Stock.InLibTuiHuoViewModel"
            },
                       
            new MenuButtonRight
            {
                MenubuttonRightID = 9,
                ServiceRightID = 242,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "销售出库"  ,
                ButtonType2 = MenuButtonType2.销售 ,
                ImageSource = "xiaoshouchuku.png" ,
                ButtonType = MenuButtonType.DanJuPage ,
                ViewModel = "Stock.PiaoOutViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 10,
                ServiceRightID = 185,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "销售退货"  ,
                ButtonType2 = MenuButtonType2.销售 ,
                ImageSource = "xiaoshoutuihuo.png" ,
                ButtonType = MenuButtonType.DanJuPage ,
                ViewModel = "Stock.PiaoOutTuiHuoViewModel"
            },


            new MenuButtonRight
            {
                MenubuttonRightID = 11,
                ServiceRightID = 323,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "销售订单"  ,
                ButtonType2 = MenuButtonType2.销售 ,
                ImageSource = "xiaoshoudingdan.png" ,
                ButtonType = MenuButtonType.DanJuPage ,
                ViewModel = "Stock.PiaoOutOrderViewModel"
            },


            //盘点、 报损、 报溢
            new MenuButtonRight
            {
                MenubuttonRightID = 12,
                ServiceRightID = 189,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "库存盘点"  ,
                ButtonType2 = MenuButtonType2.库存管理 ,
                ImageSource = "pandian.png" ,
                ButtonType = MenuButtonType.DanJuPage , 
                ViewModel = "Stock.PanDianMangerViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 13,
                ServiceRightID = 249,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "报损单"  ,
                ButtonType2 = MenuButtonType2.库存管理 ,
                ImageSource = "baosun.png" ,
                ButtonType = MenuButtonType.DanJuPage , 
                ViewModel = "Stock.ReportLossViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 14,
                ServiceRightID = 230,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "报溢单"  ,
                ButtonType2 = MenuButtonType2.库存管理 ,
                ImageSource = "baoyi.png" ,
                ButtonType = MenuButtonType.DanJuPage , 
                ViewModel = "Stock.ReportSpilloverViewModel"
            },

            //财务收入、支出

            new MenuButtonRight
            {
                MenubuttonRightID = 17,
                ServiceRightID = 246,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "资金管理"  ,
                ButtonType2 = MenuButtonType2.顾客及财务 ,
                ImageSource = "zijinguanli.png" ,
                ButtonType = MenuButtonType.DanJuPage ,
                ViewModel = "Stock.ZiJinGuanLiViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 15,
                ServiceRightID = 246,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "记收入"  ,
                ButtonType2 = MenuButtonType2.顾客及财务 ,
                ImageSource = "jishouru.png" ,
                ButtonType = MenuButtonType.DanJuPage ,
                ViewModel = "Stock.JingYingFenLeiListViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 16,
                ServiceRightID = 246,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "记支出"  ,
                ButtonType2 = MenuButtonType2.顾客及财务 ,
                ImageSource = "jizhichu.png" ,
                ButtonType = MenuButtonType.DanJuPage ,
                ViewModel = "Stock.JingYingFenLeiListViewModel"
            },


            //应收、应付

            new MenuButtonRight
            {
                MenubuttonRightID = 18,
                ServiceRightID = 296,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "应收管理"  ,
                ButtonType2 = MenuButtonType2.顾客及财务 ,
                ImageSource = "yingshouguanli.png" ,
                ButtonType = MenuButtonType.DanJuPage ,
                ViewModel = "Stock.YingShou_GuKeManagerViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 19,
                ServiceRightID = 314,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "应付管理"  ,
                ButtonType2 = MenuButtonType2.顾客及财务 ,
                ImageSource = "yingfuguanli.png" ,
                ButtonType = MenuButtonType.DanJuPage ,
                ViewModel = "Stock.YingFu_SupplierManagerViewModel"
            },

            new MenuButtonRight
            {
                MenubuttonRightID = 20,
                ServiceRightID = 182,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "积分兑换设置"  ,
                ButtonType2 = MenuButtonType2.系统设置 ,
                ImageSource = "jifentiaozheng.png" ,
                ButtonType = MenuButtonType.DanJuPage , 
                ViewModel = "Stock.SetJiFenDuiXianViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 21,
                ServiceRightID = 258,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "积分兑换管理"  ,
                ButtonType2 = MenuButtonType2.系统设置 ,
                ImageSource = "jifenduihuan.png" ,
                ButtonType = MenuButtonType.DanJuPage ,
                ViewModel = "Stock.JiFenGuanLiViewModel"

            },
            new MenuButtonRight
            {
                MenubuttonRightID = 22,
                ServiceRightID = 313,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "预收管理"  ,
                ButtonType2 = MenuButtonType2.顾客及财务 ,
                ImageSource = "yushouguanli.png" ,
                ButtonType = MenuButtonType.DanJuPage , 
                ViewModel = "Stock.YuShou_GukeManagerViewModel"
            },

            //采购单查询、采购明细查询
            new MenuButtonRight
            {
                MenubuttonRightID = 25,
                ServiceRightID = 252,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "采购单查询"  ,
                ButtonType2 = MenuButtonType2.采购 ,
                ImageSource = "caigoudanchaxun.png" ,
                ButtonType = MenuButtonType.ReportPage , 
                ViewModel = "Stock.QueryPiaoInViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 26,
                ServiceRightID = 252,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "采购明细查询"  ,
                ButtonType2 = MenuButtonType2.采购 ,
                ImageSource = "caigoumingxichaxun.png" ,
                ButtonType = MenuButtonType.ReportPage , 
                ViewModel = "Stock.QueryZhangInViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 27,
                ServiceRightID = 254,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "销售单查询"  ,
                ButtonType2 = MenuButtonType2.销售 ,
                ImageSource = "xiaoshoudanchaxun.png" ,
                ButtonType = MenuButtonType.ReportPage , 
                ViewModel = "Stock.QueryPiaoOutViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 28,
                ServiceRightID = 332,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "销售订单查询"  ,
                ButtonType2 = MenuButtonType2.销售 ,
                ImageSource = "xiaoshoudingdanchaxun.png" ,
                ButtonType = MenuButtonType.ReportPage ,
                ViewModel = "Stock.QueryPiaoOutOrderViewModel"
            },
             new MenuButtonRight
            {
                MenubuttonRightID = 48,
                ServiceRightID = 332,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "销售订单明细查询"  ,
                ButtonType2 = MenuButtonType2.销售 ,
                ImageSource = "xiaoshoudingdanchaxun.png" ,
                ButtonType = MenuButtonType.ReportPage ,
                ViewModel = "Stock.QueryZhangOutOrderViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 29,
                ServiceRightID = 254,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "销售明细查询"  ,
                ButtonType2 = MenuButtonType2.销售 ,
                ImageSource = "xiaoshoumingxichaxun.png" ,
                ButtonType = MenuButtonType.ReportPage ,
                ViewModel = "Stock.QueryZhangOutViewModel"
            },
             new MenuButtonRight
            {
                MenubuttonRightID = 31,
                ServiceRightID = 283,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "库存查询"  ,
                ButtonType2 = MenuButtonType2.库存管理 ,
                ImageSource = "kucunchaxun.png" ,
                ButtonType = MenuButtonType.ReportPage ,
                ViewModel = "Stock.QueryNowLibViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 32,
                ServiceRightID = 6,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "操作员管理"  ,
                ButtonType2 = MenuButtonType2.系统设置 ,
                ImageSource = "caozuoyuanguanli.png" ,
                ButtonType = MenuButtonType.OtherPage ,
                ViewModel = "Stock.OperatorViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 33,
                ServiceRightID = 5,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "系统设置"  ,
                ButtonType2 = MenuButtonType2.系统设置 ,
                ImageSource = "xitongshezhi.png" ,
                ButtonType = MenuButtonType.OtherPage,
                ViewModel = "Stock.SystemSetupViewModel"
            },




            new MenuButtonRight
            {
                MenubuttonRightID = 35,
                ServiceRightID = 0,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "打印设置"  ,
                ButtonType2 = MenuButtonType2.系统设置 ,
                ImageSource = "dayinshezhi.png" ,
                ButtonType = MenuButtonType.OtherPage ,
                ViewModel = "Stock.PrintSetupViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 36,
                ServiceRightID = 0,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "购买软件"  ,
                ButtonType2 = MenuButtonType2.系统设置 ,
                ImageSource = "goumairuanjian.png" ,
                ButtonType = MenuButtonType.OtherPage ,
                ViewModel = "Stock.GouMaiRuanJianViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 37,
                ServiceRightID = 0,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "联系客服"  ,
                ButtonType2 = MenuButtonType2.系统设置 ,
                ImageSource = "lianxikefu.png" ,
                ButtonType = MenuButtonType.OtherPage , 
                ViewModel = "Stock.LianXiKeFuViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 38,
                ServiceRightID = 0,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "关于"  ,
                ButtonType2 = MenuButtonType2.系统设置 ,
                ImageSource = "guanyu.png" ,
                ButtonType = MenuButtonType.OtherPage , 
                ViewModel = "Stock.AboutViewModel"
            },
            //更多功能

            

            new MenuButtonRight
            {
                MenubuttonRightID = 39,
                ServiceRightID = 0,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "更多功能"  ,
                ButtonType2 = MenuButtonType2.系统设置 ,
                ImageSource = "gengduogongneng.png" ,
                ButtonType = MenuButtonType.CustomerMoreFunctionPage ,
                ViewModel = "Stock.CustomerMenuViewModel"
            },

            //基础资料
            new MenuButtonRight
            {
                MenubuttonRightID = 41,
                ServiceRightID = 276,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "经营分类"  ,
                ButtonType2 = MenuButtonType2.基础资料 ,
                ImageSource = "jingyingfenlei.png" ,
                ButtonType = MenuButtonType.StockPage ,
                ViewModel = "Stock.JingYingFenLeiViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 42,
                ServiceRightID = 271,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "顾客类型"  ,
                ButtonType2 = MenuButtonType2.基础资料 ,
                ImageSource = "gukeleixing.png" ,
                ButtonType = MenuButtonType.StockPage ,
                ViewModel = "Stock.CustomerTypeViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 43,
                ServiceRightID = 278,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "员工资料"  ,
                ButtonType2 = MenuButtonType2.基础资料 ,
                ImageSource = "yuangongziliao.png" ,
                ButtonType = MenuButtonType.StockPage , 
                ViewModel = "Stock.EmployeeManagerViewModel"
            },

            new MenuButtonRight
            {
                MenubuttonRightID = 44,
                ServiceRightID = 220,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "修改操作员密码"  ,
                ButtonType2 = MenuButtonType2.系统设置 ,
                ImageSource = "caozuoyuanguanli.png" ,
                ButtonType = MenuButtonType.OtherPage , 
                ViewModel = "Stock.ChangePassViewModel"
            },
              new MenuButtonRight
            {
                MenubuttonRightID = 45,
                ServiceRightID = 303,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "进销存统计"  ,
                ButtonType2 = MenuButtonType2.销售 ,
                ImageSource = "jinxiaocuntongji.png" ,
                ButtonType = MenuButtonType.ReportPage ,
                ViewModel = "Stock.JinXiaoCunViewModel"

            },
            new MenuButtonRight
            {
                MenubuttonRightID = 46,
                ServiceRightID = 215,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "日销售统计"  ,
                ButtonType2 = MenuButtonType2.销售 ,
                ImageSource = "ritongji.png" ,
                ButtonType = MenuButtonType.ReportPage ,
                ViewModel = "Stock.CharBarDayViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 47,
                ServiceRightID = 215,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单或右边的说明文字,
                Title = "月销售统计"  ,
                ButtonType2 = MenuButtonType2.销售 ,
                ImageSource = "yuetongji.png" ,
                ButtonType = MenuButtonType.ReportPage , 
                ViewModel = "Stock.CharBarMonthViewModel"
            },

            //【类销售单上全局操作的权限】
            new MenuButtonRight
            {
                MenubuttonRightID = 0,
                ServiceRightID = 15,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.主页右边的说明文字,
                Title = "修改销售价权"   
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 0,
                ServiceRightID = 304,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.主页右边的说明文字,
                Title = "进价利润查看权"   
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 0,
                ServiceRightID = 261,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.主页右边的说明文字,
                Title = "低于进价销售权"   
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 0,
                ServiceRightID = 319,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.主页右边的说明文字,
                Title = "低于普通限价销售权"   
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 0,
                ServiceRightID = 298,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.主页右边的说明文字,
                Title = "赠品销售权"   
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 0,
                ServiceRightID = 292,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.主页右边的说明文字,
                Title = "财务记录作废权"   
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 0,
                ServiceRightID = 235,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.主页右边的说明文字,
                Title = "日期修改权"   
            },
                    
            new MenuButtonRight
            {
                MenubuttonRightID = 0,
                ServiceRightID = 321,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.主页右边的说明文字,
                Title = "全仓库查询权(连锁)"  
            },

            new MenuButtonRight
            {
                MenubuttonRightID = 0,
                ServiceRightID = 333,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.主页右边的说明文字,
                Title = "单据审核权"   
            },

            new MenuButtonRight
            {
                MenubuttonRightID = 0,
                ServiceRightID = 325,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.主页右边的说明文字,
                Title = "单据反审核权"   
            },
        };

        /// <summary>
        /// Static get-only property initialized once with a new global_Set, so every read of
        /// Instance returns the same object. Its catalog and fixed values are built when that
        /// object is constructed.
        /// </summary>
        public static global_Set Instance { get; } = new global_Set();

        /// <summary>
        /// Assigning a string works because Xamarin.Forms' ImageSource has an implicit conversion
        /// from string. The conversion runs once for each global_Set that is constructed.
        /// </summary>
        public Xamarin.Forms.ImageSource 暂无图片 = "zanwutupian.png";
        /// <summary>
        /// Plain public field, not stored through the base class, so an assignment lasts only as
        /// long as this object.
        /// </summary>
        public string PageTitle = "傻瓜进销存";
    }
}
