// Stands in for the server's sales slips (销售出库 and 销售退货, both 销售票): drafts saved, listed,
// copied and deleted; approval that moves the goods and the money through the ledger (Ledger.cs) and
// adds the customer's points; 反审核 that undoes it; the prices offered to a customer; the goods a
// purchase brought in under a serial number. A return's lines, amount and payment are negative: the
// same rules move them back.
using System;
using System.Collections.Generic;
using System.Linq;
using Business;

namespace Server
{
    /// <summary>A stored sales line: what the app saved, with its slip.</summary>
    public class 销售帐 : SaveZhangOut
    {
        public int 销售票ID;
    }

    /// <summary>A change of a customer's points (a sale adds, a return takes back).</summary>
    public class 积分记录
    {
        public int 顾客ID, 票ID;
        public decimal 积分;
        public string 票类型 = "", 操作员 = "", 备注 = "";
        public DateTime 日期;
        public bool 作废;
    }

    static class Sales
    {
        const string 草稿 = "草稿", 已收款 = "已收款", 销售出库 = "销售出库", 销售退货 = "销售退货";

        static PiaoOut 找(Store s, int id) => s.销售票.FirstOrDefault(p => p.销售票ID == id) ?? throw new Refuse("销售票不存在");

        static List<销售帐> 帐(Store s, PiaoOut p) => s.销售帐.Where(z => z.销售票ID == p.销售票ID).ToList();

        static bool 是退货(PiaoOut p) => p.销售方式 == 销售退货;

        /// <summary>The customer's points: what the approved slips (and the points pages) added, not voided.</summary>
        public static decimal 积分余额(this Store s, int 顾客ID) => s.积分.Where(j => j.顾客ID == 顾客ID && !j.作废).Sum(j => j.积分);

        static void 存帐(Store s, PiaoOut p, IEnumerable<SaveZhangOut> zhangs)
        {
            s.销售帐.RemoveAll(z => z.销售票ID == p.销售票ID);
            int 帐ID = s.销售帐.Select(z => z.销售帐ID).DefaultIfEmpty(0).Max();
            foreach (var z in zhangs)
            {
                s.销售帐.Add(new 销售帐
                {
                    销售票ID = p.销售票ID, 销售帐ID = ++帐ID, 商品ID = z.商品ID, 仓库ID = z.仓库ID, 数量 = z.数量, 进价 = z.进价, 卖价 = z.卖价,
                    销售金额 = z.卖价 * z.数量, 成本金额 = z.进价 * z.数量, 利润 = (z.卖价 - z.进价) * z.数量, 批号 = z.批号 ?? "",
                    赠品标志 = z.赠品标志, 序列号 = z.序列号 ?? "", 帐备注 = z.帐备注 ?? "", 有效期 = z.有效期, 帐供应商ID = z.帐供应商ID,
                    折前售价 = z.折前售价, 折扣 = z.折扣, 退入仓库ID = z.退入仓库ID,
                });
            }
            var 行 = 帐(s, p);
            p.品种数 = 行.Count;
            p.销售金额 = 行.Sum(z => z.销售金额);
            p.成本金额 = 行.Sum(z => z.成本金额);
            p.利润 = p.销售金额 - p.成本金额;
        }

        /// <summary>save_PiaoOut(piao,zhangs,bjh): a new draft (销售票ID 0) or the head and lines of a draft; gives its ID.</summary>
        public static object SavePiaoOut(Store s, Req r)
        {
            var piao = r.O<SavePiaoOut>("piao") ?? throw new Refuse("销售票为空");
            var zhangs = r.O<List<SaveZhangOut>>("zhangs");
            if (zhangs == null || zhangs.Count == 0) throw new Refuse("销售明细为空");
            if (piao.销售方式 != 销售出库 && piao.销售方式 != 销售退货) throw new Refuse("不认识的销售方式：" + piao.销售方式);
            if (!s.顾客.Any(c => c.顾客ID == piao.顾客ID)) throw new Refuse("顾客不存在");
            if (zhangs.Any(z => !s.商品.Any(g => g.商品ID == z.商品ID))) throw new Refuse("商品不存在");
            PiaoOut p;
            if (piao.销售票ID == 0)
            {
                p = new PiaoOut { 销售票ID = Store.新ID(s.销售票, x => x.销售票ID), 票状态 = 草稿 };
                s.销售票.Add(p);
            }
            else
            {
                p = 找(s, piao.销售票ID);
                if (p.票状态 != 草稿) throw new Refuse("已审核的票不能修改");
            }
            p.顾客ID = piao.顾客ID;
            p.强制仓库ID = piao.强制仓库ID;
            p.销售方式 = piao.销售方式;
            p.日期 = piao.日期.Date;
            p.操作员 = piao.操作员 ?? "";
            p.业务员 = piao.业务员 ?? "";
            p.备注 = piao.备注 ?? "";
            p.单据号 = piao.单据号 ?? "";
            p.退入仓库ID = piao.退入仓库ID;
            // A return goes back into the warehouse it names; the slip shows that one.
            p.仓库ID = 是退货(p) ? piao.退入仓库ID : piao.仓库ID;
            p.票号 = (是退货(p) ? "XT" : "XS") + p.日期.ToString("yyyyMMdd") + p.销售票ID.ToString("0000");
            存帐(s, p, zhangs);
            return p.销售票ID;
        }

