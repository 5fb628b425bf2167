/*
 * Drives the customer, customer-type and supplier pages through AppFixture's text screen: each
 * test signs in, taps and types by the labels the screen prints, and then checks the saved data
 * with the same Biz_所有业务 queries the app uses. Every name carries a fresh mark from
 * AppFixture.新标记, so rows that other tests add to the shared server never match a keyword search,
 * and queries can expect exactly one hit. Some tests seed data straight through the business layer
 * or the server store before opening a page. Page changes are confirmed by the type of the top
 * page.
 */
using System;
using System.Linq;
using Business;
using Frame;
using Xunit;

namespace Stock.Tests
{
    /// <summary>
    /// Customers, customer types and suppliers on the phone, from the home tiles 顾客资料 and
    /// 供应商资料: add, find, edit and delete, checked through the app's own queries.
    /// </summary>
    [Collection("app")]
    public class CustomersTests
    {
        readonly AppFixture app;
        public CustomersTests(AppFixture app) { this.app = app; }

        /// <summary>
        /// Screen actions address lines by index, which app.行 finds from their text.
        /// </summary>
        int 行(string 文字) => app.行(文字);
        void 点(string 文字) => app.Screen.Tap(行(文字));
        /// <summary>Types into the entry on the line after the label (the whole line is the label).</summary>
        void 填(string 标签, string 文字)
        {
            // Show is called first so Lines reflects the current page.
            app.Screen.Show();
            // Matching the ending ". " plus the label requires the whole line after its number to
            // be the label, so a longer line that only contains the word is skipped; the +2 steps
            // from FindIndex's zero-based index past the label to the entry below it, as the
            // screen numbers lines.
            app.Screen.Type(app.Screen.Lines.ToList().FindIndex(l => l.EndsWith(". " + 标签)) + 2, 文字);
        }

        /// <summary>
        /// Asks for page 1 of 20 rows; SingleOrDefault gives null when nothing matches and throws
        /// if the keyword matches more than one customer.
        /// </summary>
        static CustomerQuery 查顾客(string 关键词, int 类型ID = 0) =>
            Biz_所有业务.doc_顾客.Query_顾客查询(关键词, 1, 20, true, "", true, 类型ID, "", 0, 0).Result_Data.SingleOrDefault();

        /// <summary>
        /// Same single-hit rule as 查顾客, on page 1 of the supplier query.
        /// </summary>
        static SupplierChoose 查供应商(string 关键词) =>
            Biz_所有业务.doc_供应商.querySupplier_仅用于供应商管理(关键词, 1).Result_Data.SingleOrDefault();

        /// <summary>Signed in, the home tile opens the list page.</summary>
        void 打开(string 磁贴)
        {
            app.登录();
            // Waits until the screen shows a tile, so the tap does not land on the sign-in page.
            app.等到(s => s.Contains("[tile]"));
            点("[tile] " + 磁贴);
        }

