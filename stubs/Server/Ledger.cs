// Stands in for the server's ledgers, which every slip and payment moves. How to use (s is the Store):
// - Stock is kept per record: goods, warehouse, supplier (only when is启用库存区分供应商), batch 批号 and
//   expiry 有效期 (only when is启用商品有效期; none is 9999-01-01), with its quantity and cost 进价.
//   s.入库(商品, 仓库, 供应商, 批号, 有效期, 数量, 进价) adds to the record and moves the cost as 成本核算方式
//   says; s.出库(商品, 仓库, 供应商, 批号, 有效期, 数量) takes from it (库存不足 is refused unless
//   is允许销售产生负库存) and gives the cost of what left; s.库存数量(商品, 仓库 = 0 all) sums it;
//   s.库存行(record) is the NowLib_Query row the app reads (nowLib_Query serves them).
// - Money: s.记流水(new 资金流水 { 资产分类ID, 金额 (+ in, − out), 经营分类, 票类型/票ID, 顾客ID/供应商ID,
//   日期, 操作员, 备注 }) books a flow; s.账户余额(account) is the account's opening 金额 plus its flows
//   not voided; s.作废流水(id) voids a flow and what it settled; s.流水行(flow) is the ZiJinLiuShui row.
// - Balances: s.记往来(科目, 顾客ID or 供应商ID, 金额, 票类型, 票ID, 日期, 流水ID) changes what a customer
//   owes (应收) or has paid ahead (预收), what a supplier is owed (应付) or was paid ahead (预付);
//   s.余额(科目, id) is the opening amount in the customer/supplier file plus those changes not voided.
//   Give 流水ID when the change is settled by a flow, so voiding the flow undoes it.
// - s.整单(() => { ... }) runs one slip's changes all or nothing: a refusal midway (库存不足 ...) puts
//   the stock, flows and balances back as they were.
using System;
using System.Collections.Generic;
using System.Linq;
using Business;

namespace Server
{
    /// <summary>One stock record: a goods item in a warehouse, by supplier, batch and expiry.</summary>
    public class 库存记录
    {
        public int 商品ID, 仓库ID, 供应商ID;
        public string 批号 = "";
        public DateTime 有效期 = Ledger.无有效期;
        public decimal 数量, 进价;
    }

    /// <summary>One money flow of a fund account (资金流水).</summary>
    public class 资金流水
    {
        public int 流水ID, 资产分类ID, 票ID, 顾客ID, 供应商ID;
        /// <summary>+ into the account, − out of it.</summary>
        public decimal 金额;
        /// <summary>What kind of flow: 采购付款, 销售收款, an income/expense category ...</summary>
        public string 经营分类 = "", 票类型 = "", 操作员 = "", 备注 = "";
        public DateTime 日期;
        public bool 作废;
    }

    public enum 往来科目 { 应收, 预收, 应付, 预付 }

    /// <summary>One change of what a customer (应收, 预收) or a supplier (应付, 预付) owes or has paid ahead.</summary>
    public class 往来帐
    {
        public 往来科目 科目;
        public int 单位ID, 票ID, 流水ID;
        public decimal 金额;
        public string 票类型 = "";
        public DateTime 日期;
        public bool 作废;
    }

    public static class Ledger
    {
        public static readonly DateTime 无有效期 = new DateTime(9999, 1, 1);

        #region 库存
        /// <summary>The record for this key as the settings track it; null when there is none and 新建 is false.</summary>
        public static 库存记录 找库存(this Store s, int 商品ID, int 仓库ID, int 供应商ID, string 批号, DateTime? 有效期, bool 新建 = false)
        {
            供应商ID = s.系统设置.is启用库存区分供应商 ? 供应商ID : 0;
            批号 = 批号 ?? "";
            DateTime 期 = s.系统设置.is启用商品有效期 && 有效期.HasValue ? 有效期.Value.Date : 无有效期;
            var r = s.库存.FirstOrDefault(k => k.商品ID == 商品ID && k.仓库ID == 仓库ID && k.供应商ID == 供应商ID && k.批号 == 批号 && k.有效期 == 期);
            if (r == null && 新建)
            {
                // A new record starts at the goods' cost elsewhere (or its default purchase price).
                decimal 进价 = s.库存.FirstOrDefault(k => k.商品ID == 商品ID)?.进价 ?? s.商品.FirstOrDefault(g => g.商品ID == 商品ID)?.默认进价 ?? 0;
                s.库存.Add(r = new 库存记录 { 商品ID = 商品ID, 仓库ID = 仓库ID, 供应商ID = 供应商ID, 批号 = 批号, 有效期 = 期, 进价 = 进价 });
            }
            return r;
        }