        /// <summary>delete_PiaoOut(piaoID): deletes a draft and its lines; an approved slip is refused.</summary>
        public static object DeletePiaoOut(Store s, Req r)
        {
            var p = 找(s, r.I("piaoID"));
            if (p.票状态 != 草稿) throw new Refuse("已审核的票不能删除");
            s.销售票.Remove(p);
            s.销售帐.RemoveAll(z => z.销售票ID == p.销售票ID);
            return true;
        }

        /// <summary>The warehouse a line moves: a return's 退入仓库, else the line's stock record, else the slip's, else the first.</summary>
        static int 仓库(Store s, PiaoOut p, 销售帐 z)
        {
            int id = 是退货(p) && p.退入仓库ID != 0 ? p.退入仓库ID : z.仓库ID != 0 ? z.仓库ID : p.仓库ID;
            return id != 0 ? id : s.仓库.Where(l => l.已停用 != 1).OrderBy(l => l.仓库ID).First().仓库ID;
        }

        /// <summary>
        /// Points for a sale to a customer (not the walk-in one): its lines' amount, gifts aside and
        /// special-price goods only when is特价商品计算会员积分, per 消费多少元获得1积分, cut to 积分小数位数.
        /// </summary>
        static decimal 积分(Store s, PiaoOut p, List<销售帐> 行)
        {
            var 设置 = s.系统设置;
            if (设置.消费多少元获得1积分 <= 0 || s.顾客.First(c => c.顾客ID == p.顾客ID).是否默认顾客 == 1) return 0;
            decimal 金额 = 行.Where(z => z.赠品标志 != 1 && (设置.is特价商品计算会员积分 || s.商品.FirstOrDefault(g => g.商品ID == z.商品ID)?.是否特价商品 != 1))
                .Sum(z => z.销售金额);
            return Math.Round(金额 / 设置.消费多少元获得1积分, 设置.积分小数位数, MidpointRounding.ToZero);
        }

