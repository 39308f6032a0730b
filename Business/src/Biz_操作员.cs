/*
 * Combines operator and permission requests to the server with local permission checks. After
 * login, SetOperatorRightsCache stores the operator's rights and every menu entry in two static
 * lists. isHaveRight searches the rights list by ID, Get_操作员权限 keeps menu entries whose
 * ServiceRightID is 0 or held, and each isHaveRight_ helper tests one fixed ID. Because both lists
 * are static and start empty, every check returns false and only ID-0 menus pass until the cache
 * is set.
 */
using System.Collections.Generic;
using System.Linq;

namespace Business
{
    /// <summary>
    /// 操作员、操作员权限。权限检查用登录时缓存的权限（SetOperatorRightsCache），不访问服务器
    /// </summary>
    public class Biz_操作员
    {
        /// <summary>
        /// Shared by all instances; SetOperatorRightsCache replaces it whole and nothing adds to
        /// it.
        /// </summary>
        static IList<OperatorRight> operatorRights = new List<OperatorRight>();
        static IList<MenuButtonRight> allMenuButtonRight = new List<MenuButtonRight>();

        #region 服务器交互

        public BizResult<OperatorCache> get_OperatorCache(string 密码MD5, int 操作员ID, string 卡号, string 硬件标识)
        {
            if (操作员ID == 0)
            {
                return new BizResult<OperatorCache>("操作员ID为空");
            }
            if (string.IsNullOrEmpty(卡号))
            {
                return new BizResult<OperatorCache>("卡号为空");
            }
            if (string.IsNullOrEmpty(硬件标识))
            {
                return new BizResult<OperatorCache>("硬件标识为空");
            }

            // The three identifiers are checked first; 密码MD5 is forwarded as pwd without a local
            // check.
            return myNetwork.request_BizResult<OperatorCache>("get_OperatorCache", "pwd,operatorID,cardName,biaoshi", 密码MD5, 操作员ID, 卡号, 硬件标识);
        }

        public BizResult<IList<Operator>> Query_操作员(string 名称, Operator_停用 停用)
        {
            // 停用 全部 is sent as an empty string, and any other value as its enum name from
            // ToString().
            return myNetwork.request_BizResult<IList<Operator>>("query_Operator", "name,state", 名称, 停用 == Operator_停用.全部 ? "" : 停用.ToString());
        }

        public BizResult<bool> Save_操作员(SaveOperator 操作员)
        {
            if (操作员 == null)
            {
                return new BizResult<bool>("操作员为空");
            }

            return myNetwork.request_BizResult<bool>("save_Operator", "operator", 操作员);
        }

        public BizResult<bool> Set_操作员密码为空(int 操作员ID)
        {
            if (操作员ID == 0)
            {
                return new BizResult<bool>("操作员ID为空");
            }

            return myNetwork.request_BizResult<bool>("set_Operator_PwdEmpty", "operatorID", 操作员ID);
        }

        public BizResult<IList<OperatorRight>> Query_操作员权限(int 操作员ID)
        {
            if (操作员ID == 0)
            {
                return new BizResult<IList<OperatorRight>>("操作员ID为空");
            }

            return myNetwork.request_BizResult<IList<OperatorRight>>("query_OperatorRight", "operatorID", 操作员ID);
        }

        /// <summary>
        /// 保存操作员的全部权限（Is是否有权限 为假的不再拥有）
        /// </summary>
        public BizResult<bool> Save_操作员权限(int 操作员ID, IList<Save_OperatorRight> 权限)
        {
            if (操作员ID == 0)
            {
                return new BizResult<bool>("操作员ID为空");
            }
            // Rejects a null or empty list before any request, so an empty rights list is never
            // sent.
            if (权限 == null || 权限.Count == 0)
            {
                return new BizResult<bool>("权限为空");
            }

            return myNetwork.request_BizResult<bool>("save_OperatorRight", "operatorID,rights", 操作员ID, 权限);
        }
        #endregion

        #region 本地方法

        public Operator GetOperator(IList<Operator> operators, int 操作员ID)
        {
            // Returns the first Operator with a matching 操作员ID, or null when none matches or the
            // list is null.
            return operators == null ? null : operators.FirstOrDefault(o => o.操作员ID == 操作员ID);
        }

        /// <summary>
        /// Overloads the server Query_操作员权限 by taking the list as an argument; it searches only
        /// that list, not the static cache.
        /// </summary>
        public OperatorRight Query_操作员权限(int 权限ID, IList<OperatorRight> 权限)
        {
            return 权限 == null ? null : 权限.FirstOrDefault(r => r.权限ID == 权限ID);
        }

        /// <summary>
        /// 登录后调用：缓存操作员的权限和全部菜单
        /// </summary>
        public static void SetOperatorRightsCache(IList<OperatorRight> operatorRightList, IList<MenuButtonRight> allMenuButtonRightList)
        {
            // Null arguments become empty lists, so isHaveRight and the menu filters never see
            // null; passing null therefore clears the cache.
            operatorRights = operatorRightList ?? new List<OperatorRight>();
            allMenuButtonRight = allMenuButtonRightList ?? new List<MenuButtonRight>();
        }

