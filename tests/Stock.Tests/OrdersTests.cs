using System;
using System.Collections.Generic;
using System.Linq;
using Business;
using Frame;
using Xunit;

namespace Stock.Tests
{
    /// <summary>
    /// Sales orders (销售订单): an order from the 开单 tile through the goods picker and the line
    /// dialog, approved and listed; reversed and deleted; the rights and rules on the way.
    /// </summary>
    [Collection("app")]
    public class OrdersTests
    {
        readonly AppFixture app;
        public OrdersTests(AppFixture app) { this.app = app; }

        static Biz_销售_订单 订单 => Biz_所有业务.libOut_订单;

        int 新商品(string 品名, decimal 零售价)
        {
            Assert.True(Biz_所有业务.doc_商品.Save_商品(new Save_Goods { 品名 = 品名, 拼音码 = 品名, 零售价 = 零售价, 分类编号 = "001" }).Result_Data);
            return Biz_所有业务.doc_商品.Query_开票选择商品(品名, 0, Choose_GoodsState.上架中321123, 0, "", 1, 10).Result_Data.Single().商品ID;
        }

        /// <summary>A draft of the default customer with these lines, saved as the order page saves it.</summary>
        int 新草稿(params (int 商品ID, decimal 数量, decimal 售价)[] 行)
        {
            var piao = new SavePiaoOutOrder { 顾客ID = 1, 录入日期 = DateTime.Today, 经办人 = "", 操作员 = "管理员" };
            var zhangs = 行.Select(x => new SaveZhangOutOrder { 商品ID = x.商品ID, 数量 = x.数量, 售价 = x.售价 }).ToList();
            var r = 订单.Save_票(piao, zhangs, Enum_SaveType.退出后保存, true, global_Set.Instance.benJiHao);
            Assert.True(string.IsNullOrEmpty(r.ErrorMessage), r.ErrorMessage);
            return r.Result_Data;
        }

        [Fact]
        public void Only_a_draft_is_changed_approved_or_deleted_and_the_summary_sums_the_goods_lines()
        {
            string 标记 = AppFixture.新标记();
            int 甲 = 新商品("甲" + 标记, 4), 乙 = 新商品("乙" + 标记, 10);
            int id = 新草稿((甲, 2, 4), (乙, 1, 9.5m), (甲, 3, 5));

            var 一张 = 订单.Query_一张销售订单(id).Result_Data;
            Assert.Equal("草稿", 一张.piaoOutOrder.状态);
            Assert.Equal("默认顾客", 一张.customer.顾客名称);
            Assert.Equal(new[] { 8m, 9.5m, 15m }, 一张.zhangOutOrder.Select(z => z.数量 * z.售价));

            Assert.True(订单.ShenHe_票(id, global_Set.Instance.benJiHao).Result_Data);
            Assert.Equal("订单已审核", 订单.ShenHe_票(id, global_Set.Instance.benJiHao).ErrorMessage);
            Assert.Equal("已审核的订单不能删除", 订单.Delete_票(id).ErrorMessage);
            var 改 = new SavePiaoOutOrder { 订单票ID = id, 顾客ID = 1, 录入日期 = DateTime.Today };
            Assert.Contains("订单已审核，不能修改", 订单.Save_票(改, new List<SaveZhangOutOrder> { new SaveZhangOutOrder { 商品ID = 甲, 数量 = 1 } }, Enum_SaveType.退出后保存, false, 1).ErrorMessage);

            var 汇总 = 订单.Query_销售订单汇总(DateTime.Today, DateTime.Today, 0, 1, 20, PiaoOutOrderState.审核, 标记).Result_Data;
            Assert.Equal(new[] { (甲, 5m, 23m), (乙, 1m, 9.5m) }, 汇总.Select(h => (h.商品ID, h.数量, h.订单金额)));
            var 明细 = 订单.Query_销售订单汇总明细(DateTime.MinValue, DateTime.MinValue, 0, 1, 20, PiaoOutOrderState.全部, 甲).Result_Data;
            Assert.Equal(new[] { 2m, 3m }, 明细.Select(m => m.未出库).OrderBy(x => x));
            var 合计 = 订单.Query_销售订单汇总明细_合计(DateTime.MinValue, DateTime.MinValue, 0, PiaoOutOrderState.全部, 甲).Result_Data;
            Assert.Equal((2, 5m, 23m), (合计.记录数, 合计.总数量, 合计.订单金额));

            Assert.True(订单.FanShenHe_票(id).Result_Data);
            Assert.Equal("订单未审核，不能反审核", 订单.FanShenHe_票(id).ErrorMessage);
            Assert.Empty(订单.Query_销售订单汇总(DateTime.Today, DateTime.Today, 0, 1, 20, PiaoOutOrderState.审核, 标记).Result_Data);
            Assert.True(订单.Delete_票(id).Result_Data);
            Assert.False(string.IsNullOrEmpty(订单.Query_一张销售订单(id).ErrorMessage));
        }
    }
}
