// Stands in for the server's stocktaking (库存盘点): a stocktake sheet (盘点单) counts one or more
// warehouses. A warehouse joins the sheet when its lines are first asked for, and from then on it is
// not offered to another sheet; its counted quantities add up as phones send them. Approving
// (修正库存) a warehouse sets each counted line's stock to its count through the ledger, records the
// difference as the sheet's gain or loss, and closes the warehouse; a sheet whose warehouses are
// all closed is finished. Lines are one per goods item, or per supplier and/or batch as the sheet
// tells them apart.
using System;
using System.Collections.Generic;
using System.Linq;
using Business;

namespace Server
{
    /// <summary>A stocktake sheet; the warehouses it closed are Store.盘点单已盘仓库[盘点ID].</summary>
    public class 盘点
    {
        public int 盘点ID;
        public DateTime 开始日期;
        public bool 区分供应商, 区分批号, 完成;
        /// <summary>仓库ID → (商品ID, 供应商ID, 批号) → the quantity counted.</summary>
        public readonly Dictionary<int, Dictionary<(int 商品ID, int 供应商ID, string 批号), decimal>> 盘点数量 = new Dictionary<int, Dictionary<(int, int, string), decimal>>();
        /// <summary>What approving moved: the gain (+) or loss (−) per warehouse and goods item, and its cost.</summary>
        public readonly List<(int 仓库ID, int 商品ID, decimal 差异数量, decimal 差异金额)> 盈亏 = new List<(int, int, decimal, decimal)>();
    }

    static class Stocktaking
    {
        static 盘点 找(Store s, int id) => s.盘点单.FirstOrDefault(p => p.盘点ID == id && !p.完成) ?? throw new Refuse("盘点单不存在");

        static bool 已修正(Store s, 盘点 p, int 仓库ID) => s.盘点单已盘仓库[p.盘点ID].Contains(仓库ID);

        /// <summary>True when the warehouse is being counted in an open sheet other than 盘点ID.</summary>
        public static bool 盘点中(Store s, int 仓库ID, int 盘点ID) =>
            s.盘点单.Any(p => !p.完成 && p.盘点ID != 盘点ID && p.盘点数量.ContainsKey(仓库ID) && !已修正(s, p, 仓库ID));

        /// <summary>The sheet's count of the warehouse, which joins the sheet on first use.</summary>
        static Dictionary<(int 商品ID, int 供应商ID, string 批号), decimal> 仓库盘点(Store s, 盘点 p, int 仓库ID)
        {
            if (!s.仓库.Any(l => l.仓库ID == 仓库ID)) throw new Refuse("仓库不存在");
            if (已修正(s, p, 仓库ID)) throw new Refuse("这个仓库已经盘点过了");
            if (盘点中(s, 仓库ID, p.盘点ID)) throw new Refuse("这个仓库正在别的盘点单中盘点");
            if (!p.盘点数量.TryGetValue(仓库ID, out var 数量)) p.盘点数量[仓库ID] = 数量 = new Dictionary<(int 商品ID, int 供应商ID, string 批号), decimal>();
            return 数量;
        }

        static (int 商品ID, int 供应商ID, string 批号) 键(盘点 p, int 商品ID, int 供应商ID, string 批号) =>
            (商品ID, p.区分供应商 ? 供应商ID : 0, p.区分批号 ? 批号 ?? "" : "");

        /// <summary>The stock records of the warehouse that make up one line.</summary>
        static List<库存记录> 记录(Store s, 盘点 p, int 仓库ID, (int 商品ID, int 供应商ID, string 批号) key) =>
            s.库存.Where(k => k.仓库ID == 仓库ID && 键(p, k.商品ID, k.供应商ID, k.批号) == key).OrderBy(k => k.有效期).ThenBy(k => k.批号).ToList();

