/*
 * Declares the shared enumerations the business layer uses as selectors for data clearing, goods
 * and document states, menu generation, payment kinds and query filters. Members take int values
 * counting from 0 in declaration order, except where a member is set equal to an earlier one; such
 * members are aliases with the same number, so value comparisons treat them as identical.
 */
namespace Business
{
    #region 公共枚举类

		#region  操作模块 , 清除数据
	public enum ClearDataTypes { 银行设置, 顾客类型, 积分设置, 经营分类,部门资料,基本资料,供应商,顾客,员工,商品分类,仓库,商品,商品图片 };
	#endregion

	#region 商品
	/// <summary>
	/// Its first three members have the same names and order as Operator_停用, so their values line up by position.
	/// </summary>
	public enum Lib_State { 全部, 已停用, 未停用, 仓库中, 出店中, 报废, 所有, 正常 };

	public enum GoodsState { 全部商品, 特价商品, 非特价商品, 停用商品, 非停用商品 };

	#endregion

	#region 商品,供应商,客户的查询
	public enum GoodsCustomerSupplierType { 商品,顾客,供应商};
	#endregion

	#region 生成功能的类型
	/// <summary>
	/// StockPage equals 资料 (0), and DanJuPage and 按钮 both equal 开单 (1), so a switch on this enum
	/// needs only five cases; Enum.ToString on an aliased value may return any of its names.
	/// </summary>
	public enum MenuButtonType { 资料,开单,查询,设置,其他, StockPage = 资料, DanJuPage = 开单, 按钮 = 开单, ReportPage = 查询, OtherPage = 设置, CustomerMoreFunctionPage = 其他 };
    /// <summary>
    /// Only six distinct values, 0 to 5: 系统设置 and 其他 both equal 更多 (4), and 库存管理 and 库存单据 equal 库存
    /// (2).
    /// </summary>
    public enum MenuButtonType2{ 采购, 销售, 库存, 财务, 更多, 资料, 其他 = 更多, 采购订单_采购退货单 = 采购, 销售订单_销售退货商品记录单 = 销售, 财务单据 = 财务, 库存单据 = 库存, 基础资料 = 资料, 库存管理 = 库存, 顾客及财务 = 财务, 系统设置 = 更多 };
	#endregion														

	#region 开单

	#region POS挂单的类型
	public enum Enum_SaveType
    {
        审核保存,
        退出保存,
        普通保存,
        单独保存,
        草稿,
        正常单据,
        正式保存,
        保存,
        保存为草稿,
        保存草稿票,
        生成正式单,
        只生成草稿单,
        Draft,
        NoCheck
    }
    #endregion

	#region 入库
    public enum Enum_PiaoInState { 草稿, 已入库, 全部, 已审核, 未审核, 审核 };

    public enum Enum_PiaoIn入库方式{ 采购入库, 采购退货, 报损, 报溢, 全部, 采购, 正常入库, 不需要审核入库 };

    public enum BusyStatePiaoType{采购入库,采购退货,销售出库,销售退货,销售订单,报损,报溢, 采购单, 采购票, 销售, 销售单, 销售票, 票帐业务, 报损报溢, 库存_新增};
    #endregion

    #region 出库单
    public enum PiaoOut_ZhuangTai { 全部,草稿, 已收款, 已审核, 销售单 };

	public enum PiaoOutOrderState { 已审核, 已完成, 草稿,全部};

    public enum PiaoOut_XiaoShouFangShi { 全部, POS退货, POS销售, 销售出库, 销售退货};
	#endregion

	#region 选择商品的状态 
    public enum Choose_GoodsState{ 采购入库, 采购退货, 销售出库, 销售退货, 商品资料, 报损, 报溢, 报损商品, 报溢商品, 销售选择, 销售退货选择, 销售订单选择, 确定可以做业务 };
    #endregion

	#region 收付款
	public enum ZiChanType{ 现金,固定资产,银行,顾客预收款,供应商预付款,积分折现,全部 };

    public enum BusyStateCustomerSupplierType { 预收, 应收, 预付, 应付, Customer, 顾客, 应收票据, 付款 };

    public enum FuKuanType{ 采购入库,供应商资料,供应商应付, 付款, 出库, 供应商};

    public enum ShouKuanType{ 顾客默认付款方式,批发销售,顾客应收,顾客预收, 销售收款, 顾客收款};
	#endregion

	#endregion


	#region 查询
	public enum QueryAllType{ 商品, 客户, 供应商, 功能 };
    #endregion


	#region 默认的类型
	public enum SmallItemsType{ 单位,供应商分类,季节,所属区域,付款方式,开户行,商品品牌};

    public enum EmployeeType { 全部员工, 采购员, 业务员, 库管员, 销售员, 所有操作员 };

    /// <summary>
    /// 现金流入 and 现金流出 are aliases of 收入 (1) and 支出 (2).
    /// </summary>
    public enum JingYingFenLeiType { 全部, 收入, 支出, 所有经营, 现金流入 = 收入, 现金流出 = 支出 };

    public enum Operator_停用 { 全部, 已停用, 未停用, 是, 否 };

    public enum QueryCustomer_默认顾客查询条件 { 全部顾客, 仅默认顾客, 非默认顾客 };
    #endregion

	#region 菜单或业务
	/// <summary>
	/// Aliases chain: 开单 equals 菜单或右边的说明文字, which equals 菜单 (4); 业务单据 and 主页右边的说明文字 equal 业务 (2).
	/// </summary>
	public enum MenuButton_菜单或业务 { 导航菜单, 模块菜单, 业务, 全部, 菜单, 业务单据 = 业务, 菜单或右边的说明文字 = 菜单, 主页右边的说明文字 = 业务, 开单 = 菜单或右边的说明文字 };
    #endregion
    #endregion

}
