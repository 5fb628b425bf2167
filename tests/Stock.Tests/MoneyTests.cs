/*
 * Exercises the money pages reached from the 开单 tab and checks each amount on screen against the
 * app's own finance queries, and for debts against the customer and supplier queries as well.
 * Setup goes through the business layer where it can, and writes into app.Server.Store under a
 * lock for suppliers, stock and operators. 欠款的供应商 and 欠款的顾客 each make a fresh counterpart with one
 * approved slip left wholly owed, which the 应付, 应收 and voiding tests then pay down. The screen
 * reads use 标签后 and 值, which both expect each screen line to end with ". " followed by its text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Business;
using Frame;
using Xamarin.Forms;
using Xunit;

namespace Stock.Tests
{
    /// <summary>
    /// Money, from the 开单 tab's 财务 tiles: 资金管理 (balances, flows, voiding), 记收入/记支出 and
    /// 记流转, 应付管理, 预收管理; checked through the app's own money queries.
    /// </summary>
    [Collection("app")]
    public class MoneyTests
    {
        readonly AppFixture app;
        public MoneyTests(AppFixture app) { this.app = app; }

        /// <summary>
        /// The server's store; every write to it here is done inside lock(store).
        /// </summary>
        global::Server.Store store => app.Server.Store;
        int 行(string 文字) => app.行(文字);
        void 点(string 文字) => app.Screen.Tap(行(文字));

        /// <summary>The line after the one that reads just this label.</summary>
        int 标签后(string 标签)
        {
            app.Screen.Show();
            return app.Screen.Lines.ToList().FindIndex(l => l.EndsWith(". " + 标签)) + 2;
        }

        /// <summary>What the line after the label reads.</summary>
        string 值(string 标签)
        {
            // The wait ends once a line ends with the label followed by a line break, so the label
            // closes its line. The screen text is then split into lines.
            var lines = app.等到(s => s.Contains(". " + 标签 + Environment.NewLine)).Split(Environment.NewLine);
            // The value is the next line cut after its first ". ", so "7. [entry ] -30" gives
            // "[entry ] -30". Splitting with a count of 2 keeps any later ". " inside the value.
            return lines[Array.FindIndex(lines, l => l.EndsWith(". " + 标签)) + 1].Split(". ", 2)[1];
        }

        static IList<FinanceZiChan> 账户() => Biz_所有业务.finance_资金管理.Query_资产分类().Result_Data;
        /// <summary>
        /// Single: the name must belong to exactly one account, or this throws.
        /// </summary>
        static decimal 余额(string 名称) => 账户().Single(z => z.名称 == 名称).金额;

        /// <summary>Signed in, the 开单 tab's tile opens its page.</summary>
        void 打开(string 磁贴, string 操作员 = "管理员", string 密码 = global::Server.Store.管理员密码)
        {
            app.登录(操作员, 密码);
            // The tab bar must be drawn before 开单 is tapped.
            app.等到(s => s.Contains("[tab] 开单"));
            点("[tab] 开单");
            点("[tile] " + 磁贴);
        }

        /// <summary>A list page's search panel (the title bar's 查询 image): the name, then 查询.</summary>
        void 搜索(string 标签, string 名称)
        {
            // Opens the search panel from the title bar, types into the field below the label and
            // runs the query.
            点("[image whitequery.png]");
            app.Screen.Type(标签后(标签), 名称);
            点("[button] 查询");
        }

        string 新账户()
        {
            string 名称 = "银行" + AppFixture.新标记();
            // A fresh account with no flows, so its balance is exactly what the test moves into
            // it.
            Assert.True(Biz_所有业务.finance_资金管理.Save_资产分类(new FinanceZiChan { 名称 = 名称 }).Result_Data);
            return 名称;
        }

        JingYingFenLei 新分类(string 收入或支出)
        {
            string 名称 = 收入或支出 + AppFixture.新标记();
            Assert.True(Biz_所有业务.finance_资金管理.Save_经营分类(new JingYingFenLei { 名称 = 名称, 收入或支出 = 收入或支出 }).Result_Data);
            // "支出" selects the expense list and any other text selects the income list. The saved
            // category is read back for its 经营分类ID.
            return Biz_所有业务.finance_资金管理.Query_经营分类(收入或支出 == "支出" ? JingYingFenLeiType.支出 : JingYingFenLeiType.收入).Result_Data.Single(f => f.名称 == 名称);
        }

        /// <summary>Today's flows, voided ones or the others.</summary>
        static IList<ZiJinLiuShui> 流水(bool 作废 = false) =>
            Biz_所有业务.finance_资金管理.Query_资金流水(DateTime.Today, DateTime.Today, 0, 1, 0, 作废).Result_Data;

        /// <summary>A long press on the flow's row in 资金管理's 流水 list and its 作废 menu item.</summary>
        void 长按作废(string 备注)
        {
            app.Run(() =>
            {
                var list = app.Screen.TopPage.FindByName<ListView>("ListView_资金流水");
                // Cells are matched by the flow's 备注, which each test makes unique with a mark.
                // Activating 作废 raises the prompt that the tests answer.
                var cell = list.TemplatedItems.Cast<Cell>().First(c => ((ZiJinLiuShui)c.BindingContext).备注 == 备注);
                ((IMenuItemController)cell.ContextActions.First(m => m.Text == "作废")).Activate();
            });
        }

        /// <summary>A supplier of its own with an approved purchase of 金额 left all owed (全额欠款).</summary>
        SupplierChoose 欠款的供应商(decimal 金额)
        {
            string 标记 = AppFixture.新标记();
            var 供应商 = new SupplierChoose { 名称 = "供应商" + 标记, 联系人 = "王" + 标记 };
            Assert.True(Biz_所有业务.doc_商品.Save_商品(new Save_Goods { 品名 = "货" + 标记, 拼音码 = 标记, 默认进价 = 1, 零售价 = 2, 分类编号 = "001" }).Result_Data);
            // The supplier is added straight to the store, with an ID from Store.新ID taken and
            // added under the same lock.
            lock (store)
            {
                供应商.供应商ID = global::Server.Store.新ID(store.供应商, p => p.供应商ID);
                store.供应商.Add(供应商);
            }
            int 商品ID = store.商品.Single(g => g.拼音码 == 标记).商品ID, id = 0;
            var 票 = new SavePiaoIn { 供应商ID = 供应商.供应商ID, 入库方式 = "采购入库", 仓库ID = 1, 日期 = DateTime.Today, 操作员 = "管理员", 品种数 = 1, 入库金额 = 金额 };
            // One line of 金额 units at a price of 1, so the slip totals 金额: 40 gives 40 units worth
            // 40.
            var 帐 = new[] { new SaveZhangIn { 商品ID = 商品ID, 数量 = 金额, 进价 = 1, 金额 = 金额 } };
            // An empty ErrorMessage means the slip saved, and id comes back through ref for the
            // approval.
            Assert.Equal("", Biz_所有业务.libIn_编辑.Save_票(票, 帐, Enum_SaveType.退出, true, global_Set.Instance.benJiHao, ref id).ErrorMessage);
            var 付款 = new Buy_ShouFuKuan { 日期 = DateTime.Today };
            // A single payment detail marked 全额欠款, so on approval the whole 金额 stays owed.
            付款.Add_收付款明细(new ShouFuKuan_MingXi { 资产分类ID = -1, 付款方式 = "全额欠款" });
            // Approval makes the debt count toward the supplier's 应付额.
            Assert.True(Biz_所有业务.libIn_编辑.ShenHe_票(id, 付款, global_Set.Instance.benJiHao).Result_Data);
            return 供应商;
        }

        /// <summary>A customer of its own owing an approved sale of 金额 (one goods item at 1, from stock put in for it), nothing collected.</summary>
        CustomerQuery 欠款的顾客(decimal 金额)
        {
            string 标记 = AppFixture.新标记();
            Assert.True(Biz_所有业务.doc_顾客.Save_顾客(new Customer { 顾客名称 = "顾客" + 标记, 联系人 = "张" + 标记, 顾客类型ID = 1, 分类编号 = "001" }).Result_Data);
            Assert.True(Biz_所有业务.doc_商品.Save_商品(new Save_Goods { 品名 = "货" + 标记, 拼音码 = 标记, 默认进价 = 1, 零售价 = 1, 分类编号 = "001" }).Result_Data);
            int 商品ID = store.商品.Single(g => g.拼音码 == 标记).商品ID, id = 0;
            // Ledger.入库 first puts 金额 units of the goods into stock, under the store lock, so the
            // sale has something to ship.
            lock (store) global::Server.Ledger.入库(store, 商品ID, 1, 0, "", null, 金额, 1);
            // The customer is read back by name for its 顾客ID.
            var 顾客 = Biz_所有业务.doc_顾客.Query_顾客查询("顾客" + 标记, 1, 20, false, "", false, 0, "", 0, 0).Result_Data.Single();
            var 票 = new SavePiaoOut { 销售方式 = "销售出库", 顾客ID = 顾客.顾客ID, 日期 = DateTime.Today, 操作员 = "管理员", 仓库ID = 1 };
            var 帐 = new List<SaveZhangOut> { new SaveZhangOut { 商品ID = 商品ID, 仓库ID = 1, 数量 = 金额, 卖价 = 1, 进价 = 1, 销售金额 = 金额 } };
            Assert.Equal("", Biz_所有业务.libOut_编辑.Save_票(票, 帐, Enum_SaveType.退出保存, true, global_Set.Instance.benJiHao, ref id).ErrorMessage);
            // 欠款额 equals 应收金额, so approval collects nothing and the whole sale stays owed.
            var 收款 = new Sale_ShouKuan { 应收金额 = 金额, 欠款额 = 金额, 日期 = DateTime.Today };
            Assert.Equal("", Biz_所有业务.libOut_编辑.ShenHe_票(id, 收款, global_Set.Instance.benJiHao).ErrorMessage);
            return 顾客;
        }

        static decimal 应收额(CustomerQuery 顾客) => Biz_所有业务.doc_顾客.Query_顾客查询(顾客.顾客名称, 1, 20, false, "", false, 0, "", 0, 0).Result_Data.Single().应收额;

        static decimal 应付额(SupplierChoose 供应商) => Biz_所有业务.doc_供应商.Query_开单选择供应商(供应商.名称).Result_Data.Single().应付额;

        /// <summary>应付管理 › the supplier › its slips (应付票管理).</summary>
        YingFu_PiaoManagerViewModel 应付票(SupplierChoose 供应商)
        {
            打开("应付管理");
            搜索("供应商", 供应商.名称);
            点("[row] " + 供应商.名称);
            // The wait lasts until the title names YingFu_PiaoManagerView, so the view model read
            // next belongs to that page.
            app.等到(s => s.Contains("(YingFu_PiaoManagerView)"));
            return (YingFu_PiaoManagerViewModel)app.Run(() => app.Screen.TopPage.BindingContext);
        }

        [Fact]
        public void An_expense_of_30_from_记支出_lowers_the_cash_shown_in_资金管理()
        {
            // A fresh expense category, so its flow can be found by its name.
            var 分类 = 新分类("支出");
            decimal 现金 = 余额("现金");
            打开("记支出");
            Assert.StartsWith("==== 请选择支出项 (JingYingFenLeiListView)", app.Screen.Show());
            点("[row] " + 分类.名称);
            // Choosing a category opens the entry page with its name and the 现金 account already
            // filled in.
            Assert.Equal("[entry ] " + 分类.名称, 值("名称"));
            Assert.Equal("[picker ] 现金", 值("支出"));
            app.Screen.Type(标签后("金额"), "30");
            // The typed 30 shows as -30, because the page keeps an expense as a negative amount,
            // while the flow query below reports 30 under 支出.
            Assert.Equal("[entry ] -30", 值("金额"));
            app.Screen.Type(标签后("备注"), "房租");
            点("[button] 确定");

            Assert.Equal("已记支出", app.Screen.Messages.Last());
            Assert.Equal(现金 - 30, 余额("现金"));
            Assert.Contains(流水(), f => f.经营分类 == 分类.名称 && f.金额 == 30 && f.收入或支出 == "支出" && f.备注 == "房租");
            // Back leaves the entry page for the tiles, so 资金管理 can be opened.
            app.Screen.Back();
            点("[tile] 资金管理");
            // The page shows balances through "0.##", so 970.50 becomes 970.5.
            Assert.Equal((现金 - 30).ToString("0.##"), 值("现金"));
        }

        [Fact]
        public void A_transfer_of_50_from_cash_to_a_bank_account_moves_both_balances()
        {
            string 银行 = 新账户();
            // 银行合计 is the bank total from Query_资金概述, which the 银行 line on 资金管理 shows.
            decimal 现金 = 余额("现金"), 银行合计 = Biz_所有业务.finance_资金管理.Query_资金概述().Result_Data.银行;
            打开("资金管理");
            点("[tile] 记流转");
            // The transfer page starts from 现金.
            Assert.Equal("[picker ] 现金", 值("从"));
            app.Screen.Pick(标签后("到"), 银行);
            app.Screen.Type(标签后("金额"), "50");
            点("[button] 保存");

            // Saving returns to 资金管理, where cash falls by 50 and the bank total rises by 50.
            Assert.Equal((现金 - 50).ToString("0.##"), 值("现金"));
            Assert.Equal((银行合计 + 50).ToString("0.##"), 值("银行"));
            Assert.Equal(50m, 余额(银行));
            Assert.Equal(现金 - 50, 余额("现金"));
        }

        [Fact]
        public void Voiding_an_expense_in_资金管理_puts_the_cash_back_and_lists_it_under_显示作废项()
        {
            var 分类 = 新分类("支出");
            string 备注 = AppFixture.新标记();
            decimal 现金 = 余额("现金");
            // An expense of 30 is booked straight through the business layer, and the row below
            // shows it against 现金 with 金额 30.
            Assert.True(Biz_所有业务.finance_资金管理.Save_收入支出(分类.经营分类ID, 1, -30, DateTime.Today, "", 备注).Result_Data);
            打开("资金管理");
            点("[button] 流水");
            Assert.Contains("[row] " + 分类.名称 + " 金额:30 资产分类:现金 收入或支出:支出 备注:" + 备注, app.Screen.Show());

            // The flow is voided from its row's long-press menu, and the prompt is then confirmed.
            长按作废(备注);
            app.Screen.Answer("y");

            Assert.Equal("已作废!", app.Screen.Messages.Last());
            Assert.DoesNotContain(备注, app.Screen.Show());
            // Voiding restores the cash balance read before the expense was booked.
            Assert.Equal(现金, 余额("现金"));
            // The 显示作废项 check box brings voided flows back into the list.
            点("[check  ]");
            Assert.Contains("[row] " + 分类.名称 + " 金额:30", app.Screen.Show());
            Assert.Contains(流水(true), f => f.备注 == 备注);
        }

        [Fact]
        public void Voiding_without_财务记录作废权_is_refused_and_the_flow_stands()
        {
            var 分类 = 新分类("收入");
            string 备注 = AppFixture.新标记();
            Assert.True(Biz_所有业务.finance_资金管理.Save_收入支出(分类.经营分类ID, 1, 20, DateTime.Today, "", 备注).Result_Data);
            var 出纳 = new Operator { 姓名 = "出纳" + AppFixture.新标记(), 是否停用 = "否" };
            lock (store)
            {
                出纳.操作员ID = global::Server.Store.新ID(store.操作员, o => o.操作员ID);
                // The password "1" goes into the store's own map, keyed by the new operator's ID.
                store.操作员密码[出纳.操作员ID] = "1";
                store.操作员权限[出纳.操作员ID] = new List<int> { 246 }; // 资金管理, and no 财务记录作废权
                store.操作员.Add(出纳);
            }
            // Signs in as that operator, not as 管理员.
            打开("资金管理", 出纳.姓名, "1");
            点("[button] 流水");
            长按作废(备注);
            app.Screen.Answer("y");

            // The void is refused on permission, and the flow is still among today's flows that
            // are not voided.
            Assert.Equal("没有财务纪录作废权！", app.Screen.Messages.Last());
            Assert.Contains(流水(), f => f.备注 == 备注);
        }

        [Fact]
        public void 应付管理_pays_part_of_a_purchase_slip_with_a_discount_and_the_rest_stays_owed()
        {
            var 供应商 = 欠款的供应商(40);
            decimal 现金 = 余额("现金");
            应付票(供应商);
            // The slip row starts unchecked and dated today, with 40 owed and nothing paid.
            Assert.Contains("[row] ☐ 日期:" + DateTime.Today.ToString("yyyy-MM-dd"), app.Screen.Show());
            Assert.Contains("付款额:0 欠款额:40 优惠额:0 入库金额:40", app.Screen.Show());
            点("[check  ]");
            点("[button] 付款");
            app.等到(s => s.Contains("(YingFu_ShouKuanView)"));
            // 行 is 1-based, so indexing Lines with it gives the line after 应付金额; the text after ".
            // " is the amount.
            Assert.Equal("40", app.Screen.Lines[行("应付金额")].Split(". ")[1]);
            // The two entries below the 付款额/优惠额 label line take 25 paid and 5 off.
            app.Screen.Type(行("付款额： 优惠额：") + 1, "25");
            app.Screen.Type(行("付款额： 优惠额：") + 2, "5");
            // The remainder is 40 − 25 − 5 = 10.
            Assert.Equal(("25", "5", "10"), (值("付款金额"), 值("优惠金额"), 值("剩余应付")));
            点("[button] 付款");
            app.Screen.Answer("y");

            // After the payment is confirmed, the slip page is back on top with the new figures.
            Assert.StartsWith("==== 应付票管理 (YingFu_PiaoManagerView)", app.Screen.Show());
            Assert.Contains("付款额:25 欠款额:10 优惠额:5 入库金额:40", app.Screen.Show());
            Assert.Equal(10m, 应付额(供应商));
            Assert.Equal(现金 - 25, 余额("现金"));
            app.Screen.Tap(行("[image fanhui.png]"));
            // Back on the supplier list, its 应付额 reads 10.
            Assert.Contains(供应商.名称 + " 供应商分类： 联系电话： 应付额：10", app.Screen.Show());
        }

        [Fact]
        public void 应收管理_collects_part_of_a_customers_open_sale_with_a_discount_and_the_rest_stays_owed()
        {
            var 顾客 = 欠款的顾客(35);
            decimal 现金 = 余额("现金");
            打开("应收管理");
            搜索("顾客", 顾客.顾客名称);
            点("[row] " + 顾客.顾客名称);
            app.等到(s => s.Contains("(YingShou_PiaoManagerView)"));
            Assert.Contains("联系人：" + 顾客.联系人, app.Screen.Show());
            // 35 was sold and is owed, with nothing collected yet.
            Assert.Contains("销售金额:35 收款额:0 欠款额:35 优惠额:0", app.Screen.Show());
            点("[check  ]");
            Assert.Contains("[row] ☑", app.Screen.Show());
            点("[button] 收款");
            app.等到(s => s.Contains("(YingShou_ShouKuanView)"));
            Assert.Equal("35", 值("应收金额"));
            app.Screen.Type(行("收款额： 优惠额：") + 1, "20");
            app.Screen.Type(行("收款额： 优惠额：") + 2, "5");
            // 35 − 20 − 5 leaves 10 to collect.
            Assert.Equal(("20", "5", "10"), (值("收款金额"), 值("优惠金额"), 值("剩余应收")));
            点("[button] 收款");
            app.Screen.Answer("y");

            Assert.StartsWith("==== 应收票管理 (YingShou_PiaoManagerView)", app.Screen.Show());
            Assert.Contains("销售金额:35 收款额:20 欠款额:10 优惠额:5", app.Screen.Show());
            Assert.Equal(10m, 应收额(顾客));
            // Cash rises by the 20 collected and not by the 5 discount.
            Assert.Equal(现金 + 20, 余额("现金"));
            app.Screen.Tap(行("[image fanhui.png]"));
            Assert.Contains(顾客.顾客名称 + " 条码： 联系电话： 应收额：10", app.Screen.Show());
            // Once the collection is done, the store holds no 忙状态 entry for this customer under
            // 顾客供应商.
            lock (store) Assert.DoesNotContain(store.忙状态.Keys, k => k.组 == "顾客供应商" && k.ID == 顾客.顾客ID);
        }

        [Fact]
        public void 预收管理_records_an_advance_that_raises_the_customers_预收款_and_the_account()
        {
            string 顾客 = "顾客" + AppFixture.新标记();
            Assert.True(Biz_所有业务.doc_顾客.Save_顾客(new Customer { 顾客名称 = 顾客, 顾客类型ID = 1, 分类编号 = "001" }).Result_Data);
            string 银行 = 新账户();
            打开("预收管理");
            搜索("顾客", 顾客);
            点("[row] " + 顾客);
            app.等到(s => s.Contains("(YuShou_ShouKuanView)"));
            // The account picker that shows 现金 is switched to the new account.
            app.Screen.Pick(行("[picker ] 现金"), 银行);
            app.Screen.Type(标签后("收款金额:"), "100");
            点("[button] 收款");
            app.Screen.Answer("y");

            // The advance shows as 预收款 100, while 应收额 stays 0.
            Assert.Contains("[row] " + 顾客 + " 条码： 联系电话： 应收额：0 预收款：100", app.Screen.Show());
            Assert.Equal(100m, 余额(银行));
            int 顾客ID = store.顾客.Single(c => c.顾客名称 == 顾客).顾客ID;
            Assert.Equal(100m, Biz_所有业务.doc_顾客.Query_顾客(顾客ID).Result_Data.customer.预收款);
            lock (store) Assert.DoesNotContain(store.忙状态.Keys, k => k.组 == "顾客供应商" && k.ID == 顾客ID);
        }

        [Fact]
        public void The_payment_pages_refuse_no_slip_picked_paying_over_the_debt_and_a_zero_advance()
        {
            var 供应商 = 欠款的供应商(40);
            var vm = 应付票(供应商);
            点("[button] 付款");
            // Paying with no slip checked is refused.
            Assert.Equal("请选择要付款的票", app.Screen.Messages.Last());
            // The slip is checked on the view model directly.
            app.Run(() => vm.piaoOuts.Single().is选中 = true);
            点("[button] 付款");
            var 付款 = (YingFu_ShouKuanViewModel)app.Run(() => app.Screen.TopPage.BindingContext);
            // 付款额 is set above the 40 owed, and refreshHeJi recomputes the totals as typing would.
            app.Run(() => { 付款.piaoIns.Single().付款额 = 41; 付款.refreshHeJi(); });
            点("[button] 付款");
            app.Screen.Answer("y");
            // The refusal names the slip and the 40 owed, and 应付额 is left unchanged.
            Assert.StartsWith("票", app.Screen.Messages.Last());
            Assert.EndsWith("的付款额与优惠额超过欠款额40", app.Screen.Messages.Last());
            Assert.Equal(40m, 应付额(供应商));

            string 顾客 = "顾客" + AppFixture.新标记();
            Assert.True(Biz_所有业务.doc_顾客.Save_顾客(new Customer { 顾客名称 = 顾客, 顾客类型ID = 1, 分类编号 = "001" }).Result_Data);
            打开("预收管理");
            搜索("顾客", 顾客);
            点("[row] " + 顾客);
            点("[button] 收款");
            // An advance of zero is refused.
            Assert.Equal("收款金额不能为零", app.Screen.Messages.Last());
        }

        [Fact]
        public void Voiding_a_payments_or_a_collections_flow_puts_the_slips_debt_back_and_voiding_one_side_of_a_transfer_voids_both()
        {
            var 供应商 = 欠款的供应商(40);
            var 票 = Biz_所有业务.libIn_查询.Query_欠款单(供应商.供应商ID).Result_Data.Single();
            string 备注 = AppFixture.新标记();
            var 付款 = new 审核收付款
            {
                顾客或供应商ID = 供应商.供应商ID, 资产分类ID = 1, 金额 = 30, 优惠额 = 5, 日期 = DateTime.Today, 备注 = 备注,
                票付款明细 = new[] { new 单票付款信息 { 票ID = 票.入库票ID, 付款额 = 30, 优惠额 = 5 } },
            };
            // Paying 30 with 5 off against 40 leaves 5 owed, both on the slip and on the supplier.
            Assert.True(Biz_所有业务.finance_应收应付.供应商应付_审核(1, 付款).Result_Data);
            var 余下 = Biz_所有业务.libIn_查询.Query_欠款单(供应商.供应商ID).Result_Data.Single();
            Assert.Equal((30m, 5m, 5m), (余下.付款额, 余下.优惠额, 余下.欠款额));
            Assert.Equal(5m, 应付额(供应商));

            // Voiding the payment's flow, found by its 备注, puts the slip back to 40 owed with no
            // payment or discount.
            Assert.True(Biz_所有业务.finance_资金管理.Cancel_流水作废(流水().Single(f => f.备注 == 备注).费用记录ID).Result_Data);
            var 复原 = Biz_所有业务.libIn_查询.Query_欠款单(供应商.供应商ID).Result_Data.Single();
            Assert.Equal((0m, 0m, 40m), (复原.付款额, 复原.优惠额, 复原.欠款额));
            Assert.Equal(40m, 应付额(供应商));

            var 顾客 = 欠款的顾客(35);
            var 销售 = Biz_所有业务.libOut_查询.Query_欠款单(顾客.顾客ID).Result_Data.Single();
            Assert.True(Biz_所有业务.finance_应收应付.顾客应收_审核(1, new 审核收付款
            {
                顾客或供应商ID = 顾客.顾客ID, 资产分类ID = 1, 金额 = 35, 日期 = DateTime.Today, 备注 = 备注 + "收",
                票付款明细 = new[] { new 单票付款信息 { 票ID = 销售.销售票ID, 付款额 = 35 } },
            }).Result_Data);
            // Paid in full, the sale drops out of the open slips.
            Assert.Empty(Biz_所有业务.libOut_查询.Query_欠款单(顾客.顾客ID).Result_Data);
            Assert.True(Biz_所有业务.finance_资金管理.Cancel_流水作废(流水().Single(f => f.备注 == 备注 + "收").费用记录ID).Result_Data);
            // Voiding brings the sale back with 35 owed again.
            销售 = Biz_所有业务.libOut_查询.Query_欠款单(顾客.顾客ID).Result_Data.Single();
            Assert.Equal((0m, 35m, 35m), (销售.收款额, 销售.欠款额, 应收额(顾客)));

            string 银行 = 新账户();
            decimal 现金 = 余额("现金");
            // A transfer of 50 from account 1 to the new bank, which takes 50 off the cash
            // balance.
            Assert.True(Biz_所有业务.finance_资金管理.Save_资金流转(1, 账户().Single(z => z.名称 == 银行).资产分类ID, 50, DateTime.Today, "", 备注).Result_Data);
            Assert.Equal(现金 - 50, 余额("现金"));
            // Only the bank side is voided, picked out by its 资产分类.
            Assert.True(Biz_所有业务.finance_资金管理.Cancel_流水作废(流水().First(f => f.备注 == 备注 && f.资产分类 == 银行).费用记录ID).Result_Data);
            // Both balances return: cash to its earlier figure and the bank to 0.
            Assert.Equal((现金, 0m), (余额("现金"), 余额(银行)));
            // Two voided 资金流转 flows carry the 备注: the transfer is booked as two flows, and both
            // were voided together.
            Assert.Equal(2, 流水(true).Count(f => f.备注 == 备注 && f.经营分类 == "资金流转"));
        }
    }
}