        [Fact]
        public void A_customer_added_on_its_page_with_class_type_area_and_salesperson_is_found_by_keyword_and_by_type()
        {
            string 标记 = AppFixture.新标记(), 名称 = "张三" + 标记, 区域 = "城东" + 标记, 业务员 = "小王" + 标记;
            var store = app.Server.Store;
            // The area is added as a small item of type 所属区域, and the salesperson is added
            // straight into the server's employee list under its lock, with 销售管理权 set to 1.
            Assert.True(Biz_所有业务.doc_小资料.Save_小资料(new SmallItems(区域, SmallItemsType.所属区域.ToString())).Result_Data);
            lock (store) store.员工.Add(new Employee { 员工ID = global::Server.Store.新ID(store.员工, e => e.员工ID), 姓名 = 业务员, 销售管理权 = 1 });
            var 类型 = store.顾客类型.First();

            打开("顾客资料");
            Assert.IsType<CustomerView>(app.Run(() => app.Screen.TopPage));
            点("[image jiahao.png]");
            Assert.IsType<EditCustomerView>(app.Run(() => app.Screen.TopPage));
            填("顾客名称", 名称);
            点("[button] 生成");
            点("顾客分类");
            app.Screen.Type(行("[entry 请输入查询的内容]"), "默认分类");
            点("[row] 名称:默认分类");
            app.Screen.Pick(行("[picker 请选择顾客类型]"), 类型.类型名称);
            app.Screen.Pick(行("[picker 请选择所属区域]"), 区域);
            app.Screen.Pick(行("[picker 请选择业务员]"), 业务员);
            填("联系电话", "13900000001");
            填("期初应收额", "120");
            点("[button] 保存");

            Assert.IsType<CustomerView>(app.Run(() => app.Screen.TopPage));
            // The list's first page holds the first 20 customers; other parts' tests add theirs.
            app.Screen.Type(行("[entry 拼音码/条码/名称/电话]"), 名称);
            Assert.Contains("[row] " + 名称, app.Screen.Show());
            // The mark alone works as a keyword because only this customer's name carries it.
            var 顾客 = 查顾客(标记);
            // The 120 typed as 期初应收额 comes back as the customer's 应收额.
            Assert.Equal((类型.类型名称, "默认分类", 区域, 业务员, "13900000001", 120m),
                (顾客.顾客类型, 顾客.分类, 顾客.所属区域, 顾客.默认业务员, 顾客.联系电话, 顾客.应收额));
            Assert.False(string.IsNullOrEmpty(顾客.拼音码));

            // Found by keyword: its pinyin code
            app.Screen.Type(行("[entry 拼音码/条码/名称/电话]"), 顾客.拼音码);
            var screen = app.Screen.Show();
            Assert.Contains("[row] " + 名称, screen);
            // 默认顾客 being absent shows that the list was filtered, not merely that it contains the
            // new row.
            Assert.DoesNotContain("[row] 默认顾客", screen);

            // Found by type: the filter panel, with no keyword
            app.Screen.Type(行("[entry 拼音码/条码/名称/电话]"), "");
            点("[image shaixuan.png]");
            app.Screen.Pick(行("[picker 请选择顾客类型]"), 类型.类型名称);
            app.Screen.Pick(行("[picker 请选择所属区域]"), 区域);
            点("[button] 确定");
            screen = app.Screen.Show();
            Assert.Contains("[row] " + 名称, screen);
            Assert.DoesNotContain("[row] 默认顾客", screen);
        }

        [Fact]
        public void A_customer_is_edited_and_deleted_on_its_page()
        {
            string 标记 = AppFixture.新标记(), 名称 = "李四" + 标记;
            // Seeded through the business layer with 拼音码 set to the mark, so the list search by
            // mark finds it.
            Assert.True(Biz_所有业务.doc_顾客.Save_顾客(new Customer_Save { 顾客名称 = 名称, 拼音码 = 标记, 顾客类型ID = 1, 开户日期 = DateTime.Today }).Result_Data);

            打开("顾客资料");
            app.Screen.Type(行("[entry 拼音码/条码/名称/电话]"), 标记);
            点("[row] " + 名称);
            Assert.IsType<EditCustomerView>(app.Run(() => app.Screen.TopPage));
            // An entry without placeholder text shows as "[entry ]" followed by its value.
            Assert.Contains("[entry ] " + 名称, app.Screen.Show());
            // Type id 1 shows on the page as 普通顾客.
            Assert.Contains("[picker 请选择顾客类型] 普通顾客", app.Screen.Show());
            填("顾客地址", "人民路1号");
            点("[button] 保存");
            Assert.Equal("人民路1号", 查顾客(标记).顾客地址);

            app.Screen.Type(行("[entry 拼音码/条码/名称/电话]"), 标记);
            点("[row] " + 名称);
            点("[image whitedelete.png]");
            // Answering "y" accepts the delete confirmation.
            app.Screen.Answer("y");
            Assert.Equal("删除成功!", app.Screen.Messages.Last());
            Assert.IsType<CustomerView>(app.Run(() => app.Screen.TopPage));
            Assert.Null(查顾客(标记));
            Assert.DoesNotContain(名称, app.Screen.Show());
        }

