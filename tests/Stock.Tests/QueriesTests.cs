/*
 * Checks the query and report pages opened from the 查询 tab against data made directly through the
 * Biz save and approval calls. 进货 buys a marked goods item, 10 at 3 with 20 paid. 销货 sells 4 of it
 * at 5, collected in full. So the expected figures follow from that trace: 30 bought, 10 owed, 20
 * sold, a cost of 12, a profit of 8 and 6 left. Each test opens a page with 打开, filters or reads
 * it, and drills into a row. 登录没有 and the terminal's warehouse setting cover the rights checks,
 * and settings changed on the shared global_Set are restored in finally.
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
    /// Queries and reports: the query pages opened as the 查询 tab opens them, over slips made with
    /// the app's own saves; what each lists, its totals and its drill-down; the rights on cost and
    /// on the warehouses.
    /// </summary>
    [Collection("app")]
    public class QueriesTests
    {
        readonly AppFixture app;
        public QueriesTests(AppFixture app) { this.app = app; }

        global::Server.Store store => app.Server.Store;
        string 等到(Func<string, bool> 条件) => app.等到(条件);
        void 点(string 文字) => app.Screen.Tap(app.行(文字));

        /// <summary>A new goods item (its 拼音码 the mark) bought in: 10 at 3 in batch B1 (with those serial numbers) on a slip of a new supplier, 20 of it paid.</summary>
        (string 标记, int 商品ID, string 供应商) 进货(int 仓库ID = 1, string 序列号 = "")
        {
            // The mark makes the goods name, its 拼音码 and the supplier name unique across tests
            // that share the store.
            string 标记 = AppFixture.新标记(), 供应商 = "供应商" + 标记;
            Assert.True(Biz_所有业务.doc_商品.Save_商品(new Save_Goods { 品名 = "苹果" + 标记, 拼音码 = 标记, 零售价 = 5, 默认进价 = 3, 单位 = "斤", 分类编号 = "001" }).Result_Data);
            Assert.True(Biz_所有业务.doc_供应商.Save_供应商(new SupplierChoose { 名称 = 供应商, 默认资产分类ID = 1 }).Result_Data);
            int 商品ID, 供应商ID;
            lock (store)
            {
                // Both IDs are read back by the unique keys under the store lock, since the save
                // calls return only a success flag.
                商品ID = store.商品.Single(g => g.拼音码 == 标记).商品ID;
                供应商ID = store.供应商.Single(p => p.名称 == 供应商).供应商ID;
            }
            var 票 = new SavePiaoIn { 供应商ID = 供应商ID, 入库方式 = "采购入库", 仓库ID = 仓库ID, 日期 = DateTime.Today, 操作员 = "管理员", 采购员 = "采购员" };
            // One line of 10×3=30 in batch B1. The serial numbers go in as given, a comma list in
            // the serial-trace test.
            var 帐 = new[] { new SaveZhangIn { 商品ID = 商品ID, 数量 = 10, 进价 = 3, 金额 = 30, 批号 = "B1", 序列号 = 序列号 } };
            int id = 0;
            Assert.Equal("", Biz_所有业务.libIn_编辑.Save_票(票, 帐, Enum_SaveType.退出, true, global_Set.Instance.benJiHao, ref id).ErrorMessage);
            var 付款 = new Buy_ShouFuKuan { 日期 = DateTime.Today };
            // 20 of the 30 is paid, which leaves the 10 that 采购单查询 shows as 欠款额.
            付款.Add_收付款明细(new ShouFuKuan_MingXi { 资产分类ID = 1, 付款方式 = "现金", 金额 = 20 });
            Assert.True(Biz_所有业务.libIn_编辑.ShenHe_票(id, 付款, global_Set.Instance.benJiHao).Result_Data);
            return (标记, 商品ID, 供应商);
        }

        /// <summary>
        /// A sale of 4 at 5 of the goods to the walk-in customer, with that serial number, collected
        /// in cash; the sales lists show it first (the newest). Gives the customer's name.
        /// </summary>
        string 销货(int 商品ID, int 仓库ID = 1, string 序列号 = "")
        {
            var 票 = new SavePiaoOut { 顾客ID = 1, 销售方式 = "销售出库", 仓库ID = 仓库ID, 日期 = DateTime.Today, 操作员 = "管理员", 业务员 = "业务员" };
            // 4 sold at 5 makes 20. With a cost of 3, the profit is 4×(5−3)=8, the figure the
            // sales and report tests expect.
            var 帐 = new List<SaveZhangOut> { new SaveZhangOut { 商品ID = 商品ID, 仓库ID = 仓库ID, 数量 = 4, 进价 = 3, 卖价 = 5, 批号 = "B1", 序列号 = 序列号 } };
            int id = 0;
            Assert.Equal("", Biz_所有业务.libOut_编辑.Save_票(票, 帐, Enum_SaveType.退出保存, true, global_Set.Instance.benJiHao, ref id).ErrorMessage);
            // 收银 equals 应收金额, so the sale owes nothing.
            var 收款 = new Sale_ShouKuan { 总金额 = 20, 应收金额 = 20, 收银 = 20, 日期 = DateTime.Today };
            收款.Add_收付款明细(new ShouFuKuan_MingXi { 资产分类ID = 1, 付款方式 = "现金", 金额 = 20 });
            Assert.Equal("", Biz_所有业务.libOut_编辑.ShenHe_票(id, 收款, global_Set.Instance.benJiHao).ErrorMessage);
            // The name is fixed rather than read from the store. It is the name the lists show for
            // customer 1.
            return "默认顾客";
        }

        /// <summary>The 查询 tab's button that reads so: its page opens.</summary>
        void 打开(string 按钮)
        {
            等到(s => s.Contains("] 查询"));
            点("] 查询");
            app.Screen.Show();
            // Here the label's own line is tapped, so it is the zero-based index +1, not +2 as for
            // an entry.
            app.Screen.Tap(app.Screen.Lines.ToList().FindIndex(l => l.EndsWith(". " + 按钮)) + 1);
        }

        /// <summary>An operator with every right but these, signed in.</summary>
        void 登录没有(params int[] 权限)
        {
            var 店员 = new Operator { 姓名 = "店员" + AppFixture.新标记(), 是否停用 = "否" };
            lock (store)
            {
                店员.操作员ID = global::Server.Store.新ID(store.操作员, o => o.操作员ID);
                store.操作员密码[店员.操作员ID] = "1";
                // The new operator gets operator 1's rights minus the listed ones, so only those
                // rights are missing.
                store.操作员权限[店员.操作员ID] = store.操作员权限[1].Except(权限).ToList();
                store.操作员.Add(店员);
            }
            app.登录(店员.姓名, "1");
        }

        const int 进价利润查看权 = 304, 全仓库查询权 = 321;

        [Fact]
        public void The_stock_query_sums_the_goods_stock_and_its_row_opens_the_stock_per_warehouse_and_batch()
        {
            var (标记, _, 供应商) = 进货();
            app.登录();
            打开("库存查询");
            等到(s => s.Contains("[row]"));
            app.Screen.Type(app.行("[entry 拼音码/条码/名称]"), 标记);

            var screen = 等到(s => s.Contains("[row] 苹果" + 标记));
            Assert.Contains("数量:10", screen);
            点("[row] 苹果" + 标记);

            screen = 等到(s => s.Contains("(KuCunQueryDetailView)"));
            Assert.Contains("[row] 默认仓库 数量:10 进价:3 金额:30 批号:B1", screen);
        }

        [Fact]
        public void Without_the_cost_right_no_cost_or_profit_is_shown_and_without_the_all_warehouse_right_the_queries_keep_to_the_terminals_warehouse()
        {
            string 分店 = "分店" + AppFixture.新标记();
            int 分店ID = 新仓库(分店);
            var (标记, 商品ID, _) = 进货(分店ID);
            // 5 more at cost 3 go into warehouse 1 in batch B9, outside the branch. This is stock
            // that a query limited to the branch must not count.
            lock (store) global::Server.Ledger.入库(store, 商品ID, 1, 0, "B9", null, 5, 3);
            string 顾客 = 销货(商品ID, 分店ID);
            登录没有(进价利润查看权, 全仓库查询权);
            // The terminal's warehouse is set to the branch. With 全仓库查询权 removed, the queries keep
            // to that warehouse.
            global_Set.Instance.ChainModeLibID = 分店ID;
            try
            {
                打开("库存查询");
                等到(s => s.Contains("[row]"));
                app.Screen.Type(app.行("[entry 拼音码/条码/名称]"), 标记);
                var screen = 等到(s => s.Contains("[row] 苹果" + 标记));
                // The branch holds 10−4=6. The 5 in warehouse 1 would have made it 11.
                Assert.Contains("数量:6", screen);
                // The warehouse picker is disabled, so the filter cannot be widened from the page.
                Assert.False(((QueryNowLibViewModel)app.Run(() => app.Screen.TopPage.BindingContext)).IsEnabled仓库);
                点("[row] 苹果" + 标记);
                screen = 等到(s => s.Contains("(KuCunQueryDetailView)"));
                Assert.Contains("[row] " + 分店 + " 数量:6 批号:B1", screen);
                Assert.DoesNotContain("默认仓库", screen);
                // Without 进价利润查看权, neither cost nor profit appears.
                Assert.DoesNotContain("进价", screen);
                点("[image fanhui.png]");
                点("[image fanhui.png]");

                打开("销售单查询");
                screen = 等到(s => s.Contains("[row] " + 顾客));
                Assert.Contains("销售额：20", screen);
                Assert.DoesNotContain("利润", screen);
                点("[image whitequery.png]");
                Assert.Contains("[picker 请选择仓库] " + 分店, app.Screen.Show());
            }
            finally
            {
                // global_Set is shared by every test, so the branch setting is cleared even when
                // an assertion fails.
                global_Set.Instance.ChainModeLibID = 0;
            }
        }

        [Fact]
        public void The_purchase_slip_query_lists_the_slip_with_its_amounts_and_its_row_opens_the_lines()
        {
            var (标记, _, 供应商) = 进货();
            app.登录();
            打开("采购单查询");

            var screen = 等到(s => s.Contains("[row] " + 供应商));
            Assert.Contains("入库金额：30", screen);
            Assert.Contains("欠款额：10", screen);
            点("[row] " + 供应商);

            screen = 等到(s => s.Contains("(QueryPiaoInDetialView)"));
            Assert.Contains("[row] 苹果" + 标记 + " 单位：斤 数量：10 进价：3 金额：30 批号：B1", screen);
        }

        [Fact]
        public void The_order_query_lists_the_order_with_its_total_and_its_row_opens_the_lines()
        {
            string 标记 = AppFixture.新标记();
            Assert.True(Biz_所有业务.doc_商品.Save_商品(new Save_Goods { 品名 = "梨" + 标记, 拼音码 = 标记, 零售价 = 4, 分类编号 = "001" }).Result_Data);
            Assert.True(Biz_所有业务.doc_顾客.Save_顾客(new Customer_Save { 顾客名称 = "李四" + 标记, 拼音码 = 标记, 顾客类型ID = 1, 分类编号 = "001" }).Result_Data);
            int 商品ID, 顾客ID;
            lock (store)
            {
                商品ID = store.商品.Single(g => g.拼音码 == 标记).商品ID;
                顾客ID = store.顾客.Single(c => c.拼音码 == 标记).顾客ID;
            }
            var r = Biz_所有业务.libOut_订单.Save_票(new SavePiaoOutOrder { 顾客ID = 顾客ID, 录入日期 = DateTime.Today, 交货日期 = DateTime.Today, 操作员 = "管理员" },
                new List<SaveZhangOutOrder> { new SaveZhangOutOrder { 商品ID = 商品ID, 数量 = 3, 售价 = 4 } }, Enum_SaveType.退出后保存, true, global_Set.Instance.benJiHao);
            Assert.Equal("", r.ErrorMessage);
            app.登录();
            打开("销售订单查询");

            var screen = 等到(s => s.Contains("[row] 李四" + 标记));
            Assert.Contains("订单总额：12", screen);
            点("[row] 李四" + 标记);

            screen = 等到(s => s.Contains("(QueryPiaoOutOrderDetailView)"));
            Assert.Contains("[row] 梨" + 标记 + " 单位： 数量：3 售价：4 状态：草稿 订单总额：12", screen);
        }

        [Fact]
        public void The_sales_slip_query_lists_the_approved_sale_with_its_profit_and_its_row_opens_the_lines()
        {
            var (标记, 商品ID, _) = 进货();
            string 顾客 = 销货(商品ID);
            app.登录();
            打开("销售单查询");

            var screen = 等到(s => s.Contains("[row] " + 顾客));
            // The profit of 8 is 20 in sales minus 4×3 in cost, and the collection of 20 leaves 0
            // owed.
            Assert.Contains("利润：8 品种数：1 收款额：20 欠款额：0 销售额：20", screen);
            点("[row] " + 顾客);

            screen = 等到(s => s.Contains("(QueryPiaoOutDetialView)"));
            Assert.Contains("[row] 苹果" + 标记 + " 单位：斤 数量：4 卖价：5 销售额：20", screen);
        }

        [Fact]
        public void The_serial_trace_shows_where_the_number_came_in_and_went_out()
        {
            string 序列号 = AppFixture.新标记();
            // Two serial numbers come in. Only the marked one is sold, so the trace shows one in
            // and one out for it.
            var (标记, 商品ID, 供应商) = 进货(序列号: "A1," + 序列号);
            string 顾客 = 销货(商品ID, 序列号: 序列号);
            app.登录();
            打开("序列号流通查询");
            app.Screen.Type(app.行("[entry 输入商品序列号进行查询]"), 序列号);

            var screen = 等到(s => s.Contains("原因：销售出库"));
            Assert.Contains("原因：采购入库 票号：", screen);
            // The purchase entry shows the cost of 3 under the 卖价 label.
            Assert.Contains("品名：苹果" + 标记 + " 品牌： 规格： 卖价：3 操作员：管理员 供应商或顾客：" + 供应商, screen);
            Assert.Contains("卖价：5 操作员：管理员 供应商或顾客：" + 顾客, screen);
        }

        /// <summary>A new warehouse, in the cached list as the sign-in loads it.</summary>
        int 新仓库(string 名称)
        {
            Assert.True(Biz_所有业务.doc_仓库.Save_仓库(new Lib { 仓库名称 = 名称 }).Result_Data);
            // The ID is read back by the unique name under the store lock.
            lock (store) return store.仓库.Single(l => l.仓库名称 == 名称).仓库ID;
        }

        [Fact]
        public void Jin_xiao_cun_sums_the_warehouses_purchase_and_sale_with_the_cost_and_profit_of_what_was_sold()
        {
            string 仓库 = "分店" + AppFixture.新标记();
            // A new warehouse holds only this test's movements, so the totals are exact: 30
            // bought, 20 sold, 4×3=12 in cost, 20−12=8 profit.
            int 仓库ID = 新仓库(仓库);
            var (标记, 商品ID, _) = 进货(仓库ID);
            销货(商品ID, 仓库ID);
            app.登录();
            打开("进销存统计");
            等到(s => s.Contains("(JinXiaoCunView)"));
            点("[image whitequery.png]");
            app.Screen.Pick(app.行("[picker 请选择仓库]"), 仓库);
            点("[button] 查询");

            var screen = app.Screen.Show();
            foreach (var 值 in new[] { "采购金额：30", "销售金额：20", "采购退货：0", "销售退货：0", "报损报溢：0", "成本金额：12", "调库金额：0", "利润：8" })
                Assert.Contains(值, screen);
            // The 6 left, 10−4, is read directly from stock as well as from the report.
            Assert.Equal(6m, Biz_所有业务.nowLib_查询.Choose_库存_有库存数量(仓库ID, 商品ID).Result_Data.Single().数量);
        }

        [Fact]
        public void The_day_and_month_charts_show_todays_sale_in_its_bar()
        {
            (float 销售额, float 利润, float 来客量) 日柱()
            {
                打开("日销售统计");
                var vm = (CharBarDayViewModel)app.Run(() => app.Screen.TopPage.BindingContext);
                // Bars are indexed from 0 by day of month, so today's bar is Day−1.
                int 日 = DateTime.Today.Day - 1;
                点("[image fanhui.png]");
                // The view model captured before the back tap still holds the values that are read
                // here.
                return (vm.DataShape_日销售额.Shaps[日].Value, vm.DataShape_日利润额.Shaps[日].Value, vm.DataShape_日来客量.Shaps[日].Value);
            }
            (int 柱数, float 销售额, float 来客量) 月柱()
            {
                打开("月销售统计");
                var vm = (CharBarMonthViewModel)app.Run(() => app.Screen.TopPage.BindingContext);
                var 柱 = vm.DataShape_月销售额.Shaps;
                点("[image fanhui.png]");
                // The month chart has one bar per month up to the current one, so the count equals
                // Month and today's bar is Month−1.
                return (柱.Count, 柱[DateTime.Today.Month - 1].Value, vm.DataShape_月来客量.Shaps[DateTime.Today.Month - 1].Value);
            }
            // The purchase comes before the first reading, so only the sale changes the bars.
            var (标记, 商品ID, _) = 进货();
            app.登录();
            var 日前 = 日柱();
            var 月前 = 月柱();
            销货(商品ID);

            var 日后 = 日柱();
            var 月后 = 月柱();
            // One sale adds 20 to sales, 8 to profit and 1 to the visit count.
            Assert.Equal((日前.销售额 + 20, 日前.利润 + 8, 日前.来客量 + 1), 日后);
            Assert.Equal((DateTime.Today.Month, 月前.销售额 + 20, 月前.来客量 + 1), 月后);
            Assert.Equal(DateTime.DaysInMonth(DateTime.Today.Year, DateTime.Today.Month), app.Run(() =>
            {
                // A fresh day chart, initialized with null, has one bar for each day of the
                // current month.
                var vm = new CharBarDayViewModel();
                vm.InitializeAsync(null);
                return vm.DataShape_日销售额.Shaps.Count;
            }));
        }
    }
}
