/*
 * Sends sales-ticket edits, point-redemption settings and serial-number goods lookups to the
 * remote service through myNetwork.request_BizResult. Argument checks return an error result
 * before any request. Saving a ticket is the one multi-step path: the ticket and its lines are
 * saved first. Only after that, depending on the save type and whether the ticket is new, is the
 * busy state in Biz_所有业务.sys_忙状态 set or cleared for that ticket ID and terminal number. The other
 * methods are single requests.
 */
using System;
using System.Collections.Generic;
namespace Business
{
    public class Biz_销售_编辑
    {
        #region 票
        /// <summary>
        /// 保存销售单
        /// </summary>
        /// <param name="piaoOut">销售单</param>
        /// <param name="SaveZhangOuts">销售单明细</param>
        /// <param name="savetype">保存销售单具体操作</param>
        /// <param name="销售票ID">传出参数，要是保存成功该值代表销售票ID</param>
        /// <returns></returns>
        public BizResult<int> Save_票(SavePiaoOut piaoOut, IList<SaveZhangOut> SaveZhangOuts, Enum_SaveType savetype,bool is是否新增, int 本机号,ref int 销售票ID)
        {
            if (piaoOut == null)
            {
                return new BizResult<int>("销售票为空");
            }
            if (SaveZhangOuts == null || SaveZhangOuts.Count == 0)
            {
                return new BizResult<int>("销售明细为空");
            }

            BizResult<int> result = myNetwork.request_BizResult<int>(
              "save_PiaoOut",
              "piao,zhangs,bjh",
              new object[] { piaoOut, SaveZhangOuts,本机号});
            // A save counts as failed if the service reports an error or returns ticket ID 0; the
            // server's message is appended to the local one.
            if (!string.IsNullOrEmpty(result.ErrorMessage) || result.Result_Data == 0)
            {
                return new BizResult<int>("保存销售票失败！"+ result.ErrorMessage);
            }
            else
            {
                // The ref ID is written before the busy-state steps, so it holds the saved ID even
                // if those steps then fail.
                销售票ID = result.Result_Data;

                // Chosen by exact string match on 销售方式: "销售退货" selects 销售退货, and any other value
                // leaves the default 销售出库.
                BusyStatePiaoType 业务类型= BusyStatePiaoType.销售出库;
                if (piaoOut.销售方式.Equals("销售出库"))
                {
                    业务类型 = BusyStatePiaoType.销售出库;
                }
                else if(piaoOut.销售方式.Equals("销售退货"))
                {
                    业务类型 = BusyStatePiaoType.销售退货;
                }
                // Only a new ticket saved with 保存销售单 is marked busy for this terminal. A failure
                // here returns an error although the ticket is already saved.
                if (savetype == Enum_SaveType.保存销售单)
                {
                    if (is是否新增)
                    {
                        BizResult<bool> tempResult = Biz_所有业务.sys_忙状态.Set_票(业务类型, 本机号, result.Result_Data);
                        if (!string.IsNullOrEmpty(tempResult.ErrorMessage) || !tempResult.Result_Data)
                        {
                            return new BizResult<int>("设置忙状态失败");
                        }
                    }
                }
                // Clearing happens only when leaving an existing ticket; every other combination
                // of save type and flag leaves the busy state untouched.
                if (savetype == Enum_SaveType.退出保存 && !is是否新增) //意味着新增时退出保存时,不能清除忙状态
                {
                    BizResult<bool> tempResult = Biz_所有业务.sys_忙状态.Clear_票(业务类型, 本机号, result.Result_Data);
                    if (!string.IsNullOrEmpty(tempResult.ErrorMessage) || !tempResult.Result_Data)
                    {
                        return new BizResult<int>("设置忙状态失败");
                    }
                }

                // On success the service's own result is returned, its Result_Data being the
                // ticket ID.
                return result;
            }            
        }
        //删除票
        public BizResult<bool> Delete_票(int 票ID)
        {
            if (票ID == 0)
            {
                return new BizResult<bool>("销售票ID错误");
            }

            return myNetwork.request_BizResult<bool>("delete_PiaoOut", "piaoID", new object[] { 票ID });
        }
        //审核票
        public BizResult<bool> ShenHe_票(int 票ID,Sale_ShouKuan sale_ShouKuan,int 本机号)
        {
            if (票ID == 0) { return new BizResult<bool>("销售票ID错误"); }
            if (sale_ShouKuan == null) { return new BizResult<bool>("收款参数为空"); }

            // The collection parameters object is sent as shouKuanCanShu, together with the
            // terminal number.
            return myNetwork.request_BizResult<bool>("shenHe_PiaoOut", "piaoID,shouKuanCanShu,bjh", new object[] {票ID, sale_ShouKuan,本机号 });
        }
        //反审核标记草稿
        public BizResult<bool> FanShenHe_票(int 票ID)
        {
            if (票ID == 0) { return new BizResult<bool>("销售票ID错误"); }
            return myNetwork.request_BizResult<bool>("fanShenHe_PiaoOut", "piaoID", new object[] { 票ID });
        }
        //复制票
        public BizResult<bool> Copy_票(int 票ID, int 操作员Id)
        {
            if (票ID == 0) { return new BizResult<bool>("销售票ID错误"); }
            if (操作员Id == 0) { return new BizResult<bool>("操作员ID为空"); }
            return myNetwork.request_BizResult<bool>("copy_PiaoOut", "piaoID,operatorID", new object[] { 票ID, 操作员Id });
        }
        #endregion
        #region 积分
        //保存积分兑现
        public BizResult<bool> Save_JiFen(JiFenDuiXian_Query JiFenDuiXian)
        {
            // No checks are made; the setting object is placed in the request as given.
            return myNetwork.request_BizResult<bool>(
              "save_SetJiFen",
              "setJiFen",
              new object[] { JiFenDuiXian });
        }
        //删除积分兑现
        public BizResult<bool> Delete_JiFen(int 设置ID)
        {
            return myNetwork.request_BizResult<bool>(
              "delete_SetJiFen",
              "setID",
              new object[] { 设置ID });
        }
        /// <summary>
        /// 积分兑现
        /// </summary>
        /// <param name="顾客ID"></param>
        /// <param name="设置ID">管理积分设置</param>
        /// <param name="数量"></param>
        /// <param name="备注"></param>
        /// <param name="操作员姓名"></param>
        /// <returns></returns>
        public BizResult<bool> ShenHe_积分兑现(int 顾客ID, int 设置ID, decimal 数量, string 备注, string 操作员姓名)
        {
            // The remark is the only argument not checked, so it may be empty or null.
            if (顾客ID == 0) { return new BizResult<bool>("顾客ID为空"); }
            if (设置ID == 0) { return new BizResult<bool>("设置ID为空"); }
            if (数量 == 0) { return new BizResult<bool>("数量为空"); }
            if (string.IsNullOrEmpty(操作员姓名)) { return new BizResult<bool>("操作员姓名为空"); }
            return myNetwork.request_BizResult<bool>(
              "setJiFen_ShenHe",
              "customerID,setID,shuLiang,beiZhu,operatorName",
              new object[] { 顾客ID, 设置ID, 数量, 备注, 操作员姓名 });
        }
        //调整积分
        public BizResult<bool> ShenHe_积分调整(int 顾客ID, decimal 调整积分, string 备注, string 操作员姓名)
        {
            if (顾客ID == 0) { return new BizResult<bool>("顾客ID为空"); }
            // Only zero is rejected, so a negative adjustment passes. The operator name is sent
            // unchecked here, unlike in ShenHe_积分兑现.
            if (调整积分 == 0) { return new BizResult<bool>("调整积分为零"); }
            return myNetwork.request_BizResult<bool>(
              "setJiFen_TiaoZheng",
              "customerID,tiaoZhengJiFen,beiZhu,operatorName",
              new object[] { 顾客ID, 调整积分, 备注, 操作员姓名 });
        }
        #endregion
        #region 账
        public BizResult<System.Collections.Generic.IList<NowLib_Query>> ChooseGoods_By_Serial(string 序列号)
        {
            // The serial number goes unchecked to ChooseGoods_By_Serial, and the matching rows
            // come back as NowLib_Query items.
            return myNetwork.request_BizResult<IList<NowLib_Query>>("ChooseGoods_By_Serial","Serial",new object[] { 序列号 });
        }
        #endregion
    }
}
