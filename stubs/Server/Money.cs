// Stands in for the server's money pages (资金管理, 记收入/记支出, 记流转, 应收/应付管理, 预收管理): the
// balances and movements are the ledger's flows and balance changes (Ledger.cs), and every entry
// made here is booked through the ledger's helpers, so voiding its flow undoes it.
using System;
using System.Collections.Generic;
using System.Linq;
using Business;

namespace Server
{
    static class Money
    {
        const string 流转 = "资金流转", 预收 = "顾客预收";

        static DateTime 日期(DateTime d) => d == DateTime.MinValue ? DateTime.Today : d.Date;

        static string 操作员(Store s, Req r) => s.操作员.FirstOrDefault(o => o.操作员ID == r.I("operatorID"))?.姓名 ?? throw new Refuse("操作员不存在");

        static decimal 账户合计(Store s, Func<string, bool> 名称) => s.资产分类.Where(z => 名称(z.名称)).Sum(z => s.账户余额(z.资产分类ID));

        /// <summary>query_ZiJinGaiShu(): the balances of the cash account, the bank accounts (the others) and 固定资产.</summary>
        public static object QueryGaiShu(Store s, Req r) => new ZiJinGaiShu
        {
            现金 = 账户合计(s, n => n == "现金"), 固定资产 = 账户合计(s, n => n == "固定资产"), 银行 = 账户合计(s, n => n != "现金" && n != "固定资产"),
        };

        /// <summary>
        /// query_ZiJinMingXi(): the stock at cost, what customers and suppliers owe and paid ahead, and
        /// the total assets: the accounts, the stock, what is owed to us and what we paid ahead.
        /// </summary>
        public static object QueryMingXi(Store s, Req r)
        {
            decimal 合计(往来科目 科目) => 科目 <= 往来科目.预收 ? s.顾客.Sum(c => s.余额(科目, c.顾客ID)) : s.供应商.Sum(p => s.余额(科目, p.供应商ID));
            var m = new ZiJinMingXi
            {
                库存商品 = s.库存.Sum(k => k.数量 * k.进价), 总应收款 = 合计(往来科目.应收), 总预收款 = 合计(往来科目.预收),
                总应付款 = 合计(往来科目.应付), 总预付款 = 合计(往来科目.预付),
            };
            m.总资产 = 账户合计(s, n => true) + m.库存商品 + m.总应收款 + m.总预付款;
            return m;
        }

        /// <summary>
        /// query_ZiJinLiuShui(startTime,endTime,ziChanID,pn,ps,isZuoFei): the flows dated within the
        /// days, of the account (0 all), voided ones or the others; the newest first, paged.
        /// </summary>
        public static object QueryLiuShui(Store s, Req r)
        {
            DateTime 开始 = r.Dt("startTime").Date, 结束 = r.Dt("endTime").Date;
            int 账户 = r.I("ziChanID");
            bool 作废 = r.B("isZuoFei");
            var rows = s.资金流水.Where(f => f.作废 == 作废 && f.日期.Date >= 开始 && f.日期.Date <= 结束 && (账户 == 0 || f.资产分类ID == 账户))
                .OrderByDescending(f => f.流水ID).Select(s.流水行);
            return 查询.分页(rows, r.I("pn"), r.I("ps"));
        }

        /// <summary>
        /// cancel_ZiJinLiuShui(feiYongID): voids the flow and what it settled (a transfer: both its
        /// flows); a slip it paid owes that again.
        /// </summary>
        public static object CancelLiuShui(Store s, Req r)
        {
            var f = s.资金流水.FirstOrDefault(x => x.流水ID == r.I("feiYongID")) ?? throw new Refuse("流水不存在");
            s.作废流水(f.流水ID);
            if (f.票类型 == 流转)
                foreach (var g in s.资金流水.Where(x => x.票类型 == 流转 && x.票ID == f.票ID && !x.作废).ToList()) s.作废流水(g.流水ID);
            重算票(s, f.票类型, f.票ID);
            return true;
        }