        /// <summary>
        /// shenHe_PiaoOut(piaoID,shouKuanCanShu,bjh): approves a draft. Each line moves its goods out
        /// of (a return: into) its warehouse, by supplier, batch and expiry, and keeps the cost that
        /// left for the profit; the customer owes the amount less the discount; each collection line
        /// flows into its account (settling that much), or uses the customer's advance (使用预付款),
        /// or nothing (全额欠款); the customer gets the points. All or nothing.
        /// </summary>
        public static object ShenHePiaoOut(Store s, Req r)
        {
            var p = 找(s, r.I("piaoID"));
            var 收款 = r.O<Sale_ShouKuan>("shouKuanCanShu") ?? throw new Refuse("收款参数为空");
            if (p.票状态 != 草稿) throw new Refuse("这张票已经审核过了");
            bool 退货 = 是退货(p);
            var 检查 = 收款.CheckMoney(退货 ? PiaoOut_XiaoShouFangShi.销售退货 : PiaoOut_XiaoShouFangShi.全部);
            if (!string.IsNullOrEmpty(检查.ErrorMessage)) throw new Refuse(检查.ErrorMessage);
            if (收款.应收金额 != p.销售金额) throw new Refuse("应收金额与销售金额不一致");
            var 明细 = 收款.收款明细 ?? new List<ShouFuKuan_MingXi>();
            var 行 = 帐(s, p);
            string 票类型 = p.销售方式, 经营分类 = 退货 ? "销售退货退款" : "销售收款";
            int 票ID = p.销售票ID, 顾客ID = p.顾客ID;
            DateTime 日期 = 收款.日期 == DateTime.MinValue ? p.日期 : 收款.日期;
            s.整单(() =>
            {
                foreach (var z in 行)
                {
                    if (s.商品.First(g => g.商品ID == z.商品ID).不计算库存 == 1) continue;
                    if (z.数量 >= 0) z.成本金额 = s.出库(z.商品ID, 仓库(s, p, z), z.帐供应商ID, z.批号, z.有效期, z.数量);
                    else s.入库(z.商品ID, 仓库(s, p, z), z.帐供应商ID, z.批号, z.有效期, -z.数量, z.进价);
                    z.利润 = z.销售金额 - z.成本金额;
                }
                s.记往来(往来科目.应收, 顾客ID, p.销售金额 - 收款.优惠额, 票类型, 票ID, 日期);
                foreach (var m in 明细.Where(m => m.金额 != 0))
                {
                    if (m.使用预付款)
                    {
                        if (s.余额(往来科目.预收, 顾客ID) < m.金额) throw new Refuse("顾客预收款余额不足");
                        s.记往来(往来科目.预收, 顾客ID, -m.金额, 票类型, 票ID, 日期);
                        s.记往来(往来科目.应收, 顾客ID, -m.金额, 票类型, 票ID, 日期);
                    }
                    else if (m.资产分类ID != Finance.全额欠款ID)
                    {
                        var f = s.记流水(new 资金流水
                        {
                            资产分类ID = m.资产分类ID, 金额 = m.金额, 经营分类 = 经营分类, 票类型 = 票类型, 票ID = 票ID, 顾客ID = 顾客ID,
                            日期 = 日期, 操作员 = p.操作员, 备注 = 收款.备注 ?? "",
                        });
                        s.记往来(往来科目.应收, 顾客ID, -m.金额, 票类型, 票ID, 日期, f.流水ID);
                    }
                }
            });
            p.票状态 = 已收款;
            p.成本金额 = 行.Sum(z => z.成本金额);
            p.利润 = p.销售金额 - p.成本金额;
            p.收银 = 收款.收银;
            p.收款额 = 明细.Sum(m => m.金额);
            p.优惠额 = 收款.优惠额;
            p.欠款额 = p.销售金额 - p.收款额 - p.优惠额;
            p.收款人 = 收款.收款人 ?? "";
            p.付款人 = 收款.付款人 ?? "";
            p.收款员 = p.操作员;
            p.付款方式 = string.Join(",", 明细.Select(m => m.付款方式));
            p.本次积分 = 积分(s, p, 行);
            if (p.本次积分 != 0)
                s.积分.Add(new 积分记录 { 顾客ID = 顾客ID, 票ID = 票ID, 票类型 = 票类型, 日期 = 日期, 积分 = p.本次积分, 操作员 = p.操作员, 备注 = p.票号 });
            return true;
        }

        /// <summary>
        /// fanShenHe_PiaoOut(piaoID): an approved slip back to a draft: its goods go back (a return's
        /// leave again), its flows, balance changes and points are voided.
        /// </summary>
        public static object FanShenHePiaoOut(Store s, Req r)
        {
            var p = 找(s, r.I("piaoID"));
            if (p.票状态 != 已收款) throw new Refuse("这张票还没有审核");
            string 票类型 = p.销售方式;
            s.整单(() =>
            {
                foreach (var z in 帐(s, p).Where(z => s.商品.First(g => g.商品ID == z.商品ID).不计算库存 != 1))
                {
                    if (z.数量 >= 0) s.入库(z.商品ID, 仓库(s, p, z), z.帐供应商ID, z.批号, z.有效期, z.数量, z.数量 == 0 ? z.进价 : z.成本金额 / z.数量);
                    else s.出库(z.商品ID, 仓库(s, p, z), z.帐供应商ID, z.批号, z.有效期, -z.数量);
                }
            });
            foreach (var f in s.资金流水.Where(f => f.票类型 == 票类型 && f.票ID == p.销售票ID && !f.作废).ToList()) s.作废流水(f.流水ID);
            foreach (var w in s.往来.Where(w => w.票类型 == 票类型 && w.票ID == p.销售票ID)) w.作废 = true;
            foreach (var j in s.积分.Where(j => j.票类型 == 票类型 && j.票ID == p.销售票ID)) j.作废 = true;
            p.票状态 = 草稿;
            p.收银 = p.收款额 = p.优惠额 = p.欠款额 = p.本次积分 = 0;
            p.收款人 = p.付款人 = p.收款员 = p.付款方式 = "";
            return true;
        }

