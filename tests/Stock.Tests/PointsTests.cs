/*
 * Tests loyalty points on the two 开单 tiles, the redemption rules and a customer's points
 * management. Rules and customers are made directly through the business objects. A customer who
 * should start with points gets them from a real sale: goods priced at the amount are put into
 * stock, a sales slip is saved, and it is approved with full cash payment. Screen helpers find the
 * line that is exactly a label and read or type into the line after it. Each test then checks both
 * the screen and the queries of the customer's points and history.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Business;
using Xunit;

namespace Stock.Tests
{
    /// <summary>
    /// Loyalty points from the 开单 tiles 积分兑换设置 (the redemption rules) and 积分兑换管理 (a
    /// customer's points and their history, redeemed and adjusted); checked through the app's
    /// customer, rule and history queries.
    /// </summary>
    [Collection("app")]
    public class PointsTests
    {
        readonly AppFixture app;
        public PointsTests(AppFixture app) { this.app = app; }

        global::Server.Store store => app.Server.Store;
        int 行(string 文字) => app.行(文字);
        void 点(string 文字) => app.Screen.Tap(行(文字));
        string 最后消息 => app.Screen.Messages.Last();
        /// <summary>The number of the line that is the label alone.</summary>
        int 标签(string 文字) { app.Screen.Show(); return app.Screen.Lines.ToList().FindIndex(l => l.EndsWith(". " + 文字)) + 1; }
        /// <summary>The line after the label: its value.</summary>
        string 值(string 文字) { int n = 标签(文字); return app.Screen.Lines[n]; }
        /// <summary>Types into the entry on the line after the label.</summary>
        void 填(string 标签文字, string 文字) => app.Screen.Type(标签(标签文字) + 1, 文字);

        /// <summary>Signed in, 开单 › the tile.</summary>
        void 打开(string 磁贴)
        {
            app.登录();
            app.等到(s => s.Contains("[tile]"));
            点("[tab] 开单");
            点("[tile] " + 磁贴);
        }

        static JiFenDuiXian_Query 规则(string 商品, decimal 消耗积分)
        {
            // Saved and then read back by goods name. Single needs that name to be unique, so
            // callers mark it.
            Assert.True(Biz_所有业务.libOut_编辑.Save_JiFen(new JiFenDuiXian_Query { 兑现商品 = 商品, 消耗积分 = 消耗积分, 备注 = "" }).Result_Data);
            return Biz_所有业务.libOut_查询.Query_JiFen(商品).Result_Data.Single();
        }

        /// <summary>
        /// The mark is the search text, and Single requires it to match exactly one customer.
        /// </summary>
        static CustomerQuery 顾客(string 标记) => Biz_所有业务.doc_顾客.Query_顾客查询(标记, 0, 0, false, "", false, 0, "", 0, 0).Result_Data.Single();

        static IList<JiFenBianHua_Query> 记录(string 标记) =>
            Biz_所有业务.libOut_查询.Query_积分变化(顾客(标记).顾客ID, 0, 0, DateTime.MinValue, DateTime.MinValue).Result_Data;

        /// <summary>A customer 张三 (拼音码 the mark); with 销售额, an approved sale of that much (a point a yuan, as the settings start).</summary>
        CustomerQuery 新顾客(string 标记, decimal 销售额 = 0)
        {
            Assert.True(Biz_所有业务.doc_顾客.Save_顾客(new Customer_Save { 顾客名称 = "张三" + 标记, 拼音码 = 标记, 顾客类型ID = 1, 分类编号 = "001" }).Result_Data);
            // Without a sale the customer starts with no points and no history.
            if (销售额 == 0) return 顾客(标记);
            Assert.True(Biz_所有业务.doc_商品.Save_商品(new Save_Goods { 品名 = "茶" + 标记, 拼音码 = 标记 + "g", 零售价 = 销售额, 默认进价 = 1 }).Result_Data);
            int 商品ID = store.商品.Single(g => g.拼音码 == 标记 + "g").商品ID, 票ID = 0;
            // The goods go into stock through the server ledger directly, under the store's lock,
            // before the sale is saved.
            lock (store) global::Server.Ledger.入库(store, 商品ID, 1, 0, "", null, 1, 1);
            // 票ID comes back through ref and is then used to approve the slip.
            var 保存 = Biz_所有业务.libOut_编辑.Save_票(new SavePiaoOut { 顾客ID = 顾客(标记).顾客ID, 仓库ID = 1, 销售方式 = "销售出库", 日期 = DateTime.Today, 操作员 = "管理员" },
                new List<SaveZhangOut> { new SaveZhangOut { 商品ID = 商品ID, 仓库ID = 1, 数量 = 1, 卖价 = 销售额, 进价 = 1, 折前售价 = 销售额, 折扣 = 100 } },
                Enum_SaveType.退出保存, true, 1, ref 票ID);
            // A successful save leaves ErrorMessage empty.
            Assert.Equal("", 保存.ErrorMessage);
            // The whole amount is paid in cash, so receivable, paid and total are all equal.
            var 收款 = new Sale_ShouKuan
            {
                应收金额 = 销售额, 收银 = 销售额, 总金额 = 销售额, 日期 = DateTime.Today,
                收款明细 = new List<ShouFuKuan_MingXi> { new ShouFuKuan_MingXi { 资产分类ID = 1, 付款方式 = "现金", 金额 = 销售额 } },
            };
            // Approving is what gives the points: a sale of 150 leaves the customer 150.
            Assert.True(Biz_所有业务.libOut_编辑.ShenHe_票(票ID, 收款, 1).Result_Data);
            return 顾客(标记);
        }

        /// <summary>On 积分兑换管理, the customer from the picker.</summary>
        void 选顾客(string 标记)
        {
            点("顾客名称");
            app.Screen.Type(行("[entry 请输入查询的内容]"), 标记);
            app.Screen.Tap(行("[entry 请输入查询的内容]") + 1);
            点("[row] 张三" + 标记);
        }

        [Fact]
        public void A_rule_added_on_the_settings_page_is_listed_then_edited_and_deleted()
        {
            string 商品 = "礼品" + AppFixture.新标记();
            打开("积分兑换设置");
            Assert.IsType<SetJiFenDuiXianView>(app.Run(() => app.Screen.TopPage));
            点("[button] 新增积分设置");
            点("[button] 保存");
            // The goods is checked first, and the points only once a goods is filled in.
            Assert.Equal("兑现商品为空", 最后消息);
            填("兑现商品", 商品);
            点("[button] 保存");
            Assert.Equal("消耗积分必须大于零", 最后消息);
            填("消耗积分", "100");
            填("备注", "生日");
            点("[button] 保存");
            Assert.Contains("[row] " + 商品 + " 消耗积分:100 备注:生日", app.Screen.Show());
            Assert.Equal(100m, Biz_所有业务.libOut_查询.Query_JiFen(商品).Result_Data.Single().消耗积分);

            // Tapping a listed rule opens it for editing, and saving replaces its points.
            点("[row] " + 商品);
            填("消耗积分", "120");
            点("[button] 保存");
            Assert.Contains("[row] " + 商品 + " 消耗积分:120 备注:生日", app.Screen.Show());

            点("[row] " + 商品);
            点("[button] 删除");
            app.Screen.Answer("y");
            var screen = app.Screen.Show();
            Assert.DoesNotContain(商品, screen);
            // After deleting, the editor has closed as well as the row being gone.
            Assert.DoesNotContain("[button] 保存", screen);
            Assert.Empty(Biz_所有业务.libOut_查询.Query_JiFen(商品).Result_Data);
        }

        [Fact]
        public void A_sales_points_redeemed_for_a_rule_lower_the_customers_points_and_add_a_history_row()
        {
            string 标记 = AppFixture.新标记(), 商品 = "礼品" + 标记;
            规则(商品, 100);
            Assert.Equal(150m, 新顾客(标记, 150).积分);

            打开("积分兑换管理");
            Assert.IsType<JiFenGuanLiView>(app.Run(() => app.Screen.TopPage));
            选顾客(标记);
            var screen = app.Screen.Show();
            Assert.Contains("张三" + 标记, screen);
            // The sale shows in the history as an adjustment of 150 with note "销售出库 XS".
            Assert.Contains("[row] " + DateTime.Today.ToString("yyyy-MM-dd") + " 积分调整:150 积分兑现:0 积分余额:150 兑现商品: 操作员:管理员 备注:销售出库 XS", screen);

            点("[button] 积分兑换");
            Assert.EndsWith("] 150", 值("顾客积分"));
            app.Screen.Pick(标签("兑现商品") + 1, 商品);
            // Picking the rule fills the points to use, 100 for the quantity of 1.
            Assert.EndsWith("] 100", 值("使用积分"));
            填("备注", "换礼");
            点("[button] 确认");

            // 150 − 100 = 50, and the dialog closes once the redemption is confirmed.
            Assert.Equal(50m, 顾客(标记).积分);
            Assert.DoesNotContain("[button] 确认", app.Screen.Show());
            Assert.EndsWith(". 50", 值("积分"));
            Assert.EndsWith("[row] " + DateTime.Today.ToString("yyyy-MM-dd") + " 积分调整:0 积分兑现:100 积分余额:50 兑现商品:" + 商品 + " × 1 操作员:管理员 备注:换礼",
                值("积分兑现、调整记录"));
            // The history lists the newest row first: 50 after the redemption, then 150 from the
            // sale.
            Assert.Equal(new[] { 50m, 150m }, 记录(标记).Select(j => j.积分余额));
        }

        [Fact]
        public void An_adjustment_of_plus_20_shows_in_the_customers_points_and_history()
        {
            string 标记 = AppFixture.新标记();
            新顾客(标记);
            打开("积分兑换管理");
            选顾客(标记);
            点("[button] 积分调整");
            填("调整积分", "20");
            填("备注", "老顾客");
            点("[button] 确认");

            Assert.Equal(20m, 顾客(标记).积分);
            var screen = app.Screen.Show();
            Assert.DoesNotContain("[button] 确认", screen);
            Assert.EndsWith(". 20", 值("积分"));
            Assert.Contains("[row] " + DateTime.Today.ToString("yyyy-MM-dd") + " 积分调整:20 积分兑现:0 积分余额:20 兑现商品: 操作员:管理员 备注:老顾客", screen);
        }

        [Fact]
        public void Redeeming_with_no_customer_rule_or_quantity_or_beyond_the_points_and_adjusting_by_zero_are_refused()
        {
            string 标记 = AppFixture.新标记(), 商品 = "礼品" + 标记;
            规则(商品, 100);
            新顾客(标记, 150);
            打开("积分兑换管理");
            点("[button] 积分兑换");
            点("[button] 确认");
            // Confirming with no customer picked is refused first, before anything else is
            // checked.
            Assert.Equal("顾客ID为空", 最后消息);
            点("[button] 取消");

            选顾客(标记);
            点("[button] 积分兑换");
            点("[button] 确认");
            Assert.Equal("设置ID为空", 最后消息);
            app.Screen.Pick(标签("兑现商品") + 1, 商品);
            填("兑现数量", "0");
            点("[button] 确认");
            Assert.Equal("数量为空", 最后消息);
            填("兑现数量", "2");
            // Quantity 2 × 100 points = 200, more than the 150 the customer has.
            Assert.EndsWith("] 200", 值("使用积分"));
            点("[button] 确认");
            Assert.Equal("积分不足：需要200，顾客只有150", 最后消息);
            点("[button] 取消");

            点("[button] 积分调整");
            点("[button] 确认");
            Assert.Equal("调整积分为零", 最后消息);
            点("[button] 取消");
            Assert.DoesNotContain("[button] 确认", app.Screen.Show());
            Assert.Equal(150m, 顾客(标记).积分);
            // Every refusal left the points alone, and the sale's row is still the only history
            // entry.
            Assert.Single(记录(标记));
        }
    }
}
