/*
 * Exercises 销售出库 and 销售退货 on the phone end to end and checks the Biz rules behind them. 准备 seeds
 * marked goods with stock, a customer and a salesperson. UI tests go through 列表 or 新单, then 开单,
 * then 审核收款. Others build an approved sale with 已审核销售 and open it from the 审核单 list for printing,
 * copying or 反审核. Stock summed over all records, the customer's receivable and points, the cash
 * balance and today's collected sales are each read before and after. Screen helpers find lines by
 * visible text, so their order follows the page each one leaves open.
 */
using System;
using System.IO;
using System.Linq;
using Business;
using Frame;
using Phone;
using Xunit;

namespace Stock.Tests
{
    /// <summary>
    /// 销售出库 and 销售退货 on the phone: the slip, the customer, the goods and the line dialogs, the
    /// collection and approval, printing, copy and 反审核; checked through the app's stock, customer,
    /// fund and home queries.
    /// </summary>
    [Collection("app")]
    public class SalesTests
    {
        readonly AppFixture app;
        public SalesTests(AppFixture app) { this.app = app; }

        global::Server.Store store => app.Server.Store;
        int 行(string 文字) => app.行(文字);
        /// <summary>The line that is exactly this text.</summary>
        int 行恰(string 文字) { app.Screen.Show(); return app.Screen.Lines.ToList().FindIndex(l => l.EndsWith(". " + 文字)) + 1; }
        string 最后消息 => app.Screen.Messages.Last();
        /// <summary>The text of the line after the one that is exactly this text.</summary>
        string 下一行(string 文字) { string l = app.Screen.Lines[行恰(文字)]; return l.Substring(l.IndexOf(". ") + 2); }

        /// <summary>
        /// Two goods (苹果 at 10, cost 6; 香蕉 at 5, cost 3), 20 of each in 默认仓库, a customer 张三
        /// (拼音码 the mark) and a salesperson.
        /// </summary>
        (int 苹果, int 香蕉) 准备(string 标记)
        {
            var 商品 = Biz_所有业务.doc_商品;
            Assert.True(商品.Save_商品(new Save_Goods { 品名 = "苹果" + 标记, 拼音码 = 标记 + "a", 零售价 = 10, 默认进价 = 6, 单位 = "个" }).Result_Data);
            Assert.True(商品.Save_商品(new Save_Goods { 品名 = "香蕉" + 标记, 拼音码 = 标记 + "b", 零售价 = 5, 默认进价 = 3, 单位 = "斤" }).Result_Data);
            Assert.True(Biz_所有业务.doc_顾客.Save_顾客(new Customer_Save { 顾客名称 = "张三" + 标记, 拼音码 = 标记, 顾客类型ID = 1, 分类编号 = "001" }).Result_Data);
            // The 拼音码 values mark+"a" and mark+"b" are unique, so Single picks each item.
            int 苹果 = store.商品.Single(g => g.拼音码 == 标记 + "a").商品ID, 香蕉 = store.商品.Single(g => g.拼音码 == 标记 + "b").商品ID;
            lock (store)
            {
                // 20 units of each go into warehouse 1 at their cost, which is the baseline of
                // every stock assertion (20, 17, 22).
                global::Server.Ledger.入库(store, 苹果, 1, 0, "", null, 20, 6);
                global::Server.Ledger.入库(store, 香蕉, 1, 0, "", null, 20, 3);
                // A salesperson is added only if no employee has the sales right yet.
                if (!store.员工.Any(e => e.销售管理权 == 1))
                    store.员工.Add(new Employee { 员工ID = global::Server.Store.新ID(store.员工, e => e.员工ID), 姓名 = "业务员", 销售管理权 = 1 });
            }
            return (苹果, 香蕉);
        }

