// Stands in for the server's collection records (收款记录, the close-out): a customer's money flows,
// read from the ledger (Ledger.cs) with the discount each settled on what the customer owed.
using System;
using System.Linq;
using Business;

namespace Server
{
    static class ShouKuanJiLu
    {
        /// <summary>
        /// query_ShouKuanJiLu(customerID,startTime,endTime): the flows with the customer (0: with any
        /// customer) not voided and dated within the days, the newest first. Money in is 收款 (the
        /// operator took it from the customer), money out is 付款; its discount is what it took off
        /// 应收 beyond what flowed.
        /// </summary>
        public static object Query(Store s, Req r)
        {
            int 顾客ID = r.I("customerID");
            DateTime 开始 = r.Dt("startTime").Date, 结束 = r.Dt("endTime").Date;
            return s.资金流水.Where(f => f.顾客ID != 0 && (顾客ID == 0 || f.顾客ID == 顾客ID) && !f.作废 && f.日期.Date >= 开始 && f.日期.Date <= 结束)
                .OrderByDescending(f => f.流水ID).Select(f =>
                {
                    string 顾客 = s.顾客.FirstOrDefault(c => c.顾客ID == f.顾客ID)?.顾客名称 ?? "";
                    var 应收 = s.往来.Where(w => w.流水ID == f.流水ID && w.科目 == 往来科目.应收).ToList();
                    var 票 = s.销售票.FirstOrDefault(p => p.销售票ID == f.票ID && f.票类型.StartsWith("销售"));
                    return new CustomerYingShou
                    {
                        日期 = f.日期, 收款或付款 = f.金额 >= 0 ? "收款" : "付款", 金额 = Math.Abs(f.金额),
                        优惠额 = 应收.Count == 0 ? 0 : -应收.Sum(w => w.金额) - f.金额,
                        收款人 = f.金额 >= 0 ? f.操作员 : 顾客, 付款人 = f.金额 >= 0 ? 顾客 : f.操作员,
                        付款方式 = s.资产分类.FirstOrDefault(z => z.资产分类ID == f.资产分类ID)?.名称 ?? "", 备注 = f.备注,
                        记录来源 = f.经营分类, 来源 = 票 == null ? "" : f.票类型 + " " + 票.票号,
                    };
                }).ToList();
        }
    }
}
