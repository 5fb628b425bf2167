// Stands in for the server's money accounts (资产分类: 现金, banks ...) and the pay/receive methods
// offered beside them: the pseudo methods 全额欠款, 预付款 and 预收款, told apart by name.
using System.Collections.Generic;
using System.Linq;
using Business;

namespace Server
{
    static class Finance
    {
        public const int 全额欠款ID = -1, 预付款ID = -2, 预收款ID = -3;

        static FinanceZiChan 方式(int id, string 名称) => new FinanceZiChan { 资产分类ID = id, 名称 = 名称, 备注 = "" };

        /// <summary>The accounts in use, each with its balance (Ledger.cs) as 金额.</summary>
        static List<FinanceZiChan> 账户(Store s) => s.资产分类.Where(z => z.停用 != 1).OrderBy(z => z.资产分类ID)
            .Select(z => new FinanceZiChan { 资产分类ID = z.资产分类ID, 名称 = z.名称, 金额 = s.账户余额(z.资产分类ID), 备注 = z.备注, 停用 = z.停用 }).ToList();

        /// <summary>
        /// query_FuKuanFangShi(type,danWeiID): the accounts; paying for goods (支出) or a return (退货)
        /// adds 全额欠款, and 预付款 when a supplier is named; paying a prepayment (预付款) uses accounts only.
        /// </summary>
        public static object QueryFuKuanFangShi(Store s, Req r)
        {
            var 类型 = r.E<FuKuanType>("type") ?? throw new Refuse("付款类型为空");
            var list = 账户(s);
            if (类型 != FuKuanType.预付款)
            {
                list.Add(方式(全额欠款ID, "全额欠款"));
                if (r.I("danWeiID") != 0) list.Add(方式(预付款ID, "预付款"));
            }
            return list;
        }

        /// <summary>
        /// query_ShouKuanFangShi(type,danWeiID): the accounts; a sale (销售) adds 全额欠款, and 预收款
        /// when a customer is named; 资产分类 gives the accounts only.
        /// </summary>
        public static object QueryShouKuanFangShi(Store s, Req r)
        {
            var 类型 = r.E<ShouKuanType>("type") ?? throw new Refuse("收款类型为空");
            var list = 账户(s);
            if (类型 == ShouKuanType.销售)
            {
                list.Add(方式(全额欠款ID, "全额欠款"));
                if (r.I("danWeiID") != 0) list.Add(方式(预收款ID, "预收款"));
            }
            return list;
        }
    }
}
