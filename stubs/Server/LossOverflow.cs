// Stands in for the server's loss and overflow slips (报损单, 报溢单): stock-in slips kept as what
// they are (入库方式 报损 or 报溢, so the reports can tell them apart). A draft is saved, listed,
// changed and deleted; approving a loss slip takes its goods out of their stock records at cost
// (refused past the stock unless negative stock is allowed), an overflow slip puts them in at its
// price. The lists name a draft 新建 and an approved slip 已保存; the slip itself reads 草稿 / 已审核.
using System;
using System.Collections.Generic;
using System.Linq;
using Business;

namespace Server
{
    /// <summary>A stored loss or overflow slip with its lines.</summary>
    public class 报损报溢单
    {
        public SaveLossOverflowPiao 票;
        public List<SaveLossOverflowZhang> 帐;
        public string 票号 = "";
        public bool 已审核;
        public bool 报损 => 方式(票.入库方式) == Enum_PiaoIn入库方式.报损;

        public static Enum_PiaoIn入库方式 方式(string 入库方式) =>
            Enum.TryParse(入库方式, out Enum_PiaoIn入库方式 v) && (v == Enum_PiaoIn入库方式.报损 || v == Enum_PiaoIn入库方式.报溢) ? v : throw new Refuse("不是报损或报溢：" + 入库方式);
    }

    static class LossOverflow
    {
        static 报损报溢单 找(Store s, int id) => s.报损报溢单.FirstOrDefault(p => p.票.入库票ID == id) ?? throw new Refuse("票不存在");

        static 报损报溢单 草稿(Store s, int id)
        {
            var p = 找(s, id);
            return p.已审核 ? throw new Refuse("这张票已经审核") : p;
        }

        static string 品名(Store s, int 商品ID) => s.商品.FirstOrDefault(g => g.商品ID == 商品ID)?.品名 ?? "";

        static string 仓库名称(Store s, int 仓库ID) => s.仓库.FirstOrDefault(l => l.仓库ID == 仓库ID)?.仓库名称 ?? "";

        /// <summary>query_lossOverflow(startTime,endTime,type,ruKuFangShi,libID,pn,ps): the slips of that kind, state and warehouse (0 all) dated within the days (a bound at DateTime.MinValue is open), newest first, paged.</summary>
        public static object QueryLossOverflow(Store s, Req r)
        {
            DateTime 开始 = r.Dt("startTime").Date, 结束 = r.Dt("endTime").Date;
            var 状态 = r.E<Enum_PiaoInState>("type");
            var 方式 = r.E<Enum_PiaoIn入库方式>("ruKuFangShi");
            int 仓库ID = r.I("libID");
            var rows = s.报损报溢单.Where(p => (状态 == null || (状态 == Enum_PiaoInState.已保存) == p.已审核) && (方式 == null || 报损报溢单.方式(p.票.入库方式) == 方式)
                    && (仓库ID == 0 || p.票.仓库ID == 仓库ID)
                    && (开始 == DateTime.MinValue || p.票.日期.Date >= 开始) && (结束 == DateTime.MinValue || p.票.日期.Date <= 结束))
                .OrderByDescending(p => p.票.日期.Date).ThenByDescending(p => p.票.入库票ID)
                .Select(p => new Query_LossOverflow_Piao
                {
                    入库票ID = p.票.入库票ID, 票号 = p.票号, 单据号 = p.票.单据号, 日期 = p.票.日期,
                    票状态 = (p.已审核 ? Enum_PiaoInState.已保存 : Enum_PiaoInState.新建).ToString(),
                    仓库名称 = 仓库名称(s, p.票.仓库ID), 采购员 = p.票.采购员, 操作员 = p.票.操作员, 品种数 = p.帐.Count, 入库金额 = p.帐.Sum(z => z.金额),
                });
            return 查询.分页(rows, r.I("pn"), r.I("ps"));
        }