        /// <summary>
        /// The stock is summed over every record the query returns, so batches do not matter to the
        /// assertions.
        /// </summary>
        decimal 库存(int 商品ID) => Biz_所有业务.nowLib_查询.Choose_库存_有库存记录(0, 商品ID).Result_Data.Sum(k => k.数量);

        /// <summary>
        /// The customer's 拼音码 is the mark, so the search matches exactly one customer.
        /// </summary>
        CustomerQuery 顾客(string 标记) => Biz_所有业务.doc_顾客.Query_顾客查询(标记, 0, 0, false, "", false, 0, "", 0, 0).Result_Data.Single();

        decimal 现金() => Biz_所有业务.finance_资金管理.Query_资产分类().Result_Data.Single(z => z.名称 == "现金").金额;

        /// <summary>
        /// Counts only 已收款 slips of today. A return lowers the sum, as the return test shows with
        /// −20.
        /// </summary>
        decimal 今日销售额() => Biz_所有业务.libOut_查询.Query_销售单_合计(DateTime.Today, DateTime.Today, PiaoOut_ZhuangTai.已收款, 0, "", PiaoOut_XiaoShouFangShi.全部).Result_Data.销售金额;

        /// <summary>Signed in, the slip list of the 开单 tile (销售出库 or 销售退货).</summary>
        void 列表(string 单据, string 操作员 = "管理员", string 密码 = global::Server.Store.管理员密码)
        {
            app.登录(操作员, 密码);
            app.等到(s => s.Contains("[tile]"));
            app.Screen.Tap(行("[tab] 开单"));
            app.Screen.Tap(行("[tile] " + 单据));
        }

        /// <summary>The list's 新增: a new slip.</summary>
        void 新单(string 单据)
        {
            列表(单据);
            app.Screen.Tap(行("[button] 新增"));
        }

        /// <summary>The title bar's back: the page closes as its view model says (a draft is saved or deleted).</summary>
        void 关闭() => app.Screen.Tap(行("[image fanhui.png]"));

        /// <summary>On the slip: the customer from the picker, then each goods item with its quantity (and price), 选好了.</summary>
        void 开单(string 标记, params (string 品名, string 数量, string 售价)[] 行们)
        {
            app.Screen.Tap(行("顾客名称"));
            app.Screen.Type(行("[entry 请输入查询的内容]"), 标记);
            app.Screen.Tap(行("[row] 张三" + 标记));
            app.Screen.Tap(行("[button] 添加商品"));
            app.Screen.Type(行("[entry 请输入查询的内容]"), 标记);
            app.等到(s => s.Contains("[row] " + 行们[0].品名));
            foreach (var (品名, 数量, 售价) in 行们)
            {
                app.Screen.Tap(行("[row] " + 品名));
                // The quantity entry is the line after the exact "数量:" label. The price is typed
                // only when one is given, otherwise the offered price stays.
                app.Screen.Type(行恰("数量:") + 1, 数量);
                if (售价 != null) app.Screen.Type(行恰("售价:") + 1, 售价);
                app.Screen.Tap(行("[button] 保存"));
            }
            app.Screen.Tap(行("[button] 选好了"));
        }

        /// <summary>审核 on the slip, then on the collection page the amount and 收款, confirmed.</summary>
        void 审核收款(string 收款金额)
        {
            app.Screen.Tap(行("[button] 审核"));
            app.等到(s => s.Contains("[button] 收款"));
            // With null, the amount is left as the page offers it. The return test shows this pays
            // out the whole 20.
            if (收款金额 != null) app.Screen.Type(行("收款金额") + 1, 收款金额);
            app.Screen.Tap(行("[button] 收款"));
            app.Screen.Answer("y");
            // "(PiaoOut" matches the slip list page's name, so this waits until the approved slip
            // has closed.
            app.等到(s => s.Contains("(PiaoOut"));
        }

