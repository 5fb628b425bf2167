// Stands in for the server's figures on the home page: the stock warnings (goods below their
// warning floor) and the sales summary over the stored sales slips.
using System;
using System.Collections.Generic;
using System.Linq;
using Business;

namespace Server
{
    static class Home
    {
        /// <summary>Goods that count stock, not stopped, whose stock is below their warning floor.</summary>
        static IEnumerable<NowLibYuJing> 预警(Store s, string 关键字)
        {
            return s.商品.Where(g => g.已停用 != 1 && g.不计算库存 != 1 && s.库存数量(g.商品ID) < g.预警下限
                    && 查询.含(关键字, g.品名, g.拼音码, g.条码, g.商家编码, g.规格))
                .OrderBy(g => g.商品ID)
                .Select(g => new NowLibYuJing
                {
                    品名 = g.品名, 规格 = g.规格, 单位 = g.单位, 品牌 = g.品牌, 条码 = g.条码, 拼音码 = g.拼音码, 商品备注 = g.商品备注,
                    分类 = s.商品分类.FirstOrDefault(t => t.分类编号 == g.分类编号)?.名称 ?? "",
                    库存数量 = s.库存数量(g.商品ID), 预警下限 = g.预警下限,
                });
        }

        /// <summary>nowLib_Query_YuJing(searchKeywords,pn,ps)</summary>
        public static object QueryYuJing(Store s, Req r) => 查询.分页(预警(s, r.S("searchKeywords")), r.I("pn"), r.I("ps"));

        /// <summary>nowLib_Query_YuJing_HeJi(searchKeywords): how many goods, and their stock summed.</summary>
        public static object QueryYuJingHeJi(Store s, Req r)
        {
            var rows = 预警(s, r.S("searchKeywords")).ToList();
            return new NowLibYuJing_HeJi { 总条数 = rows.Count, 库存数量 = rows.Sum(y => y.库存数量) };
        }

        static bool 同值<TEnum>(string 名字, TEnum? 值) where TEnum : struct, Enum
            => 值 == null || (Enum.TryParse(名字, out TEnum v) && v.Equals(值.Value));

        /// <summary>
        /// The sales slips a query names (query_PiaoOut, query_PiaoOut_HeJi): dated in the days given
        /// (MinValue = open), of that state, warehouse, customer (name holds the text), sale mode,
        /// slip and customer (0 = all), owing or not (null = all).
        /// </summary>
        public static IEnumerable<PiaoOut> 销售票筛选(Store s, Req r)
        {
            DateTime 开始 = r.Dt("startTime").Date, 结束 = r.Dt("endTime");
            var 状态 = r.E<PiaoOut_ZhuangTai>("type");
            var 方式 = r.E<PiaoOut_XiaoShouFangShi>("xiaoShouFangShi");
            int 仓库ID = r.I("libID"), 票ID = r.I("piaoOutID"), 顾客ID = r.I("customerID");
            string 顾客名称 = r.S("guKeMingCheng"), 欠款 = r.S("isQianKuanPiao");
            return s.销售票.Where(p => p.日期 >= 开始 && (结束 == DateTime.MinValue || p.日期.Date <= 结束.Date)
                && 同值(p.票状态, 状态) && 同值(p.销售方式, 方式)
                && (仓库ID == 0 || p.仓库ID == 仓库ID) && (票ID == 0 || p.销售票ID == 票ID) && (顾客ID == 0 || p.顾客ID == 顾客ID)
                && 查询.含(顾客名称, s.顾客.FirstOrDefault(c => c.顾客ID == p.顾客ID)?.顾客名称)
                && (欠款 == "" || bool.Parse(欠款) == (p.销售金额 - p.收款额 - p.优惠额 > 0)));
        }

        /// <summary>
        /// query_PiaoOut_HeJi(startTime,endTime,type,libID,guKeMingCheng,xiaoShouFangShi,piaoOutID,customerID,isQianKuanPiao):
        /// the slips 销售票筛选 keeps: how many, their sales and profit summed (a return's are negative).
        /// </summary>
        public static object QueryPiaoOutHeJi(Store s, Req r)
        {
            var rows = 销售票筛选(s, r).ToList();
            return new PiaoOutQuery_HeJi { 记录数 = rows.Count, 销售金额 = rows.Sum(p => p.销售金额), 利润 = rows.Sum(p => p.利润) };
        }
    }
}
