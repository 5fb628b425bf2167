using Frame;

namespace Business
{
    /// <summary>
    /// Reads and saves the account set's settings on the server.
    /// </summary>
    public class Biz_设置
    {
        /// <summary>
        /// Reads this terminal's settings. Unlike the other calls the answer is not a BizResult:
        /// ErrorMessage is "" on success, and RetModel is never null, so a caller that shows the
        /// error and carries on reads empty settings.
        /// </summary>
        public 全局设置_读写结果 Rw_全局设置(string 本机编码, int 本机号)
        {
            BizResult<全局设置> r = myNetwork.request_BizResult<全局设置>("rw_GlobalSet", "deviceCode,bjh", new object[] { 本机编码, 本机号 });
            return new 全局设置_读写结果
            {
                ErrorMessage = r.ErrorMessage ?? "",
                RetModel = r.Result_Data ?? new 全局设置()
            };
        }

        //保存系统设置
        public BizResult<bool> Save_系统设置(Global_Set 系统设置, int 本机号)
        {
            if (系统设置 == null) { return new BizResult<bool>("系统设置为空"); }
            return myNetwork.request_BizResult<bool>("save_GlobalSet", "globalSet,bjh", new object[] { 系统设置, 本机号 });
        }
    }

    /// <summary>
    /// What Rw_全局设置 returns.
    /// </summary>
    public class 全局设置_读写结果
    {
        public string ErrorMessage { get; set; } = "";

        public 全局设置 RetModel { get; set; } = new 全局设置();
    }

    /// <summary>
    /// The settings the server keeps for one terminal.
    /// </summary>
    public class 全局设置
    {
        public 系统设置 系统设置 { get; set; } = new 系统设置();

        /// <summary>
        /// The account set's whole settings, what global_Set.seriviceGlobalSet holds.
        /// </summary>
        public Global_Set globalSet { get; set; }
    }

    public class 系统设置
    {
        /// <summary>
        /// One of 单商品折扣优先, 会员折扣优先, 取两者的低折扣; "" means not set here.
        /// </summary>
        public string 折扣计算方式 { get; set; } = "";

        /// <summary>
        /// 个别计价法 or 移动加权平均法; "" means not set here.
        /// </summary>
        public string 成本核算方式 { get; set; } = "";
    }
}