        /// <summary>The slip list's 审核单 (today), the first slip of the customer opened.</summary>
        void 打开审核单(string 标记)
        {
            app.Screen.Tap(行("[button] 审核单"));
            app.等到(s => s.Contains("[row] 张三" + 标记));
            app.Screen.Tap(行("[row] 张三" + 标记));
            app.等到(s => s.Contains("(EditPiaoOut"));
        }

        [Fact]
        public void A_sale_of_two_goods_partly_collected_lowers_the_stock_raises_the_cash_leaves_the_rest_owed_and_shows_on_the_home_page()
        {
            string 标记 = AppFixture.新标记();
            var (苹果, 香蕉) = 准备(标记);
            decimal 现金前 = 现金(), 销售额前 = 今日销售额();
            新单("销售出库");
            // Worked figures: 3×10+1×5=35. Collecting 20 leaves 15 owed, stock falls to 17 and 19,
            // and the points equal the 35 sold.
            开单(标记, ("苹果" + 标记, "3", null), ("香蕉" + 标记, "1", null));
            Assert.Contains("金额：35", app.Screen.Show());
            审核收款("20");

            Assert.Equal("审核销售票成功", 最后消息);
            Assert.Equal((17m, 19m), (库存(苹果), 库存(香蕉)));
            Assert.Equal(现金前 + 20, 现金());
            var 张三 = 顾客(标记);
            Assert.Equal((15m, 35m), (张三.应收额, 张三.积分));
            Assert.Equal(销售额前 + 35, 今日销售额());
            关闭();
            app.Screen.Tap(行("[tab] 首页"));
            // The home page shows today's total formatted with up to two decimals, so the expected
            // value is formatted the same way.
            Assert.Contains((销售额前 + 35).ToString("0.##"), app.等到(s => s.Contains((销售额前 + 35).ToString("0.##"))));
        }
    
        [Fact]
        public void A_sales_return_brings_the_goods_back_pays_the_money_out_and_lowers_the_home_totals()
        {
            string 标记 = AppFixture.新标记();
            var (苹果, _) = 准备(标记);
            decimal 现金前 = 现金(), 销售额前 = 今日销售额();
            新单("销售退货");
            开单(标记, ("苹果" + 标记, "2", null));
            // A return of 2 at 10 shows as −20. After approval, stock rises to 22, cash falls by
            // 20 and today's total drops by 20.
            Assert.Contains("金额：-20", app.Screen.Show());
            审核收款(null);

            Assert.Equal("审核销售票成功", 最后消息);
            Assert.Equal(22, 库存(苹果));
            Assert.Equal(现金前 - 20, 现金());
            Assert.Equal(0, 顾客(标记).应收额);
            Assert.Equal(销售额前 - 20, 今日销售额());
        }
    
        /// <summary>An approved sale through the Biz code: 3 苹果 and 1 香蕉 to 张三, 20 collected in cash.</summary>
        int 已审核销售(string 标记, int 苹果, int 香蕉)
        {
            var 张三 = 顾客(标记);
            var 票 = new SavePiaoOut { 销售方式 = "销售出库", 顾客ID = 张三.顾客ID, 日期 = DateTime.Today, 操作员 = "管理员", 业务员 = "业务员", 仓库ID = 1 };
            // Tuples of goods, quantity, price and cost. 销售金额 is quantity×price: 30+5=35, of which
            // 20 is collected and 15 left as debt.
            var 帐 = new[] { (苹果, 3m, 10m, 6m), (香蕉, 1m, 5m, 3m) }
                .Select(z => new SaveZhangOut { 商品ID = z.Item1, 仓库ID = 1, 数量 = z.Item2, 卖价 = z.Item3, 进价 = z.Item4, 销售金额 = z.Item2 * z.Item3 }).ToList();
            int id = 0;
            Assert.Equal("", Biz_所有业务.libOut_编辑.Save_票(票, 帐, Enum_SaveType.退出保存, true, global_Set.Instance.benJiHao, ref id).ErrorMessage);
            var 收款 = new Sale_ShouKuan { 应收金额 = 35, 收银 = 20, 欠款额 = 15, 总金额 = 20, 日期 = DateTime.Today };
            收款.Add_收付款明细(new ShouFuKuan_MingXi { 资产分类ID = 1, 付款方式 = "现金", 金额 = 20 });
            Assert.Equal("", Biz_所有业务.libOut_编辑.ShenHe_票(id, 收款, global_Set.Instance.benJiHao).ErrorMessage);
            return id;
        }