        /// <summary>
        /// save_ShouRuZhiChu(jingYingFenLeiID,ziChanID,jinE,date,jingBanRen,beiZhu): under an income
        /// category the amount flows into the account, under an expense category out of it.
        /// </summary>
        public static object SaveShouRuZhiChu(Store s, Req r)
        {
            var 分类 = s.经营分类.FirstOrDefault(x => x.经营分类ID == r.I("jingYingFenLeiID")) ?? throw new Refuse("经营分类不存在");
            decimal 金额 = Math.Abs((decimal)r.D("jinE"));
            if (金额 == 0) throw new Refuse("金额不能为零");
            s.记流水(new 资金流水
            {
                资产分类ID = r.I("ziChanID"), 金额 = 分类.收入或支出 == "支出" ? -金额 : 金额, 经营分类 = 分类.名称, 票类型 = 分类.收入或支出,
                日期 = 日期(r.Dt("date")), 操作员 = r.S("jingBanRen"), 备注 = r.S("beiZhu"),
            });
            return true;
        }

        /// <summary>
        /// save_ZiJinLiuZhuan(fromZiChanID,toZiChanID,jinE,date,jingBanRen,beiZhu): the amount leaves
        /// one account and enters the other: two flows, which void together.
        /// </summary>
        public static object SaveLiuZhuan(Store s, Req r)
        {
            int 从 = r.I("fromZiChanID"), 到 = r.I("toZiChanID");
            decimal 金额 = (decimal)r.D("jinE");
            if (从 == 到) throw new Refuse("转出和转入账户不能相同");
            if (金额 <= 0) throw new Refuse("金额必须大于零");
            DateTime 当日 = 日期(r.Dt("date"));
            资金流水 记(int 账户, decimal 额, int 票ID) => s.记流水(new 资金流水
            {
                资产分类ID = 账户, 金额 = 额, 经营分类 = 流转, 票类型 = 流转, 票ID = 票ID, 日期 = 当日, 操作员 = r.S("jingBanRen"), 备注 = r.S("beiZhu"),
            });
            s.整单(() =>
            {
                var 出 = 记(从, -金额, 0);
                出.票ID = 出.流水ID;
                记(到, 金额, 出.流水ID);
            });
            return true;
        }

        /// <summary>
        /// shenHe_YuShouFuKuan(operatorID,danWeiID,shouFuKuanCanShu): a customer's advance: each line
        /// flows into its account and raises what the customer has paid ahead (预收款) by as much.
        /// </summary>
        public static object ShenHeYuShou(Store s, Req r)
        {
            var 收款 = r.O<YuShouFuKuan>("shouFuKuanCanShu") ?? throw new Refuse("收款参数为空");
            int 顾客ID = r.I("danWeiID");
            if (!s.顾客.Any(c => c.顾客ID == 顾客ID)) throw new Refuse("顾客不存在");
            string 人 = 操作员(s, r);
            DateTime 当日 = 日期(收款.日期);
            s.整单(() =>
            {
                foreach (var m in (收款.收款明细 ?? new List<ShouFuKuan_MingXi>()).Where(m => m.金额 != 0))
                {
                    var f = s.记流水(new 资金流水
                    {
                        资产分类ID = m.资产分类ID, 金额 = m.金额, 经营分类 = "顾客预收款", 票类型 = 预收, 顾客ID = 顾客ID, 日期 = 当日, 操作员 = 人, 备注 = 收款.备注 ?? "",
                    });
                    s.记往来(往来科目.预收, 顾客ID, m.金额, 预收, 0, 当日, f.流水ID);
                }
            });
            return true;
        }

        /// <summary>query_PiaoIn_QianKuan(supplierID): the supplier's approved purchase slips still owed, the oldest first.</summary>
        public static object QueryPiaoInQianKuan(Store s, Req r)
        {
            int 供应商ID = r.I("supplierID");
            return s.采购票.Where(p => p.供应商ID == 供应商ID && p.票.票状态 == "已入库" && p.票.欠款额 > 0)
                .OrderBy(p => p.票.日期).ThenBy(p => p.票.入库票ID).Select(p => Purchase.行(s, p)).ToList();
        }

        /// <summary>An approved slip: its 票类型 in the ledger, its customer or supplier, date, number and what it owes.</summary>
        static (string 票类型, int 单位ID, DateTime 日期, string 票号, decimal 欠款额) 票(Store s, bool 收, int 票ID)
        {
            if (收)
            {
                var o = s.销售票.FirstOrDefault(x => x.销售票ID == 票ID && x.票状态 == "已收款") ?? throw new Refuse("销售票不存在或未审核");
                return (o.销售方式, o.顾客ID, o.日期, o.票号, o.欠款额);
            }
            var p = s.采购票.FirstOrDefault(x => x.票.入库票ID == 票ID && x.票.票状态 == "已入库") ?? throw new Refuse("采购票不存在或未审核");
            return (Purchase.是退货(p) ? "采购退货" : "采购入库", p.供应商ID, p.票.日期, p.票.入库票ID.ToString(), p.票.欠款额);
        }

