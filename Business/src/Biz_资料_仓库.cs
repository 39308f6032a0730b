/*
 * Sends warehouse queries and edits to the server, and offers local lookups over a Lib list that
 * is already loaded. Server methods reject a null 仓库, an empty 仓库名称 or a zero ID with a BizResult
 * made from a message string, before any request. Query_仓库 turns Lib_State.全部 into an empty string
 * and other states into their enum names.
 */
using System.Collections.Generic;
using System.Linq;

namespace Business
{
    /// <summary>
    /// 仓库资料
    /// </summary>
    public class Biz_资料_仓库
    {
        #region 服务器交互

        public BizResult<IList<Lib>> Query_仓库(Lib_State 状态, string 名称)
        {
            return myNetwork.request_BizResult<IList<Lib>>("query_Lib", "state,name", 状态 == Lib_State.全部 ? "" : 状态.ToString(), 名称);
        }

        /// <summary>
        /// 仓库ID为0时新增
        /// </summary>
        public BizResult<bool> Save_仓库(SaveLib 仓库)
        {
            if (仓库 == null)
            {
                return new BizResult<bool>("仓库为空");
            }
            if (string.IsNullOrEmpty(仓库.仓库名称))
            {
                return new BizResult<bool>("仓库名称为空");
            }

            return myNetwork.request_BizResult<bool>("save_Lib", "lib", 仓库);
        }

        public BizResult<bool> Delete_仓库(int 仓库ID)
        {
            if (仓库ID == 0)
            {
                return new BizResult<bool>("仓库ID为空");
            }

            return myNetwork.request_BizResult<bool>("delete_Lib", "libID", 仓库ID);
        }

        /// <summary>
        /// 盘点单中还没有审核的仓库
        /// </summary>
        public BizResult<IList<Lib>> Query_盘点单未盘仓库(int 盘点单ID)
        {
            if (盘点单ID == 0)
            {
                return new BizResult<IList<Lib>>("盘点单ID为空");
            }

            return myNetwork.request_BizResult<IList<Lib>>("query_PanDian_Lib", "panDianID", 盘点单ID);
        }
        #endregion

        #region 本地方法

        public IEnumerable<Lib> Query_非停用(IList<Lib> libs)
        {
            // A null list yields an empty list. The result is a new List, so later changes to libs
            // do not affect it.
            return libs == null ? new List<Lib>() : libs.Where(l => !l.已停用).ToList();
        }

        public Lib Query_仓库_By仓库ID(IList<Lib> libs, int 仓库ID)
        {
            return get_仓库_By_仓库ID(libs, 仓库ID);
        }

        /// <summary>
        /// Returns the first Lib with a matching 仓库ID, or null when libs is null or nothing
        /// matches; Query_仓库_By仓库ID just forwards here.
        /// </summary>
        public Lib get_仓库_By_仓库ID(IList<Lib> libs, int 仓库ID)
        {
            return libs == null ? null : libs.FirstOrDefault(l => l.仓库ID == 仓库ID);
        }
        #endregion
    }
}
