/*
 * Runs the loss/overflow (报损报溢) voucher operations as remote calls through
 * myNetwork.request_BizResult. Each call names an action and a comma-separated parameter list
 * whose order matches the argument values that follow. Lookup by ID, approval and deletion reject
 * a zero ID locally without calling out. Saving sends the header and detail lines, then sets or
 * clears a busy state for the returned ID through Biz_所有业务.sys_忙状态, depending on the save mode and
 * whether the voucher is new.
 */
using System;
using System.Collections.Generic;

namespace Business
{
    public class Biz_库存_报损报溢
    {
        // 报损报溢单 start
        public BizResult<IList<Query_LossOverflow_Piao>> Query_报损报溢单(DateTime 开始日期,
       DateTime 结束日期,
       Enum_PiaoInState type,
       Enum_PiaoIn入库方式 ruKuFangShi,
       int 仓库ID,
       int 页号, int 页长)
        {
         
                // The 全部 member of either enum is sent as an empty string instead of its name;
                // every other member is sent through ToString().
                return myNetwork.request_BizResult<IList<Query_LossOverflow_Piao>>("query_lossOverflow",
                   "startTime,endTime,type,ruKuFangShi,libID,pn,ps",
                   开始日期,
                   结束日期,
                   type == Enum_PiaoInState.全部 ? "" : type.ToString(),
                   ruKuFangShi == Enum_PiaoIn入库方式.全部 ? "" : ruKuFangShi.ToString(),
                   仓库ID, 页号, 页长);
           
        }

        public BizResult<Query_LossOverflow_ByID> Query_报损报溢单(Int32 票ID)
        {
            // Zero counts as an unset ID and gets an error result without a network call.
            if (票ID == (Int32)0)
            {
                return new BizResult<Query_LossOverflow_ByID>("票ID为空");
            }


                BizResult<Query_LossOverflow_ByID> returnPiao = myNetwork.request_BizResult<Query_LossOverflow_ByID>("query_lossOverflow_ByID",
                     "piaoInID", 票ID);

                return returnPiao;
           
        }

        public BizResult<bool> ShenHe_票(Int32 票ID, int 本机号)
        {
            if (票ID == (Int32)0)
            {
                return new BizResult<bool>("票ID为空");
            }

          
                return myNetwork.request_BizResult<bool>("shenHe_lossOverflow", "piaoInID,bjh", 票ID, 本机号);
      
        }

        public BizResult<bool> Delete_票(Int32 票ID)
        {
            if (票ID == (Int32)0)
            {
                return new BizResult<bool>("票ID为空");
            }

         
                return myNetwork.request_BizResult<bool>("delete_LossOverflow", "piaoInID", 票ID);
         
        }


        public BizResult<int> Save_票(SaveLossOverflowPiao piaoIn, IList<SaveLossOverflowZhang> zhangIns, Enum_SaveType savetype,bool is是否新增,int 本机号)
        {
            // Unlike the other methods, missing input throws instead of returning an error result.
            if (piaoIn == null)
            {
                throw new Exception("票为空");
            }

            if (zhangIns == null || zhangIns.Count == 0)
            {
                throw new Exception("明细为空");
            }


                BizResult<int> result = myNetwork.request_BizResult<int>("save_LossOverflow", "piao,zhangs,bjh", piaoIn, zhangIns,本机号);
          

            // A returned ID of zero counts as failure even without an error message; any server
            // message is appended to the local one.
            if (!string.IsNullOrEmpty(result.ErrorMessage) || result.Result_Data==0)
            {
                return new BizResult<int>("保存订单失败!"+result.ErrorMessage);
            }

            // Starts as 报损, so any 入库方式 other than 报溢 is handled as 报损; a null 入库方式 throws at the
            // Equals call.
            BusyStatePiaoType t = BusyStatePiaoType.报损;

            if(piaoIn.入库方式.Equals("报损"))
            {
                t = BusyStatePiaoType.报损;
            }
            else  if (piaoIn.入库方式.Equals("报溢"))
            {
                t = BusyStatePiaoType.报溢;
            }

            // Only a new voucher saved with 单独保存 gets a busy state set on its returned ID.
            if (savetype == Enum_SaveType.单独保存)
            {
                if(is是否新增)
                {
                    //设置忙状态
                    BizResult<bool> userResult = Biz_所有业务.sys_忙状态.Set_票(t, 本机号, result.Result_Data);

                    if (!string.IsNullOrEmpty(userResult.ErrorMessage) || userResult.Result_Data == false)
                    {
                        return new BizResult<int>("设置忙状态失败");
                    }
                }
            }


            // Leaving with 退出保存 clears the busy state, and only for an existing voucher.
            if (savetype == Enum_SaveType.退出保存&&!is是否新增)
            {

                BizResult<bool> uResult = Biz_所有业务.sys_忙状态.Clear_票(t, 本机号, result.Result_Data);

                if (!string.IsNullOrEmpty(uResult.ErrorMessage) || uResult.Result_Data == false)
                {
                    return new BizResult<int>("清除忙状态失败");
                }
            }

            return result;
        }
        // 报损报溢单 end
    }
}