        [Fact]
        public void The_printed_receipt_holds_the_slips_customer_goods_and_total()
        {
            string 标记 = AppFixture.新标记();
            var (苹果, 香蕉) = 准备(标记);
            已审核销售(标记, 苹果, 香蕉);
            // The printer settings are replaced on the app's thread. The print is named after the
            // printer, and the test reads it from the printed folder under that name.
            app.Run(() => global_Set.Instance.printerConfig = new PrinterConfig
            {
                打印机 = new PrintSetting { 打印机名称 = "销售" + 标记 }, 纸型 = "58mm", 表头 = "小店", 是否显示顾客名称 = true, 是否显示付款方式 = true,
            });
            列表("销售出库");
            打开审核单(标记);

            app.Screen.Tap(行("[image liebiao.png]"));
            app.Screen.Answer("打印");
            关闭();

            Assert.Equal("正在打印请稍等...", 最后消息);
            string 票 = File.ReadAllText(Path.Combine(PhonePlatform.DataFolder, "printed", "销售" + 标记 + ".txt"));
            Assert.Contains("顾客：张三" + 标记, 票);
            Assert.Contains("苹果" + 标记, 票);
            Assert.Contains("香蕉" + 标记, 票);
            Assert.Contains("合计：35元", 票);
            Assert.Contains("付款方式：现金", 票);
        }

        [Fact]
        public void An_approved_sale_is_copied_to_a_new_draft_and_reversed_back_to_a_draft_putting_the_goods_money_debt_and_points_back()
        {
            string 标记 = AppFixture.新标记();
            var (苹果, 香蕉) = 准备(标记);
            decimal 现金前 = 现金(), 销售额前 = 今日销售额();
            int id = 已审核销售(标记, 苹果, 香蕉);
            列表("销售出库");

            打开审核单(标记);
            app.Screen.Tap(行("[image liebiao.png]"));
            app.Screen.Answer("复制票");
            app.Screen.Answer("y");
            // The copy is the only draft of this customer, so Single finds it by name. It keeps
            // the 35 total and the same two lines.
            var 草稿 = Biz_所有业务.libOut_查询.Query_草稿单(0, PiaoOut_XiaoShouFangShi.全部, 1, 100).Result_Data.Single(p => p.顾客名称 == "张三" + 标记);
            var 副本 = Biz_所有业务.libOut_查询.Query_一张销售单(草稿.销售票ID).Result_Data;
            Assert.Equal((35m, "草稿"), (副本.piao.销售金额, 副本.piao.票状态));
            Assert.Equal(new[] { (苹果, 3m), (香蕉, 1m) }, 副本.zhang.Select(z => (z.商品ID, z.数量)));

            打开审核单(标记);
            app.Screen.Tap(行("[image liebiao.png]"));
            app.Screen.Answer("反审核");
            app.Screen.Answer("y");
            // 反审核 returns the slip to 草稿 and undoes everything: stock is back to 20, the cash and
            // today's total return to before, and receivable and points drop to 0.
            Assert.Equal("草稿", Biz_所有业务.libOut_查询.Query_一张销售单(id).Result_Data.piao.票状态);
            Assert.Equal((20m, 20m), (库存(苹果), 库存(香蕉)));
            Assert.Equal(现金前, 现金());
            Assert.Equal((0m, 0m), (顾客(标记).应收额, 顾客(标记).积分));
            Assert.Equal(销售额前, 今日销售额());
        }
    
