using System.Collections.Generic;

namespace Business
{
    /// <summary>
    /// Saves, approves and deletes purchase slips (采购入库 and 采购退货).
    /// </summary>
    public class Biz_采购_编辑
    {
        /// <summary>
        /// 保存采购单
        /// </summary>
        /// <param name="入库票ID">传出参数，要是保存成功该值代表入库票ID</param>
        public BizResult<int> Save_票(SavePiaoIn piaoIn, IList<SaveZhangIn> zhangIns, Enum_SaveType savetype, bool is是否新增, int 本机号, ref int 入库票ID)
        {
            if (piaoIn == null)
            {
                return new BizResult<int>("采购票为空");
            }
            if (zhangIns == null || zhangIns.Count == 0)
            {
                return new BizResult<int>("采购明细为空");
            }
            BizResult<int> result = myNetwork.request_BizResult<int>("save_PiaoIn", "piao,zhangs,bjh", new object[] { piaoIn, zhangIns, 本机号 });
            // A zero ID counts as failure even when there is no error text.
            if (!string.IsNullOrEmpty(result.ErrorMessage) || result.Result_Data == 0)
            {
                return new BizResult<int>("保存采购票失败！" + result.ErrorMessage);
            }
            入库票ID = result.Result_Data;
            // As for the sales slip: a new slip saved with 保存销售单 is marked busy for this
            // terminal; leaving an existing slip clears the mark; leaving a new one keeps it.
            if (savetype == Enum_SaveType.保存销售单 && is是否新增)
            {
                BizResult<bool> tempResult = Biz_所有业务.sys_忙状态.Set_票(BusyStatePiaoType.采购入库, 本机号, result.Result_Data);
                if (!string.IsNullOrEmpty(tempResult.ErrorMessage) || !tempResult.Result_Data)
                {
                    return new BizResult<int>("设置忙状态失败");
                }
            }
            if (savetype == Enum_SaveType.退出保存 && !is是否新增)
            {
                BizResult<bool> tempResult = Biz_所有业务.sys_忙状态.Clear_票(BusyStatePiaoType.采购入库, 本机号, result.Result_Data);
                if (!string.IsNullOrEmpty(tempResult.ErrorMessage) || !tempResult.Result_Data)
                {
                    return new BizResult<int>("清除忙状态失败");
                }
            }
            return result;
        }
        //审核票（付款）
        public BizResult<bool> ShenHe_票(int 票ID, Buy_ShouFuKuan buy_ShouFuKuan, int 本机号)
        {
            if (票ID == 0) { return new BizResult<bool>("采购票ID错误"); }
            if (buy_ShouFuKuan == null) { return new BizResult<bool>("付款参数为空"); }
            return myNetwork.request_BizResult<bool>("shenHe_PiaoIn", "piaoID,fuKuanCanShu,bjh", new object[] { 票ID, buy_ShouFuKuan, 本机号 });
        }
        //删除票
        public BizResult<bool> Delete_票(int 票ID)
        {
            if (票ID == 0) { return new BizResult<bool>("采购票ID错误"); }
            return myNetwork.request_BizResult<bool>("delete_PiaoIn", "piaoID", new object[] { 票ID });
        }
    }
}