        /// <summary>query_lossOverflow_ByID(piaoInID): the slip and its lines.</summary>
        public static object QueryLossOverflowByID(Store s, Req r)
        {
            var p = 找(s, r.I("piaoInID"));
            return new Query_LossOverflow_ByID
            {
                piao = new PiaoIn
                {
                    入库票ID = p.票.入库票ID, 日期 = p.票.日期, 单据号 = p.票.单据号, 仓库ID = p.票.仓库ID, 采购员 = p.票.采购员,
                    票状态 = p.已审核 ? "已审核" : "草稿", 入库金额 = p.帐.Sum(z => z.金额),
                },
                zhang = p.帐.Select(z =>
                {
                    var g = s.商品.FirstOrDefault(x => x.商品ID == z.商品ID) ?? new Save_Goods();
                    return new Query_ZhangIn
                    {
                        入库帐ID = z.入库帐ID, 商品ID = z.商品ID, 品名 = g.品名, 规格 = g.规格, 单位 = g.单位, 品牌 = g.品牌, 条码 = g.条码, 商品备注 = g.商品备注,
                        数量 = z.数量, 进价 = z.进价, 金额 = z.金额, 批号 = z.批号, 有效期 = z.有效期 ?? Ledger.无有效期, 帐备注 = z.帐备注,
                        帐供应商ID = z.帐供应商ID, 供应商 = s.供应商.FirstOrDefault(x => x.供应商ID == z.帐供应商ID)?.名称 ?? "",
                        仓库名称 = 仓库名称(s, p.票.仓库ID), 日期 = p.票.日期, 票号 = p.票号,
                    };
                }).ToList(),
            };
        }

        /// <summary>save_LossOverflow(piao,zhangs,bjh): 入库票ID 0 adds a draft (its number is made), otherwise a draft's lines are replaced; its 入库票ID.</summary>
        public static object SaveLossOverflow(Store s, Req r)
        {
            var piao = r.O<SaveLossOverflowPiao>("piao") ?? throw new Refuse("票为空");
            var zhangs = r.O<List<SaveLossOverflowZhang>>("zhangs");
            if (zhangs == null || zhangs.Count == 0) throw new Refuse("明细为空");
            报损报溢单.方式(piao.入库方式);
            if (!s.仓库.Any(l => l.仓库ID == piao.仓库ID)) throw new Refuse("仓库不存在");
            foreach (var z in zhangs)
            {
                if (!s.商品.Any(g => g.商品ID == z.商品ID)) throw new Refuse("商品不存在");
                if (z.数量 <= 0) throw new Refuse("数量应大于零：" + 品名(s, z.商品ID));
            }
            for (int i = 0; i < zhangs.Count; i++) zhangs[i].入库帐ID = i + 1;
            if (piao.入库票ID == 0)
            {
                piao.入库票ID = Store.新ID(s.报损报溢单, p => p.票.入库票ID);
                string 前缀 = 报损报溢单.方式(piao.入库方式) == Enum_PiaoIn入库方式.报损 ? "BS" : "BY";
                s.报损报溢单.Add(new 报损报溢单 { 票 = piao, 帐 = zhangs, 票号 = 前缀 + piao.日期.ToString("yyyyMMdd") + "-" + piao.入库票ID.ToString("0000") });
            }
            else
            {
                var p = 草稿(s, piao.入库票ID);
                p.票 = piao;
                p.帐 = zhangs;
            }
            return piao.入库票ID;
        }

        /// <summary>
        /// shenHe_lossOverflow(piaoInID,bjh): a loss slip's goods leave their stock records, at the
        /// cost they had (refused past the stock unless negative stock is allowed); an overflow
        /// slip's goods go in at its price.
        /// </summary>
        public static object ShenHeLossOverflow(Store s, Req r)
        {
            var p = 草稿(s, r.I("piaoInID"));
            int 仓库ID = p.票.仓库ID;
            if (p.报损 && !s.系统设置.is允许销售产生负库存)
            {
                foreach (var 同记录 in p.帐.GroupBy(z => s.找库存(z.商品ID, 仓库ID, z.帐供应商ID, z.批号, z.有效期)))
                    if (同记录.Key == null || 同记录.Key.数量 < 同记录.Sum(z => z.数量))
                        throw new Refuse("至少有一种商品报损或者报溢数量超过库存数量：" + 品名(s, 同记录.First().商品ID));
            }
            foreach (var z in p.帐)
            {
                if (p.报损)
                {
                    z.金额 = s.出库(z.商品ID, 仓库ID, z.帐供应商ID, z.批号, z.有效期, z.数量);
                    z.进价 = z.金额 / z.数量;
                }
                else
                {
                    s.入库(z.商品ID, 仓库ID, z.帐供应商ID, z.批号, z.有效期, z.数量, z.进价);
                }
            }
            p.票.入库金额 = p.帐.Sum(z => z.金额);
            p.已审核 = true;
            return true;
        }

        /// <summary>delete_LossOverflow(piaoInID): deletes a draft.</summary>
        public static object DeleteLossOverflow(Store s, Req r)
        {
            s.报损报溢单.Remove(草稿(s, r.I("piaoInID")));
            return true;
        }
    }
}
