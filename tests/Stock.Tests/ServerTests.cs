/*
 * Runs Biz_所有业务 calls against the server that AppFixture hosts, with one fact for each area: the
 * card check, operator sign-in and per-device numbers, goods paging and deletion, customers by
 * type, busy marks across terminals, and settings read back. The constructor points
 * global_Set.Instance.ServiceUrl at app.Server.Url, so every Biz call in the class reaches that
 * server. All classes in the "app" collection share one fixture. Each test therefore tags its rows
 * with a fresh 新标记 mark, and the settings test restores the store's 系统设置 in finally.
 */
using System;
using System.Linq;
using Business;
using Frame;
using Xunit;

namespace Stock.Tests
{
    /// <summary>
    /// The back-end stand-in (stubs/Server) through the Biz code and myNetwork: the card check,
    /// sign-in, goods, customers, busy marks and settings.
    /// </summary>
    [Collection("app")]
    public class ServerTests
    {
        /// <summary>
        /// The shared fixture; the tests use its Server.Url and read or write its Server.Store
        /// directly.
        /// </summary>
        readonly AppFixture app;

        public ServerTests(AppFixture app)
        {
            this.app = app;
            // This must be set before any Biz call. global_Set.Instance is one shared object, so
            // the URL also holds for the other classes in the collection.
            global_Set.Instance.ServiceUrl = app.Server.Url;
        }

        /// <summary>
        /// Gives "t" followed by the first 8 of the 32 hex digits of a new Guid, such as t3f9a0c12.
        /// Rows saved in one run then don't match rows left by earlier runs.
        /// </summary>
        static string 新标记() => "t" + Guid.NewGuid().ToString("N").Substring(0, 8);

        [Fact]
        public void Card_check_is_always_refused()
        {
            // init_安卓服务器 gets the same account, hardware and database values that get_帐套缓存 then
            // sends.
            Biz_所有业务.sys_登录验证.init_安卓服务器(app.Server.Url, "10001", "HW1", "db1", "pass");
            var r = Biz_所有业务.sys_登录验证.get_帐套缓存("10001", "pass", "db1", "1.0", "HW1");

            // A refusal must carry a message that contains neither 到期 nor 过期, have SystemState 0
            // and return no data.
            Assert.False(string.IsNullOrEmpty(r.ErrorMessage));
            Assert.DoesNotContain("到期", r.ErrorMessage);
            Assert.DoesNotContain("过期", r.ErrorMessage);
            Assert.Equal(0, r.SystemState);
            Assert.Null(r.Result_Data);
        }

        [Fact]
        public void Administrator_signs_in_with_the_password_only_and_a_device_keeps_its_number()
        {
            // Single fails the test unless exactly one operator is named 管理员.
            var 管理员 = Biz_所有业务.sys_操作员.Query_操作员().Result_Data.Single(o => o.姓名 == "管理员");

            Assert.Equal("密码错误", Biz_所有业务.sys_操作员.Login_操作员(管理员.操作员ID, "wrong").ErrorMessage);
            // The right password returns a rights list. Passing ErrorMessage as the assert text
            // shows why a sign-in was refused, and the list must include ServiceRightID 333.
            var rights = Biz_所有业务.sys_操作员.Login_操作员(管理员.操作员ID, Server.Store.管理员密码);
            Assert.True(string.IsNullOrEmpty(rights.ErrorMessage), rights.ErrorMessage);
            Assert.Contains(rights.Result_Data, x => x.ServiceRightID == 333);

            // Each device gets its own terminal number, the same one each time.
            var 登录 = Biz_所有业务.sys_登录验证;
            string 设备 = 新标记();
            int 号 = 登录.get_本机号(设备).Result_Data;
            Assert.Equal(号, 登录.get_本机号(设备).Result_Data);
            Assert.NotEqual(号, 登录.get_本机号(设备 + "b").Result_Data);
        }

        [Fact]
        public void Goods_saved_are_found_by_keyword_and_class_page_by_page_and_gone_after_delete()
        {
            var 商品 = Biz_所有业务.doc_商品;
            string 标记 = 新标记();
            // Takes the first class in the unfiltered list, so at least one class must already
            // exist.
            string 分类 = 商品.Query_商品分类("").Result_Data.First().分类编号;
            for (int i = 1; i <= 3; i++)
            {
                // The mark plus the index as 拼音码 lets a keyword query match only these three
                // goods.
                var saved = 商品.Save_商品(new Save_Goods { 品名 = "可乐" + i, 拼音码 = 标记 + i, 条码 = "69" + i, 分类编号 = 分类, 零售价 = 3 });
                Assert.True(saved.Result_Data, saved.ErrorMessage);
            }

            // Pages are 1-based. With three matches and a page size of 2, page 1 holds 可乐1 and 可乐2
            // and page 2 holds 可乐3, in the order they were saved.
            var 第1页 = 商品.Query_商品资料(标记, GoodsState.All, 1, 2, "", 分类).Result_Data;
            var 第2页 = 商品.Query_商品资料(标记, GoodsState.All, 2, 2, "", 分类).Result_Data;
            Assert.Equal(new[] { "可乐1", "可乐2" }, 第1页.Select(g => g.品名));
            Assert.Equal(new[] { "可乐3" }, 第2页.Select(g => g.品名));
            // Adding "999" to the class code gives a class that none of these goods has, so the
            // result is empty.
            Assert.Empty(商品.Query_商品资料(标记, GoodsState.All, 1, 20, "", 分类 + "999").Result_Data);
            // The single-ID overload returns the goods with its goodsType, whose 分类编号 must be the
            // one saved.
            Assert.Equal(分类, 商品.Query_商品资料(第2页[0].商品ID).Result_Data.goodsType.分类编号);

            Assert.True(商品.Delete_商品资料(第2页[0].商品ID).Result_Data);
            // An empty class filter returns all matches: three saved minus one deleted gives 2.
            Assert.Equal(2, 商品.Query_商品资料(标记, GoodsState.All, 1, 20, "", "").Result_Data.Count);
        }