        /// <summary>
        /// 这一类菜单中操作员有权限的
        /// </summary>
        public IList<MenuButtonRight> Get_操作员已有权限(MenuButton_菜单或业务 类型)
        {
            // Filters the cached menus by 类型 first, then applies the permission filter. With the
            // cache unset, the result is empty.
            return Get_操作员权限(allMenuButtonRight.Where(m => m.MenuButton_菜单或业务 == 类型).ToList());
        }

        /// <summary>
        /// 留下操作员有权限的菜单（ServiceRightID 为 0 的不需要权限）
        /// </summary>
        public IList<MenuButtonRight> Get_操作员权限(IList<MenuButtonRight> list)
        {
            if (list == null)
            {
                return new List<MenuButtonRight>();
            }
            // Example: entries with ServiceRightID 0, 15 and 304 and cached rights {15} keep the 0
            // and 15 entries. A null list gives an empty list, not null.
            return list.Where(m => m.ServiceRightID == 0 || isHaveRight(m.ServiceRightID)).ToList();
        }

        static bool isHaveRight(int 权限ID)
        {
            // Linear Any over the cached rights, so duplicate entries in the cache make no
            // difference.
            return operatorRights.Any(r => r.权限ID == 权限ID);
        }
        #endregion

        #region 权限（权限ID 即 MenuButtonRight.ServiceRightID）

        /// <summary>
        /// Each helper tests one fixed 权限ID against the cache; changing a number changes which
        /// cached right gates that action.
        /// </summary>
        public bool isHaveRight_业务_修改销售价权() { return isHaveRight(15); }
        public bool isHaveRight_业务_进价利润查看权() { return isHaveRight(304); }
        public bool isHaveRight_业务_低于进价销售权() { return isHaveRight(261); }
        public bool isHaveRight_业务_赠品销售权() { return isHaveRight(298); }
        public bool isHaveRight_业务_日期修改权() { return isHaveRight(235); }
        public bool isHaveRight_业务_全仓库查询权() { return isHaveRight(321); }
        public bool isHaveRight_业务_单据审核权() { return isHaveRight(333); }
        public bool isHaveRight_业务_单据反审核权() { return isHaveRight(325); }

        public bool isHaveRight_菜单_商品资料() { return isHaveRight(267); }
        public bool isHaveRight_菜单_顾客() { return isHaveRight(262); }
        public bool isHaveRight_菜单_供应商() { return isHaveRight(259); }
        public bool isHaveRight_菜单_仓库资料() { return isHaveRight(273); }
        public bool isHaveRight_菜单_银行设置() { return isHaveRight(275); }
        public bool isHaveRight_菜单_经营分类() { return isHaveRight(276); }
        public bool isHaveRight_菜单_顾客类型() { return isHaveRight(271); }
        public bool isHaveRight_菜单_员工资料() { return isHaveRight(278); }
        public bool isHaveRight_菜单_采购入库() { return isHaveRight(184); }
        public bool isHaveRight_菜单_销售出库查询() { return isHaveRight(254); }
        public bool isHaveRight_菜单_销售订单查询() { return isHaveRight(332); }
        public bool isHaveRight_菜单_库存查询() { return isHaveRight(283); }
        public bool isHaveRight_菜单_进销存统计() { return isHaveRight(303); }
        public bool isHaveRight_菜单_销售曲线图() { return isHaveRight(215); }
        public bool isHaveRight_菜单_操作员维护() { return isHaveRight(6); }
        public bool isHaveRight_菜单_系统设置() { return isHaveRight(5); }
        public bool isHaveRight_菜单_修改密码() { return isHaveRight(220); }
        // 以下四项在菜单中没有单独的权限，用所在菜单的权限
        public bool isHaveRight_菜单_基本资料() { return isHaveRight(259); }
        /// <summary>
        /// Shares ID 6 with isHaveRight_菜单_操作员维护. 预警提醒 below shares 283 with 库存查询, and 基本数据 shares
        /// 259 with 供应商, so holding that one right passes both helpers.
        /// </summary>
        public bool isHaveRight_菜单_操作员权限管理() { return isHaveRight(6); }
        public bool isHaveRight_菜单_收款记录查询() { return isHaveRight(296); }
        public bool isHaveRight_菜单_预警提醒() { return isHaveRight(283); }
        #endregion

        #region 修改密码、财务记录作废权
        /// <summary>
        /// 修改操作员密码（原密码、新密码都是MD5）
        /// </summary>
        public BizResult<bool> Set_操作员密码(int 操作员ID, string 原密码MD5, string 新密码MD5)
        {
            if (操作员ID == 0)
            {
                return new BizResult<bool>("操作员ID为空");
            }

            // Only 操作员ID is checked locally; both hashes are forwarded as oldPwd and newPwd.
            return myNetwork.request_BizResult<bool>("set_Operator_Pwd", "operatorID,oldPwd,newPwd", 操作员ID, 原密码MD5, 新密码MD5);
        }

        public bool isHaveRight_业务_财务记录作废权() { return isHaveRight(292); }
        #endregion
    }
}