        /// <summary>copy_PiaoOut(piaoID,operatorID): a new draft dated today with the slip's head and lines.</summary>
        public static object CopyPiaoOut(Store s, Req r)
        {
            var p = 找(s, r.I("piaoID"));
            var 操作员 = s.操作员.FirstOrDefault(o => o.操作员ID == r.I("operatorID")) ?? throw new Refuse("操作员不存在");
            var 新票 = new PiaoOut
            {
                销售票ID = Store.新ID(s.销售票, x => x.销售票ID), 票状态 = 草稿, 日期 = DateTime.Today, 操作员 = 操作员.姓名,
                顾客ID = p.顾客ID, 强制仓库ID = p.强制仓库ID, 销售方式 = p.销售方式, 业务员 = p.业务员, 备注 = p.备注, 单据号 = "",
                退入仓库ID = p.退入仓库ID, 仓库ID = p.仓库ID,
            };
            新票.票号 = (是退货(新票) ? "XT" : "XS") + 新票.日期.ToString("yyyyMMdd") + 新票.销售票ID.ToString("0000");
            s.销售票.Add(新票);
            存帐(s, 新票, 帐(s, p));
            return true;
        }

        static PiaoOutQuery 行(Store s, PiaoOut p)
        {
            var c = s.顾客.FirstOrDefault(x => x.顾客ID == p.顾客ID);
            return new PiaoOutQuery
            {
                销售票ID = p.销售票ID, 票号 = p.票号, 单据号 = p.单据号, 日期 = p.日期, 时间 = p.日期, 票状态 = p.票状态, 销售方式 = p.销售方式,
                顾客名称 = c?.顾客名称 ?? "", 联系电话 = c?.联系电话 ?? "", 顾客地址 = c?.顾客地址 ?? "",
                顾客分类 = s.顾客分类.FirstOrDefault(t => t.分类编号 == c?.分类编号)?.名称 ?? "",
                仓库 = s.仓库.FirstOrDefault(l => l.仓库ID == p.仓库ID)?.仓库名称 ?? "", 业务员 = p.业务员, 收款员 = p.收款员 ?? "",
                操作员 = p.操作员, 付款方式 = p.付款方式 ?? "", 品种数 = p.品种数, 销售金额 = p.销售金额, 成本金额 = p.成本金额, 利润 = p.利润,
                优惠后利润 = p.利润 - p.优惠额, 收款额 = p.收款额, 优惠额 = p.优惠额, 欠款额 = p.欠款额, 备注 = p.备注,
            };
        }

        /// <summary>
        /// query_PiaoOut(startTime,endTime,type,libID,guKeMingCheng,xiaoShouFangShi,piaoOutID,pn,ps,customerID[,isQianKuanPiao],orderType):
        /// the slips Home.销售票筛选 keeps, the newest first, paged.
        /// </summary>
        public static object QueryPiaoOut(Store s, Req r)
        {
            var rows = Home.销售票筛选(s, r).OrderByDescending(p => p.日期).ThenByDescending(p => p.销售票ID).Select(p => 行(s, p));
            return 查询.分页(rows, r.I("pn"), r.I("ps"));
        }

        /// <summary>query_PiaoOut_ByID(piaoOutID): the slip, its customer (with the advance it holds) and its lines.</summary>
        public static object QueryPiaoOutByID(Store s, Req r)
        {
            var p = 找(s, r.I("piaoOutID"));
            var c = s.顾客.First(x => x.顾客ID == p.顾客ID);
            c.预收款 = s.余额(往来科目.预收, c.顾客ID);
            return new PiaoOutZhangOutCustomerQuery
            {
                piao = p,
                customer = c,
                zhang = 帐(s, p).Select(z =>
                {
                    var g = s.商品.FirstOrDefault(x => x.商品ID == z.商品ID) ?? new Save_Goods();
                    return new ZhangOutQuery
                    {
                        销售帐ID = z.销售帐ID, 销售票ID = p.销售票ID, 商品ID = z.商品ID, 品名 = g.品名, 规格 = g.规格, 单位 = g.单位, 品牌 = g.品牌,
                        条码 = g.条码, 商家编码 = g.商家编码, 商品备注 = g.商品备注, 零售价 = z.折前售价, 数量 = z.数量, 卖价 = z.卖价, 进价 = z.进价,
                        销售金额 = z.销售金额, 成本金额 = z.成本金额, 利润 = z.利润, 折扣 = z.折扣, 批号 = z.批号, 有效期 = z.有效期,
                        赠品标志 = z.赠品标志, 序列号 = z.序列号, 帐备注 = z.帐备注, 帐供应商ID = z.帐供应商ID, 仓库ID = z.仓库ID,
                        仓库名称 = s.仓库.FirstOrDefault(l => l.仓库ID == z.仓库ID)?.仓库名称 ?? "",
                        供应商名称 = s.供应商.FirstOrDefault(x => x.供应商ID == z.帐供应商ID)?.名称 ?? "",
                        日期 = p.日期, 票号 = p.票号, 销售方式 = p.销售方式,
                    };
                }).ToList(),
            };
        }

