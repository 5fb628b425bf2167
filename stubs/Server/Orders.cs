// Stands in for the server's sales orders: order slips (a header and its lines) saved as drafts,
// approved and put back to draft, deleted while drafts, and the order queries (the slips, one
// slip, the goods summary and its lines). An order moves no stock and no money.
using System;
using System.Collections.Generic;
using System.Linq;
using Business;

namespace Server
{
    static class Orders
    {
        static readonly string 草稿 = PiaoOutOrderState.草稿.ToString(), 已审核 = PiaoOutOrderState.已审核.ToString();

        static string 票号(PiaoOutOrder o) => "DD" + o.订单票ID.ToString("D6");

        static PiaoOutOrder 找(Store s, int id) => s.销售订单.FirstOrDefault(o => o.订单票ID == id) ?? throw new Refuse("订单不存在");

        /// <summary>Entered in the days given (MinValue = open), of that state ("" = all) and warehouse (0 = all).</summary>
        static IEnumerable<PiaoOutOrder> 筛选(Store s, Req r)
        {
            DateTime 开始 = r.Dt("startTime").Date, 结束 = r.Dt("endTime");
            var 状态 = r.E<PiaoOutOrderState>("type");
            int 仓库ID = r.I("libID");
            return s.销售订单.Where(o => o.录入日期 >= 开始 && (结束 == DateTime.MinValue || o.录入日期.Date <= 结束.Date)
                && (状态 == null || o.状态 == 状态.ToString())
                && (仓库ID == 0 || o.强制仓库ID == 仓库ID));
        }

        /// <summary>The lines of the orders chosen, with their order.</summary>
        static IEnumerable<(PiaoOutOrder 订单, SaveZhangOutOrder 帐, Save_Goods 商品)> 帐(Store s, IEnumerable<PiaoOutOrder> 订单)
        {
            return 订单.SelectMany(o => s.销售订单帐[o.订单票ID].Select(z => (o, z, s.商品.FirstOrDefault(g => g.商品ID == z.商品ID) ?? new Save_Goods())));
        }

        static Customer 顾客(Store s, int id) => s.顾客.FirstOrDefault(c => c.顾客ID == id) ?? new Customer();

        static string 顾客分类(Store s, Customer c) => s.顾客分类.FirstOrDefault(t => t.分类编号 == c.分类编号)?.名称 ?? "";

        /// <summary>
        /// save_PiaoOutOrder(piao,zhangs,bjh): 订单票ID 0 stores a new draft (a new id; its 票号 is DD
        /// and the id), otherwise replaces a draft's header and lines; the amount is quantity times price summed.
        /// </summary>
        public static object Save(Store s, Req r)
        {
            var piao = r.O<PiaoOutOrder>("piao") ?? throw new Refuse("订单票为空");
            var zhangs = r.O<List<SaveZhangOutOrder>>("zhangs");
            if (zhangs == null || zhangs.Count == 0) throw new Refuse("订单明细为空");
            if (!s.顾客.Any(c => c.顾客ID == piao.顾客ID)) throw new Refuse("顾客不存在");
            if (zhangs.Any(z => !s.商品.Any(g => g.商品ID == z.商品ID))) throw new Refuse("商品不存在");
            if (piao.订单票ID == 0)
            {
                piao.订单票ID = Store.新ID(s.销售订单, o => o.订单票ID);
                s.销售订单.Add(piao);
            }
            else
            {
                var old = 找(s, piao.订单票ID);
                if (old.状态 != 草稿) throw new Refuse("订单已审核，不能修改");
                s.销售订单[s.销售订单.IndexOf(old)] = piao;
            }
            piao.状态 = 草稿;
            int 帐ID = s.销售订单帐.Values.SelectMany(l => l).Select(z => z.订单帐ID).DefaultIfEmpty(0).Max();
            foreach (var z in zhangs.Where(z => z.订单帐ID == 0))
                z.订单帐ID = ++帐ID;
            s.销售订单帐[piao.订单票ID] = zhangs;
            piao.品种数 = zhangs.Count;
            piao.订单金额 = zhangs.Sum(z => z.数量 * z.售价);
            return piao.订单票ID;
        }

