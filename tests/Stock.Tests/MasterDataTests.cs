/*
 * Opens each master-data page from the 资料 tab and checks that saves, edits, filters and deletes
 * show on the list and in the business queries or caches behind it. Where a test needs stock in a
 * warehouse or a flow on an account, it writes into app.Server.Store under a lock on the store,
 * then takes the entry out again to see the refusal lift. 标签后 turns a field's label into the line
 * to type into. 打开 signs in and must run before it.
 */
using System;
using System.Linq;
using Business;
using Frame;
using Xunit;

namespace Stock.Tests
{
    /// <summary>
    /// The 资料 tab's master data on the phone: warehouses (仓库资料), fund accounts (银行设置),
    /// employees (员工资料) and income/expense categories (经营分类).
    /// </summary>
    [Collection("app")]
    public class MasterDataTests
    {
        readonly AppFixture app;
        public MasterDataTests(AppFixture app) { this.app = app; }

        static string 新标记() => AppFixture.新标记();
        int 行(string 文字) => app.行(文字);

        /// <summary>The line after the one that reads just this label (a dialog's field).</summary>
        int 标签后(string 标签)
        {
            app.Screen.Show();
            return app.Screen.Lines.ToList().FindIndex(l => l.EndsWith(". " + 标签)) + 2;
        }

        /// <summary>Signed in, the 资料 tab's button opens its page.</summary>
        void 打开(string 按钮)
        {
            app.登录();
            // The tab is tapped before its button is looked up, since the button lines belong to
            // the tab's page.
            app.Screen.Tap(行("[tab] 资料"));
            app.Screen.Tap(行(按钮));
        }

        [Fact]
        public void The_资料_tabs_buttons_open_their_pages()
        {
            app.登录();
            app.Screen.Tap(行("[tab] 资料"));
            // Each 资料 button paired with the page type it must open.
            foreach (var (按钮, 页面) in new[] { ("商品资料", typeof(GoodsManagerView)), ("顾客资料", typeof(CustomerView)), ("顾客类型", typeof(CustomerTypeView)),
                ("供应商资料", typeof(SupplierView)), ("仓库资料", typeof(LibManagerView)), ("银行设置", typeof(BankManagerView)),
                ("员工资料", typeof(EmployeeManagerView)), ("经营分类", typeof(JingYingFenLeiView)) })
            {
                app.Screen.Tap(行(按钮));
                // The title line reads "==== ", then the button's name, then " (" and the view
                // name. The wait lasts until that line is drawn.
                Assert.StartsWith("==== " + 按钮 + " (", app.等到(s => s.StartsWith("==== " + 按钮 + " (")));
                Assert.IsType(页面, app.Run(() => app.Screen.TopPage));
                // Back must return to MainView before the next button is looked for on it.
                app.Screen.Tap(行("[image fanhui.png]"));
                Assert.IsType<MainView>(app.Run(() => app.Screen.TopPage));
            }
        }

        [Fact]
        public void A_warehouse_added_in_EditLibView_is_listed_and_offered_to_the_slips()
        {
            string 名称 = "仓" + 新标记();
            打开("仓库资料");
            app.Screen.Tap(行("[image jiahao.png]"));
            // Fields are typed by their labels, and the 备注 text then shows on the row.
            app.Screen.Type(标签后("仓库名称"), 名称);
            app.Screen.Type(标签后("备注"), "东门");
            app.Screen.Tap(行("[button] 保存"));

            Assert.Contains("[row] " + 名称 + " 已停用:否 备注:东门", app.Screen.Show());
            // The new warehouse is also in Biz_缓存资料.libList, the list that the slips take their
            // warehouses from.
            Assert.Contains(Biz_缓存资料.libList, l => l.仓库名称 == 名称);
        }