        /// <summary>
        /// shenHe_YingShouKuan(operatorID,shouFuKuanCanShu): collects from a customer against its
        /// sales slips, the oldest first: each slip's 付款额 (what is collected) flows into the account
        /// and, with its 优惠额, lowers what the slip and the customer owe. All or nothing.
        /// </summary>
        public static object ShenHeYingShou(Store s, Req r) => 收付(s, r, true);

        /// <summary>shenHe_YingFuKuan(operatorID,shouFuKuanCanShu): the same for a supplier's purchase slips, paid out of the account.</summary>
        public static object ShenHeYingFu(Store s, Req r) => 收付(s, r, false);

        static object 收付(Store s, Req r, bool 收)
        {
            var 参数 = r.O<审核收付款>("shouFuKuanCanShu") ?? throw new Refuse("收付款参数为空");
            string 人 = 操作员(s, r);
            DateTime 当日 = 日期(参数.日期);
            var 各票 = (参数.票付款明细 ?? new 单票付款信息[0]).Select(m => (m, 票: 票(s, 收, m.票ID))).OrderBy(x => x.票.日期).ThenBy(x => x.m.票ID).ToList();
            s.整单(() =>
            {
                foreach (var (m, 票) in 各票)
                {
                    if (票.单位ID != 参数.顾客或供应商ID) throw new Refuse("票" + 票.票号 + "不是这个" + (收 ? "顾客" : "供应商") + "的");
                    if (m.付款额 < 0 || m.优惠额 < 0) throw new Refuse((收 ? "收款额" : "付款额") + "和优惠额不能为负");
                    if (m.付款额 + m.优惠额 > 票.欠款额) throw new Refuse("票" + 票.票号 + "的" + (收 ? "收款额" : "付款额") + "与优惠额超过欠款额" + 票.欠款额.ToString("0.##"));
                    int 流水ID = 0;
                    if (m.付款额 != 0)
                        流水ID = s.记流水(new 资金流水
                        {
                            资产分类ID = 参数.资产分类ID, 金额 = 收 ? m.付款额 : -m.付款额, 经营分类 = 收 ? "应收收款" : "应付付款", 票类型 = 票.票类型, 票ID = m.票ID,
                            顾客ID = 收 ? 票.单位ID : 0, 供应商ID = 收 ? 0 : 票.单位ID, 日期 = 当日, 操作员 = 人, 备注 = 参数.备注 ?? "",
                        }).流水ID;
                    s.记往来(收 ? 往来科目.应收 : 往来科目.应付, 票.单位ID, -(m.付款额 + m.优惠额), 票.票类型, m.票ID, 当日, 流水ID);
                }
            });
            foreach (var (m, 票) in 各票) 重算票(s, 票.票类型, m.票ID);
            return true;
        }

        /// <summary>
        /// Sets an approved slip's paid, discount and owed amounts from its flows and balance changes
        /// not voided (after a payment against it, or a void).
        /// </summary>
        static void 重算票(Store s, string 票类型, int 票ID)
        {
            decimal 流入 = s.资金流水.Where(f => !f.作废 && f.票类型 == 票类型 && f.票ID == 票ID).Sum(f => f.金额);
            decimal 变动(往来科目 科目) => s.往来.Where(w => !w.作废 && w.科目 == 科目 && w.票类型 == 票类型 && w.票ID == 票ID).Sum(w => w.金额);
            var o = 票类型 == "销售出库" || 票类型 == "销售退货" ? s.销售票.FirstOrDefault(x => x.销售票ID == 票ID) : null;
            if (o != null && o.票状态 == "已收款")
            {
                o.收款额 = 流入 - 变动(往来科目.预收);
                o.欠款额 = 变动(往来科目.应收);
                o.优惠额 = o.销售金额 - o.收款额 - o.欠款额;
            }
            var q = 票类型 == "采购入库" || 票类型 == "采购退货" ? s.采购票.FirstOrDefault(x => x.票.入库票ID == 票ID)?.票 : null;
            if (q != null && q.票状态 == "已入库")
            {
                q.付款额 = -流入 - 变动(往来科目.预付);
                q.欠款额 = 变动(往来科目.应付);
                q.优惠额 = q.入库金额 - q.付款额 - q.欠款额;
            }
        }
    }
}
