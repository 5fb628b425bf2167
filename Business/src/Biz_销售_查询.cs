/*
 * Wraps the sales-ticket query actions of a remote service and adds in-memory helpers over the
 * returned rows. Each query method checks its arguments and returns an error result carrying a
 * message when one is missing. Otherwise it calls myNetwork.request_BizResult with an action name,
 * a comma-separated parameter-name string and an object array whose values sit in the same order
 * as those names. The draft, audited, plain and arrears ticket lookups all funnel into the private
 * eleven-argument Query_销售单, each supplying fixed values for the arguments it does not expose. The
 * local helpers keep no state; they filter, sum or search lists by Guid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace Business
{
    public class Biz_销售_查询
    {
        #region 查询
        public BizResult<IList<PiaoOutQuery>> Query_草稿单(int 仓库ID, PiaoOut_XiaoShouFangShi 销售方式, int 页号, int 页长 = 20)
        {
            // Dates are left at DateTime.MinValue and the customer name empty, so only status 草稿,
            // warehouse and sale mode narrow the search. Ticket ID 0 and customer ID 0 select
            // every ticket and customer, and the null arrears flag drops isQianKuanPiao from the
            // request.
            return Query_销售单(DateTime.MinValue, DateTime.MinValue, PiaoOut_ZhuangTai.草稿, 仓库ID, "", 销售方式, 0, 页号, 页长, 0, null);
        }

        public BizResult<IList<PiaoOutQuery>> Query_审核单(DateTime 日期, int 仓库ID, PiaoOut_XiaoShouFangShi 销售方式, int 页号, int 页长 = 20)
        {
            // The same date is passed as both start and end, so the search covers one day; status
            // is fixed to 已收款.
            return Query_销售单(日期, 日期, PiaoOut_ZhuangTai.已收款, 仓库ID, "", 销售方式, 0, 页号, 页长, 0, null);
        }

        public BizResult<IList<PiaoOutQuery>> Query_销售单(DateTime 开始日期, DateTime 结束日期, PiaoOut_ZhuangTai 票状态, int 仓库ID, string 顾客名称, PiaoOut_XiaoShouFangShi 销售方式, int 页号, int 页长)
        {
            // This public overload forwards to the private one with ticket ID 0, customer ID 0 and
            // a null arrears flag, so all tickets and customers match and isQianKuanPiao is not
            // sent.
            return Query_销售单(开始日期, 结束日期, 票状态, 仓库ID, 顾客名称, 销售方式, 0, 页号, 页长, 0, null);
        }
        public BizResult<PiaoOutQuery_HeJi> Query_销售单_合计(DateTime 开始日期, DateTime 结束日期, PiaoOut_ZhuangTai 票状态, int 仓库ID, string 顾客名称, PiaoOut_XiaoShouFangShi 销售方式)
        {
            // Totals counterpart of the list query: it sends no paging and zero ticket and
            // customer IDs, and it lists isQianKuanPiao with a null value rather than omitting it.
            // 全部 for status or sale mode becomes an empty string and any other enum value its
            // name, e.g. 草稿 becomes "草稿".
            return myNetwork.request_BizResult<PiaoOutQuery_HeJi>(
              "query_PiaoOut_HeJi",
              "startTime,endTime,type,libID,guKeMingCheng,xiaoShouFangShi,piaoOutID,customerID,isQianKuanPiao",
              new object[] { 开始日期, 结束日期, 票状态 == PiaoOut_ZhuangTai.全部 ? "" : 票状态.ToString(), 仓库ID, 顾客名称, 销售方式 == PiaoOut_XiaoShouFangShi.全部 ? "" : 销售方式.ToString(), 0, 0, null });
        }
        public BizResult<IList<PiaoOutQuery>> Query_欠款单(int 顾客ID)
        {
            // Customer ID 0 would mean every customer in the shared query, so it is rejected here.
            if (顾客ID == 0)
            {
                return new BizResult<IList<PiaoOutQuery>>("顾客ID错误");
            }
            // Passing true selects the branch of the private query that adds isQianKuanPiao.
            // Warehouse 0, 全部 sale mode, and a page number and length of 0 are sent as they are,
            // with status 已收款.
            return Query_销售单(DateTime.MinValue, DateTime.MinValue, PiaoOut_ZhuangTai.已收款, 0, "", PiaoOut_XiaoShouFangShi.全部, 0, 0, 0, 顾客ID, true);
        }
        public BizResult<PiaoOutZhangOutCustomerQuery> Query_一张销售单(int 票ID)
        {
            if (票ID == 0)
            {
                return new BizResult<PiaoOutZhangOutCustomerQuery>("顾客ID错误");
            }
            // The single ticket is resolved by the service from piaoOutID; ID 0 is stopped before
            // any request.
            return myNetwork.request_BizResult<PiaoOutZhangOutCustomerQuery>(
              "query_PiaoOut_ByID",
              "piaoOutID",
              new object[] { 票ID });
        }
        public BizResult<IList<ZhangOutQueryHuiZong>> Query_销售明汇总(DateTime 开始日期, DateTime 结束日期, string 搜索关键字, int 仓库ID, int 页号, int 页长,
                         PiaoOut_ZhuangTai 票状态, PiaoOut_XiaoShouFangShi 销售方式)
        {
            // DateTime.MinValue marks an unset date; both ends of the range must be set before the
            // summary request is sent.
            if (开始日期 == DateTime.MinValue)
            {
                return new BizResult<IList<ZhangOutQueryHuiZong>>("开始日期为空");
            }
            if (结束日期 == DateTime.MinValue)
            {
                return new BizResult<IList<ZhangOutQueryHuiZong>>("结束日期为空");
            }
            // The keyword and paging pass straight through; status and sale mode follow the same
            // 全部-to-empty-string mapping as the ticket queries.
            return myNetwork.request_BizResult<IList<ZhangOutQueryHuiZong>>(
              "query_Zhang_HuiZong",
              "startTime,endTime,searchKeywords,libID,pn,ps,type,xiaoShouFangShi",
              new object[] { 开始日期, 结束日期, 搜索关键字, 仓库ID, 页号, 页长,
                        票状态 == PiaoOut_ZhuangTai.全部 ? "" : 票状态.ToString(), 销售方式 == PiaoOut_XiaoShouFangShi.全部 ? "" : 销售方式.ToString()});
        }
        public BizResult<IList<ZhangOut_Mingxi>> get_销售明细查询(int 页号, DateTime 开始时间, DateTime 结束时间, int 操作员Id, string 拼音码, string 品名, string 顾客名称)
        {
            // All three checks must pass before the request. The page number is sent without a
            // page length, and the name filters are not checked, so empty strings reach the
            // service as they are.
            if (操作员Id == 0) { return new BizResult<IList<ZhangOut_Mingxi>>("操作员ID错误"); }
            if (开始时间 == DateTime.MinValue) { return new BizResult<IList<ZhangOut_Mingxi>>("开始时间不正确"); }
            if (结束时间 == DateTime.MinValue) { return new BizResult<IList<ZhangOut_Mingxi>>("结束时间不正确"); }
            return myNetwork.request_BizResult<IList<ZhangOut_Mingxi>>(
                "ZhangOut_mingxi_query",
                "pn,startTime,endTime,operatorId,pinYinMa,pinMing,guKeMingCheng",
                new object[] { 页号, 开始时间, 结束时间, 操作员Id, 拼音码, 品名, 顾客名称 });
        }
        public BizResult<IList<ZhangOutQueryHuiZong_MingXi>> Query_销售商品(DateTime 开始日期, DateTime 结束日期, int 商品ID, int 仓库ID, int 页号, int 页长,
                         PiaoOut_ZhuangTai 票状态, PiaoOut_XiaoShouFangShi 销售方式)
        {
            if (开始日期 == DateTime.MinValue)
            {
                return new BizResult<IList<ZhangOutQueryHuiZong_MingXi>>("开始日期为空");
            }
            if (结束日期 == DateTime.MinValue)
            {
                return new BizResult<IList<ZhangOutQueryHuiZong_MingXi>>("结束日期为空");
            }
            // Same date checks and status mapping as Query_销售明汇总, but filtered by one goods ID
            // instead of a keyword.
            return myNetwork.request_BizResult<IList<ZhangOutQueryHuiZong_MingXi>>(
               "query_Zhang_HuiZong_MingXi",
               "startTime,endTime,goodsID,libID,pn,ps,type,xiaoShouFangShi",
               new object[] { 开始日期, 结束日期, 商品ID, 仓库ID, 页号, 页长,
                        票状态 == PiaoOut_ZhuangTai.全部 ? "" : 票状态.ToString(), 销售方式 == PiaoOut_XiaoShouFangShi.全部 ? "" : 销售方式.ToString()});
        }
        public BizResult<ZhangOutQueryHuiZong_HeJi> Query_销售明汇总_合计(DateTime 开始日期, DateTime 结束日期, string 搜索关键字, int 仓库ID,
                         PiaoOut_ZhuangTai 票状态, PiaoOut_XiaoShouFangShi 销售方式)
        {
            if (开始日期 == DateTime.MinValue)
            {
                return new BizResult<ZhangOutQueryHuiZong_HeJi>("开始日期为空");
            }
            if (结束日期 == DateTime.MinValue)
            {
                return new BizResult<ZhangOutQueryHuiZong_HeJi>("结束日期为空");
            }
            // Totals for Query_销售明汇总 with the same filters minus paging.
            return myNetwork.request_BizResult<ZhangOutQueryHuiZong_HeJi>(
              "query_Zhang_HuiZong_HeJi",
              "startTime,endTime,searchKeywords,libID,type,xiaoShouFangShi",
              new object[] { 开始日期, 结束日期, 搜索关键字, 仓库ID,
                        票状态 == PiaoOut_ZhuangTai.全部 ? "" : 票状态.ToString(), 销售方式 == PiaoOut_XiaoShouFangShi.全部 ? "" : 销售方式.ToString()});
        }
        public BizResult<decimal> Query_售价(bool is历史价优先, int 顾客ID, int 商品ID)
        {
            // Both IDs must be nonzero; the flag is forwarded as isliShiJiaYouXian and the price
            // comes back from the service as a decimal.
            if (顾客ID == 0) { return new BizResult<decimal>("顾客ID为空"); }
            if (商品ID == 0) { return new BizResult<decimal>("商品ID为空"); }
            return myNetwork.request_BizResult<decimal>(
                "query_ShouJia",
                "customerID,goodsID,isliShiJiaYouXian",
                new object[] { 顾客ID, 商品ID, is历史价优先 });
        }
        public BizResult<HistoryPrice> get_历史价(int 商品ID, int 顾客ID)
        {
            // The argument order is goods ID first and customer ID second, the reverse of
            // Query_售价.
            if (商品ID == 0) { return new BizResult<HistoryPrice>("商品ID错误"); }
            if (顾客ID == 0) { return new BizResult<HistoryPrice>("顾客ID错误"); }
            return myNetwork.request_BizResult<HistoryPrice>(
                "HistoryPrice_Query",
                "goodsID,customerID",
                new object[] { 商品ID, 顾客ID });
        }
        public BizResult<IList<JiFenDuiXian_Query>> Query_JiFen(string 商品名称)
        {
            // No checks are made: the goods name, empty or not, goes straight to query_SetJiFen.
            return myNetwork.request_BizResult<IList<JiFenDuiXian_Query>>(
              "query_SetJiFen",
              "goods",
              new object[] { 商品名称 });
        }
        public BizResult<IList<JiFenBianHua_Query>> Query_积分变化(int 顾客ID, int 页号, int 页长, DateTime 开始日期, DateTime 开始结束)
        {
            // Only the customer ID is checked; the two dates are sent as the start and end of the
            // range even when unset.
            if (顾客ID == 0) { return new BizResult<IList<JiFenBianHua_Query>>("顾客ID为空"); }
            return myNetwork.request_BizResult<IList<JiFenBianHua_Query>>(
              "query_JiFenBianHua",
              "customerID,pn,ps,startTime,endTime",
              new object[] { 顾客ID, 页号, 页长, 开始日期, 开始结束 });
        }
        public BizResult<IList<SerialLiuTong>> Query_序列号流通(string str序列号)
        {
            // Only the exact empty string is rejected; null passes the check and is sent on.
            if (str序列号 == "") { return new BizResult<IList<SerialLiuTong>>("顾客ID为空"); }
            return myNetwork.request_BizResult<IList<SerialLiuTong>>(
              "Serial_LiuTong",
              "Serial",
              new object[] { str序列号 });
        }
        #endregion
        #region 本地数据处理
        public IList<PiaoOutQuery> Query_选中(IList<PiaoOutQuery> list)
        {
            // Returns a new list of the rows whose is选中 flag is set; the input list is not
            // changed.
            return list.Where(item => item.is选中).ToList();
        }
        //计算总销售额
        public decimal get_总销售额(List<ZhangOutQuery> list)
        {
            // Null or empty input totals 0 instead of reaching LINQ.
            if (list == null || list.Count == 0)
            {
                return 0;
            }
            // Sums 销售金额 per row, e.g. rows of 12.5 and 7.5 give 20.
            return list.Select(o => o.销售金额).Sum();
        }
        //计算销售总数量
        public decimal get_总销售数量(IList<ZhangOutQuery> inZhangInfos)
        {
            // Same null/empty-to-0 rule as get_总销售额, summing 数量 instead; Query_数量 below computes
            // the same value.
            if (inZhangInfos == null || inZhangInfos.Count == 0)
            {
                return 0;
            }
            return inZhangInfos.Select(o => o.数量).Sum();
        }
        public bool Is包含(IList<ZhangOutQuery> zhangOutQueries, string guid)
        {
            // Membership is decided by Guid through Get_ZhangOutQuery, so a null or empty list
            // yields false.
            if (Get_ZhangOutQuery(zhangOutQueries, guid) == null) return false;
            return true;
        }

        public ZhangOutQuery Get_ZhangOutQuery(IList<ZhangOutQuery> zhangOutQueries, string guid)
        {
            if (zhangOutQueries == null || zhangOutQueries.Count == 0) return null;

            // Only the first row with a matching Guid is returned; with duplicate Guids the later
            // rows are never reached.
            var list = zhangOutQueries.Where(item => item.Guid == guid).ToList();

            if ((list != null) && (list.Count != 0))
            {
                return list[0];
            }
            return null;
        }

        //检查这一项是否已经存在于list中，若存在返回其序号
        public int GetIndex(IList<ZhangOutQuery> zhangOutQueries, ZhangOutQuery zhangOutQuery)
        {
            if (zhangOutQueries == null || zhangOutQueries.Count == 0) return -1;
            if (zhangOutQuery == null) return -1;
            // Linear scan comparing Guids, not references, so a different object with the same
            // Guid is found. -1 means absent or null input.
            for (int i = 0; i < zhangOutQueries.Count; i++)
            {
                if (zhangOutQueries[i].Guid == zhangOutQuery.Guid)
                {
                    return i;
                }
            }
            return -1;
        }

        public IList<ZhangOutQuery> Query_选中数量大于零(IList<ZhangOutQuery> zhangOutQueries)
        {
            // Returns null, not an empty list, for null or empty input, so callers must null-check
            // the result.
            if (zhangOutQueries == null || zhangOutQueries.Count == 0)
            {
                return null;
            }
            // Keeps rows whose 数量 is above zero; zero and negative quantities are dropped.
            return zhangOutQueries.Where(item => item.数量 > 0).ToList();
        }

        public decimal Query_数量(IList<ZhangOutQuery> zhangOutQueries)
        {
            if (zhangOutQueries == null || zhangOutQueries.Count == 0)
            {
                return 0;
            }
            return zhangOutQueries.Select(o => o.数量).Sum();
        }

        public ZhangOutQuery get_By_GUID(IList<ZhangOutQuery> list, string guid)
        {
            // Unlike Get_ZhangOutQuery there is no null guard: LINQ's Where throws
            // ArgumentNullException on a null list.
            IList<ZhangOutQuery> list1 = list.Where((item) => item.Guid == guid).ToList();
            if (list1 != null && list1.Count != 0)
            {
                return list1[0];
            }
            return null;
        }
        #endregion
        /// <summary>
        /// 查询销售单（内部使用)
        /// </summary>
        /// <param name="开始日期">开始日期</param>
        /// <param name="结束日期">结束日期</param>
        /// <param name="票状态">表示查询那种类型的票,草稿或者已收款票</param>
        /// <param name="仓库ID">仓库ID</param>
        /// <param name="顾客名称">顾客名称</param>
        /// <param name="销售方式">销售方式</param>
        /// <param name="销售票ID">销售票ID默认为0,表示查询所有票,不为零表示查询具体的票</param>
        /// <param name="页号">页号</param>
        /// <param name="页长">页长</param>
        /// <param name="顾客ID">顾客ID,默认为0,表示查询所有顾客,不为0,表示查询具体顾客</param>
        /// <param name="is显示欠款票">能传null</param>
        /// <returns></returns>
        private BizResult<IList<PiaoOutQuery>> Query_销售单(DateTime 开始日期, DateTime 结束日期, PiaoOut_ZhuangTai 票状态, int 仓库ID,
                         string 顾客名称, PiaoOut_XiaoShouFangShi 销售方式, int 销售票ID, int 页号, int 页长, int 顾客ID,bool? is显示欠款票)
        {
            // A set arrears flag adds isQianKuanPiao to both the name list and the value array,
            // giving twelve of each. Without it that name is left out entirely, giving eleven of
            // each, so names and values stay aligned. Both branches send orderType "最近".
            if (is显示欠款票.HasValue)
            {
                return myNetwork.request_BizResult<IList<PiaoOutQuery>>(
              "query_PiaoOut",
              "startTime,endTime,type,libID,guKeMingCheng,xiaoShouFangShi,piaoOutID,pn,ps,customerID,isQianKuanPiao,orderType",
              new object[] { 开始日期, 结束日期, 票状态 == PiaoOut_ZhuangTai.全部 ? "" : 票状态.ToString(), 仓库ID, 顾客名称,
                        销售方式 == PiaoOut_XiaoShouFangShi.全部 ? "" : 销售方式.ToString(), 销售票ID, 页号, 页长, 顾客ID,is显示欠款票,"最近" });
            }
            else
            {
                return myNetwork.request_BizResult<IList<PiaoOutQuery>>(
              "query_PiaoOut",
              "startTime,endTime,type,libID,guKeMingCheng,xiaoShouFangShi,piaoOutID,pn,ps,customerID,orderType",
              new object[] { 开始日期, 结束日期, 票状态 == PiaoOut_ZhuangTai.全部 ? "" : 票状态.ToString(), 仓库ID, 顾客名称,
                        销售方式 == PiaoOut_XiaoShouFangShi.全部 ? "" : 销售方式.ToString(), 销售票ID, 页号, 页长, 顾客ID,"最近" });
            }            
        }
    }
}