        [Fact]
        public void Picking_past_the_stock_is_refused_while_the_settings_forbid_negative_stock()
        {
            string 标记 = AppFixture.新标记();
            准备(标记);
            // This goods item is never stocked, so picking it is refused at once.
            Assert.True(Biz_所有业务.doc_商品.Save_商品(new Save_Goods { 品名 = "缺货" + 标记, 拼音码 = 标记 + "c", 零售价 = 8, 默认进价 = 4 }).Result_Data);
            新单("销售出库");
            app.Screen.Tap(行("[button] 添加商品"));
            app.Screen.Type(行("[entry 请输入查询的内容]"), 标记);
            app.等到(s => s.Contains("[row] 缺货" + 标记));

            app.Screen.Tap(行("[row] 缺货" + 标记));
            Assert.Equal("没有库存信息", 最后消息);
            app.Screen.Tap(行("[row] 苹果" + 标记));
            // 21 is one past the 20 in stock, so the line is refused and the cart keeps no line.
            app.Screen.Type(行恰("数量:") + 1, "21");
            app.Screen.Tap(行("[button] 保存"));
            Assert.Equal("库存不足，只有20", 最后消息);
            Assert.Contains("[button] 购物车", app.Screen.Show());
            Assert.DoesNotContain("购物车(1)", app.Screen.Show());
            关闭();
            // Two closes leave the goods picker and then the slip, returning to the list page.
            关闭();
            Assert.IsType<PiaoOutView>(app.Run(() => app.Screen.TopPage));
        }

        [Fact]
        public void An_operator_without_the_rights_can_neither_sell_below_cost_nor_reverse_an_approval()
        {
            string 标记 = AppFixture.新标记();
            var (苹果, 香蕉) = 准备(标记);
            已审核销售(标记, 苹果, 香蕉);
            var 店员 = new Operator { 操作员ID = global::Server.Store.新ID(store.操作员, o => o.操作员ID), 姓名 = "店员" + 标记, 是否停用 = "否" };
            lock (store)
            {
                store.操作员密码[店员.操作员ID] = "1";
                // Only the two rights named in the comment are given: no right to sell below cost
                // and none to reverse an approval.
                store.操作员权限[店员.操作员ID] = new[] { 242, 333 }.ToList(); // 销售出库, 单据审核权
                store.操作员.Add(店员);
            }
            列表("销售出库", 店员.姓名, "1");
            app.Screen.Tap(行("[button] 新增"));
            // 苹果 is offered at 5, below its cost of 6, which is what the approval refuses.
            开单(标记, ("苹果" + 标记, "1", "5"));
            app.Screen.Tap(行("[button] 审核"));

            app.等到(s => app.Screen.Messages.Last().StartsWith("没有低于进价销售权"));
            Assert.Equal("没有低于进价销售权,苹果" + 标记 + "的进价低于售价,不允许审核收款!", 最后消息);
            Assert.IsType<EditPiaoOutView>(app.Run(() => app.Screen.TopPage));
            // The approved sale took 3 of the 20, and the refused slip moved nothing, so stock is
            // still 17.
            Assert.Equal(20, 库存(苹果) + 3);

            关闭();
            打开审核单(标记);
            app.Screen.Tap(行("[image liebiao.png]"));
            app.Screen.Answer("反审核");
            Assert.Equal("没有单据反审核权,不能反审核", 最后消息);
            // The refused 反审核 leaves the earlier sale's 15 owed.
            Assert.Equal(15, 顾客(标记).应收额);
            关闭();
        }