        [Fact]
        public void A_customer_type_added_from_the_customers_page_is_chosen_for_the_customer()
        {
            string 标记 = AppFixture.新标记(), 类型 = "批发" + 标记, 名称 = "王五" + 标记;

            打开("顾客资料");
            点("[image jiahao.png]");
            // The type list is opened from the customer form, and Back returns to that same form,
            // which then offers the new type in its picker.
            点("[button] 编辑类型");
            Assert.IsType<CustomerTypeView>(app.Run(() => app.Screen.TopPage));
            点("[button] 新增顾客类型");
            填("类型名称", 类型);
            填("折扣", "90");
            点("[button] 保存");
            // The row shows the discount as entered, 90, followed by a percent sign.
            Assert.Contains("[row] " + 类型 + " 折扣:90%", app.Screen.Show());
            app.Screen.Back();

            Assert.IsType<EditCustomerView>(app.Run(() => app.Screen.TopPage));
            app.Screen.Pick(行("[picker 请选择顾客类型]"), 类型);
            填("顾客名称", 名称);
            点("[button] 保存");

            var 顾客 = 查顾客(标记);
            Assert.Equal(类型, 顾客.顾客类型);
            // Single holds because the type name carries the mark.
            Assert.Equal(90m, Biz_所有业务.doc_顾客.Query_CustomerType(类型).Result_Data.Single().折扣);
        }

        [Fact]
        public void A_customer_type_added_from_the_资料_tab_is_offered_on_a_new_customers_page()
        {
            string 标记 = AppFixture.新标记(), 类型 = "零售" + 标记;
            app.登录();
            app.等到(s => s.Contains("[tile]"));
            点("[tab] 资料");
            点("顾客类型");
            点("[button] 新增顾客类型");
            填("类型名称", 类型);
            点("[button] 保存");
            Assert.Contains("[row] " + 类型, app.Screen.Show());
            app.Screen.Back();

            点("[tab] 首页");
            点("[tile] 顾客资料");
            点("[image jiahao.png]");
            app.Screen.Pick(行("[picker 请选择顾客类型]"), 类型);
            Assert.Contains("[picker 请选择顾客类型] " + 类型, app.Screen.Show());
        }

        [Fact]
        public void A_supplier_is_added_found_edited_and_deleted_on_its_page()
        {
            string 标记 = AppFixture.新标记(), 名称 = "华丰" + 标记;

            打开("供应商资料");
            Assert.IsType<SupplierView>(app.Run(() => app.Screen.TopPage));
            点("[image jiahao.png]");
            Assert.IsType<EditSupplierView>(app.Run(() => app.Screen.TopPage));
            填("供应商名称", 名称);
            填("联系人", "李经理");
            app.Screen.Pick(行("[picker 请选择默认付款方式]"), "全额欠款");
            填("期初应付额", "500");
            // 期初已付额 is only reached after tapping 显示更多信息.
            点("显示更多信息");
            填("期初已付额", "100");
            点("[button] 保存");

            Assert.IsType<SupplierView>(app.Run(() => app.Screen.TopPage));
            Assert.Contains("[row] " + 名称, app.Screen.Show());
            var 供应商 = 查供应商(标记);
            // 应付额 is 期初应付额 less 期初已付额: 500 - 100 = 400.
            Assert.Equal(("李经理", "全额欠款", 400m), (供应商.联系人, 供应商.默认付款方式, 供应商.应付额));

            app.Screen.Type(行("[entry 拼音码/条码/名称/电话]"), 标记);
            var screen = app.Screen.Show();
            Assert.Contains("[row] " + 名称, screen);
            // 默认供应商 being absent shows the keyword filter took effect.
            Assert.DoesNotContain("默认供应商", screen);
            点("[row] " + 名称);
            Assert.Contains("[entry ] 李经理", app.Screen.Show());
            填("联系电话", "021-1234");
            点("[button] 保存");
            Assert.Equal("021-1234", 查供应商(标记).联系电话);

            点("[row] " + 名称);
            点("[image whitedelete.png]");
            app.Screen.Answer("y");
            Assert.IsType<SupplierView>(app.Run(() => app.Screen.TopPage));
            Assert.Null(查供应商(标记));
        }
    

        [Fact]
        public void The_customer_list_appends_the_next_page_and_then_marks_all_loaded()
        {
            string 标记 = AppFixture.新标记();
            // 25 customers, more than the page size of 20, so the second page holds 5.
            for (int i = 1; i <= 25; i++)
                Assert.True(Biz_所有业务.doc_顾客.Save_顾客(new Customer_Save { 顾客名称 = "客" + i + 标记, 拼音码 = 标记 + i, 开户日期 = DateTime.Today }).Result_Data);

            打开("顾客资料");
            app.Screen.Type(行("[entry 拼音码/条码/名称/电话]"), 标记);
            var vm = (CustomerViewModel)app.Run(() => app.Screen.TopPage.BindingContext);
            Assert.Equal(20, vm.CustomersQueries.Count);
            // What the page does when the last row scrolls into view
            app.Run(() => vm.RefreshCustomers_Command.Execute(true));
            // Counting distinct ids checks that the 5 appended rows are not repeats of the first
            // 20.
            Assert.Equal(25, vm.CustomersQueries.Select(c => c.顾客ID).Distinct().Count());
            // IsLoadAll is still false after the short second page; it turns true only once a
            // further request adds nothing, as the count staying at 25 shows.
            Assert.False(vm.IsLoadAll);
            app.Run(() => vm.RefreshCustomers_Command.Execute(true));
            Assert.Equal(25, vm.CustomersQueries.Count);
            Assert.True(vm.IsLoadAll);
        }