        [Fact]
        public void A_stopped_warehouse_leaves_the_active_list_and_one_holding_stock_is_not_deleted()
        {
            string 名称 = "仓" + 新标记();
            // The warehouse is seeded through the business layer, then renamed and stopped on the
            // page.
            Assert.True(Biz_所有业务.doc_仓库.Save_仓库(new Lib { 仓库名称 = 名称 }).Result_Data);
            打开("仓库资料");
            app.Screen.Tap(行("[row] " + 名称));
            app.Screen.Type(标签后("仓库名称"), 名称 + "停");
            // The 已停用 switch is on the line after its label.
            app.Screen.Tap(标签后("已停用"));
            app.Screen.Tap(行("[button] 保存"));

            Assert.Contains("[row] " + 名称 + "停 已停用:是", app.Screen.Show());
            // StartsWith covers both the old and the new name, and neither stays in the cache once
            // the warehouse is stopped.
            Assert.DoesNotContain(Biz_缓存资料.libList, l => l.仓库名称.StartsWith(名称));
            app.Screen.Tap(行("[image shaixuan.png]"));
            // Filtering to 未停用 hides the stopped warehouse but keeps 默认仓库.
            app.Screen.Pick(行("[picker 请选择是否停用]"), "未停用");
            app.Screen.Tap(行("[button] 查询"));
            Assert.DoesNotContain(名称, app.Screen.Show());
            Assert.Contains("[row] 默认仓库", app.Screen.Show());

            var store = app.Server.Store;
            // The renamed warehouse's ID is read from the store so stock can be filed under it.
            int 仓库ID = store.仓库.Single(l => l.仓库名称 == 名称 + "停").仓库ID;
            var 记录 = new global::Server.库存记录 { 商品ID = -1, 仓库ID = 仓库ID, 数量 = 3 };
            // The store is shared with the server, so it is locked while the record goes in. The
            // record object is kept so the same object can be removed later.
            lock (store) store.库存.Add(记录);
            app.Screen.Tap(行("[image shaixuan.png]"));
            app.Screen.Pick(行("[picker 请选择是否停用]"), "已停用");
            app.Screen.Tap(行("[button] 查询"));
            // The 已停用 filter brings the warehouse back, and the tap matches it by the old name,
            // which the new name contains.
            app.Screen.Tap(行("[row] " + 名称));
            app.Screen.Tap(行("[image dele1.png]"));
            // Answer confirms the delete prompt.
            app.Screen.Answer("y");
            Assert.Equal("该仓库还有库存，不能删除", app.Screen.Messages.Last());

            // With the record gone, the same delete succeeds.
            lock (store) store.库存.Remove(记录);
            app.Screen.Tap(行("[image dele1.png]"));
            app.Screen.Answer("y");
            Assert.DoesNotContain(名称, app.Screen.Show());
        }

        [Fact]
        public void A_fund_account_added_in_EditBankView_is_listed_with_balance_0()
        {
            string 名称 = "银行" + 新标记();
            打开("银行设置");
            app.Screen.Tap(行("[button] 新建"));
            app.Screen.Type(标签后("名称"), 名称);
            app.Screen.Type(标签后("备注"), "工行");
            app.Screen.Tap(行("[button] 保存"));

            // A new account starts at a balance of 0, and its row shows 金额, 停用 and 备注 in that
            // order.
            Assert.Contains("[row] " + 名称 + " 金额:0 停用:否 备注:工行", app.Screen.Show());
            // Query_收款方式 for 资产分类 lists the account too.
            Assert.Contains(Biz_所有业务.finance_资金管理.Query_收款方式(ShouKuanType.资产分类, 0).Result_Data, z => z.名称 == 名称);
        }

