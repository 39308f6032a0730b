/*
 * Central list of string keys for event messages, so senders and receivers agree on a key by
 * referring to one constant instead of repeating a literal. Each value is a const, so it is copied
 * into referencing code at compile time, and changing a value means rebuilding those callers.
 * Every value equals its constant name except SaveZhangOut, and no two values are the same.
 */
namespace Frame
{
    /// <summary>
    /// 全局事件消息
    /// </summary>
    public class MessageKeys
    {
        /// <summary>
        /// RefreshGoodsTypeList and RefreshGoodsType below are separate keys, so a receiver
        /// listening on one is not reached by the other.
        /// </summary>
        public const string RefreshGoodsTypeList = "RefreshGoodsTypeList"; //商品种类数据刷新
        public const string RefreshGoodsType = "RefreshGoodsType";//刷新商品种类
        public const string RefreshOperatorActivity = "RefreshOperatorActivity"; //商品操作员
        public const string SaveZhangInToChooseGoods = "SaveZhangInToChooseGoods"; //在选择商品界面保存修改数据
        public const string SaveZhangOutToChooseGoods = "SaveZhangOutToChooseGoods"; 
        public const string Save_IncomeOrPay = "Save_IncomeOrPay";  //保存收入和支出消息
        public const string SelectSupplier = "SelectSupplier"; //选择供应商
        public const string SelectOperator = "SelectOperator"; //选择操作员
        public const string RefreshSmallItem = "RefreshSmallItem"; //刷新小额消息
        /// <summary>
        /// RefreshSupplierList and RefreshSupplier are distinct keys with different descriptions,
        /// so a sender must pick the one its listeners subscribe to.
        /// </summary>
        public const string RefreshSupplierList = "RefreshSupplierList";//刷新供应商列表
        public const string RefreshOperatorList = "RefreshOperatorList"; //刷新操作员列表
        public const string RefreshZiJinGuanLi = "RefreshZiJinGuanLi"; //刷新资金管理
        public const string RefreshBank = "RefreshBank"; //刷新银行管理
        public const string RefreshSupplier = "RefreshSupplier"; //刷新供应商管理
        public const string RefreshJiFenGuanLi = "RefreshJiFenGuanLi"; //刷新积分管理
        public const string SelectCustomer = "SelectCustomer";
        public const string SelectLib = "SelectLib";
        public const string AddGoodsToCar = "AddGoodsToCar"; //添加商品到车
        public const string SelectGoods = "SelectGoods"; //选择商品
        /// <summary>
        /// SelectGoodsClassInEdit and SelectGoodsClassInManage share a description but differ in
        /// value, so a class chosen in one context does not reach listeners of the other.
        /// </summary>
        public const string SelectGoodsClassInEdit = "SelectGoodsClassInEdit"; //选择商品分类
        public const string SelectGoodsClassInManage = "SelectGoodsClassInManage"; //选择商品分类
        public const string SaveZhangIn = "SaveZhangIn"; //保存账-入
        public const string SaveZhangLoss = "SaveZhangLoss"; //保存账-损
        /// <summary>
        /// The value keeps the spelling Splillover, unlike SaveZhangSpillover, so a receiver that
        /// matches by literal text must copy it exactly.
        /// </summary>
        public const string SaveZhangLossAndSplillover = "SaveZhangLossAndSplillover"; //保存账-损溢
        public const string SaveZhangSpillover = "SaveZhangSpillover"; //保存账-溢
        public const string SaveSmallItem = "SaveSmallItem"; //保存小额消息
        public const string DeleteSmallItem = "DeleteSmallItem"; //删除小额消息
        public const string DeleteZhangIn = "DeleteZhangIn"; //删除账-入
        public const string DeleteZhangLoss = "DeleteZhangLoss"; //删除账-损
        public const string DeleteZhangSpillover = "DeleteZhangSpillover"; //删除账-溢
        public const string AuditPiaoIn = "AuditPiaoIn"; //审核票据-入
        public const string RefreshCustomerType = "RefreshCustomerType"; //刷新客户类型
        public const string RefreshSetJiFen = "RefreshSetJiFen"; //刷新设置积分
        public const string RefreshLibs = "RefreshLibs"; //刷新仓库页面
        public const string RefreshPiaoInOld = "RefreshPiaoInOld"; //刷新线下入库
        public const string RefreshPiaoInTuiHuoOld = "RefreshPiaoInTuiHuoOld"; //刷新线下入库退货
        public const string RefreshPiaoInNew = "RefreshPiaoInNew"; //刷新新增入库
        public const string RefreshPiaoInTuiHuoNew = "RefreshPiaoInTuiHuoNew"; //刷新新增入库退货
        public const string RefreshEmployee = "RefreshEmployee"; //刷新员工
        /// <summary>
        /// BackButtonPressed and NavigationPagePopped are separate keys, so a listener for one does
        /// not receive the other.
        /// </summary>
        public const string BackButtonPressed = "BackButtonPressed"; //返回按钮按下
        public const string NavigationPagePopped = "NavigationPagePopped";//返回页面
        public const string SelectDgvColumn = "SelectDgvColumn"; //选择列表显示列
        /// <summary>
        /// The value is "EditZhangOut", not the constant's name, so a receiver written against the
        /// literal "SaveZhangOut" would never match; use the constant at both ends.
        /// </summary>
        public const string SaveZhangOut = "EditZhangOut"; //保存账-支 
        public const string SaveZhangOutOrder = "SaveZhangOutOrder"; //热销统计
        public const string DeleteZhangOut = "DeleteZhangOut"; //删除账-出
        public const string AuditPiaoOut = "AuditPiaoOut"; //审核票据-出
        public const string AuditPiaoInTuiHuo = "AuditPiaoInTuiHuo"; //审核票据-入票退货
        public const string AuditPiaoOutTuiHuo = "AuditPiaoOutTuiHuo"; //审核票据-出票退货
        public const string RefreshPiaoOutOld = "RefreshPiaoOutOld"; //刷新线下出库
        /// <summary>
        /// The RefreshMainFrom keys are separate from RefreshPiaoOutOld, so a page that must update
        /// on both has to listen to each one.
        /// </summary>
        public const string RefreshMainFromPiaoOut = "RefreshMainFromPiaoOut"; //刷新主界面_线下出库
        public const string RefreshMainFromPiaoOutTuiHuo = "RefreshMainFromPiaoOutTuiHuo"; //刷新主界面_线下出库_退货
        public const string RefreshPiaoOutNew = "RefreshPiaoOutNew"; //刷新新增出库
        public const string RefreshLossOld = "RefreshLossOld"; //刷新历史损
        public const string RefreshLossNew = "RefreshLossNew"; //刷新新增损
        public const string RefreshSpilloverOld = "RefreshSpilloverOld"; //刷新历史溢
        public const string RefreshSpilloverNew = "RefreshSpilloverNew"; //刷新新增溢
        public const string ConfirmYouHui = "ConfirmYouHui"; //从优惠界面返回到选择界面做的确认操作
        public const string SaveGoodsUnit = "SaveGoodsUnit"; //保存商品单位
        public const string DeleteGoodsUnit = "DeleteGoodsUnit"; //删除商品单位
        public const string RefreshGoods = "RefreshGoods"; //刷新商品资料管理中商品列表
        public const string RefreshShouYeData = "RefreshShouYeData"; //刷新首页出入库数据
        public const string SaveGoods = "SaveGoods"; //保存商品 
        /// <summary>
        /// RrefrshZhiChu and RrefrshShouRu keep this spelling in their values too, so literal text
        /// must match it exactly.
        /// </summary>
        public const string RrefrshZhiChu = "RrefrshZhiChu";  //刷新支出
        public const string RrefrshShouRu = "RrefrshShouRu";  //刷新收入
        /// <summary>
        /// GuKeYuShouShenHe and SupplierYuShouShenHe have the same description but are distinct
        /// keys, and each reaches only its own subscribers.
        /// </summary>
        public const string GuKeYuShouShenHe = "GuKeYuShouShenHe"; //预收审核
        public const string SupplierYuShouShenHe = "SupplierYuShouShenHe"; //预收审核
        public const string SupplierYuFuShenHe = "SupplierYuFuShenHe"; //预付审核
        public const string RefreshCustomer = "RefreshCustomer";  //刷新客户（新增、删除、设置）
        public const string UpdataBarCharMonth = "UpdataBarCharMonth";//刷新月统计
        public const string UpdataBarCharDay = "UpdataBarCharDay";//刷新日统计 
        public const string SwitchCard = "SwitchCard"; //切换卡片
        public const string CreatePanDianType = "CreatePanDianType"; //创建盘点类型
        public const string ChoosePanDianLib = "ChoosePanDianLib"; //选择盘点仓库
        public const string RefreshPanDian = "RefreshPanDian"; //刷新盘点界面
        public const string InitEvent = "InitEvent"; //初始化事件
    }
}