        [Fact]
        public void The_collection_page_refuses_a_negative_amount_an_advance_the_customer_lacks_and_a_discount_above_the_total_and_full_debt_collects_nothing()
        {
            string 标记 = AppFixture.新标记();
            准备(标记);
            decimal 现金前 = 现金();
            新单("销售出库");
            开单(标记, ("苹果" + 标记, "3", null), ("香蕉" + 标记, "1", null));
            app.Screen.Tap(行("[button] 审核"));
            app.等到(s => s.Contains("[button] 收款"));

            // The slip is 35. A negative amount is refused first.
            app.Screen.Type(行("收款金额") + 1, "-5");
            app.Screen.Tap(行("[button] 收款"));
            Assert.Equal("收款金额不允许为负数", 最后消息);
            app.Screen.Type(行("收款金额") + 1, "40");
            // A new customer has no advance, so collecting 40 by 预收款 is refused.
            app.Screen.Pick(行("[picker 请选择收款方式]"), "预收款");
            app.Screen.Tap(行("[button] 收款"));
            Assert.Equal("顾客预收款余额不足", 最后消息);
            app.Screen.Pick(行("[picker 请选择收款方式]"), "现金");
            app.Screen.Tap(行("[button] 收款"));
            // Answering n at the confirmation keeps the page open, which shows the change of
            // 40−35=5.
            app.Screen.Answer("n");
            Assert.Equal("5", 下一行("找零"));
            app.Screen.Tap(行("[button] 设置优惠额"));
            // The discount entry is the line just above 取消. A discount of 40 is above the 35 due,
            // so it is rejected.
            app.Screen.Type(行("[button] 取消") - 1, "40");
            app.Screen.Tap(行("[button] 确定"));
            Assert.Contains("优惠额40错误,不能大于应收金额", app.Screen.Show());

            // 全额欠款 sets the amount to 0 and all 35 owed. After approval, the receivable is 35 and
            // cash has not changed.
            app.Screen.Pick(行("[picker 请选择收款方式]"), "全额欠款");
            app.等到(s => s.Contains("[entry ] 0"));
            Assert.Equal(("[entry ] 0", "35"), (下一行("收款金额 "), 下一行("欠款")));
            app.Screen.Tap(行("[button] 收款"));
            app.Screen.Answer("y");
            app.等到(s => s.Contains("(PiaoOutView)"));
            Assert.Equal(35, 顾客(标记).应收额);
            Assert.Equal(现金前, 现金());
        }