        [Fact]
        public void A_renamed_account_keeps_its_balance_and_one_with_money_or_flows_is_not_deleted()
        {
            string 名称 = "银行" + 新标记();
            var 资金 = Biz_所有业务.finance_资金管理;
            Assert.True(资金.Save_资产分类(new FinanceZiChan { 名称 = 名称 }).Result_Data);
            var store = app.Server.Store;
            global::Server.资金流水 流水;
            // Ledger.记流水 books a flow of 120 on the account under the store lock. The flow is kept
            // so it can be voided and removed below.
            lock (store) 流水 = global::Server.Ledger.记流水(store, new global::Server.资金流水 { 资产分类ID = store.资产分类.Single(z => z.名称 == 名称).资产分类ID, 金额 = 120, 日期 = DateTime.Now });
            打开("银行设置");
            app.Screen.Tap(行("[row] " + 名称));
            app.Screen.Type(标签后("名称"), 名称 + "改");
            app.Screen.Tap(行("[button] 保存"));
            // The rename keeps the balance of 120.
            Assert.Contains("[row] " + 名称 + "改 金额:120", app.Screen.Show());

            // The row is found by the old name, which the renamed one still contains.
            app.Screen.Tap(行("[row] " + 名称));
            app.Screen.Tap(行("[image dele1.png]"));
            app.Screen.Answer("y");
            // The first refusal comes from the money left on the account.
            Assert.Equal("该账户还有余额，不能删除", app.Screen.Messages.Last());
            // Voiding the flow clears the balance, so the next refusal is about the flow itself.
            lock (store) global::Server.Ledger.作废流水(store, 流水.流水ID);
            app.Screen.Tap(行("[image dele1.png]"));
            app.Screen.Answer("y");
            Assert.Equal("该账户已有资金流水，不能删除", app.Screen.Messages.Last());

            // Removing the flow from the store clears the last check, and the delete goes through.
            lock (store) store.资金流水.Remove(流水);
            app.Screen.Tap(行("[image dele1.png]"));
            app.Screen.Answer("y");
            Assert.DoesNotContain(名称, app.Screen.Show());
            Assert.DoesNotContain(资金.Query_资产分类().Result_Data, z => z.名称.StartsWith(名称));
        }

        [Fact]
        public void An_employee_added_in_EditEmployeeView_is_listed_under_its_role()
        {
            string 姓名 = "员工" + 新标记();
            打开("员工资料");
            app.Screen.Tap(行("[button] 新增员工资料"));
            Assert.IsType<EditEmployeeView>(app.Run(() => app.Screen.TopPage));
            app.Screen.Type(标签后("姓名"), 姓名);
            // The first picker on the page is gender.
            app.Screen.Pick(行("[picker"), "女");
            app.Screen.Type(标签后("职务"), "店长");
            app.Screen.Type(标签后("联系电话"), "5551234");
            // Tapping the line after 业务员 turns that role on.
            app.Screen.Tap(标签后("业务员"));
            app.Screen.Tap(行("[button] 保存"));

            Assert.IsType<EmployeeManagerView>(app.Run(() => app.Screen.TopPage));
            Assert.Contains("[row] " + 姓名, app.Screen.Show());
            // On the list, this picker filters by role. The new employee shows under 业务员 with its
            // details and not under 采购员.
            app.Screen.Pick(行("[picker"), "业务员");
            var screen = app.Screen.Show();
            Assert.Contains("[row] " + 姓名 + " 性别：女 职务：店长", screen);
            Assert.Contains("联系电话：5551234", screen);
            Assert.Contains("是否为业务员：是", screen);
            app.Screen.Pick(行("[picker"), "采购员");
            Assert.DoesNotContain(姓名, app.Screen.Show());
        }

        [Fact]
        public void An_edited_employee_changes_role_a_taken_name_is_refused_and_a_deleted_one_is_gone()
        {
            string 姓名 = "员工" + 新标记();
            var 员工 = Biz_所有业务.doc_员工;
            // 甲 has 采购管理权 set, so it starts as a purchaser. 乙 holds the name that is tried below.
            Assert.True(员工.Save_员工(new Employee { 姓名 = 姓名 + "甲", 采购管理权 = 1 }).Result_Data);
            Assert.True(员工.Save_员工(new Employee { 姓名 = 姓名 + "乙" }).Result_Data);
            打开("员工资料");

            app.Screen.Tap(行("[row] " + 姓名 + "甲"));
            // Turning 采购员 off and 库管员 on changes 甲's role.
            app.Screen.Tap(标签后("采购员"));
            app.Screen.Tap(标签后("库管员"));
            app.Screen.Type(标签后("姓名"), 姓名 + "乙");
            app.Screen.Tap(行("[button] 保存"));
            // Saving with 乙's name is refused, and the page stays open for another name.
            Assert.Equal("姓名已存在", app.Screen.Messages.Last());
            app.Screen.Type(标签后("姓名"), 姓名 + "丙");
            app.Screen.Tap(行("[button] 保存"));

            app.Screen.Pick(行("[picker"), "库管员");
            Assert.Contains("[row] " + 姓名 + "丙", app.Screen.Show());
            app.Screen.Pick(行("[picker"), "采购员");
            Assert.DoesNotContain(姓名, app.Screen.Show());
            // Both 乙 and the renamed 丙 still exist as employees.
            Assert.Equal(2, 员工.Query_员工(EmployeeType.员工).Result_Data.Count(e => e.姓名.StartsWith(姓名)));

            // 全部 shows every role, so 丙's row can be opened.
            app.Screen.Pick(行("[picker"), "全部");
            app.Screen.Tap(行("[row] " + 姓名 + "丙"));
            app.Screen.Tap(行("[image dele1.png]"));
            app.Screen.Answer("y");
            // Deleting returns to the list page.
            Assert.IsType<EmployeeManagerView>(app.Run(() => app.Screen.TopPage));
            Assert.DoesNotContain(姓名 + "丙", app.Screen.Show());
        }