        /// <summary>The lines of a warehouse: its goods in stock (by key), every other goods item counted in stock, and what was counted.</summary>
        static List<QueryPanDianDetail> 明细(Store s, 盘点 p, int 仓库ID, Dictionary<(int 商品ID, int 供应商ID, string 批号), decimal> 数量)
        {
            var 商品 = s.商品.Where(g => g.已停用 != 1 && g.不计算库存 != 1).ToList();
            var keys = s.库存.Where(k => k.仓库ID == 仓库ID).Select(k => 键(p, k.商品ID, k.供应商ID, k.批号))
                .Concat(商品.Where(g => !s.库存.Any(k => k.仓库ID == 仓库ID && k.商品ID == g.商品ID)).Select(g => (g.商品ID, 0, "")))
                .Concat(数量.Keys).Distinct().Where(k => s.商品.Any(g => g.商品ID == k.Item1));
            return keys.Select(key =>
            {
                var g = s.商品.First(x => x.商品ID == key.Item1);
                decimal 库存 = 记录(s, p, 仓库ID, key).Sum(k => k.数量);
                bool 盘过 = 数量.TryGetValue(key, out decimal 盘点);
                return new QueryPanDianDetail
                {
                    商品ID = g.商品ID, 品名 = g.品名, 规格 = g.规格, 品牌 = g.品牌, 条码 = g.条码, 拼音码 = g.拼音码, 商家编码 = g.商家编码, 零售价 = g.零售价,
                    分类 = s.商品分类.FirstOrDefault(t => t.分类编号 == g.分类编号)?.名称 ?? "",
                    供应商ID = key.Item2, 供应商名称 = s.供应商.FirstOrDefault(x => x.供应商ID == key.Item2)?.名称 ?? "", 批号 = key.Item3,
                    是否区分供应商 = p.区分供应商 ? 1 : 0, 是否区分批号 = p.区分批号 ? 1 : 0,
                    库存数量 = 库存, 盘点数量 = 盘过 ? 盘点 : (decimal?)null, 差异数量 = 盘过 ? 盘点 - 库存 : 0,
                };
            }).OrderBy(d => d.商品ID).ThenBy(d => d.供应商ID).ThenBy(d => d.批号).ToList();
        }

        /// <summary>The cost of one unit of the line: its first stock record's, else the goods' default purchase price.</summary>
        static decimal 成本(Store s, 盘点 p, int 仓库ID, (int, int, string) key) =>
            记录(s, p, 仓库ID, key).FirstOrDefault()?.进价 ?? s.商品.FirstOrDefault(g => g.商品ID == key.Item1)?.默认进价 ?? 0;

        /// <summary>query_PanDian: the open sheets, with the difference counted so far in their open warehouses.</summary>
        public static object QueryPanDian(Store s, Req r)
        {
            return s.盘点单.Where(p => !p.完成).OrderBy(p => p.盘点ID).Select(p =>
            {
                var 差异 = p.盘点数量.Where(w => !已修正(s, p, w.Key))
                    .SelectMany(w => 明细(s, p, w.Key, w.Value).Where(d => d.盘点数量.HasValue).Select(d => (d.差异数量, 成本(s, p, w.Key, (d.商品ID, d.供应商ID, d.批号))))).ToList();
                return new PanDian { 盘点ID = p.盘点ID, 开始日期 = p.开始日期, 差异数量 = 差异.Sum(d => d.Item1), 差异金额 = 差异.Sum(d => d.Item1 * d.Item2) };
            }).ToList();
        }

        /// <summary>setUp_PanDian(quFenSupplier,quFenPiHao,libID): a new sheet (with that warehouse when not 0); its 盘点ID.</summary>
        public static object SetUpPanDian(Store s, Req r)
        {
            var p = new 盘点 { 盘点ID = Store.新ID(s.盘点单, x => x.盘点ID), 开始日期 = DateTime.Now, 区分供应商 = r.I("quFenSupplier") == 1, 区分批号 = r.I("quFenPiHao") == 1 };
            s.盘点单.Add(p);
            s.盘点单已盘仓库[p.盘点ID] = new List<int>();
            if (r.I("libID") != 0) 仓库盘点(s, p, r.I("libID"));
            return p.盘点ID;
        }

