/*
 * Drives the phone app through its text screen (app.Screen with Show, Tap, Type, Pick, Answer and
 * Messages) to test the 设置 tab, then checks results on screen, in Server.Store or through Biz
 * queries. Screen actions address 1-based line numbers that 行, 行是 and 旁行 find in the rendered
 * text, so each step first looks up a label and then taps an offset from it. Tests that change
 * shared state restore it in finally and sign in again, because the whole "app" collection shares
 * one fixture. That state includes the store's 系统设置, global_Set.Instance fields and
 * ShouYe_MenubuttonRightIDS. 准备销售 puts in the goods, stock and customer for a sale, and 销售 then
 * drives that sale through the screens.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Business;
using Frame;
using Phone;
using Xunit;

namespace Stock.Tests
{
    /// <summary>
    /// The 设置 tab: operators and their rights, the password, 系统设置 (and its effect on a sale), 打印设置
    /// (the printer a sales receipt goes to), 更多功能 (the home tiles' choice).
    /// </summary>
    [Collection("app")]
    public class SettingsTests
    {
        /// <summary>
        /// The shared fixture that owns the screen, the server and the sign-in helpers.
        /// </summary>
        readonly AppFixture app;
        public SettingsTests(AppFixture app) { this.app = app; }

        static string 新标记() => AppFixture.新标记();
        string 等到(Func<string, bool> 条件) => app.等到(条件);
        int 行(string 文字) => app.行(文字);
        void 点(string 文字) => app.Screen.Tap(行(文字));

        /// <summary>The number of the line that is exactly this text.</summary>
        int 行是(string 文字)
        {
            // Show is called first so that Lines holds the screen as it is now.
            app.Screen.Show();
            // Lines read "N. text", so matching the ". " + text ending skips lines where the text
            // is only part of a longer label. FindIndex gives -1 when nothing matches, so the
            // result is a 1-based line number, or 0 when there is no match.
            return app.Screen.Lines.ToList().FindIndex(l => l.EndsWith(". " + 文字)) + 1;
        }

        /// <summary>The line next to the one that holds the text (1: after it, -1: before it).</summary>
        string 旁行(string 文字, int 偏 = 1)
        {
            int n = 行(文字);
            return app.Screen.Lines[n - 1 + 偏];
        }

        /// <summary>
        /// Returns the tile captions in screen order, taking the text after "[tile] " (7
        /// characters). For example, "3. [tile] 销售出库" gives 销售出库.
        /// </summary>
        List<string> 格子() => app.Screen.Show().Split('\n').Where(l => l.Contains("[tile] ")).Select(l => l.Substring(l.IndexOf("[tile] ") + 7)).ToList();

        /// <summary>Signs in and opens a button of the 设置 tab.</summary>
        void 打开设置(string 按钮, string 操作员 = "管理员", string 密码 = global::Server.Store.管理员密码)
        {
            app.登录(操作员, 密码);
            // Waits until a home tile is shown, so that the tab bar is there before it is tapped.
            等到(s => s.Contains("[tile]"));
            点("[tab] 设置");
            点(按钮);
        }

        /// <summary>
        /// Adds an operator straight into the store, without the UI. It is locked on the store like
        /// the other direct store writes here. The ID comes from Store.新ID over the existing
        /// operators, the password and rights are keyed by that ID, and 是否停用 is "否".
        /// </summary>
        Operator 新操作员(string 密码, params int[] 权限)
        {
            var store = app.Server.Store;
            lock (store)
            {
                var op = new Operator { 操作员ID = global::Server.Store.新ID(store.操作员, o => o.操作员ID), 姓名 = "操作员" + 新标记(), 性别 = "", 备注 = "", 头像图片 = "", 是否停用 = "否" };
                store.操作员密码[op.操作员ID] = 密码;
                store.操作员权限[op.操作员ID] = 权限.ToList();
                store.操作员.Add(op);
                return op;
            }
        }

        /// <summary>
        /// Reads an operator's rights through Biz and sorts them ascending, so the asserts don't
        /// depend on the server's order.
        /// </summary>
        static List<int> 权限(string 姓名)
        {
            var op = Biz_所有业务.sys_操作员.Query_操作员().Result_Data.Single(o => o.姓名 == 姓名);
            return Biz_所有业务.sys_操作员.Query_操作员权限(op.操作员ID).Result_Data.Select(r => r.ServiceRightID).OrderBy(i => i).ToList();
        }

        [Fact]
        public void A_new_operator_given_only_sales_rights_signs_in_to_only_the_tiles_those_rights_allow()
        {
            // Empties ShouYe_MenubuttonRightIDS, so that no earlier tile choice shapes the home
            // page this test checks.
            app.Run(() => Biz_操作员和权限.Instance.ShouYe_MenubuttonRightIDS = "");
            string 姓名 = "店员" + 新标记();
            打开设置("操作员管理");
            等到(s => s.Contains("[tile] 管理员"));
            点("[image jiahao.png]");
            app.Screen.Type(行("[entry 操作员姓名]"), 姓名);
            app.Screen.Type(行("[entry 操作员密码]"), "123");
            点("[button] 保存");
            等到(s => s.Contains("[tile] " + 姓名));
            // An operator saved from the page starts with no rights.
            Assert.Empty(权限(姓名));

            点("[tile] " + 姓名);
            点("[button] 权限");
            点("[row] ☐ 销售出库");
            点("[row] ☐ 销售退货");
            点("[button] 保存");
            // Ticking the two rows stores exactly these two IDs, in sorted order.
            Assert.Equal(new[] { 185, 242 }, 权限(姓名));

            app.登录(姓名, "123");
            等到(s => s.Contains("[tile]"));
            // The home page shows only 销售出库 and 更多功能, while the 开单 tab lists both ticked sales
            // tiles.
            Assert.Equal(new[] { "销售出库", "更多功能" }, 格子());
            点("[tab] 开单");
            Assert.Equal(new[] { "销售出库", "销售退货" }, 格子());
            点("[tab] 设置");
            var screen = app.Screen.Show();
            // Without the matching rights, these three buttons are hidden and 打印设置 stays.
            Assert.DoesNotContain("操作员管理", screen);
            Assert.DoesNotContain("系统设置", screen);
            Assert.DoesNotContain("修改操作员密码", screen);
            Assert.Contains("打印设置", screen);
        }

        [Fact]
        public void A_new_operator_takes_the_rights_of_the_operator_chosen_in_the_rights_dialog_as_ticked_there()
        {
            // A template operator is given three rights directly in the store.
            var 样板 = 新操作员("1", 267, 242, 304);
            string 姓名 = "店员" + 新标记();
            打开设置("操作员管理");
            点("[image jiahao.png]");
            app.Screen.Type(行("[entry 操作员姓名]"), 姓名);
            点("[button] 权限");
            // A result of 0 means no [row] line is shown: the rights list is empty until an
            // operator is chosen.
            Assert.Equal(0, 行("[row]"));
            点("选择操作员 >");
            点("[row] 操作员姓名:" + 样板.姓名);
            var screen = app.Screen.Show();
            Assert.Contains("[row] ☑ 商品管理", screen);
            Assert.Contains("[row] ☐ 顾客资料", screen);
            Assert.Contains("[row] ☑ 进价利润查看权", screen);
            // Unticking one of the copied rights before saving leaves the new operator with the
            // template's rights minus that one, while the template keeps all three.
            点("[row] ☑ 进价利润查看权");
            app.Screen.Show();
            // The screen then shows two 保存 buttons. FindLastIndex picks the last one, the
            // dialog's, and + 1 turns its index into a line number.
            app.Screen.Tap(app.Screen.Lines.ToList().FindLastIndex(l => l.EndsWith("[button] 保存")) + 1);
            Assert.Equal(0, 行("[row]"));
            点("[button] 保存");

            Assert.Equal(new[] { 242, 267 }, 权限(姓名));
            Assert.Equal(new[] { 242, 267, 304 }, 权限(样板.姓名));
        }

        [Fact]
        public void An_operator_stopped_in_its_page_moves_to_已停用_and_cannot_sign_in_a_taken_name_is_refused_and_a_deleted_one_is_gone()
        {
            var op = 新操作员("1", 242);
            打开设置("操作员管理");
            等到(s => s.Contains("[tile] " + op.姓名));
            // Active operators are listed above the 已停用 heading.
            Assert.True(行("[tile] " + op.姓名) < 行("已停用"));
            点("[tile] " + op.姓名);
            app.Screen.Type(行("[entry 操作员姓名]"), "管理员");
            点("[button] 保存");
            // Renaming to the existing 管理员 is refused with 姓名已存在, so the old name is typed back
            // before going on.
            Assert.Equal("姓名已存在", app.Screen.Messages.Last());
            app.Screen.Type(行("[entry 操作员姓名]"), op.姓名);
            // Ticks the unticked check box; after saving, the tile moves below 已停用.
            点("[check  ]");
            点("[button] 保存");
            等到(s => s.IndexOf("[tile] " + op.姓名) > s.IndexOf("已停用"));
            Assert.True(行("[tile] " + op.姓名) > 行("已停用"));

            var vm = app.进入帐套();
            // Signs in through the view model rather than by taps. app.Run executes it on the
            // app's side, with the chosen operator and password set before the command runs.
            app.Run(() =>
            {
                vm.操作员_Now = vm.操作员s.Single(o => o.操作员ID == op.操作员ID);
                vm.操作员密码 = "1";
                vm.操作员登录_Command.Execute(null);
            });
            Assert.Equal("该操作员已停用", app.Screen.Messages.Last());

            打开设置("操作员管理");
            等到(s => s.Contains("[tile] " + op.姓名));
            点("[tile] " + op.姓名);
            点("[image whitedelete.png]");
            // Answers the delete confirmation with "y".
            app.Screen.Answer("y");
            Assert.Equal("删除成功", app.Screen.Messages.Last());
            等到(s => !s.Contains(op.姓名));
            Assert.DoesNotContain(op.姓名, app.Screen.Show());
            // The deleted operator is also gone from the sign-in list that 进入帐套 returns.
            Assert.DoesNotContain(app.进入帐套().操作员s, o => o.操作员ID == op.操作员ID);
        }

        [Fact]
        public void A_password_changed_in_修改密码_is_the_one_that_signs_in_next_time_and_the_old_one_is_refused()
        {
            var op = 新操作员("old", 220);
            打开设置("修改操作员密码", op.姓名, "old");
            // Opening 修改操作员密码 as this operator shows SetPassView, and saving returns to MainView.
            Assert.IsType<SetPassView>(app.Run(() => app.Screen.TopPage));
            app.Screen.Type(行("[entry 请设置您的密码]"), "new");
            点("[button] 保存");
            Assert.Equal("保存成功", app.Screen.Messages.Last());
            Assert.IsType<MainView>(app.Run(() => app.Screen.TopPage));

            var vm = app.进入帐套();
            app.Run(() =>
            {
                vm.操作员_Now = vm.操作员s.Single(o => o.操作员ID == op.操作员ID);
                vm.操作员密码 = "old";
                vm.操作员登录_Command.Execute(null);
            });
            // The old password is refused and the app stays on RegisterView. The new one reaches
            // MainView and becomes nowOperator.
            Assert.Equal("密码错误", app.Screen.Messages.Last());
            Assert.IsType<RegisterView>(app.Run(() => app.Screen.TopPage));
            app.Run(() => { vm.操作员密码 = "new"; vm.操作员登录_Command.Execute(null); });
            Assert.IsType<MainView>(app.Run(() => app.Screen.TopPage));
            Assert.Equal(op.操作员ID, Biz_操作员和权限.Instance.nowOperator.操作员ID);
        }

        [Fact]
        public void Settings_saved_in_系统设置_are_read_back_after_a_restart()
        {
            var store = app.Server.Store;
            // Keeps the store's settings object; finally puts it back under the store lock.
            var 原设置 = store.系统设置;
            string 企业 = "企业" + 新标记();
            try
            {
                打开设置("系统设置");
                Assert.IsType<SystemSetupView>(app.Run(() => app.Screen.TopPage));
                // The first unlabelled entry takes the company name, which is read back after the
                // restart.
                app.Screen.Type(行("[entry ]"), 企业);
                // Pickers sit on the line after their label, and check boxes on the line before
                // it, hence the + 1 and - 1 offsets.
                app.Screen.Pick(行("成本核算方式") + 1, "个别计价法");
                app.Screen.Tap(行("启用商品有效期") - 1);
                点("[button] 销售设置");
                app.Screen.Pick(行("售价方案") + 1, "选定价格");
                点("历史价优先");
                app.Screen.Tap(行("允许销售产生负库存") - 1);
                点("[button] 积分设置");
                app.Screen.Type(行("消费多少元得1积分") + 2, "-");
                app.Screen.Tap(行("消费多少元得1积分") + 3); // ＋ on a lone sign steps from zero
                // The entry sits two lines below its label and its ＋ button three lines below.
                // Typing a lone "-" and tapping ＋ must give 10 before 20 is typed.
                Assert.EndsWith("] 10", 旁行("消费多少元得1积分", 2));
                app.Screen.Type(行("消费多少元得1积分") + 2, "20");
                app.Screen.Pick(行("积分小数位数") + 1, "保留一位小数");
                点("[button] 保存");
                Assert.Equal("保存成功!", app.Screen.Messages.Last());
                // The saved flag shows in the store at once.
                Assert.True(store.系统设置.is允许销售产生负库存);

                // Starts the app again against the same server, so the settings below are read
                // anew rather than kept from the earlier session.
                Program.StartApp(app.Screen, app.Server.Url);
                打开设置("系统设置");
                Assert.Contains("[entry ] " + 企业, app.Screen.Show());
                Assert.EndsWith("个别计价法", 旁行("成本核算方式"));
                Assert.EndsWith("[check x]", 旁行("启用商品有效期", -1));
                点("[button] 销售设置");
                Assert.EndsWith("选定价格", 旁行("售价方案"));
                Assert.EndsWith("[check x]", 旁行("历史价优先", -1));
                Assert.EndsWith("[check x]", 旁行("允许销售产生负库存", -1));
                点("[button] 积分设置");
                Assert.EndsWith("] 20", 旁行("消费多少元得1积分", 2));
                Assert.EndsWith("保留一位小数", 旁行("积分小数位数"));
                // The same saved values also reach global_Set.Instance.seriviceGlobalSet. 保留一位小数
                // is held there as 1.
                Assert.Equal(("个别计价法", "选定价格", 20, 1), (global_Set.Instance.seriviceGlobalSet.成本核算方式,
                    global_Set.Instance.seriviceGlobalSet.售价方案, global_Set.Instance.seriviceGlobalSet.消费多少元获得1积分, global_Set.Instance.seriviceGlobalSet.积分小数位数));
            }
            finally
            {
                lock (store) store.系统设置 = 原设置;
                // Restoring the store doesn't reset the app-side IsHistoryPrice, so it is cleared
                // separately, and signing in again leaves a signed-in home page.
                app.Run(() => global_Set.Instance.IsHistoryPrice = false);
                app.登录();
            }
        }

        [Fact]
        public void In_chain_mode_系统设置_asks_for_this_phones_warehouse_and_keeps_the_one_chosen_and_the_mode()
        {
            var store = app.Server.Store;
            // Chain mode is turned on directly in the store, before the page is opened.
            lock (store) store.系统设置.is连锁模式 = true;
            try
            {
                打开设置("系统设置");
                点("[button] 高级设置");
                点("[button] 保存");
                // Saving without a warehouse is refused and the page stays open.
                Assert.Equal("启用连锁模式时，必须选择一个仓库", app.Screen.Messages.Last());
                Assert.IsType<SystemSetupView>(app.Run(() => app.Screen.TopPage));

                app.Screen.Pick(行("本机使用仓库") + 1, "默认仓库");
                点("[button] 保存");
                Assert.Equal("保存成功!", app.Screen.Messages.Last());
                // Picking 默认仓库 sets ChainModeLibID to 1.
                Assert.Equal(1, global_Set.Instance.ChainModeLibID);
                Assert.True(store.系统设置.is连锁模式);
            }
            finally
            {
                lock (store) store.系统设置.is连锁模式 = false;
                // Resets the app's warehouse choice as well as the store flag.
                app.Run(() => global_Set.Instance.ChainModeLibID = 0);
                app.登录();
            }
        }

        /// <summary>苹果 (5 in stock) and 缺货 (none) for sale, and the customer 张三 (拼音码 the mark).</summary>
        (int 苹果, int 缺货) 准备销售(string 标记)
        {
            var store = app.Server.Store;
            var 商品 = Biz_所有业务.doc_商品;
            Assert.True(商品.Save_商品(new Save_Goods { 品名 = "苹果" + 标记, 拼音码 = 标记 + "a", 零售价 = 10, 默认进价 = 6, 单位 = "个" }).Result_Data);
            Assert.True(商品.Save_商品(new Save_Goods { 品名 = "缺货" + 标记, 拼音码 = 标记 + "b", 零售价 = 8, 默认进价 = 4, 单位 = "个" }).Result_Data);
            Assert.True(Biz_所有业务.doc_顾客.Save_顾客(new Customer_Save { 顾客名称 = "张三" + 标记, 拼音码 = 标记, 顾客类型ID = 1, 分类编号 = "001" }).Result_Data);
            // Reads the new goods IDs back from the store by their 拼音码, since Save_商品 returns only
            // a bool.
            int 苹果 = store.商品.Single(g => g.拼音码 == 标记 + "a").商品ID, 缺货 = store.商品.Single(g => g.拼音码 == 标记 + "b").商品ID;
            lock (store)
            {
                // Books the 5 units of 苹果 at 6; 缺货 gets no stock.
                global::Server.Ledger.入库(store, 苹果, 1, 0, "", null, 5, 6);
                // Adds an employee with 销售管理权 1 only when none exists, so repeated calls add at
                // most one.
                if (!store.员工.Any(e => e.销售管理权 == 1))
                    store.员工.Add(new Employee { 员工ID = global::Server.Store.新ID(store.员工, e => e.员工ID), 姓名 = "业务员", 销售管理权 = 1 });
            }
            return (苹果, 缺货);
        }

        /// <summary>From the 开单 tab a new 销售出库 slip to 张三 with these goods and quantities, approved and collected in full.</summary>
        void 销售(string 标记, params (string 品名, string 数量)[] 行们)
        {
            点("[tab] 开单");
            点("[tile] 销售出库");
            点("[button] 新增");
            // Tapping 顾客名称 opens the customer search; the mark typed there matches only this
            // test's 张三.
            点("顾客名称");
            app.Screen.Type(行("[entry 请输入查询的内容]"), 标记);
            点("[row] 张三" + 标记);
            点("[button] 添加商品");
            app.Screen.Type(行("[entry 请输入查询的内容]"), 标记);
            // Waits for the search results before tapping the first goods row.
            等到(s => s.Contains("[row] " + 行们[0].品名));
            foreach (var (品名, 数量) in 行们)
            {
                点("[row] " + 品名);
                // 行是 matches the exact "数量:" line, and the quantity entry sits on the line after
                // it.
                app.Screen.Type(行是("数量:") + 1, 数量);
                点("[button] 保存");
            }
            点("[button] 选好了");
            点("[button] 审核");
            等到(s => s.Contains("[button] 收款"));
            点("[button] 收款");
            // Confirms the collection with "y", then waits for a "(PiaoOut" line as the sign that
            // the sale finished.
            app.Screen.Answer("y");
            等到(s => s.Contains("(PiaoOut"));
        }

        /// <summary>
        /// Sums 数量 over all records that Choose_库存_有库存记录 returns for the goods.
        /// </summary>
        static decimal 库存(int 商品ID) => Biz_所有业务.nowLib_查询.Choose_库存_有库存记录(0, 商品ID).Result_Data.Sum(k => k.数量);

        [Fact]
        public void Negative_stock_turned_on_in_系统设置_lets_a_sale_past_the_stock_through()
        {
            var store = app.Server.Store;
            string 标记 = 新标记();
            var (苹果, 缺货) = 准备销售(标记);
            try
            {
                打开设置("系统设置");
                点("[button] 销售设置");
                app.Screen.Tap(行("允许销售产生负库存") - 1);
                点("[button] 保存");
                Assert.Equal("保存成功!", app.Screen.Messages.Last());

                销售(标记, ("苹果" + 标记, "7"), ("缺货" + 标记, "2"));
                Assert.Equal("审核销售票成功", app.Screen.Messages.Last());
                // 苹果 had 5 and sold 7, which gives -2. 缺货 had 0 and sold 2, which also gives -2.
                Assert.Equal((-2m, -2m), (库存(苹果), 库存(缺货)));
            }
            finally
            {
                // Only the flag this test changed is reset; the goods and customer stay, tagged
                // with the mark.
                lock (store) store.系统设置.is允许销售产生负库存 = false;
                app.登录();
            }
        }

        [Fact]
        public void A_printer_chosen_in_打印设置_is_the_one_a_sales_receipt_goes_to()
        {
            string 标记 = 新标记();
            准备销售(标记);
            // With printerConfig cleared, the first print is refused with 请先设置打印机.
            app.Run(() => global_Set.Instance.printerConfig = null);
            // The file that the receipt printer writes to, under the app's data folder.
            string 票 = Path.Combine(PhonePlatform.DataFolder, "printed", "receipt.txt");
            app.登录();
            等到(s => s.Contains("[tile]"));
            销售(标记, ("苹果" + 标记, "1"));
            点("[button] 审核单");
            等到(s => s.Contains("[row] 张三" + 标记));
            点("[row] 张三" + 标记);
            点("[image liebiao.png]");
            app.Screen.Answer("打印");
            Assert.Equal("请先设置打印机", app.Screen.Messages.Last());
            点("[image fanhui.png]");
            点("[image fanhui.png]");

            点("[tab] 设置");
            点("打印设置");
            // The printer picker shows receipt without a choice being made.
            Assert.EndsWith("[picker ] receipt", 旁行("打印机"));
            app.Screen.Type(行("表头") + 1, "小店" + 标记);
            // Ticks the box before 顾客名称, so that the customer line appears on the receipt.
            app.Screen.Tap(行("顾客名称") - 1);
            点("[button] 保存");
            Assert.Equal("receipt", global_Set.Instance.printerConfig.打印机.打印机名称);

            点("[tab] 开单");
            点("[tile] 销售出库");
            点("[button] 审核单");
            等到(s => s.Contains("[row] 张三" + 标记));
            点("[row] 张三" + 标记);
            点("[image liebiao.png]");
            app.Screen.Answer("打印");
            // The receipt file must hold the header typed in, the customer and the goods.
            Assert.Equal("正在打印请稍等...", app.Screen.Messages.Last());
            string 打印 = File.ReadAllText(票);
            Assert.Contains("小店" + 标记, 打印);
            Assert.Contains("顾客：张三" + 标记, 打印);
            Assert.Contains("苹果" + 标记, 打印);
            点("[image fanhui.png]");
        }

        [Fact]
        public void A_tile_ticked_in_更多功能_shows_on_the_home_page_and_one_unticked_leaves_it()
        {
            // Clears the tile choice so the home page starts from its default set; finally clears
            // it again.
            app.Run(() => Biz_操作员和权限.Instance.ShouYe_MenubuttonRightIDS = "");
            try
            {
                app.登录();
                等到(s => s.Contains("[tile] 更多功能"));
                点("[tile] 更多功能");
                Assert.IsType<CustomerMenuView>(app.Run(() => app.Screen.TopPage));
                Assert.Contains("[row] ☑ 商品管理", app.Screen.Show());
                // Unticks 商品管理, then taps the line reading exactly 开单 before 销售退货 is ticked.
                点("[row] ☑ 商品管理");
                app.Screen.Tap(行是("开单"));
                点("[row] ☐ 销售退货");
                点("[image fanhui.png]");

                等到(s => s.Contains("[tile] 销售退货"));
                // 商品管理 has left the home page, and 销售退货 now appears just before 更多功能.
                Assert.Equal(new[] { "顾客资料", "供应商资料", "仓库资料", "采购入库", "销售出库", "销售退货", "更多功能" }, 格子());
            }
            finally
            {
                app.Run(() => Biz_操作员和权限.Instance.ShouYe_MenubuttonRightIDS = "");
            }
        }
    }
}
