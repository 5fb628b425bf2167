// Stands in for the server's queries and reports: they read what the other parts stored (the stock
// records of the ledger, the purchase slips, the sales orders) and filter, page and sum it; they
// keep nothing of their own.
using System;
using System.Collections.Generic;
using System.Linq;
using Business;

namespace Server
{
    static class Queries
    {
        #region 库存
        /// <summary>
        /// Each goods item that counts stock, whose name, code or barcode holds the keyword and whose
        /// class is the one given or under it: its stock in the warehouse (0 all) summed, kept when
        /// that stands in the relation given ("" none) to the number.
        /// </summary>
        static IEnumerable<NowLib_Query_HuiZong> 库存汇总(Store s, Req r)
        {
            int 仓库ID = r.I("libID");
            string 关键字 = r.S("searchKeywords"), 关系 = r.S("shuLiangGuanXi"), 分类 = r.S("classNumber");
            decimal 数量 = (decimal)r.D("kuCunShuLiang");
            return s.商品.Where(g => g.不计算库存 != 1 && 查询.含(关键字, g.品名, g.拼音码, g.条码, g.商家编码, g.规格) && (g.分类编号 ?? "").StartsWith(分类, StringComparison.Ordinal))
                .Select(g => (g, 记录: s.库存.Where(k => k.商品ID == g.商品ID && (仓库ID == 0 || k.仓库ID == 仓库ID)).ToList()))
                .Where(x => Ledger.合关系(x.记录.Sum(k => k.数量), 关系, 数量))
                .OrderBy(x => x.g.商品ID)
                .Select(x =>
                {
                    s.商品图片.TryGetValue(x.g.商品ID, out var 图);
                    decimal 库存 = x.记录.Sum(k => k.数量);
                    return new NowLib_Query_HuiZong
                    {
                        商品ID = x.g.商品ID, 品名 = x.g.品名, 规格 = x.g.规格, 单位 = x.g.单位, 品牌 = x.g.品牌, 条码 = x.g.条码, 拼音码 = x.g.拼音码,
                        商家编码 = x.g.商家编码, 商品备注 = x.g.商品备注, 数量 = 库存, 零售价 = x.g.零售价, 金额 = x.记录.Sum(k => k.数量 * k.进价),
                        零售金额 = 库存 * x.g.零售价, 图片ID = 图.图片ID, 图片长度 = 图.图片?.Length ?? 0,
                    };
                });
        }

        /// <summary>nowLib_Query_HuiZong(libID,searchKeywords,shuLiangGuanXi,kuCunShuLiang,pn,ps,classNumber): 库存汇总, paged.</summary>
        public static object QueryNowLibHuiZong(Store s, Req r) => 查询.分页(库存汇总(s, r), r.I("pn"), r.I("ps"));

        /// <summary>nowLib_Query_HuiZong_HeJi(libID,searchKeywords,shuLiangGuanXi,kuCunShuLiang,classNumber): its quantity, cost and retail amounts summed.</summary>
        public static object QueryNowLibHuiZongHeJi(Store s, Req r)
        {
            var rows = 库存汇总(s, r).ToList();
            return new NowLib_Query_HuiZong_HeJi { 总数量 = rows.Sum(x => x.数量), 进价总金额 = rows.Sum(x => x.金额), 零售总金额 = rows.Sum(x => x.零售金额) };
        }
        #endregion

        #region 采购
        /// <summary>query_PiaoIn_HeJi(startTime,endTime,type,ruKuFangShi,libID,gongYingShangMingCheng): how many of the slips query_PiaoIn lists, their amounts summed.</summary>
        public static object QueryPiaoInHeJi(Store s, Req r)
        {
            var rows = Purchase.采购票筛选(s, r).Select(p => p.票).ToList();
            return new Query_PiaoIn_HeJi { 记录数 = rows.Count, 入库金额 = rows.Sum(p => p.入库金额), 付款额 = rows.Sum(p => p.付款额), 欠款额 = rows.Sum(p => p.欠款额) };
        }

        /// <summary>The lines of the slips chosen, with their slip and goods, whose goods hold the keyword.</summary>
        static IEnumerable<(采购票 票, SaveZhangIn 帐, Save_Goods 商品)> 采购帐(Store s, Req r, string 关键字 = "")
        {
            return Purchase.采购票筛选(s, r).SelectMany(p => p.帐.Select(z => (p, z, s.商品.FirstOrDefault(g => g.商品ID == z.商品ID) ?? new Save_Goods())))
                .Where(x => 查询.含(关键字, x.Item3.品名, x.Item3.拼音码, x.Item3.条码, x.Item3.商家编码, x.Item3.规格));
        }

        static IEnumerable<ZhangInQueryHuiZong> 采购汇总(Store s, Req r)
        {
            return 采购帐(s, r, r.S("searchKeywords")).GroupBy(x => x.商品.商品ID).OrderBy(x => x.Key).Select(x =>
            {
                var g = x.First().商品;
                return new ZhangInQueryHuiZong
                {
                    商品ID = g.商品ID, 品名 = g.品名, 规格 = g.规格, 单位 = g.单位, 品牌 = g.品牌, 条码 = g.条码, 拼音码 = g.拼音码,
                    商家编码 = g.商家编码, 商品备注 = g.商品备注, 数量 = x.Sum(y => y.帐.数量), 金额 = x.Sum(y => y.帐.金额),
                };
            });
        }

