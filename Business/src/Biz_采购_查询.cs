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
            return Query_采购单(DateTime.MinValue, DateTime.MinValue, "草稿", 入库方式, 仓库ID, "", 页号, 页长);
        }
        /// <summary>
        /// Approved (已入库) slips of one kind for that single date.
        /// </summary>
        public BizResult<IList<Query_PiaoIn>> Query_审核单(int 仓库ID, int 页号, int 页长, Enum_PiaoIn入库方式 入库方式, DateTime 日期)
        {
            return Query_采购单(日期, 日期, "已入库", 入库方式, 仓库ID, "", 页号, 页长);
        }
        /// <summary>
        /// The supplier's approved slips still owed, the oldest first.
        /// </summary>
        public BizResult<IList<Query_PiaoIn>> Query_欠款单(int 供应商ID)
        {
            if (供应商ID == 0) { return new BizResult<IList<Query_PiaoIn>>("供应商ID错误"); }
            return myNetwork.request_BizResult<IList<Query_PiaoIn>>("query_PiaoIn_QianKuan", "supplierID", new object[] { 供应商ID });
        }
        /// <summary>
        /// Slips of that state ("" all) and kind in the days given (MinValue open), the warehouse (0
        /// all) and whose supplier's name holds the text.
        /// </summary>
        public BizResult<IList<Query_PiaoIn>> Query_采购单(DateTime 开始日期, DateTime 结束日期, string 票状态, Enum_PiaoIn入库方式 入库方式, int 仓库ID, string 供应商名称, int 页号, int 页长)
        {
            return myNetwork.request_BizResult<IList<Query_PiaoIn>>("query_PiaoIn",
                "startTime,endTime,type,ruKuFangShi,libID,gongYingShangMingCheng,pn,ps",
                new object[] { 开始日期, 结束日期, 票状态, 入库方式 == Enum_PiaoIn入库方式.全部 ? "" : 入库方式.ToString(), 仓库ID, 供应商名称, 页号, 页长 });
        }
        /// <summary>
        /// The totals of the slips Query_采购单 lists with the same filters.
        /// </summary>
        public BizResult<Query_PiaoIn_HeJi> Query_采购单_合计(DateTime 开始日期, DateTime 结束日期, string 票状态, Enum_PiaoIn入库方式 入库方式, int 仓库ID, string 供应商名称)
        {
            return myNetwork.request_BizResult<Query_PiaoIn_HeJi>("query_PiaoIn_HeJi",
                "startTime,endTime,type,ruKuFangShi,libID,gongYingShangMingCheng",
                new object[] { 开始日期, 结束日期, 票状态, 入库方式 == Enum_PiaoIn入库方式.全部 ? "" : 入库方式.ToString(), 仓库ID, 供应商名称 });
        }
        /// <summary>
        /// The goods of the slips chosen (by date, state, kind, warehouse) whose name, code or
        /// barcode holds the keyword, each with its quantity and amount summed.
        /// </summary>
        public BizResult<IList<ZhangInQueryHuiZong>> Query_采购商品汇总(DateTime 开始日期, DateTime 结束日期, string 搜索关键字, int 仓库ID, int 页号, int 页长, string 票状态, Enum_PiaoIn入库方式 入库方式)
        {
            if (开始日期 == DateTime.MinValue) { return new BizResult<IList<ZhangInQueryHuiZong>>("开始日期为空"); }
            if (结束日期 == DateTime.MinValue) { return new BizResult<IList<ZhangInQueryHuiZong>>("结束日期为空"); }
            return myNetwork.request_BizResult<IList<ZhangInQueryHuiZong>>("query_ZhangIn_HuiZong",
                "startTime,endTime,searchKeywords,libID,pn,ps,type,ruKuFangShi",
                new object[] { 开始日期, 结束日期, 搜索关键字, 仓库ID, 页号, 页长, 票状态, 入库方式 == Enum_PiaoIn入库方式.全部 ? "" : 入库方式.ToString() });
        }
        public BizResult<ZhangInQueryHuiZong_HeJi> Query_采购商品汇总_合计(DateTime 开始日期, DateTime 结束日期, string 搜索关键字, int 仓库ID, string 票状态, Enum_PiaoIn入库方式 入库方式)
        {
            if (开始日期 == DateTime.MinValue) { return new BizResult<ZhangInQueryHuiZong_HeJi>("开始日期为空"); }
            if (结束日期 == DateTime.MinValue) { return new BizResult<ZhangInQueryHuiZong_HeJi>("结束日期为空"); }
            return myNetwork.request_BizResult<ZhangInQueryHuiZong_HeJi>("query_ZhangIn_HuiZong_HeJi",
                "startTime,endTime,searchKeywords,libID,type,ruKuFangShi",
                new object[] { 开始日期, 结束日期, 搜索关键字, 仓库ID, 票状态, 入库方式 == Enum_PiaoIn入库方式.全部 ? "" : 入库方式.ToString() });
        }
        /// <summary>
        /// One goods item's lines in the slips chosen, with their slip.
        /// </summary>
        public BizResult<IList<Query_ZhangIn>> Query_采购商品(DateTime 开始日期, DateTime 结束日期, int 商品ID, int 仓库ID, int 页号, int 页长, string 票状态, Enum_PiaoIn入库方式 入库方式)
        {
            if (商品ID == 0) { return new BizResult<IList<Query_ZhangIn>>("商品ID为空"); }
            return myNetwork.request_BizResult<IList<Query_ZhangIn>>("query_ZhangIn_HuiZong_MingXi",
                "startTime,endTime,goodsID,libID,pn,ps,type,ruKuFangShi",
                new object[] { 开始日期, 结束日期, 商品ID, 仓库ID, 页号, 页长, 票状态, 入库方式 == Enum_PiaoIn入库方式.全部 ? "" : 入库方式.ToString() });
        }
        /// <summary>
        /// The lines of the approved slips in the days given whose supplier's name, goods' code
        /// (拼音码) and goods' name hold the texts.
        /// </summary>
        public BizResult<IList<ZhangOut_Mingxi>> get_采购明细查询(int 页号, int 页长, DateTime 开始时间, DateTime 结束时间, string 供应商名称, string 拼音码, string 品名)
        {
            if (开始时间 == DateTime.MinValue) { return new BizResult<IList<ZhangOut_Mingxi>>("开始时间不正确"); }
            if (结束时间 == DateTime.MinValue) { return new BizResult<IList<ZhangOut_Mingxi>>("结束时间不正确"); }
            return myNetwork.request_BizResult<IList<ZhangOut_Mingxi>>("query_ZhangIn_MingXi",
                "pn,ps,startTime,endTime,gongYingShangMingCheng,pinYinMa,pinMing",
                new object[] { 页号, 页长, 开始时间, 结束时间, 供应商名称, 拼音码, 品名 });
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
