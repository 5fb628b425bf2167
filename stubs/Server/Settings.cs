// Stands in for the server's settings table: the account set's settings (Frame.Global_Set, what
// global_Set.seriviceGlobalSet holds on the phone).
using Business;
using Frame;

namespace Server
{
    static class Settings
    {
        /// <summary>
        /// rw_GlobalSet(deviceCode,bjh): 全局设置 {系统设置 {折扣计算方式, 成本核算方式}, globalSet: the
        /// whole Global_Set, which the sign-in puts into seriviceGlobalSet}.
        /// </summary>
        public static object ReadGlobalSet(Store s, Req r) => new 全局设置
        {
            系统设置 = new 系统设置 { 折扣计算方式 = s.系统设置.单品折扣与会员折扣 ?? "", 成本核算方式 = s.系统设置.成本核算方式 ?? "" },
            globalSet = s.系统设置,
        };

        /// <summary>
        /// save_GlobalSet(globalSet,bjh): keeps the settings sent. Chain mode, choosing prices in a
        /// sale and customers' own points are not on the phone's settings page: they stay as they were.
        /// </summary>
        public static object SaveGlobalSet(Store s, Req r)
        {
            var set = r.O<Global_Set>("globalSet") ?? throw new Refuse("系统设置为空");
            set.is连锁模式 = s.系统设置.is连锁模式;
            set.is允许销售选择价格 = s.系统设置.is允许销售选择价格;
            set.is启用顾客积分自定义 = s.系统设置.is启用顾客积分自定义;
            s.系统设置 = set;
            return true;
        }
    }
}
