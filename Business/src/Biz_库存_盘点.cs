/*
 * Drives stocktaking sheets through the server. Create_盘点单 yields the sheet ID that the detail
 * query, save and 审核 calls need, each together with a nonzero 仓库ID. Those calls return a BizResult
 * made from a message string, without a request, when either ID is 0. Query_未完成盘点单 sends an empty
 * name list and no values. A local overload of Query_盘点明细 filters detail rows that are already
 * loaded, without the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Business
{
    /// <summary>
    /// 库存盘点类
    /// </summary>
    public class Biz_库存_盘点
    {
        #region 服务器交互

        public BizResult<IList<PanDian>> Query_未完成盘点单()
        {
            return myNetwork.request_BizResult<IList<PanDian>>("query_PanDian_WeiWanCheng", "");
        }

        /// <summary>
        /// 创建盘点单，返回新盘点单ID。仓库ID为0时不限仓库
        /// </summary>
        public BizResult<int> Create_盘点单(bool 是否区分供应商, bool 是否区分批号, int 仓库ID)
        {
            // Unlike the later steps, 仓库ID 0 is passed through here rather than rejected.
            return myNetwork.request_BizResult<int>("create_PanDian", "isQuFenSupplier,isQuFenPiHao,libID", 是否区分供应商, 是否区分批号, 仓库ID);
        }

        public BizResult<IList<QueryPanDianDetail>> Query_盘点明细(int 盘点单ID, int 仓库ID)
        {
            if (盘点单ID == 0)
            {
                return new BizResult<IList<QueryPanDianDetail>>("盘点单ID为空");
            }

            if (仓库ID == 0)
            {
                return new BizResult<IList<QueryPanDianDetail>>("仓库ID为空");
            }

            return myNetwork.request_BizResult<IList<QueryPanDianDetail>>("query_PanDian_Detail", "panDianID,libID", 盘点单ID, 仓库ID);
        }

        /// <summary>
        /// 保存盘点数量：每行带该行累计的盘点数量
        /// </summary>
        public BizResult<bool> Save_盘点单(int 盘点单ID, int 仓库ID, string 操作员, IList<PanDianSave> panDianSaves)
        {
            if (盘点单ID == 0)
            {
                return new BizResult<bool>("盘点单ID为空");
            }

            if (仓库ID == 0)
            {
                return new BizResult<bool>("仓库ID为空");
            }

            return myNetwork.request_BizResult<bool>("save_PanDian", "panDianID,libID,operator,details", 盘点单ID, 仓库ID, 操作员, panDianSaves);
        }

        /// <summary>
        /// 审核盘点单：按盘点数量修改该仓库的库存
        /// </summary>
        public BizResult<bool> ShenHe_盘点单(int 盘点单ID, int 仓库ID)
        {
            if (盘点单ID == 0)
            {
                return new BizResult<bool>("盘点单ID为空");
            }

            if (仓库ID == 0)
            {
                return new BizResult<bool>("仓库ID为空");
            }

            return myNetwork.request_BizResult<bool>("shenHe_PanDian", "panDianID,libID", 盘点单ID, 仓库ID);
        }
        #endregion

        #region 方法

        /// <summary>
        /// 在盘点明细中查找品名、条码或商家编码含有搜索词的行（扫码或输入）
        /// </summary>
        public IList<QueryPanDianDetail> Query_盘点明细(IList<QueryPanDianDetail> panDianDeails, string searchWords)
        {
            // A null detail list returns null rather than an empty list, so callers have to check
            // for it.
            if (panDianDeails == null)
            {
                return null;
            }

            // A null 品名, 条码 or 商家编码 counts as empty text, so Contains is never called on null.
            // Contains is ordinal and case-sensitive. An empty search word matches every row,
            // because "".Contains("") is true.
            return (from item in panDianDeails
                    where (item.品名 ?? "").Contains(searchWords)
                       || (item.条码 ?? "").Contains(searchWords)
                       || (item.商家编码 ?? "").Contains(searchWords)
                    select item).ToList();
        }
        #endregion
    }
}