        /// <summary>query_PanDian_Detail(panDianID,libID,isChaYiShuLiang): the warehouse's lines (only those counted differently with isChaYiShuLiang).</summary>
        public static object QueryPanDianDetail(Store s, Req r)
        {
            var p = 找(s, r.I("panDianID"));
            var rows = 明细(s, p, r.I("libID"), 仓库盘点(s, p, r.I("libID")));
            return r.B("isChaYiShuLiang") ? rows.Where(d => d.盘点数量.HasValue && d.差异数量 != 0).ToList() : rows;
        }

        /// <summary>save_PanDian_Detail(panDianID,libId,caoZuoYuan,panDianShuLiang): each line's count grows by the quantity sent.</summary>
        public static object SavePanDianDetail(Store s, Req r)
        {
            var p = 找(s, r.I("panDianID"));
            var 数量 = 仓库盘点(s, p, r.I("libId"));
            foreach (var d in r.O<List<PanDianSave>>("panDianShuLiang") ?? throw new Refuse("保存盘点明细为空"))
            {
                if (!s.商品.Any(g => g.商品ID == d.商品ID)) throw new Refuse("商品不存在");
                var key = 键(p, d.商品ID, d.供应商ID, d.批号);
                数量[key] = (数量.TryGetValue(key, out decimal 原) ? 原 : 0) + (d.盘点数量 ?? 0);
            }
            return true;
        }

        /// <summary>
        /// revised_Inventory_PanDian(panDianID,libId): each counted line's stock becomes its count: a
        /// gain goes into the line's first stock record at its cost, a loss leaves its records in
        /// order. The warehouse closes; the sheet finishes when none of its warehouses is open.
        /// </summary>
        public static object RevisedInventoryPanDian(Store s, Req r)
        {
            var p = 找(s, r.I("panDianID"));
            int 仓库ID = r.I("libId");
            var 数量 = 仓库盘点(s, p, 仓库ID);
            if (数量.Values.Any(n => n < 0)) throw new Refuse("盘点数量不能小于零");
            foreach (var line in 数量)
            {
                var 组 = 记录(s, p, 仓库ID, line.Key);
                decimal 差异 = line.Value - 组.Sum(k => k.数量), 金额 = 0;
                if (差异 > 0)
                {
                    var k = 组.FirstOrDefault() ?? s.找库存(line.Key.商品ID, 仓库ID, line.Key.供应商ID, line.Key.批号, null, true);
                    s.入库(k.商品ID, 仓库ID, k.供应商ID, k.批号, k.有效期, 差异, k.进价);
                    金额 = 差异 * k.进价;
                }
                for (decimal 要出 = -差异; 要出 > 0;)
                {
                    var k = 组.First(x => x.数量 > 0);
                    decimal n = Math.Min(要出, k.数量);
                    金额 -= s.出库(k.商品ID, 仓库ID, k.供应商ID, k.批号, k.有效期, n);
                    要出 -= n;
                }
                if (差异 != 0) p.盈亏.Add((仓库ID, line.Key.商品ID, 差异, 金额));
            }
            s.盘点单已盘仓库[p.盘点ID].Add(仓库ID);
            p.完成 = p.盘点数量.Keys.All(w => 已修正(s, p, w));
            if (p.完成) s.盘点单已盘仓库.Remove(p.盘点ID);
            return true;
        }

        /// <summary>delete_PanDian(panDianID): drops an open sheet (what it already approved stays in stock).</summary>
        public static object DeletePanDian(Store s, Req r)
        {
            var p = 找(s, r.I("panDianID"));
            s.盘点单.Remove(p);
            s.盘点单已盘仓库.Remove(p.盘点ID);
            return true;
        }
    }
}
