/*
 * Walks sales orders end to end through the one shared app: the tests sign in, tap and type on the
 * text screen the fixture renders, then check what the orders business object and the server's
 * in-memory Store hold. Helpers seed goods, customers, employees and drafts straight through the
 * business calls, so each test walks only the screens it is about. Each name carries a fresh 新标记()
 * suffix, so lookups by name in the shared store match only this test's rows. Operators are added,
 * and orders read, under a lock on the store object.
 */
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
        /// <summary>
        /// The fixture is shared by the whole "app" collection, so the signed-in screens,
        /// Xamarin.Forms state and server store carry over between tests.
        /// </summary>
        readonly AppFixture app;
        public OrdersTests(AppFixture app) { this.app = app; }

        static Biz_销售_订单 订单 => Biz_所有业务.libOut_订单;

        /// <summary>
        /// Saves the goods, then finds its id through the invoice goods picker by name; Single()
        /// holds only because the 标记 suffix makes the name unique. "001" is the goods category the
        /// Store constructor seeds.
        /// </summary>
        int 新商品(string 品名, decimal 零售价)
        {
            Assert.True(Biz_所有业务.doc_商品.Save_商品(new Save_Goods { 品名 = 品名, 拼音码 = 品名, 零售价 = 零售价, 分类编号 = "001" }).Result_Data);
            return Biz_所有业务.doc_商品.Query_开票选择商品(品名, 0, Choose_GoodsState.上架中321123, 0, "", 1, 10).Result_Data.Single().商品ID;
        }

        /// <summary>A draft of the customer with these lines, saved as the order page saves it.</summary>
        int 新草稿(int 顾客ID, params (int 商品ID, decimal 数量, decimal 售价)[] 行)
        {
            var piao = new SavePiaoOutOrder { 顾客ID = 顾客ID, 录入日期 = DateTime.Today, 经办人 = "", 操作员 = "管理员" };
            var zhangs = 行.Select(x => new SaveZhangOutOrder { 商品ID = x.商品ID, 数量 = x.数量, 售价 = x.售价 }).ToList();
            // Saves as this phone's terminal number; Result_Data is taken as the new order's
            // 订单票ID.
            var r = 订单.Save_票(piao, zhangs, Enum_SaveType.退出后保存, true, global_Set.Instance.benJiHao);
            // The server's refusal text becomes the assertion message.
            Assert.True(string.IsNullOrEmpty(r.ErrorMessage), r.ErrorMessage);
            return r.Result_Data;
        }

        /// <summary>
        /// One-based line number of the first match, or 0 when nothing matches (FindIndex gives
        /// -1).
        /// </summary>
        int 行(string 文字) => app.行(文字);
        void 点(string 文字) => app.Screen.Tap(行(文字));
        Xamarin.Forms.Page 页 => app.Run(() => app.Screen.TopPage);

        /// <summary>The line that is exactly this text (a label, not a row that holds it).</summary>
        int 行是(string 文字)
        {
            app.Screen.Show();
            // Screen lines read "N. text", so matching the ". " + text ending picks a label line
            // exactly; a field's entry is the line after its label, hence 行是("数量:") + 1.
            return app.Screen.Lines.ToList().FindIndex(l => l.EndsWith(". " + 文字)) + 1;
        }

        /// <summary>
        /// Reads the goods' 总数量 by picking it by id out of the picker's unfiltered list.
        /// </summary>
        decimal 库存(int 商品ID) => Biz_所有业务.doc_商品.Query_开票选择商品("", 0, Choose_GoodsState.上架中321123, 0, "", 1, 0).Result_Data.Single(g => g.商品ID == 商品ID).总数量;

        /// <summary>A new customer, of the default type or of a new type with this discount (percent).</summary>
        int 新顾客(string 名称, decimal 折扣 = 0)
        {
            // Type 1 is the default 普通顾客 seeded by the Store, with discount 100.
            int 类型ID = 1;
            if (折扣 != 0)
            {
                Assert.True(Biz_所有业务.doc_顾客.Save_顾客类型(new CustomerType { 类型名称 = 名称, 折扣 = 折扣 }).Result_Data);
                // Save_顾客类型 returns only a bool, so the new type's id is looked up by its unique
                // name.
                类型ID = Biz_所有业务.doc_顾客.Query_CustomerType(名称).Result_Data.Single().顾客类型ID;
            }
            Assert.True(Biz_所有业务.doc_顾客.Save_顾客(new Customer { 顾客名称 = 名称, 拼音码 = 名称, 顾客类型ID = 类型ID, 分类编号 = "001" }).Result_Data);
            // The customer's id is read straight from the server's store.
            return app.Server.Store.顾客.Single(c => c.顾客名称 == 名称).顾客ID;
        }

        /// <summary>An employee to be the order's salesperson.</summary>
        void 新业务员(string 姓名) => Assert.True(Biz_所有业务.doc_员工.Save_员工(new Employee { 姓名 = 姓名 }).Result_Data);

        /// <summary>Signed in, 开单 tab, the 销售订单 tile: the orders page.</summary>
        void 打开销售订单(string 操作员 = "管理员", string 密码 = global::Server.Store.管理员密码)
        {
            app.登录(操作员, 密码);
            // Pages load on background tasks, so each tap waits for its target to be shown first.
            app.等到(s => s.Contains("[tab] 开单"));
            点("[tab] 开单");
            app.等到(s => s.Contains("[tile] 销售订单"));
            点("[tile] 销售订单");
            Assert.IsType<PiaoOutOrderView>(页);
        }

        /// <summary>On the goods picker: the goods found by name, its line dialog, quantity (and price), 保存.</summary>
        void 加一行(string 品名, string 数量, string 售价 = null)
        {
            app.Screen.Type(行("[entry 请输入查询的内容]"), 品名);
            点("[row] " + 品名);
            app.Screen.Type(行是("数量:") + 1, 数量);
            if (售价 != null)
                app.Screen.Type(行是("售价:") + 1, 售价);
            点("[button] 保存");
        }

        [Fact]
        public void An_order_for_a_customer_with_two_lines_is_approved_and_listed_among_the_approved_with_its_total_and_the_stock_stays()
        {
            string 标记 = AppFixture.新标记();
            int 甲 = 新商品("甲" + 标记, 4), 乙 = 新商品("乙" + 标记, 10);
            int 顾客ID = 新顾客("顾客" + 标记, 90);
            新业务员("业务员" + 标记);
            // Taken before the order, to show at the end that an approved order leaves stock
            // unchanged.
            var 库存前 = (库存(甲), 库存(乙));

            打开销售订单();
            点("[button] 新增");
            Assert.IsType<EditPiaoOutOrderView>(页);
            点("默认顾客");
            app.Screen.Type(行("[entry 请输入查询的内容]"), 标记);
            点("[row] 顾客" + 标记);
            点("[button] 添加商品");
            Assert.IsType<OrderSelectGoodsView>(页);
            // A new line is priced for the customer: 90% of 4.
            app.Screen.Type(行("[entry 请输入查询的内容]"), "甲" + 标记);
            点("[row] 甲" + 标记);
            int 售价行 = 行是("售价:");
            Assert.EndsWith(". [entry ] 3.6", app.Screen.Lines[售价行]);
            app.Screen.Type(行是("数量:") + 1, "2");
            点("[button] 保存");
            // 乙 is priced 9.5 by hand instead of the customer's 90% of 10.
            加一行("乙" + 标记, "1", "9.5");
            Assert.Contains("[button] 购物车(2)", app.Screen.Show());
            点("[button] 选好了");

            var screen = app.等到(s => s.Contains("品种数：2"));
            Assert.Contains("顾客" + 标记, screen);
            // 2 × 3.6 + 1 × 9.5 = 7.2 + 9.5 = 16.7.
            Assert.Contains("金额：16.7", screen);
            // A line on the order is opened again and changed.
            点("[row] 乙" + 标记);
            app.Screen.Type(行是("数量:") + 1, "2");
            点("[button] 保存");
            screen = app.Screen.Show();
            // With 乙 raised to 2: 7.2 + 2 × 9.5 = 26.2, and quantity 2 + 2 = 4.
            Assert.Contains("金额：26.2", screen);
            Assert.Contains("总数量：4", screen);
            点("[button] 审核");
            // Confirms the approval prompt.
            app.Screen.Answer("y");
            Assert.Equal("审核成功", app.Screen.Messages.Last());
            Assert.IsType<PiaoOutOrderView>(页);

            点("[button] 审核单");
            screen = app.等到(s => s.Contains("顾客" + 标记));
            // 行 is one-based and Lines zero-based, so subtracting one reads the customer's own
            // row, which also carries the order amount.
            Assert.Contains("订单金额:26.2", app.Screen.Lines[行("顾客" + 标记) - 1]);
            var 订单行 = 订单.Query_销售订单_审核(DateTime.Today, 0, 1, 0).Result_Data.Single(o => o.顾客名称 == "顾客" + 标记);
            Assert.Equal((2, 26.2m), (订单行.品种数, 订单行.订单金额));
            var 帐 = 订单.Query_一张销售订单(订单行.订单票ID).Result_Data.zhangOutOrder;
            // Lines come back in entry order with the prices as set on the screen.
            Assert.Equal(new[] { (甲, 2m, 3.6m), (乙, 2m, 9.5m) }, 帐.Select(z => (z.商品ID, z.数量, z.售价)));
            Assert.Equal(库存前, (库存(甲), 库存(乙)));
            // Approving freed the order's busy mark: another phone opens it.
            Assert.True(Biz_所有业务.sys_忙状态.Set_票(BusyStatePiaoType.销售订单, global_Set.Instance.benJiHao + 1, 订单行.订单票ID).Result_Data);
            // The customer leaves the shared store again: the customers' page test looks for its new one on the list's first page.
            Assert.True(Biz_所有业务.doc_顾客.Delete_顾客(顾客ID).Result_Data);
        }

        /// <summary>An approved order of the default customer, approved as the order page approves it; its 票号 as listed.</summary>
        (int id, string 票号) 审核的订单()
        {
            // Customer 1 is the seeded 默认顾客; one line of 3 at 6.
            int id = 新草稿(1, (新商品("丙" + AppFixture.新标记(), 6), 3, 6));
            Assert.True(订单.ShenHe_票(id, global_Set.Instance.benJiHao).Result_Data);
            // The 票号 is read from the approved list because the orders page shows rows by 票号.
            return (id, 订单.Query_销售订单_审核(DateTime.Today, 0, 1, 0).Result_Data.Single(o => o.订单票ID == id).票号);
        }

        /// <summary>On the orders page: the tab, then the order's row opens it.</summary>
        void 打开订单(string 标签, string 票号)
        {
            点("[button] " + 标签);
            // Waits for the list under that tab to load before tapping the row.
            app.等到(s => s.Contains("票号:" + 票号));
            点("票号:" + 票号);
            Assert.IsType<EditPiaoOutOrderView>(页);
        }

        [Fact]
        public void An_approved_order_is_reversed_to_a_draft_and_the_draft_is_deleted()
        {
            var (id, 票号) = 审核的订单();
            打开销售订单();
            打开订单("审核单", 票号);
            var screen = app.Screen.Show();
            // An approved order opens read-only: neither approve nor add-goods is offered.
            Assert.DoesNotContain("[button] 审核", screen);
            Assert.DoesNotContain("[button] 添加商品", screen);
            // The list icon opens a menu; the answers pick 反审核 and then confirm it.
            点("[image liebiao.png]");
            app.Screen.Answer("反审核");
            app.Screen.Answer("y");
            Assert.IsType<PiaoOutOrderView>(页);
            Assert.Equal("草稿", 订单.Query_一张销售订单(id).Result_Data.piaoOutOrder.状态);

            打开订单("草稿单", 票号);
            Assert.Contains("[button] 审核", app.Screen.Show());
            点("[image liebiao.png]");
            app.Screen.Answer("删除");
            app.Screen.Answer("y");
            Assert.IsType<PiaoOutOrderView>(页);
            // A deleted order's query by id comes back with an error.
            Assert.False(string.IsNullOrEmpty(订单.Query_一张销售订单(id).ErrorMessage));
            // Waits until the list no longer shows the deleted 票号.
            Assert.DoesNotContain(票号, app.等到(s => !s.Contains(票号)));
        }

        [Fact]
        public void Without_the_approve_and_reverse_rights_an_order_is_neither_approved_nor_reversed()
        {
            string 标记 = AppFixture.新标记();
            var store = app.Server.Store;
            // 新ID is max + 1: with only operator 1 seeded, the clerk gets 2.
            var 店员 = new Operator { 操作员ID = global::Server.Store.新ID(store.操作员, o => o.操作员ID), 姓名 = "店员" + 标记, 是否停用 = "否" };
            // The store's lists are plain collections, so the operator's password, rights and row
            // are added together under the store's lock.
            lock (store)
            {
                store.操作员密码[店员.操作员ID] = "123";
                store.操作员权限[店员.操作员ID] = new List<int> { 323 }; // 销售订单 only: no 单据审核权 (333), no 单据反审核权 (325)
                store.操作员.Add(店员);
            }
            新商品("丁" + 标记, 2);
            新业务员("业务员" + 标记);
            // The approved order is made through business calls before the clerk signs in.
            var (id, 票号) = 审核的订单();

            打开销售订单(店员.姓名, "123");
            点("[button] 新增");
            点("[button] 添加商品");
            加一行("丁" + 标记, "1");
            点("[button] 选好了");
            app.等到(s => s.Contains("品种数：1"));
            点("[button] 审核");
            Assert.Equal("没有单据审核权，不能审核", app.Screen.Messages.Last());
            // A refused approval leaves the edit page open; Back returns to the orders page.
            Assert.IsType<EditPiaoOutOrderView>(页);
            app.Screen.Back();

            打开订单("审核单", 票号);
            点("[image liebiao.png]");
            app.Screen.Answer("反审核");
            Assert.Equal("没有单据反审核权,不能反审核", app.Screen.Messages.Last());
            // The refused reverse leaves the order approved on the server.
            Assert.Equal("已审核", 订单.Query_一张销售订单(id).Result_Data.piaoOutOrder.状态);
        }

        [Fact]
        public void An_order_whose_first_save_is_refused_is_stored_after_its_line_is_replaced_and_then_deleted()
        {
            string 标记 = AppFixture.新标记();
            int 甲 = 新商品("甲" + 标记, 4), 乙 = 新商品("乙" + 标记, 10);
            新业务员("业务员" + 标记);
            var store = app.Server.Store;
            打开销售订单();
            点("[button] 新增");
            点("[button] 添加商品");
            加一行("甲" + 标记, "1");
            点("[button] 选好了");
            app.等到(s => s.Contains("品种数：1"));
            // Another phone deletes the goods: leaving saves the order, which the server refuses.
            Assert.True(Biz_所有业务.doc_商品.Delete_商品资料(甲).Result_Data);
            点("[image fanhui.png]");
            Assert.Equal("保存订单失败!商品不存在", app.Screen.Messages.Last());
            Assert.IsType<EditPiaoOutOrderView>(页);

            点("[row] 甲" + 标记);
            // The opened line's delete icon removes it from the order.
            点("[image dele1.png]");
            点("[button] 添加商品");
            加一行("乙" + 标记, "1");
            点("[button] 选好了");
            app.等到(s => s.Contains("品种数：1"));
            点("[button] 审核");
            // Approval is declined, yet the order is stored by now, as 草稿() shows.
            app.Screen.Answer("n");
            // Only this test's orders can hold 乙, so lines holding it identify the stored order.
            int[] 草稿() { lock (store) return store.销售订单帐.Where(o => o.Value.Any(z => z.商品ID == 乙)).Select(o => o.Key).ToArray(); }
            Assert.Single(草稿());
            // The saved order is the page's own: 删除 deletes it.
            点("[image liebiao.png]");
            app.Screen.Answer("删除");
            app.Screen.Answer("y");
            Assert.IsType<PiaoOutOrderView>(页);
            Assert.Empty(草稿());
        }

        [Fact]
        public void Only_a_draft_is_changed_approved_or_deleted_and_the_summary_sums_the_goods_lines()
        {
            string 标记 = AppFixture.新标记();
            int 甲 = 新商品("甲" + 标记, 4), 乙 = 新商品("乙" + 标记, 10);
            // 甲 appears on two lines with different prices.
            int id = 新草稿(1, (甲, 2, 4), (乙, 1, 9.5m), (甲, 3, 5));

            var 一张 = 订单.Query_一张销售订单(id).Result_Data;
            Assert.Equal("草稿", 一张.piaoOutOrder.状态);
            Assert.Equal("默认顾客", 一张.customer.顾客名称);
            // 2 × 4 = 8, 1 × 9.5 = 9.5, 3 × 5 = 15.
            Assert.Equal(new[] { 8m, 9.5m, 15m }, 一张.zhangOutOrder.Select(z => z.数量 * z.售价));

            Assert.True(订单.ShenHe_票(id, global_Set.Instance.benJiHao).Result_Data);
            // A second approval is refused: only a draft is approved.
            Assert.Equal("订单已审核", 订单.ShenHe_票(id, global_Set.Instance.benJiHao).ErrorMessage);
            Assert.Equal("已审核的订单不能删除", 订单.Delete_票(id).ErrorMessage);
            var 改 = new SavePiaoOutOrder { 订单票ID = id, 顾客ID = 1, 录入日期 = DateTime.Today };
            Assert.Contains("订单已审核，不能修改", 订单.Save_票(改, new List<SaveZhangOutOrder> { new SaveZhangOutOrder { 商品ID = 甲, 数量 = 1 } }, Enum_SaveType.退出后保存, false, 1).ErrorMessage);

            var 汇总 = 订单.Query_销售订单汇总(DateTime.Today, DateTime.Today, 0, 1, 20, PiaoOutOrderState.审核, 标记).Result_Data;
            // The summary merges the two 甲 lines: quantity 2 + 3 = 5, amount 8 + 15 = 23; the 标记
            // keyword keeps other tests' goods out.
            Assert.Equal(new[] { (甲, 5m, 23m), (乙, 1m, 9.5m) }, 汇总.Select(h => (h.商品ID, h.数量, h.订单金额)));
            var 明细 = 订单.Query_销售订单汇总明细(DateTime.MinValue, DateTime.MinValue, 0, 1, 20, PiaoOutOrderState.全部, 甲).Result_Data;
            // Each 甲 line is its own detail row; their 未出库 are 2 and 3, the line quantities.
            Assert.Equal(new[] { 2m, 3m }, 明细.Select(m => m.未出库).OrderBy(x => x));
            var 合计 = 订单.Query_销售订单汇总明细_合计(DateTime.MinValue, DateTime.MinValue, 0, PiaoOutOrderState.全部, 甲).Result_Data;
            // The total adds those rows: 2 records, 5 units, 23.
            Assert.Equal((2, 5m, 23m), (合计.记录数, 合计.总数量, 合计.订单金额));

            Assert.True(订单.FanShenHe_票(id).Result_Data);
            Assert.Equal("订单未审核，不能反审核", 订单.FanShenHe_票(id).ErrorMessage);
            // Once reversed, the order drops out of the approved summary, and as a draft it can be
            // deleted.
            Assert.Empty(订单.Query_销售订单汇总(DateTime.Today, DateTime.Today, 0, 1, 20, PiaoOutOrderState.审核, 标记).Result_Data);
            Assert.True(订单.Delete_票(id).Result_Data);
            Assert.False(string.IsNullOrEmpty(订单.Query_一张销售订单(id).ErrorMessage));
        }
    }
}