        /// <summary>
        /// query_ZhangIn_HuiZong(startTime,endTime,searchKeywords,libID,pn,ps,type,ruKuFangShi): the
        /// goods of the slips chosen, each with its quantity and amount summed (a return's are negative), paged.
        /// </summary>
        public static object QueryZhangInHuiZong(Store s, Req r) => 查询.分页(采购汇总(s, r), r.I("pn"), r.I("ps"));

        /// <summary>query_ZhangIn_HuiZong_HeJi(startTime,endTime,searchKeywords,libID,type,ruKuFangShi): those summed.</summary>
        public static object QueryZhangInHuiZongHeJi(Store s, Req r)
        {
            var rows = 采购汇总(s, r).ToList();
            return new ZhangInQueryHuiZong_HeJi { 总数量 = rows.Sum(x => x.数量), 总金额 = rows.Sum(x => x.金额) };
        }

        static string 名称(Store s, int 供应商ID) => s.供应商.FirstOrDefault(p => p.供应商ID == 供应商ID)?.名称 ?? "";

        static string 仓库名称(Store s, int 仓库ID) => s.仓库.FirstOrDefault(l => l.仓库ID == 仓库ID)?.仓库名称 ?? "";

        /// <summary>query_ZhangIn_HuiZong_MingXi(startTime,endTime,goodsID,libID,pn,ps,type,ruKuFangShi): that goods item's lines in the slips chosen, paged.</summary>
        public static object QueryZhangInHuiZongMingXi(Store s, Req r)
        {
            var rows = 采购帐(s, r).Where(x => x.帐.商品ID == r.I("goodsID")).Select(x => new Query_ZhangIn
            {
                入库帐ID = x.帐.入库帐ID, 商品ID = x.帐.商品ID, 品名 = x.商品.品名, 规格 = x.商品.规格, 单位 = x.商品.单位, 品牌 = x.商品.品牌,
                条码 = x.商品.条码, 商品备注 = x.商品.商品备注, 数量 = x.帐.数量, 进价 = x.帐.进价, 金额 = x.帐.金额, 批号 = x.帐.批号,
                有效期 = x.帐.有效期 ?? Ledger.无有效期, 帐备注 = x.帐.帐备注, 帐供应商ID = x.帐.帐供应商ID, 供应商 = 名称(s, x.票.供应商ID),
                仓库名称 = 仓库名称(s, x.票.票.仓库ID), 日期 = x.票.票.日期, 票号 = x.票.票.入库票ID.ToString(),
            });
            return 查询.分页(rows, r.I("pn"), r.I("ps"));
        }

        /// <summary>
        /// query_ZhangIn_MingXi(pn,ps,startTime,endTime,gongYingShangMingCheng,pinYinMa,pinMing): the
        /// lines of the approved slips in the days given whose supplier's name, goods' code and goods'
        /// name hold the texts, newest first, paged.
        /// </summary>
        public static object QueryZhangInMingXi(Store s, Req r)
        {
            string 拼音码 = r.S("pinYinMa"), 品名 = r.S("pinMing");
            var rows = 采购帐(s, r).Where(x => x.票.票.票状态 == "已入库" && 查询.含(拼音码, x.商品.拼音码) && 查询.含(品名, x.商品.品名))
                .Select(x => new ZhangOut_Mingxi
                {
                    日期 = x.票.票.日期, 时间 = x.票.票.日期, 票号 = x.票.票.入库票ID.ToString(), 单据号 = x.票.票.单据号, 商品ID = x.帐.商品ID,
                    品名 = x.商品.品名, 规格 = x.商品.规格, 单位 = x.商品.单位, 品牌 = x.商品.品牌, 条码 = x.商品.条码, 商家编码 = x.商品.商家编码,
                    商品备注 = x.商品.商品备注, 数量 = x.帐.数量, 进价 = x.帐.进价, 成本金额 = x.帐.金额, 批号 = x.帐.批号,
                    有效期 = x.帐.有效期?.ToString("yyyy-MM-dd") ?? "", 帐备注 = x.帐.帐备注, 供应商名称 = 名称(s, x.票.供应商ID),
                    仓库名称 = 仓库名称(s, x.票.票.仓库ID), 付款方式 = x.票.付款方式, 操作员 = x.票.操作员, 票状态 = x.票.票.票状态,
                });
            return 查询.分页(rows, r.I("pn"), r.I("ps"));
        }
        #endregion

        #region 销售订单
        /// <summary>query_PiaoOutOrder_HeJi(startTime,endTime,libID,type,guKeMingCheng): how many of the orders query_PiaoOutOrder lists, their amount summed.</summary>
        public static object QueryPiaoOutOrderHeJi(Store s, Req r)
        {
            var rows = (List<Query_PiaoOutOrder>)Orders.Query(s, r);
            return new Query_PiaoOutOrder_HeJi { 记录数 = rows.Count, 订单金额 = rows.Sum(o => o.订单金额) };
        }
        #endregion
    }
}
