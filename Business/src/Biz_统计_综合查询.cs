using System;
using System.Collections.Generic;

namespace Business
{
    /// <summary>
    /// Cross-business statistics.
    /// </summary>
    public class Biz_统计_综合查询
    {
        /// <summary>
        /// 进销存统计: purchase, sale, loss/overflow and profit totals between the two dates for one
        /// warehouse (0 = all); the server answers with one row.
        /// </summary>
        public BizResult<IList<JinXiaoCunTongJi_Query>> 进销存统计_查询(DateTime 开始日期, DateTime 结束日期, int 仓库ID)
        {
            if (开始日期 == DateTime.MinValue) { return new BizResult<IList<JinXiaoCunTongJi_Query>>("开始日期为空"); }
            if (结束日期 == DateTime.MinValue) { return new BizResult<IList<JinXiaoCunTongJi_Query>>("结束日期为空"); }
            return myNetwork.request_BizResult<IList<JinXiaoCunTongJi_Query>>("query_JinXiaoCunTongJi", "startTime,endTime,libID", new object[] { 开始日期, 结束日期, 仓库ID });
        }
        /// <summary>
        /// 日/月销售统计: the approved sales of each day ("日") or month ("月") from the start to the
        /// end date, a row a period, the empty ones too.
        /// </summary>
        public BizResult<IList<XiaoShouTongJi_Query>> 销售统计_查询(DateTime 开始日期, DateTime 结束日期, string 时间单位)
        {
            if (开始日期 == DateTime.MinValue) { return new BizResult<IList<XiaoShouTongJi_Query>>("开始日期为空"); }
            if (结束日期 == DateTime.MinValue) { return new BizResult<IList<XiaoShouTongJi_Query>>("结束日期为空"); }
            if (时间单位 != "日" && 时间单位 != "月") { return new BizResult<IList<XiaoShouTongJi_Query>>("时间单位错误"); }
            return myNetwork.request_BizResult<IList<XiaoShouTongJi_Query>>("query_XiaoShouTongJi", "startTime,endTime,dateUnit", new object[] { 开始日期, 结束日期, 时间单位 });
        }
    }
}