        /// <summary>
        /// Puts goods into stock at a price. 移动加权平均法: every record of the goods takes the new
        /// average cost; 个别计价法: the record averages its own cost.
        /// </summary>
        public static 库存记录 入库(this Store s, int 商品ID, int 仓库ID, int 供应商ID, string 批号, DateTime? 有效期, decimal 数量, decimal 进价)
        {
            var r = s.找库存(商品ID, 仓库ID, 供应商ID, 批号, 有效期, true);
            var 同商品 = s.库存.Where(k => k.商品ID == 商品ID).ToList();
            bool 加权 = s.系统设置.成本核算方式 == "移动加权平均法";
            decimal 原数量 = 加权 ? 同商品.Sum(k => k.数量) : r.数量;
            decimal 成本 = 原数量 > 0 && 原数量 + 数量 > 0 ? (原数量 * r.进价 + 数量 * 进价) / (原数量 + 数量) : 进价;
            foreach (var k in 加权 ? 同商品 : new List<库存记录> { r }) k.进价 = 成本;
            r.数量 += 数量;
            return r;
        }

        /// <summary>Takes goods out of that record; gives the cost of what left (数量 × the record's 进价).</summary>
        public static decimal 出库(this Store s, int 商品ID, int 仓库ID, int 供应商ID, string 批号, DateTime? 有效期, decimal 数量)
        {
            bool 可负 = s.系统设置.is允许销售产生负库存;
            var r = s.找库存(商品ID, 仓库ID, 供应商ID, 批号, 有效期, 可负);
            if (r == null || (!可负 && r.数量 < 数量))
                throw new Refuse("库存不足：" + (s.商品.FirstOrDefault(g => g.商品ID == 商品ID)?.品名 ?? "") + " 批号" + 批号 + " 只有" + (r?.数量 ?? 0).ToString("0.##"));
            r.数量 -= 数量;
            return 数量 * r.进价;
        }

        /// <summary>Stock of one goods in one warehouse; 仓库ID 0 sums all warehouses.</summary>
        public static decimal 库存数量(this Store s, int 商品ID, int 仓库ID = 0)
        {
            return s.库存.Where(k => k.商品ID == 商品ID && (仓库ID == 0 || k.仓库ID == 仓库ID)).Sum(k => k.数量);
        }

        public static NowLib_Query 库存行(this Store s, 库存记录 r) => new NowLib_Query
        {
            仓库ID = r.仓库ID, 仓库名称 = s.仓库.FirstOrDefault(l => l.仓库ID == r.仓库ID)?.仓库名称 ?? "",
            供应商ID = r.供应商ID, 供应商名称 = s.供应商.FirstOrDefault(p => p.供应商ID == r.供应商ID)?.名称 ?? "",
            批号 = r.批号, 有效期 = r.有效期, 数量 = r.数量, 进价 = r.进价, 金额 = r.数量 * r.进价,
        };

        public static bool 合关系(decimal 值, string 关系, decimal 数量)
        {
            switch (关系)
            {
                case "": return true;
                case "<>": case "!=": return 值 != 数量;
                case "=": return 值 == 数量;
                case ">": return 值 > 数量;
                case ">=": return 值 >= 数量;
                case "<": return 值 < 数量;
                case "<=": return 值 <= 数量;
                default: throw new Refuse("不认识的数量关系：" + 关系);
            }
        }

        /// <summary>
        /// nowLib_Query(libID,searchKeywords,shuLiangGuanXi,kuCunShuLiang,goodsID,pn,ps): the stock
        /// records of a warehouse and goods (0 = all) whose goods match the keyword and whose
        /// quantity stands in that relation ("" none, "&lt;&gt;", "=", "&gt;", ...) to the number; paged.
        /// </summary>
        public static object QueryNowLib(Store s, Req r)
        {
            int 仓库ID = r.I("libID"), 商品ID = r.I("goodsID");
            string 关键字 = r.S("searchKeywords"), 关系 = r.S("shuLiangGuanXi");
            decimal 数量 = (decimal)r.D("kuCunShuLiang");
            var rows = s.库存.Where(k => (仓库ID == 0 || k.仓库ID == 仓库ID) && (商品ID == 0 || k.商品ID == 商品ID) && 合关系(k.数量, 关系, 数量)
                    && s.商品.Any(g => g.商品ID == k.商品ID && 查询.含(关键字, g.品名, g.拼音码, g.条码, g.商家编码, g.规格)))
                .OrderBy(k => k.商品ID).ThenBy(k => k.仓库ID).ThenBy(k => k.有效期).ThenBy(k => k.批号).Select(s.库存行);
            return 查询.分页(rows, r.I("pn"), r.I("ps"));
        }
        #endregion