        /// <summary>piaoOutOder_ShenHe(piaoOutOrderID,bjh): a draft becomes approved; stock and money stay.</summary>
        public static object ShenHe(Store s, Req r)
        {
            var o = 找(s, r.I("piaoOutOrderID"));
            if (o.状态 != 草稿) throw new Refuse("订单已审核");
            o.状态 = 已审核;
            return true;
        }

        /// <summary>piaoOutOder_FanShenHe(piaoOutOrderID): an approved order goes back to draft.</summary>
        public static object FanShenHe(Store s, Req r)
        {
            var o = 找(s, r.I("piaoOutOrderID"));
            if (o.状态 != 已审核) throw new Refuse("订单未审核，不能反审核");
            o.状态 = 草稿;
            return true;
        }

        /// <summary>delete_PiaoOutOrder_ByID(piaoOutOrderID): only a draft can be deleted.</summary>
        public static object Delete(Store s, Req r)
        {
            var o = 找(s, r.I("piaoOutOrderID"));
            if (o.状态 != 草稿) throw new Refuse("已审核的订单不能删除");
            s.销售订单.Remove(o);
            s.销售订单帐.Remove(o.订单票ID);
            return true;
        }

        /// <summary>query_PiaoOutOrder_ByID(piaoOutOrderID): the header, its lines with their goods, and the customer.</summary>
        public static object QueryByID(Store s, Req r)
        {
            var o = 找(s, r.I("piaoOutOrderID"));
            return new Query_PiaoOutOrder_ByID
            {
                piaoOutOrder = o,
                customer = 顾客(s, o.顾客ID),
                zhangOutOrder = 帐(s, new[] { o }).Select(x => new QueryZhangOutOrder
                {
                    订单帐ID = x.帐.订单帐ID, 商品ID = x.帐.商品ID, 品名 = x.商品.品名, 规格 = x.商品.规格, 单位 = x.商品.单位, 品牌 = x.商品.品牌,
                    条码 = x.商品.条码, 商品备注 = x.商品.商品备注, 数量 = x.帐.数量, 售价 = x.帐.售价, 折扣 = x.帐.折扣, 帐备注 = x.帐.帐备注,
                    金额 = x.帐.数量 * x.帐.售价, 订单金额 = x.帐.数量 * x.帐.售价, 状态 = o.状态,
                }).ToList(),
            };
        }

        /// <summary>
        /// query_PiaoOutOrder(startTime,endTime,libID,pn,ps,type,guKeMingCheng,orderType): the orders
        /// chosen whose customer's name holds the text, the newest first, paged.
        /// </summary>
        public static object Query(Store s, Req r)
        {
            var rows = 筛选(s, r).Select(o => (o, c: 顾客(s, o.顾客ID))).Where(x => 查询.含(r.S("guKeMingCheng"), x.c.顾客名称))
                .OrderByDescending(x => x.o.订单票ID)
                .Select(x => new Query_PiaoOutOrder
                {
                    订单票ID = x.o.订单票ID, 票号 = 票号(x.o), 单据号 = x.o.单据号, 状态 = x.o.状态, 顾客名称 = x.c.顾客名称, 联系人 = x.c.联系人,
                    联系电话 = x.c.联系电话, 联系方式2 = x.c.联系方式2, 顾客地址 = x.c.顾客地址, 顾客分类 = 顾客分类(s, x.c), 顾客所属区域 = x.c.所属区域,
                    经办人 = x.o.经办人, 操作员 = x.o.操作员, 品种数 = x.o.品种数, 订单金额 = x.o.订单金额, 交货日期 = x.o.交货日期,
                    录入日期 = x.o.录入日期, 备注 = x.o.备注,
                });
            return 查询.分页(rows, r.I("pn"), r.I("ps"));
        }

