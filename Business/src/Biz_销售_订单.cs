/*
 * Handles sales orders against the remote service and keeps in-memory helpers for the order lines
 * being edited. Save_票 posts the order and its lines, then sets or clears the busy state of the
 * saved order in Biz_所有业务.sys_忙状态 according to the save type. Approval, reversal and deletion are
 * single requests keyed by order ID. The list, total and summary queries send a status where 全部
 * becomes an empty string. The line helpers identify lines by Guid and total quantity and amount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace Business
{

    public class Biz_销售_订单
    {
        /// <summary>
        /// 保存订单票
        /// </summary>
        /// <param name="savePiaoOutOrder">销售订单票</param>
        /// <param name="saveZhangOutOrders">保存订单票的明细</param>
        /// <param name="savetype">保存订单票的方式</param>
        /// <returns></returns>
        public BizResult<int> Save_票(SavePiaoOutOrder savePiaoOutOrder, IList<SaveZhangOutOrder> saveZhangOutOrders,Enum_SaveType savetype,bool is是否新增,int 本机号)
        {
            if (savePiaoOutOrder == null)
            {
                return new BizResult<int>("订单票为空");
            }
            if (saveZhangOutOrders == null || saveZhangOutOrders.Count == 0)
            {
                return new BizResult<int>("订单明细为空");
            }
            BizResult<int> result= myNetwork.request_BizResult<int>(
                "save_PiaoOutOrder", 
                "piao,zhangs,bjh",
                new object[] { savePiaoOutOrder, saveZhangOutOrders,本机号});
            // Failure means a service error or an order ID of 0; the service message is appended.
            if (!string.IsNullOrEmpty(result.ErrorMessage) || result.Result_Data == 0)
            {
                return new BizResult<int>("保存订单失败!"+ result.ErrorMessage);
            }
            else
            {
                // Same busy-state rules as the sales ticket save, always with type 销售订单. A new
                // order saved with 保存销售单 is marked busy, an existing one left with 退出保存 is
                // cleared, and other combinations change nothing.
                if(savetype == Enum_SaveType.保存销售单)
                {
                    if (is是否新增)
                    {   
                        // If marking fails, an error is returned even though the order has already
                        // been saved.
                        BizResult<bool> tempResult= Biz_所有业务.sys_忙状态.Set_票(BusyStatePiaoType.销售订单,本机号,result.Result_Data);
                        if(!string.IsNullOrEmpty(tempResult.ErrorMessage)|| !tempResult.Result_Data)
                        {
                            return new BizResult<int>("设置忙状态失败");
                        }
                    }                    
                }
                if (savetype == Enum_SaveType.退出保存 && !is是否新增) //意味着新增时退出保存时,不能清除忙状态
                {
                    
                    BizResult<bool> tempResult = Biz_所有业务.sys_忙状态.Clear_票(BusyStatePiaoType.销售订单, 本机号, result.Result_Data);
                    if (!string.IsNullOrEmpty(tempResult.ErrorMessage) || !tempResult.Result_Data)
                    {
                        return new BizResult<int>("清除忙状态失败");
                    }
                }
                // Result_Data carries the saved order ID.
                return result;
            }
        }
        //订单票审核
        public BizResult<bool> ShenHe_票(int 票ID,int 本机号)
        {
            if (票ID == 0) 
            { 
                return new BizResult<bool>("订单票ID错误"); 
            }           
            return myNetwork.request_BizResult<bool>("piaoOutOder_ShenHe", "piaoOutOrderID,bjh", new object[] { 票ID,本机号 });
        }
        //订单票反审核
        public BizResult<bool> FanShenHe_票(int 票ID)
        {
            if (票ID == 0) { return new BizResult<bool>("订单票ID错误"); }

            return myNetwork.request_BizResult<bool>("piaoOutOder_FanShenHe", "piaoOutOrderID", new object[] { 票ID });
        }
        //删除订单票
        public BizResult<bool> Delete_票(int 票ID)
        {
            if (票ID == 0) { return new BizResult<bool>("订单票ID错误"); }
            return myNetwork.request_BizResult<bool>("delete_PiaoOutOrder_ByID", "piaoOutOrderID", new object[] { 票ID });
        }
        /// <summary>
        /// 销售订单草稿
        /// </summary>
        /// <param name="仓库ID"></param>
        /// <param name="页号"></param>
        /// <param name="页长"></param>
        /// <returns></returns>
        public BizResult<IList<Query_PiaoOutOrder>> Query_销售订单_草稿(int 仓库ID, int 页号, int 页长)
        {
            // Dates are passed as DateTime.MinValue and sent as they are, since Query_销售订单查询 does
            // not check them; the customer name is empty.
            return Query_销售订单查询(DateTime.MinValue, DateTime.MinValue, 仓库ID, 页号, 页长, PiaoOutOrderState.草稿, "");  

        }
        /// <summary>
        /// 销售订单审核
        /// </summary>
        /// <param name="仓库ID"></param>
        /// <param name="日期"></param>
        /// <param name="页号"></param>
        /// <param name="页长"></param>
        /// <returns></returns>
        public BizResult<IList<Query_PiaoOutOrder>> Query_销售订单_审核(DateTime 日期, int 仓库ID, int 页号, int 页长)
        {
            // One day, given as both start and end, with status 已审核.
            return Query_销售订单查询(日期, 日期, 仓库ID, 页号, 页长, PiaoOutOrderState.已审核, "");
        }
        //查询一张销售订单
        /// <summary>
        /// 参数:订单票票ID
        /// </summary>
        /// <param name="订单票ID"></param>
        /// <returns></returns>
        public BizResult<Query_PiaoOutOrder_ByID> Query_一张销售订单(int 订单票ID)
        {
            // Unlike the other order methods, order ID 0 is not rejected before the request.
            return myNetwork.request_BizResult<Query_PiaoOutOrder_ByID>("query_PiaoOutOrder_ByID", "piaoOutOrderID", new object[] { 订单票ID });

        }
        /// <summary>
        /// 对销售订单进行查询
        /// </summary>
        /// <param name="开始日期"></param>
        /// <param name="结束日期"></param>
        /// <param name="仓库ID"></param>
        /// <param name="页号"></param>
        /// <param name="页长"></param>
        /// <param name="票状态"></param>
        /// <param name="顾客名称"></param>
        /// <returns></returns>
        public BizResult<IList<Query_PiaoOutOrder>> Query_销售订单查询(DateTime 开始日期, DateTime 结束日期, int 仓库ID, int 页号, int 页长,PiaoOutOrderState 票状态,string 顾客名称)
        {
            // Sends orderType "最近" alongside the filters; status 全部 becomes an empty string and
            // any other state its enum name.
            return myNetwork.request_BizResult<IList<Query_PiaoOutOrder>>(
                "query_PiaoOutOrder",
                "startTime,endTime,libID,pn,ps,type,guKeMingCheng,orderType",
                new object[] { 开始日期, 结束日期, 仓库ID ,页号 ,页长 ,票状态 ==PiaoOutOrderState.全部? "":票状态.ToString() ,顾客名称 ,"最近"});
        }
        public BizResult<Query_PiaoOutOrder_HeJi> Query_销售订单查询_合计(DateTime 开始日期, DateTime 结束日期, int 仓库ID, PiaoOutOrderState 票状态, string 顾客名称)
        {
            // Totals for the same filters minus paging and orderType.
            return myNetwork.request_BizResult<Query_PiaoOutOrder_HeJi>(
                "query_PiaoOutOrder_HeJi",
                "startTime,endTime,libID,type,guKeMingCheng",
                new object[] { 开始日期, 结束日期, 仓库ID, 票状态 == PiaoOutOrderState.全部 ? "" : 票状态.ToString(), 顾客名称 });
        }
        /// <summary>
        /// 对销售订单进行汇总查询
        /// </summary>
        /// <param name="开始日期"></param>
        /// <param name="结束日期"></param>
        /// <param name="仓库ID"></param>
        /// <param name="页号"></param>
        /// <param name="页长"></param>
        /// <param name="票状态"></param>
        /// <param name="查询关键字"></param>
        /// <returns></returns>
        public BizResult<IList<Query_ZhangOutOrder_HuiZong>> Query_销售订单汇总(DateTime 开始日期, DateTime 结束日期, int 仓库ID, int 页号, 
                                                                                int 页长, PiaoOutOrderState 票状态, string 查询关键字)
        {
            return myNetwork.request_BizResult<IList<Query_ZhangOutOrder_HuiZong>>(
                "query_ZhangOutOrder_HuiZong",
                "startTime,endTime,libID,pn,ps,type,searchKeywords",
                new object[] { 开始日期, 结束日期, 仓库ID, 页号, 页长, 票状态 == PiaoOutOrderState.全部 ? "" : 票状态.ToString(), 查询关键字 });
        }
        public BizResult<IList<Query_ZhangOutOrder_HuiZong_MingXi>> Query_销售订单汇总明细(DateTime 开始日期, DateTime 结束日期, int 仓库ID, int 页号,
                                                                                int 页长, PiaoOutOrderState 票状态, int 商品ID)
        {
            // Like Query_销售订单汇总 but filtered by goods ID instead of a keyword; its totals come
            // from Query_销售订单汇总明细_合计.
            return myNetwork.request_BizResult<IList<Query_ZhangOutOrder_HuiZong_MingXi>>(
                "query_ZhangOutOrder_HuiZong_MingXi",
                "startTime,endTime,libID,pn,ps,type,goodsID",
                new object[] { 开始日期, 结束日期, 仓库ID, 页号, 页长, 票状态 == PiaoOutOrderState.全部 ? "" : 票状态.ToString(), 商品ID });
        }
        public BizResult<Query_ZhangOutOrder_HuiZong_HeJi> Query_销售订单汇总明细_合计(DateTime 开始日期, DateTime 结束日期, int 仓库ID, PiaoOutOrderState 票状态, int 商品ID)
        {
            return myNetwork.request_BizResult<Query_ZhangOutOrder_HuiZong_HeJi>(
                "query_ZhangOutOrder_HuiZong_HeJi",
                "startTime,endTime,libID,type,goodsID",
                new object[] { 开始日期, 结束日期, 仓库ID, 票状态 == PiaoOutOrderState.全部 ? "" : 票状态.ToString(), 商品ID });
        }
        //记录是否重复
        public bool is重复商品(IList<QueryZhangOutOrder> inZhangInfos, QueryZhangOutOrder inZhangInfo)
        {
            if (inZhangInfos == null || inZhangInfos.Count == 0)
            {
                return false;
            }
            // A duplicate is another line, with a different Guid, carrying the same 商品ID, so the
            // line under test never matches itself. For example, with lines A and B both for goods
            // 5, checking A finds B and returns true. inZhangInfo must not be null once the list
            // has items.
            IList<QueryZhangOutOrder> list = inZhangInfos.Where((item) => item.Guid != inZhangInfo.Guid && item.商品ID == inZhangInfo.商品ID).ToList();
            if (list == null || list.Count == 0) return false;
            return true;
        }

        public bool is包含(IList<QueryZhangOutOrder> list, QueryZhangOutOrder zhangOut_ByID)
        {
            // Matches by Guid; neither the list nor the line may be null, as there is no guard.
            IList<QueryZhangOutOrder> temp_list = list.Where((item) => item.Guid == zhangOut_ByID.Guid).ToList();

            if (temp_list == null || temp_list.Count == 0) return false;
            return true;
        }

        public QueryZhangOutOrder get_By_GUID(IList<QueryZhangOutOrder> list, string guid)
        {
            IList<QueryZhangOutOrder> list1 = list.Where((item) => item.Guid == guid).ToList();
            if (list1 != null && list1.Count != 0)
            {
                return list1[0];
            }
            return null;
        }
        public int getIndex(IList<QueryZhangOutOrder> zhangOut_ByIDs, QueryZhangOutOrder zhangOut_ByID)
        {
            // The list's own element with that Guid is looked up first, so a copy carrying the
            // same Guid still yields an index. IndexOf then locates that element, and -1 means no
            // line has the Guid.
            zhangOut_ByID = get_By_GUID(zhangOut_ByIDs, zhangOut_ByID.Guid);
            if (zhangOut_ByID == null)
            {
                return -1;
            }
            return zhangOut_ByIDs.IndexOf(zhangOut_ByID);
        }
        //计算总订单金额
        public decimal get_总订单金额(IList<QueryZhangOutOrder> List)
        {
            // Null or empty input totals 0.
            if (List == null || List.Count == 0)
            {
                return 0;
            }
            // The amount is computed per line as 数量 × 售价, not read from a stored total: lines (2,
            // 5.5) and (3, 10) give 11 + 30 = 41.
            return List.Select(o => o.数量 * o.售价).Sum();
        }
        //计算订单总数量
        public decimal get_总订单数量(IList<QueryZhangOutOrder> inZhangInfos)
        {
            if (inZhangInfos == null || inZhangInfos.Count == 0)
            {
                return 0;
            }
            return inZhangInfos.Select(o => o.数量).Sum();
        }
    }
}