        #region 资金
        /// <summary>Books a flow (it gets its 流水ID) and gives it back.</summary>
        public static 资金流水 记流水(this Store s, 资金流水 f)
        {
            if (!s.资产分类.Any(z => z.资产分类ID == f.资产分类ID)) throw new Refuse("资金账户不存在");
            f.流水ID = Store.新ID(s.资金流水, x => x.流水ID);
            s.资金流水.Add(f);
            return f;
        }

        /// <summary>The account's opening 金额 plus its flows not voided.</summary>
        public static decimal 账户余额(this Store s, int 资产分类ID)
        {
            return (s.资产分类.FirstOrDefault(z => z.资产分类ID == 资产分类ID)?.金额 ?? 0)
                + s.资金流水.Where(f => f.资产分类ID == 资产分类ID && !f.作废).Sum(f => f.金额);
        }

        /// <summary>Voids a flow and the balance changes it settled.</summary>
        public static void 作废流水(this Store s, int 流水ID)
        {
            var f = s.资金流水.FirstOrDefault(x => x.流水ID == 流水ID) ?? throw new Refuse("流水不存在");
            if (f.作废) throw new Refuse("流水已作废");
            f.作废 = true;
            foreach (var w in s.往来.Where(w => w.流水ID == 流水ID)) w.作废 = true;
        }

        public static ZiJinLiuShui 流水行(this Store s, 资金流水 f) => new ZiJinLiuShui
        {
            费用记录ID = f.流水ID, 经营分类 = f.经营分类, 资产分类 = s.资产分类.FirstOrDefault(z => z.资产分类ID == f.资产分类ID)?.名称 ?? "",
            收入或支出 = f.金额 >= 0 ? "收入" : "支出", 金额 = Math.Abs(f.金额), 备注 = f.备注,
        };
        #endregion

        /// <summary>Runs one slip's changes all or nothing: a refusal puts stock, flows and balances back.</summary>
        public static void 整单(this Store s, Action 改)
        {
            var 库存 = s.库存.Select(k => (k, k.数量, k.进价)).ToList();
            int 流水 = s.资金流水.Count, 往来 = s.往来.Count;
            try
            {
                改();
            }
            catch (Refuse)
            {
                s.库存.Clear();
                foreach (var (k, 数量, 进价) in 库存)
                {
                    k.数量 = 数量;
                    k.进价 = 进价;
                    s.库存.Add(k);
                }
                s.资金流水.RemoveRange(流水, s.资金流水.Count - 流水);
                s.往来.RemoveRange(往来, s.往来.Count - 往来);
                throw;
            }
        }

        #region 往来
        /// <summary>Changes a customer's (应收, 预收) or a supplier's (应付, 预付) balance by 金额.</summary>
        public static void 记往来(this Store s, 往来科目 科目, int 单位ID, decimal 金额, string 票类型, int 票ID, DateTime 日期, int 流水ID = 0)
        {
            if (金额 != 0)
                s.往来.Add(new 往来帐 { 科目 = 科目, 单位ID = 单位ID, 金额 = 金额, 票类型 = 票类型, 票ID = 票ID, 日期 = 日期, 流水ID = 流水ID });
        }

        /// <summary>The opening amount in the customer/supplier file plus the changes not voided.</summary>
        public static decimal 余额(this Store s, 往来科目 科目, int 单位ID)
        {
            var c = 科目 <= 往来科目.预收 ? s.顾客.FirstOrDefault(x => x.顾客ID == 单位ID) : null;
            var p = 科目 >= 往来科目.应付 ? s.供应商.FirstOrDefault(x => x.供应商ID == 单位ID) : null;
            decimal 期初 = 科目 == 往来科目.应收 ? c?.期初应收额 ?? 0 : 科目 == 往来科目.预收 ? c?.期初预收额 ?? 0
                : 科目 == 往来科目.预付 ? p?.期初预付额 ?? 0 : p == null ? 0 : p.期初应付额 - p.期初已付额 - p.期初优惠额;
            return 期初 + s.往来.Where(w => w.科目 == 科目 && w.单位ID == 单位ID && !w.作废).Sum(w => w.金额);
        }

        /// <summary>The supplier with its 应付额 and 预付款 as the ledger has them now.</summary>
        public static SupplierChoose 供应商余额(this Store s, SupplierChoose p)
        {
            p.应付额 = s.余额(往来科目.应付, p.供应商ID);
            p.预付款 = s.余额(往来科目.预付, p.供应商ID);
            return p;
        }
        #endregion
    }
}