        /// <summary>
        /// query_ZhangOutOrder_HuiZong(startTime,endTime,libID,pn,ps,type,searchKeywords): the lines of
        /// the orders chosen summed per goods (goods whose name, pinyin, barcode, code or spec holds the text).
        /// </summary>
        public static object QueryHuiZong(Store s, Req r)
        {
            string 关键字 = r.S("searchKeywords");
            var rows = 帐(s, 筛选(s, r)).Where(x => 查询.含(关键字, x.商品.品名, x.商品.拼音码, x.商品.条码, x.商品.商家编码, x.商品.规格))
                .GroupBy(x => x.帐.商品ID).OrderBy(g => g.Key).Select(g =>
                {
                    var 商品 = g.First().商品;
                    return new Query_ZhangOutOrder_HuiZong
                    {
                        商品ID = g.Key, 品名 = 商品.品名, 规格 = 商品.规格, 单位 = 商品.单位, 品牌 = 商品.品牌, 条码 = 商品.条码, 拼音码 = 商品.拼音码,
                        商家编码 = 商品.商家编码, 商品备注 = 商品.商品备注, 数量 = g.Sum(x => x.帐.数量), 订单金额 = g.Sum(x => x.帐.数量 * x.帐.售价),
                    };
                });
            return 查询.分页(rows, r.I("pn"), r.I("ps"));
        }

        static IEnumerable<(PiaoOutOrder 订单, SaveZhangOutOrder 帐, Save_Goods 商品)> 商品帐(Store s, Req r)
            => 帐(s, 筛选(s, r).OrderByDescending(o => o.订单票ID)).Where(x => x.帐.商品ID == r.I("goodsID"));

        /// <summary>
        /// query_ZhangOutOrder_HuiZong_MingXi(startTime,endTime,libID,pn,ps,type,goodsID): that goods'
        /// lines in the orders chosen, with their order and customer; nothing of an order is sold
        /// yet, so all of it is still to go out (未出库).
        /// </summary>
        public static object QueryHuiZongMingXi(Store s, Req r)
        {
            var rows = 商品帐(s, r).Select(x =>
            {
                var c = 顾客(s, x.订单.顾客ID);
                return new Query_ZhangOutOrder_HuiZong_MingXi
                {
                    票号 = 票号(x.订单), 单据号 = x.订单.单据号, 录入日期 = x.订单.录入日期, 交货日期 = x.订单.交货日期,
                    仓库名称 = s.仓库.FirstOrDefault(l => l.仓库ID == x.订单.强制仓库ID)?.仓库名称 ?? "", 顾客名称 = c.顾客名称,
                    顾客分类 = 顾客分类(s, c), 顾客所属区域 = c.所属区域, 顾客地址 = c.顾客地址, 联系电话 = c.联系电话, 联系方式2 = c.联系方式2,
                    经办人 = x.订单.经办人, 操作员 = x.订单.操作员, 品名 = x.商品.品名, 规格 = x.商品.规格, 单位 = x.商品.单位, 品牌 = x.商品.品牌,
                    条码 = x.商品.条码, 商家编码 = x.商品.商家编码, 商品备注 = x.商品.商品备注, 零售价 = x.商品.零售价, 售价 = x.帐.售价,
                    数量 = x.帐.数量, 已销售 = 0, 未出库 = x.帐.数量, 帐备注 = x.帐.帐备注, 备注 = x.订单.备注,
                };
            });
            return 查询.分页(rows, r.I("pn"), r.I("ps"));
        }

        /// <summary>query_ZhangOutOrder_HuiZong_HeJi(startTime,endTime,libID,type,goodsID): how many of those lines, their quantity and amount.</summary>
        public static object QueryHuiZongHeJi(Store s, Req r)
        {
            var rows = 商品帐(s, r).ToList();
            return new Query_ZhangOutOrder_HuiZong_HeJi { 记录数 = rows.Count, 总数量 = rows.Sum(x => x.帐.数量), 订单金额 = rows.Sum(x => x.帐.数量 * x.帐.售价) };
        }
    }
}
