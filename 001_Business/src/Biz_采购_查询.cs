using System;
using System.Collections.Generic;
using System.Linq;

namespace Business
{
    /// <summary>
    /// Purchase slip queries, plus local helpers over the lines (Query_ZhangIn) a screen holds;
    /// the loss/overflow screens use the helpers too.
    /// </summary>
    public class Biz_采购_查询
    {
        #region 查询
        public BizResult<Query_PiaoIn_ByID> Query_一张采购票(int 票ID)
        {
            if (票ID == 0) { return new BizResult<Query_PiaoIn_ByID>("采购票ID错误"); }
            return myNetwork.request_BizResult<Query_PiaoIn_ByID>("query_PiaoIn_ByID", "piaoInID", new object[] { 票ID });
        }
        /// <summary>
        /// Draft slips of one kind (入库方式), not filtered by date.
        /// </summary>
        public BizResult<IList<Query_PiaoIn>> Query_草稿单(int 仓库ID, Enum_PiaoIn入库方式 入库方式, int 页号, int 页长)
        {
            return Query_采购单(DateTime.MinValue, DateTime.MinValue, "草稿", 入库方式, 仓库ID, 页号, 页长);
        }
        /// <summary>
        /// Approved (已入库) slips of one kind for that single date.
        /// </summary>
        public BizResult<IList<Query_PiaoIn>> Query_审核单(int 仓库ID, int 页号, int 页长, Enum_PiaoIn入库方式 入库方式, DateTime 日期)
        {
            return Query_采购单(日期, 日期, "已入库", 入库方式, 仓库ID, 页号, 页长);
        }
        /// <summary>
        /// The supplier's approved slips still owed, the oldest first.
        /// </summary>
        public BizResult<IList<Query_PiaoIn>> Query_欠款单(int 供应商ID)
        {
            if (供应商ID == 0) { return new BizResult<IList<Query_PiaoIn>>("供应商ID错误"); }
            return myNetwork.request_BizResult<IList<Query_PiaoIn>>("query_PiaoIn_QianKuan", "supplierID", new object[] { 供应商ID });
        }
        private BizResult<IList<Query_PiaoIn>> Query_采购单(DateTime 开始日期, DateTime 结束日期, string 票状态, Enum_PiaoIn入库方式 入库方式, int 仓库ID, int 页号, int 页长)
        {
            return myNetwork.request_BizResult<IList<Query_PiaoIn>>("query_PiaoIn",
                "startTime,endTime,type,ruKuFangShi,libID,pn,ps",
                new object[] { 开始日期, 结束日期, 票状态, 入库方式 == Enum_PiaoIn入库方式.全部 ? "" : 入库方式.ToString(), 仓库ID, 页号, 页长 });
        }
        #endregion

        #region 本地数据处理
        /// <summary>
        /// The first line with this Guid, or null.
        /// </summary>
        public Query_ZhangIn getByGuid(IList<Query_ZhangIn> list, string guid)
        {
            if (list == null || list.Count == 0) return null;
            return list.Where(item => item.Guid == guid).FirstOrDefault();
        }
        //检查这一项是否已经存在于list中，若存在返回其序号（按Guid），否则-1
        public int getIndex(IList<Query_ZhangIn> list, Query_ZhangIn zhang)
        {
            if (list == null || list.Count == 0 || zhang == null) return -1;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Guid == zhang.Guid)
                {
                    return i;
                }
            }
            return -1;
        }
        public bool is帐存在列表中(IList<Query_ZhangIn> list, Query_ZhangIn zhang)
        {
            return getIndex(list, zhang) != -1;
        }
        //计算总入库金额
        public decimal get_总入库金额(IList<Query_ZhangIn> list)
        {
            if (list == null || list.Count == 0)
            {
                return 0;
            }
            return list.Select(o => o.金额).Sum();
        }
        //计算总入库数量
        public decimal get_总入库数量(IList<Query_ZhangIn> list)
        {
            if (list == null || list.Count == 0)
            {
                return 0;
            }
            return list.Select(o => o.数量).Sum();
        }
        #endregion
    }
}