        [Fact]
        public void Approval_is_all_or_nothing_and_only_drafts_are_changed_or_deleted()
        {
            string 标记 = AppFixture.新标记();
            var (苹果, 香蕉) = 准备(标记);
            var 编辑 = Biz_所有业务.libOut_编辑;
            var 票 = new SavePiaoOut { 销售方式 = "销售出库", 顾客ID = 顾客(标记).顾客ID, 日期 = DateTime.Today, 操作员 = "管理员", 仓库ID = 1 };
            // 5 apples and 21 bananas: 50+105=155. The 21 bananas exceed the 20 in stock.
            var 帐 = new[] { new SaveZhangOut { 商品ID = 苹果, 仓库ID = 1, 数量 = 5, 卖价 = 10, 进价 = 6 }, new SaveZhangOut { 商品ID = 香蕉, 仓库ID = 1, 数量 = 21, 卖价 = 5, 进价 = 3 } };
            int id = 0;
            编辑.Save_票(票, 帐, Enum_SaveType.退出保存, true, global_Set.Instance.benJiHao, ref id);
            var 收款 = new Sale_ShouKuan { 应收金额 = 155, 收银 = 155, 总金额 = 155, 日期 = DateTime.Today };
            收款.Add_收付款明细(new ShouFuKuan_MingXi { 资产分类ID = 1, 付款方式 = "现金", 金额 = 155 });
            decimal 现金前 = 现金();

            // The shortage refuses the whole approval. The apples do not move, cash stays the same
            // and the slip stays a draft.
            Assert.StartsWith("库存不足：香蕉" + 标记, 编辑.ShenHe_票(id, 收款, global_Set.Instance.benJiHao).ErrorMessage);
            Assert.Equal((20m, 20m, 现金前), (库存(苹果), 库存(香蕉), 现金()));
            Assert.Equal("草稿", Biz_所有业务.libOut_查询.Query_一张销售单(id).Result_Data.piao.票状态);

            // With 1 banana the slip is 55. Setting 销售票ID makes the save overwrite the same draft.
            帐[1].数量 = 1;
            票.销售票ID = id;
            编辑.Save_票(票, 帐, Enum_SaveType.退出保存, false, global_Set.Instance.benJiHao, ref id);
            // The old collection of 155 no longer matches the 55 due, so approval is refused until
            // a matching 55 is given.
            Assert.Equal("应收金额与销售金额不一致", 编辑.ShenHe_票(id, 收款, global_Set.Instance.benJiHao).ErrorMessage);
            收款 = new Sale_ShouKuan { 应收金额 = 55, 收银 = 55, 总金额 = 55, 日期 = DateTime.Today };
            收款.Add_收付款明细(new ShouFuKuan_MingXi { 资产分类ID = 1, 付款方式 = "现金", 金额 = 55 });
            Assert.True(编辑.ShenHe_票(id, 收款, global_Set.Instance.benJiHao).Result_Data);
            Assert.Equal((15m, 19m, 现金前 + 55), (库存(苹果), 库存(香蕉), 现金()));
            // Profit is sales minus cost: 55−(5×6+1×3)=22.
            Assert.Equal(55 - (5 * 6 + 3), Biz_所有业务.libOut_查询.Query_一张销售单(id).Result_Data.piao.利润);

            // Once approved, the slip can be neither approved again, saved nor deleted.
            Assert.Equal("这张票已经审核过了", 编辑.ShenHe_票(id, 收款, global_Set.Instance.benJiHao).ErrorMessage);
            Assert.StartsWith("保存销售票失败！已审核的票不能修改", 编辑.Save_票(票, 帐, Enum_SaveType.退出保存, false, global_Set.Instance.benJiHao, ref id).ErrorMessage);
            Assert.Equal("已审核的票不能删除", 编辑.Delete_票(id).ErrorMessage);
        }
    
        [Fact]
        public void The_price_offered_follows_the_customer_type_the_goods_discount_the_settings_and_the_last_sale()
        {
            string 标记 = AppFixture.新标记();
            var (苹果, 香蕉) = 准备(标记);
            var 查询 = Biz_所有业务.libOut_查询;
            var 设置 = store.系统设置;
            int 张三 = 顾客(标记).顾客ID;
            lock (store)
            {
                // The member type has a discount of 90, so 苹果 at 10 is offered at 9. 香蕉's own
                // discount of 80 wins by default, so 香蕉 at 5 is offered at 4.
                var 类型 = new CustomerType { 顾客类型ID = global::Server.Store.新ID(store.顾客类型, t => t.顾客类型ID), 类型名称 = "会员" + 标记, 折扣 = 90 };
                store.顾客类型.Add(类型);
                store.顾客.Single(c => c.顾客ID == 张三).顾客类型ID = 类型.顾客类型ID;
                store.商品.Single(g => g.商品ID == 香蕉).商品折扣 = 80;
            }
            Assert.Equal((9m, 4m), (查询.Query_售价(false, 张三, 苹果).Result_Data, 查询.Query_售价(false, 张三, 香蕉).Result_Data));
            // There is no history price before the first sale. After it, the price the customer
            // last paid, 10, is returned.
            Assert.Null(查询.get_历史价(苹果, 张三).Result_Data);

            已审核销售(标记, 苹果, 香蕉);
            Assert.Equal(10, 查询.get_历史价(苹果, 张三).Result_Data.购买价格);
            // With true, the last sale's price of 10 is offered instead of the discounted 9.
            Assert.Equal(10, 查询.Query_售价(true, 张三, 苹果).Result_Data);
            try
            {
                lock (store) 设置.单品折扣与会员折扣 = "会员折扣优先";
                // With member discount first, 香蕉 becomes 5×0.9=4.5.
                Assert.Equal(4.5m, 查询.Query_售价(false, 张三, 香蕉).Result_Data);
                lock (store) 设置.售价方案 = "选定价格";
                lock (store) store.顾客.Single(c => c.顾客ID == 张三).选定价格 = "参考售价";
                lock (store) store.商品.Single(g => g.商品ID == 苹果).参考售价 = 8.5m;
                // Under 选定价格, a customer set to 参考售价 is offered the goods' 参考售价 of 8.5.
                Assert.Equal(8.5m, 查询.Query_售价(false, 张三, 苹果).Result_Data);
            }
            finally
            {
                // The store settings are shared by every test, so both are restored even when an
                // assertion fails.
                lock (store) { 设置.单品折扣与会员折扣 = "单商品折扣优先"; 设置.售价方案 = "折扣计算"; }
            }
        }
    
