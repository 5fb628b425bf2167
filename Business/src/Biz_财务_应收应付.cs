/*
 * Checks the arguments of receivable-collection, payable-payment and collection-history requests
 * on the client, then sends each one as a named remote call through myNetwork.request_BizResult.
 * If a check fails, the method returns a BizResult built from the error message and makes no call.
 * Otherwise it hands back the remote result unchanged.
 */
using System;
using System.Collections.Generic;

namespace Business
{
    /// <summary>
    /// Collecting what customers owe and paying what suppliers are owed, against their slips.
    /// </summary>
    public class Biz_财务_应收应付
    {
        /// <summary>
        /// 应收收款：按票收顾客的欠款（票付款明细：每张票的收款额、优惠额），收入一个账户。
        /// </summary>
        public BizResult<bool> 顾客应收_审核(int 操作员ID, 审核收付款 收款)
        {
            // Zero counts as a missing ID. The checks run in order, and only the first failure's
            // message is returned.
            if (操作员ID == 0) { return new BizResult<bool>("操作员ID错误"); }
            if (收款 == null) { return new BizResult<bool>("收款参数为空"); }
            if (收款.顾客或供应商ID == 0) { return new BizResult<bool>("顾客ID错误"); }
            if (收款.票付款明细 == null || 收款.票付款明细.Length == 0) { return new BizResult<bool>("请选择要收款的票"); }
            // The comma-separated names match the values in the array by position, so a new
            // parameter must go into both lists at the same place.
            return myNetwork.request_BizResult<bool>("shenHe_YingShouKuan", "operatorID,shouFuKuanCanShu", new object[] { 操作员ID, 收款 });
        }
        /// <summary>
        /// 应付付款：按票付供应商的欠款（票付款明细：每张票的付款额、优惠额），从一个账户付出。
        /// </summary>
        public BizResult<bool> 供应商应付_审核(int 操作员ID, 审核收付款 付款)
        {
            if (操作员ID == 0) { return new BizResult<bool>("操作员ID错误"); }
            if (付款 == null) { return new BizResult<bool>("付款参数为空"); }
            if (付款.顾客或供应商ID == 0) { return new BizResult<bool>("供应商ID错误"); }
            // Only the slip array is checked for emptiness here. The amounts inside each entry are
            // not checked.
            if (付款.票付款明细 == null || 付款.票付款明细.Length == 0) { return new BizResult<bool>("请选择要付款的票"); }
            return myNetwork.request_BizResult<bool>("shenHe_YingFuKuan", "operatorID,shouFuKuanCanShu", new object[] { 操作员ID, 付款 });
        }

        /// <summary>
        /// 收款记录：顾客（0 为全部顾客）在开始、结束两天之间收付的款，最新的在前。
        /// </summary>
        public BizResult<IList<CustomerYingShou>> Query_收款记录(int 顾客ID, DateTime 开始时间, DateTime 结束时间)
        {
            // Only the date parts are compared, so a start at 18:00 and an end at 09:00 on the
            // same day pass this check. The full times, not just the dates, are what get sent.
            if (开始时间.Date > 结束时间.Date) { return new BizResult<IList<CustomerYingShou>>("开始时间不能晚于结束时间"); }
            return myNetwork.request_BizResult<IList<CustomerYingShou>>("query_ShouKuanJiLu", "customerID,startTime,endTime", new object[] { 顾客ID, 开始时间, 结束时间 });
        }
    }
}
