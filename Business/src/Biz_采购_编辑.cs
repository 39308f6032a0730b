/*
 * Wraps three remote requests made through myNetwork.request_BizResult. Save_票 sends piaoIn,
 * zhangIns and 本机号 together and writes the returned ID into its ref argument. Then, depending on
 * savetype and is是否新增, it sets or clears a busy state for that ID through Biz_所有业务.sys_忙状态.
 * Delete_票 and ShenHe_票 check their arguments locally and forward them unchanged. Each request
 * names its parameters in a comma-separated string that lists them in the same order as the object
 * array.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Business
{
    /// <summary>
    /// 采购模块相关的业务处理
    /// </summary>
    public class Biz_采购_编辑
    {
        public BizResult<int> Save_票(SavePiaoIn piaoIn, IList<SaveZhangIn> zhangIns, Enum_SaveType savetype, bool is是否新增, int 本机号, ref int 采购票ID)
        {
            // Missing input throws here. Delete_票 and ShenHe_票 instead report bad input as a
            // returned BizResult, so callers of Save_票 need a try/catch.
            if (piaoIn == null) { throw new Exception("采购票为空"); }
            if (zhangIns == null || zhangIns.Count == 0) { throw new Exception("采购明细为空"); }
                       
            BizResult<int> biz_rlt = myNetwork.request_BizResult<int>("save_PiaoIn", "piao,zhangs,bjh", new object[] { piaoIn, zhangIns, 本机号 });
            // A Result_Data of 0 counts as failure even when there is no error message, so 0 is
            // never accepted as a saved ID.
            if (!string.IsNullOrEmpty(biz_rlt.ErrorMessage) || biz_rlt.Result_Data == 0)
            {
                return new BizResult<int>("保存采购票失败！" + biz_rlt.ErrorMessage);
            }

            // The ref argument is written only after a successful save; on the earlier return it
            // keeps the caller's value.
            采购票ID = biz_rlt.Result_Data;

            BusyStatePiaoType ChuKuFangShi_enum = BusyStatePiaoType.采购入库;
            // Any 入库方式 other than the two matched strings falls back to 采购入库 from the line above.
            // 入库方式 must not be null, since Equals is called on it.
            if (piaoIn.入库方式.Equals("采购入库")) { ChuKuFangShi_enum = BusyStatePiaoType.采购入库; }
            else if (piaoIn.入库方式.Equals("采购退货")) { ChuKuFangShi_enum = BusyStatePiaoType.采购退货; }

            if (savetype == Enum_SaveType.普通保存)
            {
                if (is是否新增)//只有刚添加完此票的才需要考虑是否设置忙状态等操作（因修改若中途取消损失较大）
                {
                    BizResult<bool> bizrlt_bool = Biz_所有业务.sys_忙状态.Set_票(ChuKuFangShi_enum, 本机号, biz_rlt.Result_Data);
                    // The save has already happened when this check fails, and this method makes
                    // no call to undo it.
                    if (!string.IsNullOrEmpty(bizrlt_bool.ErrorMessage) || bizrlt_bool.Result_Data == false)
                    {
                        return new BizResult<int>("设置忙状态失败");
                    }
                }
            }

            if (savetype == Enum_SaveType.退出保存)
            {
                // Clearing runs only when is是否新增 is false, the reverse of the 普通保存 branch, so a
                // new ID saved with 退出保存 gets neither call.
                if (!is是否新增)
                {
                    BizResult<bool> bizrlt_bool = Biz_所有业务.sys_忙状态.Clear_票(ChuKuFangShi_enum, 本机号, biz_rlt.Result_Data);
                    if (!string.IsNullOrEmpty(bizrlt_bool.ErrorMessage) || bizrlt_bool.Result_Data == false)
                    {
                        return new BizResult<int>("设置忙状态失败");
                    }
                }
            }

            // Any other savetype skips the busy-state calls and returns the saved ID directly.
            return biz_rlt;
        }

        public BizResult<bool> Delete_票(int 票ID)
        {
            // Only 0 is rejected locally; negative IDs are forwarded.
            if (票ID == 0) { return new BizResult<bool>("入库票ID错误"); }
            BizResult<bool> biz_rlt = myNetwork.request_BizResult<bool>("delete_PiaoIn", "piaoID", new object[] { 票ID });

            return biz_rlt;
        }

        public BizResult<bool> ShenHe_票(int 票ID, Buy_ShouFuKuan buy_ShouKuan, int 本机号)
        {
            if (票ID == 0) { return new BizResult<bool>("入库票ID错误"); }
            if (buy_ShouKuan == null) { return new BizResult<bool>("付款参数错误"); }
            if (buy_ShouKuan.收款明细 == null || buy_ShouKuan.收款明细.Count == 0) { return new BizResult<bool>("付款方式为空"); }

            BizResult<bool> biz_rlt = myNetwork.request_BizResult<bool>("shenHe_PiaoIn", "piaoID,fuKuanCanShu,bjh", new object[] { 票ID, buy_ShouKuan, 本机号 });

            return biz_rlt;
        }
    }
}