        [Fact]
        public void An_expense_category_added_in_EditJingYingFenLeiView_is_listed_under_支出_not_收入()
        {
            string 名称 = "支出" + 新标记();
            打开("经营分类");
            app.Screen.Tap(行("[button] 支出"));
            // Adding from the 支出 view presets the kind.
            app.Screen.Tap(行("[image jiahao.png]"));
            int 收支行 = 标签后("收入或支出");
            // 收支行 is 1-based, so Lines at 收支行 - 1 is the line after the label, and it must read
            // 支出.
            Assert.EndsWith(". 支出", app.Screen.Lines[收支行 - 1]);
            app.Screen.Type(标签后("名称"), 名称);
            // Toggling 是否统计为费用 shows as 1 on the row.
            app.Screen.Tap(标签后("是否统计为费用"));
            app.Screen.Tap(行("[button] 保存"));

            Assert.Contains("[row] " + 名称 + " 收入或支出:支出 备注: 是否统计为费用:1", app.Screen.Show());
            app.Screen.Tap(行("[button] 收入"));
            // The 收入 view does not list the new category.
            Assert.DoesNotContain(名称, app.Screen.Show());
        }

        [Fact]
        public void A_category_name_is_unique_within_its_kind_and_an_edited_or_deleted_one_shows_so()
        {
            string 名称 = "房租" + 新标记();
            var 资金 = Biz_所有业务.finance_资金管理;
            // An expense with this name exists before the page opens.
            Assert.True(资金.Save_经营分类(new JingYingFenLei { 名称 = 名称, 收入或支出 = "支出" }).Result_Data);
            打开("经营分类");

            // The page opens on 收入, so the same name is accepted as income.
            app.Screen.Tap(行("[image jiahao.png]"));
            app.Screen.Type(标签后("名称"), 名称);
            app.Screen.Tap(行("[button] 保存"));
            Assert.Contains("[row] " + 名称 + " 收入或支出:收入", app.Screen.Show());

            app.Screen.Tap(行("[button] 支出"));
            app.Screen.Tap(行("[image jiahao.png]"));
            app.Screen.Type(标签后("名称"), 名称);
            app.Screen.Tap(行("[button] 保存"));
            // Under 支出 the name is already taken.
            Assert.Equal("名称已存在", app.Screen.Messages.Last());
            app.Screen.Type(标签后("名称"), "");
            app.Screen.Tap(行("[button] 保存"));
            // A blank name is refused with its own message.
            Assert.Equal("名称为空", app.Screen.Messages.Last());
            // Back leaves the add page without saving.
            app.Screen.Tap(行("[image fanhui.png]"));

            // Back on the 支出 view, the row opened is the seeded expense.
            app.Screen.Tap(行("[row] " + 名称));
            app.Screen.Type(标签后("备注"), "每月");
            app.Screen.Tap(行("[button] 保存"));
            Assert.Contains("[row] " + 名称 + " 收入或支出:支出 备注:每月", app.Screen.Show());
            app.Screen.Tap(行("[row] " + 名称));
            app.Screen.Tap(行("[image dele1.png]"));
            app.Screen.Answer("y");
            Assert.DoesNotContain(名称, app.Screen.Show());
            // Only the expense was deleted; the income with the same name remains, exactly once.
            Assert.Single(资金.Query_经营分类(JingYingFenLeiType.收入).Result_Data, f => f.名称 == 名称);
        }
    }
}