        [Fact]
        public void Customer_saved_with_a_type_is_listed_under_it()
        {
            var 顾客 = Biz_所有业务.doc_顾客;
            string 标记 = 新标记();
            var 类型 = 顾客.Query_CustomerType("").Result_Data.First();
            var saved = 顾客.Save_顾客(new Customer_Save { 顾客名称 = "张三" + 标记, 顾客类型ID = 类型.顾客类型ID, 开户日期 = DateTime.Today, 生日 = DateTime.Today });
            Assert.True(saved.Result_Data, saved.ErrorMessage);

            var 列表 = 顾客.Query_顾客查询(标记, 1, 20, false, "", true, 类型.顾客类型ID, "", 0, 0).Result_Data;
            // Assert.Single checks that exactly one customer matched and returns it, so its 顾客类型
            // is compared with the type's 类型名称.
            Assert.Equal(类型.类型名称, Assert.Single(列表).顾客类型);
            // The type ID plus 100 stands for a type that no customer here has.
            Assert.Empty(顾客.Query_顾客查询(标记, 1, 20, false, "", true, 类型.顾客类型ID + 100, "", 0, 0).Result_Data);
        }

        [Fact]
        public void A_busy_mark_is_refused_to_another_terminal_until_its_holder_clears_it()
        {
            var 忙 = Biz_所有业务.sys_忙状态;
            // A random slip ID in [1000, 100000) makes a clash with marks left by other runs
            // unlikely.
            int 票ID = new Random().Next(1000, 100000);

            Assert.True(忙.Set_票(BusyStatePiaoType.销售出库, 1, 票ID).Result_Data);
            // Another name of the same slip type, from terminal 2: refused, also its clearing.
            Assert.False(忙.Set_票(BusyStatePiaoType.销售票, 2, 票ID).Result_Data);
            Assert.False(忙.Set_票是否被打开(BusyStatePiaoType.销售, 2, 票ID).Result_Data);
            Assert.False(忙.Clear_票(BusyStatePiaoType.销售票, 2, 票ID).Result_Data);

            // The holder clears the mark under the name 销售票 even though it set it as 销售出库; only
            // after that can terminal 2 take it.
            Assert.True(忙.Clear_票(BusyStatePiaoType.销售票, 1, 票ID).Result_Data);
            Assert.True(忙.Set_票(BusyStatePiaoType.销售出库, 2, 票ID).Result_Data);
            // Clears terminal 2's mark so that no mark is left for later tests.
            忙.Clear_票(BusyStatePiaoType.销售出库, 2, 票ID);

            // A supplier mark is freed by its holder's clearing of that type (callers clear it as a customer mark).
            Assert.True(忙.Set_供应商忙状态(BusyStateCustomerSupplierType.供应商资金管理, 1, 票ID).Result_Data);
            Assert.False(忙.Set_供应商忙状态(BusyStateCustomerSupplierType.供应商资金管理, 2, 票ID).Result_Data);
            // Clear_顾客忙状态 takes no slip ID; it clears the type for that terminal.
            Assert.True(忙.Clear_顾客忙状态(BusyStateCustomerSupplierType.供应商资金管理, 1).Result_Data);
            Assert.True(忙.Set_供应商忙状态(BusyStateCustomerSupplierType.供应商资金管理, 2, 票ID).Result_Data);
            忙.Clear_供应商忙状态(BusyStateCustomerSupplierType.供应商资金管理, 2);
        }

        [Fact]
        public void Settings_saved_are_read_back()
        {
            var 设置 = Biz_所有业务.sys_系统设置;
            // Keeps the store's settings object so finally can put it back for the other tests.
            var 原来 = app.Server.Store.系统设置;
            try
            {
                var saved = 设置.Save_系统设置(new Global_Set { 单品折扣与会员折扣 = "会员折扣优先", 成本核算方式 = "个别计价法", 企业名称 = "测试公司" }, 1);
                Assert.True(saved.Result_Data, saved.ErrorMessage);

                var r = 设置.Rw_全局设置("HW1", 1);
                Assert.Equal("", r.ErrorMessage);
                // The value saved as 单品折扣与会员折扣 comes back as 折扣计算方式.
                Assert.Equal("会员折扣优先", r.RetModel.系统设置.折扣计算方式);
                Assert.Equal("个别计价法", r.RetModel.系统设置.成本核算方式);
            }
            finally
            {
                app.Server.Store.系统设置 = 原来;
            }
        }
    }
}