        /// <summary>The customer's last approved purchase of the goods, if any.</summary>
        static (decimal 价格, DateTime 日期)? 上次售价(Store s, int 商品ID, int 顾客ID)
        {
            var last = s.销售帐.Where(z => z.商品ID == 商品ID && z.数量 > 0)
                .Select(z => (z, p: s.销售票.First(p => p.销售票ID == z.销售票ID)))
                .Where(x => x.p.顾客ID == 顾客ID && x.p.票状态 == 已收款 && !是退货(x.p))
                .OrderByDescending(x => x.p.日期).ThenByDescending(x => x.z.销售帐ID).FirstOrDefault();
            return last.z == null ? ((decimal, DateTime)?)null : (last.z.卖价, last.p.日期);
        }

        /// <summary>
        /// query_ShouJia(customerID,goodsID,isliShiJiaYouXian): the price offered. The customer's last
        /// price when history comes first and there is one; else as 售价方案 says: 选定价格 takes the
        /// goods price the customer is set to (零售价 when none), 折扣计算 the retail price (a special
        /// price: the 特价) times the goods' or the customer type's discount, as 单品折扣与会员折扣 says.
        /// </summary>
        public static object QueryShouJia(Store s, Req r)
        {
            var g = s.商品.FirstOrDefault(x => x.商品ID == r.I("goodsID")) ?? throw new Refuse("商品不存在");
            var c = s.顾客.FirstOrDefault(x => x.顾客ID == r.I("customerID")) ?? throw new Refuse("顾客不存在");
            var 上次 = 上次售价(s, g.商品ID, c.顾客ID);
            if (r.B("isliShiJiaYouXian") && 上次 != null) return 上次.Value.价格;
            if (s.系统设置.售价方案 == "选定价格")
                return typeof(Save_Goods).GetProperty(c.选定价格 ?? "")?.GetValue(g) as decimal? ?? g.零售价;
            if (g.是否特价商品 == 1) return g.特价;
            // Discounts are percentages; 0 (not set) and 100 are no discount.
            decimal 单品 = g.商品折扣 > 0 ? g.商品折扣 : 100, 会员 = s.顾客类型.FirstOrDefault(t => t.顾客类型ID == c.顾客类型ID)?.折扣 ?? 100;
            decimal 折扣;
            switch (s.系统设置.单品折扣与会员折扣)
            {
                case "会员折扣优先": 折扣 = 会员 != 100 ? 会员 : 单品; break;
                case "取两者的低折扣": 折扣 = Math.Min(单品, 会员); break;
                default: 折扣 = 单品 != 100 ? 单品 : 会员; break;
            }
            return Math.Round(g.零售价 * 折扣 / 100, 2);
        }

        /// <summary>
        /// ChooseGoods_By_Serial(Serial): the stock records the approved purchases put the goods
        /// into that came in under the serial number (a line's numbers are parted by ","), with
        /// their goods.
        /// </summary>
        public static object ChooseGoodsBySerial(Store s, Req r)
        {
            string 序列号 = r.S("Serial").Trim();
            if (序列号 == "") throw new Refuse("序列号为空");
            return s.采购票.Where(p => p.票.票状态 == "已入库")
                .SelectMany(p => p.帐.Where(z => z.数量 > 0 && (z.序列号 ?? "").Split(',', '，').Any(x => x.Trim() == 序列号))
                    .Select(z => s.找库存(z.商品ID, p.票.仓库ID, p.供应商ID, z.批号, z.有效期)))
                .Where(k => k != null).Distinct()
                .Select(k => { var 行 = s.库存行(k); 行.商品ID = k.商品ID; return 行; }).ToList();
        }

        /// <summary>HistoryPrice_Query(goodsID,customerID): the customer's last price and date for the goods; null when none.</summary>
        public static object QueryHistoryPrice(Store s, Req r)
        {
            var 上次 = 上次售价(s, r.I("goodsID"), r.I("customerID"));
            return 上次 == null ? null : new HistoryPrice { 购买价格 = 上次.Value.价格, 购买时间 = 上次.Value.日期 };
        }
    }
}