        [Fact]
        public void A_line_added_by_serial_number_is_one_piece_of_the_goods_a_purchase_brought_in_under_it()
        {
            string 标记 = AppFixture.新标记();
            var (苹果, _) = 准备(标记);
            var 采购 = new SavePiaoIn { 供应商ID = 1, 入库方式 = "采购入库", 仓库ID = 1, 日期 = DateTime.Today, 操作员 = "管理员", 品种数 = 1, 入库金额 = 12 };
            // Two pieces come in under one batch with serials A and S. Selling by S must take
            // exactly one piece of that batch.
            var 帐 = new[] { new SaveZhangIn { 商品ID = 苹果, 数量 = 2, 进价 = 6, 金额 = 12, 批号 = "B" + 标记, 序列号 = "A" + 标记 + ",S" + 标记 } };
            int 采购ID = 0;
            Biz_所有业务.libIn_编辑.Save_票(采购, 帐, Enum_SaveType.退出, true, global_Set.Instance.benJiHao, ref 采购ID);
            var 付款 = new Buy_ShouFuKuan { 日期 = DateTime.Today };
            var 全额欠款 = Biz_所有业务.finance_资金管理.Query_付款方式(FuKuanType.支出, 1).Result_Data.Single(z => z.名称 == "全额欠款");
            付款.Add_收付款明细(new ShouFuKuan_MingXi { 资产分类ID = 全额欠款.资产分类ID, 付款方式 = 全额欠款.名称 });
            Assert.True(Biz_所有业务.libIn_编辑.ShenHe_票(采购ID, 付款, global_Set.Instance.benJiHao).Result_Data);
            新单("销售出库");
            app.Screen.Tap(行("顾客名称"));
            app.Screen.Type(行("[entry 请输入查询的内容]"), 标记);
            app.Screen.Tap(行("[row] 张三" + 标记));

            app.Screen.Tap(行("[button] 序列号添加"));
            app.Screen.Type(行("[entry 输入序列号进行查询]"), "S" + 标记);
            // The serial search lists the batch and warehouse holding it. Choosing that row adds
            // one unit at the offered price of 10.
            app.Screen.Tap(行("[row] B" + 标记 + " 默认仓库"));
            Assert.Contains("[row] 苹果" + 标记 + " () () 售价:10 *1 (个) =10元", app.Screen.Show());
            // Closing saves the draft, so its line can be read back with quantity 1, serial S and
            // the purchase's batch.
            关闭();

            var 草稿 = Biz_所有业务.libOut_查询.Query_草稿单(0, PiaoOut_XiaoShouFangShi.全部, 1, 100).Result_Data.Single(p => p.顾客名称 == "张三" + 标记);
            var 帐行 = Biz_所有业务.libOut_查询.Query_一张销售单(草稿.销售票ID).Result_Data.zhang.Single();
            Assert.Equal((苹果, 1m, "S" + 标记, "B" + 标记), (帐行.商品ID, 帐行.数量, 帐行.序列号, 帐行.批号));
        }
    }
}