        [Fact]
        public void A_customer_needs_a_name_and_the_default_customer_is_not_deleted()
        {
            打开("顾客资料");
            点("[image jiahao.png]");
            点("[button] 保存");
            Assert.Equal("请输入顾客名称", app.Screen.Messages.Last());
            app.Screen.Back();

            点("[row] 默认顾客");
            点("[image whitedelete.png]");
            app.Screen.Answer("y");
            Assert.Equal("默认顾客不能删除", app.Screen.Messages.Last());
            Assert.IsType<EditCustomerView>(app.Run(() => app.Screen.TopPage));
            // The default customer is still found on the server after the refused delete.
            Assert.NotNull(查顾客("默认顾客"));
        }

        [Fact]
        public void A_customer_type_keeps_its_discount_at_most_100_and_is_renamed_and_deleted_but_not_while_a_customer_holds_it()
        {
            string 标记 = AppFixture.新标记();
            var 顾客 = Biz_所有业务.doc_顾客;
            // Two marked types: one that a customer will hold, and one that will be renamed and
            // then deleted.
            Assert.True(顾客.Save_顾客类型(new CustomerType { 类型名称 = "会员" + 标记, 折扣 = 95 }).Result_Data);
            Assert.True(顾客.Save_顾客类型(new CustomerType { 类型名称 = "临时" + 标记, 折扣 = 100 }).Result_Data);
            int 会员ID = 顾客.Query_CustomerType("会员" + 标记).Result_Data.Single().顾客类型ID;
            Assert.True(顾客.Save_顾客(new Customer_Save { 顾客名称 = "赵六" + 标记, 顾客类型ID = 会员ID, 开户日期 = DateTime.Today }).Result_Data);
            app.登录();
            // The type list is opened directly through Service_界面跳转 rather than from a tile.
            app.Run(() => Service_界面跳转.ShowWindows(typeof(CustomerTypeViewModel), null, false, "顾客类型"));

            点("[row] 会员" + 标记);
            点("[button] 删除");
            app.Screen.Answer("y");
            Assert.Equal("该类型下还有顾客，不能删除", app.Screen.Messages.Last());
            // The refused delete leaves the type on the server.
            Assert.Single(顾客.Query_CustomerType("会员" + 标记).Result_Data);
            点("[image fanhui.png]");

            点("[row] 临时" + 标记);
            填("类型名称", "散客" + 标记);
            // Typing 150 brings up the message at once, before saving, and the saved discount
            // stays at 100.
            填("折扣", "150");
            Assert.Equal("折扣不能大于100%", app.Screen.Messages.Last());
            点("[button] 保存");
            Assert.Equal(100m, 顾客.Query_CustomerType("散客" + 标记).Result_Data.Single().折扣);
            点("[row] 散客" + 标记);
            点("[button] 删除");
            app.Screen.Answer("y");
            // Queried by the mark alone, only 会员 may remain, so both 临时 and its renamed form 散客
            // are gone.
            Assert.DoesNotContain(顾客.Query_CustomerType(标记).Result_Data, t => t.类型名称 != "会员" + 标记);
            Assert.DoesNotContain("散客" + 标记, app.Screen.Show());
        }

        [Fact]
        public void A_supplier_needs_a_name_and_the_default_supplier_is_not_deleted()
        {
            打开("供应商资料");
            点("[image jiahao.png]");
            点("[button] 保存");
            Assert.Equal("请输入供应商名称", app.Screen.Messages.Last());
            app.Screen.Back();

            点("[row] 默认供应商");
            点("[image whitedelete.png]");
            app.Screen.Answer("y");
            Assert.Equal("默认供应商不能删除", app.Screen.Messages.Last());
            Assert.IsType<EditSupplierView>(app.Run(() => app.Screen.TopPage));
        }
    }
}
