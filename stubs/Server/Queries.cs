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

        #region 销售
        const string 已收款 = "已收款";

        static string 顾客名称(Store s, int 顾客ID) => s.顾客.FirstOrDefault(c => c.顾客ID == 顾客ID)?.顾客名称 ?? "";

        /// <summary>The lines of the sales slips Home.销售票筛选 keeps, with their slip and goods, whose goods hold the keyword.</summary>
        static IEnumerable<(PiaoOut 票, 销售帐 帐, Save_Goods 商品)> 销售帐(Store s, Req r, string 关键字 = "")
        {
            return Home.销售票筛选(s, r).OrderByDescending(p => p.日期).ThenByDescending(p => p.销售票ID)
                .SelectMany(p => s.销售帐.Where(z => z.销售票ID == p.销售票ID).Select(z => (p, z, s.商品.FirstOrDefault(g => g.商品ID == z.商品ID) ?? new Save_Goods())))
                .Where(x => 查询.含(关键字, x.Item3.品名, x.Item3.拼音码, x.Item3.条码, x.Item3.商家编码, x.Item3.规格));
        }

        static IEnumerable<ZhangOutQueryHuiZong> 销售汇总(Store s, Req r)
        {
            return 销售帐(s, r, r.S("searchKeywords")).GroupBy(x => x.商品.商品ID).OrderBy(x => x.Key).Select(x =>
            {
                var g = x.First().商品;
                return new ZhangOutQueryHuiZong
                {
                    商品ID = g.商品ID, 品名 = g.品名, 规格 = g.规格, 单位 = g.单位, 拼音码 = g.拼音码, 条码 = g.条码, 品牌 = g.品牌, 商家编码 = g.商家编码,
                    商品备注 = g.商品备注, 数量 = x.Sum(y => y.帐.数量), 销售金额 = x.Sum(y => y.帐.销售金额), 成本金额 = x.Sum(y => y.帐.成本金额),
                    利润 = x.Sum(y => y.帐.利润), 日期 = x.Max(y => y.票.日期),
                };
            });
        }

        /// <summary>
        /// query_Zhang_HuiZong(startTime,endTime,searchKeywords,libID,pn,ps,type,xiaoShouFangShi): the
        /// goods of the sales slips chosen, each with its quantity, sales, cost and profit summed (a
        /// return's are negative), paged.
        /// </summary>
        public static object QueryZhangHuiZong(Store s, Req r) => 查询.分页(销售汇总(s, r), r.I("pn"), r.I("ps"));

        /// <summary>query_Zhang_HuiZong_HeJi(startTime,endTime,searchKeywords,libID,type,xiaoShouFangShi): those summed.</summary>
        public static object QueryZhangHuiZongHeJi(Store s, Req r)
        {
            var rows = 销售汇总(s, r).ToList();
            return new ZhangOutQueryHuiZong_HeJi { 总数量 = rows.Sum(x => x.数量), 销售总金额 = rows.Sum(x => x.销售金额), 成本总金额 = rows.Sum(x => x.成本金额), 总利润 = rows.Sum(x => x.利润) };
        }

        /// <summary>query_Zhang_HuiZong_MingXi(startTime,endTime,goodsID,libID,pn,ps,type,xiaoShouFangShi): that goods item's lines in the slips chosen, paged.</summary>
        public static object QueryZhangHuiZongMingXi(Store s, Req r)
        {
            var rows = 销售帐(s, r).Where(x => x.帐.商品ID == r.I("goodsID")).Select(x => new ZhangOutQueryHuiZong_MingXi
            {
                商品ID = x.帐.商品ID, 品名 = x.商品.品名, 规格 = x.商品.规格, 单位 = x.商品.单位, 拼音码 = x.商品.拼音码, 条码 = x.商品.条码, 品牌 = x.商品.品牌,
                商家编码 = x.商品.商家编码, 商品备注 = x.商品.商品备注, 仓库名称 = 仓库名称(s, x.票.仓库ID), 数量 = x.帐.数量, 卖价 = x.帐.卖价,
                销售金额 = x.帐.销售金额, 成本金额 = x.帐.成本金额, 利润 = x.帐.利润, 时间 = x.票.日期, 票号 = x.票.票号, 单据号 = x.票.单据号,
                顾客名称 = 顾客名称(s, x.票.顾客ID), 顾客地址 = s.顾客.FirstOrDefault(c => c.顾客ID == x.票.顾客ID)?.顾客地址 ?? "",
                业务员 = x.票.业务员, 收款员 = x.票.收款员, 操作员 = x.票.操作员, 销售方式 = x.票.销售方式,
            });
            return 查询.分页(rows, r.I("pn"), r.I("ps"));
        }

        /// <summary>
        /// ZhangOut_mingxi_query(pn,startTime,endTime,operatorId,pinYinMa,pinMing,guKeMingCheng): the
        /// lines of the approved sales slips in the days given whose customer's name, goods' code and
        /// goods' name hold the texts, newest first; operatorId is who asks (an operator). The call
        /// sends no page length: pages are the app's (global_Set.页长, 20).
        /// </summary>
        public static object QueryZhangOutMingXi(Store s, Req r)
        {
            if (!s.操作员.Any(o => o.操作员ID == r.I("operatorId"))) throw new Refuse("操作员不存在");
            string 拼音码 = r.S("pinYinMa"), 品名 = r.S("pinMing");
            var rows = 销售帐(s, r).Where(x => x.票.票状态 == 已收款 && 查询.含(拼音码, x.商品.拼音码) && 查询.含(品名, x.商品.品名)).Select(x =>
            {
                var c = s.顾客.FirstOrDefault(k => k.顾客ID == x.票.顾客ID) ?? new Customer();
                return new ZhangOut_Mingxi
                {
                    日期 = x.票.日期, 时间 = x.票.日期, 票号 = x.票.票号, 单据号 = x.票.单据号, 商品ID = x.帐.商品ID, 品名 = x.商品.品名, 规格 = x.商品.规格,
                    单位 = x.商品.单位, 品牌 = x.商品.品牌, 条码 = x.商品.条码, 商家编码 = x.商品.商家编码, 商品备注 = x.商品.商品备注, 数量 = x.帐.数量,
                    卖价 = x.帐.卖价, 售价 = x.帐.卖价, 进价 = x.帐.进价, 销售金额 = x.帐.销售金额, 成本金额 = x.帐.成本金额, 利润 = x.帐.利润, 折扣 = x.帐.折扣,
                    批号 = x.帐.批号, 序列号 = x.帐.序列号, 帐备注 = x.帐.帐备注, 顾客名称 = c.顾客名称, 顾客地址 = c.顾客地址, 联系电话 = c.联系电话,
                    仓库名称 = 仓库名称(s, x.票.仓库ID), 业务员 = x.票.业务员, 收款员 = x.票.收款员, 付款方式 = x.票.付款方式, 销售方式 = x.票.销售方式,
                    操作员 = x.票.操作员, 备注 = x.票.备注, 票状态 = x.票.票状态, 销售票ID = x.票.销售票ID, 销售帐ID = x.帐.销售帐ID,
                };
            });
            return 查询.分页(rows, r.I("pn"), 应用页长);
        }

        const int 应用页长 = 20;

        /// <summary>
        /// Serial_LiuTong(Serial): where a serial number went: the lines of the approved purchase
        /// slips and sales slips (a line's numbers are parted by ",") that carry it, oldest first.
        /// </summary>
        public static object SerialLiuTong(Store s, Req r)
        {
            string 序列号 = r.S("Serial").Trim();
            if (序列号 == "") throw new Refuse("序列号为空");
            bool 有(string 序列号们) => (序列号们 ?? "").Split(',', '，').Any(x => x.Trim() == 序列号);
            SerialLiuTong 行(DateTime 日期, int ID, string 票号, string 原因, string 对方, int 商品ID, decimal 价, string 操作员)
            {
                var g = s.商品.FirstOrDefault(x => x.商品ID == 商品ID) ?? new Save_Goods();
                return new SerialLiuTong { 日期 = 日期, 票号 = 票号, 原因 = 原因, 供应商或顾客 = 对方, 品名 = g.品名, 规格 = g.规格, 品牌 = g.品牌, 卖价 = 价, 操作员 = 操作员 };
            }
            var 进 = s.采购票.Where(p => p.票.票状态 == "已入库").SelectMany(p => p.帐.Where(z => 有(z.序列号)).Select(z => (p.票.日期, 票ID: p.票.入库票ID,
                行: 行(p.票.日期, p.票.入库票ID, p.票.入库票ID.ToString(), Purchase.是退货(p) ? "采购退货" : "采购入库", 名称(s, p.供应商ID), z.商品ID, z.进价, p.操作员))));
            var 出 = s.销售票.Where(p => p.票状态 == 已收款).SelectMany(p => s.销售帐.Where(z => z.销售票ID == p.销售票ID && 有(z.序列号)).Select(z => (p.日期, 票ID: p.销售票ID,
                行: 行(p.日期, p.销售票ID, p.票号, p.销售方式, 顾客名称(s, p.顾客ID), z.商品ID, z.卖价, p.操作员))));
            return 进.Concat(出).OrderBy(x => x.日期).Select(x => x.行).ToList();
        }
        #endregion

        #region 统计
        static bool 在期间(DateTime 日期, DateTime 开始, DateTime 结束) => 日期.Date >= 开始.Date && 日期.Date <= 结束.Date;

        /// <summary>
        /// query_JinXiaoCunTongJi(startTime,endTime,libID): in the days given and the warehouse (0
        /// all), the approved purchases and purchase returns, sales and sales returns (amounts, a
        /// return's as returned), loss and overflow (what came in less what went out) and the sales'
        /// cost and profit (returns take theirs back); no transfers are kept, so 调库金额 is 0. One row.
        /// </summary>
        public static object QueryJinXiaoCunTongJi(Store s, Req r)
        {
            DateTime 开始 = r.Dt("startTime"), 结束 = r.Dt("endTime");
            int 仓库ID = r.I("libID");
            bool 在(DateTime 日期, int 票仓库ID) => 在期间(日期, 开始, 结束) && (仓库ID == 0 || 票仓库ID == 仓库ID);
            var 采购 = s.采购票.Where(p => p.票.票状态 == "已入库" && 在(p.票.日期, p.票.仓库ID)).ToList();
            var 销售 = s.销售票.Where(p => p.票状态 == 已收款 && 在(p.日期, p.仓库ID)).ToList();
            var 损溢 = s.报损报溢单.Where(p => p.已审核 && 在(p.票.日期, p.票.仓库ID)).ToList();
            bool 销售退货(PiaoOut p) => p.销售方式 == "销售退货";
            return new List<JinXiaoCunTongJi_Query>
            {
                new JinXiaoCunTongJi_Query
                {
                    采购金额 = 采购.Where(p => !Purchase.是退货(p)).Sum(p => p.票.入库金额), 采购退货 = -采购.Where(Purchase.是退货).Sum(p => p.票.入库金额),
                    销售金额 = 销售.Where(p => !销售退货(p)).Sum(p => p.销售金额), 销售退货 = -销售.Where(销售退货).Sum(p => p.销售金额),
                    报损报溢 = 损溢.Sum(p => p.报损 ? -p.票.入库金额 : p.票.入库金额), 调库金额 = 0,
                    成本金额 = 销售.Sum(p => p.成本金额), 利润 = 销售.Sum(p => p.利润),
                },
            };
        }

        /// <summary>
        /// query_XiaoShouTongJi(startTime,endTime,dateUnit): for each day ("日") or month ("月") from
        /// the start to the end, the approved sales' amount and profit (returns take theirs back) and
        /// how many sales slips (来客量); the periods without sales too.
        /// </summary>
        public static object QueryXiaoShouTongJi(Store s, Req r)
        {
            DateTime 开始 = r.Dt("startTime").Date, 结束 = r.Dt("endTime").Date;
            bool 按月 = r.S("dateUnit") == "月";
            if (!按月 && r.S("dateUnit") != "日") throw new Refuse("时间单位错误");
            DateTime 期(DateTime d) => 按月 ? new DateTime(d.Year, d.Month, 1) : d.Date;
            var 销售 = s.销售票.Where(p => p.票状态 == 已收款 && 在期间(p.日期, 开始, 结束)).ToList();
            var rows = new List<XiaoShouTongJi_Query>();
            for (var d = 期(开始); d <= 结束; d = 按月 ? d.AddMonths(1) : d.AddDays(1))
            {
                var 期内 = 销售.Where(p => 期(p.日期) == d).ToList();
                rows.Add(new XiaoShouTongJi_Query { 时间 = d, 销售金额 = 期内.Sum(p => p.销售金额), 利润 = 期内.Sum(p => p.利润), 来客量 = 期内.Count(p => p.销售方式 != "销售退货") });
            }
            return rows;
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
