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

        /// <summary>A new goods item (its 拼音码 the mark) bought in: 10 at 3 in batch B1 on a slip of a new supplier, 20 of it paid.</summary>
        (string 标记, int 商品ID, string 供应商) 进货(int 仓库ID = 1)
        {
            string 标记 = AppFixture.新标记(), 供应商 = "供应商" + 标记;
            Assert.True(Biz_所有业务.doc_商品.Save_商品(new Save_Goods { 品名 = "苹果" + 标记, 拼音码 = 标记, 零售价 = 5, 默认进价 = 3, 单位 = "斤", 分类编号 = "001" }).Result_Data);
            Assert.True(Biz_所有业务.doc_供应商.Save_供应商(new SupplierChoose { 名称 = 供应商, 默认资产分类ID = 1 }).Result_Data);
            int 商品ID, 供应商ID;
            lock (store)
            {
                商品ID = store.商品.Single(g => g.拼音码 == 标记).商品ID;
                供应商ID = store.供应商.Single(p => p.名称 == 供应商).供应商ID;
            }
            var 票 = new SavePiaoIn { 供应商ID = 供应商ID, 入库方式 = "采购入库", 仓库ID = 仓库ID, 日期 = DateTime.Today, 操作员 = "管理员", 采购员 = "采购员" };
            var 帐 = new[] { new SaveZhangIn { 商品ID = 商品ID, 数量 = 10, 进价 = 3, 金额 = 30, 批号 = "B1" } };
            int id = 0;
            Assert.Equal("", Biz_所有业务.libIn_编辑.Save_票(票, 帐, Enum_SaveType.退出, true, global_Set.Instance.benJiHao, ref id).ErrorMessage);
            var 付款 = new Buy_ShouFuKuan { 日期 = DateTime.Today };
            付款.Add_收付款明细(new ShouFuKuan_MingXi { 资产分类ID = 1, 付款方式 = "现金", 金额 = 20 });
            Assert.True(Biz_所有业务.libIn_编辑.ShenHe_票(id, 付款, global_Set.Instance.benJiHao).Result_Data);
            return (标记, 商品ID, 供应商);
        }

        /// <summary>Opens a query page as the 查询 tab's button does.</summary>
        void 打开(Type 视图模型, string 标题)
        {
            app.Run(() => Service_界面跳转.ShowWindows(视图模型, null, false, 标题));
        }

        /// <summary>An operator with every right but these, signed in.</summary>
        void 登录没有(params int[] 权限)
        {
            var 店员 = new Operator { 姓名 = "店员" + AppFixture.新标记(), 是否停用 = "否" };
            lock (store)
            {
                店员.操作员ID = global::Server.Store.新ID(store.操作员, o => o.操作员ID);
                store.操作员密码[店员.操作员ID] = "1";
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
            打开(typeof(QueryNowLibViewModel), "库存查询");
            等到(s => s.Contains("[row]"));
            app.Screen.Type(app.行("[entry 拼音码/条码/名称]"), 标记);

            var screen = 等到(s => s.Contains("[row] 苹果" + 标记));
            Assert.Contains("数量:10", screen);
            点("[row] 苹果" + 标记);

            screen = 等到(s => s.Contains("(KuCunQueryDetailView)"));
            Assert.Contains("[row] 默认仓库 数量:10 进价:3 金额:30 批号:B1", screen);
        }

        [Fact]
        public void Without_the_cost_right_no_cost_is_shown_and_without_the_all_warehouse_right_the_stock_query_keeps_to_the_terminals_warehouse()
        {
            Assert.True(Biz_所有业务.doc_仓库.Save_仓库(new Lib { 仓库名称 = "分店" + AppFixture.新标记() }).Result_Data);
            int 分店;
            lock (store) 分店 = store.仓库.Last().仓库ID;
            var (标记, 商品ID, _) = 进货();
            lock (store) global::Server.Ledger.入库(store, 商品ID, 分店, 0, "B2", null, 4, 3);
            登录没有(进价利润查看权, 全仓库查询权);
            global_Set.Instance.ChainModeLibID = 分店;
            try
            {
                打开(typeof(QueryNowLibViewModel), "库存查询");
                等到(s => s.Contains("[row]"));
                app.Screen.Type(app.行("[entry 拼音码/条码/名称]"), 标记);
                var screen = 等到(s => s.Contains("[row] 苹果" + 标记));
                Assert.Contains("数量:4", screen);
                var vm = (QueryNowLibViewModel)app.Run(() => app.Screen.TopPage.BindingContext);
                Assert.False(vm.IsEnabled仓库);
                点("[row] 苹果" + 标记);
                screen = 等到(s => s.Contains("(KuCunQueryDetailView)"));
                Assert.Contains("数量:4 批号:B2", screen);
                Assert.DoesNotContain("默认仓库", screen);
                Assert.DoesNotContain("进价", screen);
            }
            finally
            {
                global_Set.Instance.ChainModeLibID = 0;
            }
        }

        [Fact]
        public void The_purchase_slip_query_lists_the_slip_with_its_amounts_and_its_row_opens_the_lines()
        {
            var (标记, _, 供应商) = 进货();
            app.登录();
            打开(typeof(QueryPiaoInViewModel), "采购单查询");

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
            打开(typeof(QueryPiaoOutOrderViewModel), "销售订单查询");

            var screen = 等到(s => s.Contains("[row] 李四" + 标记));
            Assert.Contains("订单总额：12", screen);
            点("[row] 李四" + 标记);

            screen = 等到(s => s.Contains("(QueryPiaoOutOrderDetailView)"));
            Assert.Contains("[row] 梨" + 标记 + " 单位： 数量：3 售价：4 状态：草稿 订单总额：12", screen);
        }
    }
}
