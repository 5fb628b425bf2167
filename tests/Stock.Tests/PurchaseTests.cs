/*
 * Drives the phone app's purchase-in and purchase-return pages end to end through the shared
 * fixture's scripted screen. Each test first seeds fresh, uniquely marked data through the Biz
 * calls: a supplier, two goods items and sometimes ready-made slips. It then signs in, walks the
 * pages by tapping and typing on lines found by their visible text, and checks the messages and
 * the stock, cash and supplier debt that the same Biz queries read back. The helpers 新单选商品, 填帐,
 * 审核到付款页 and 付款 each expect the page the previous one leaves open, so they run in that order.
 * Direct edits to the server store take its lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Business;
using Frame;
using SkiaSharp;
using Xunit;

namespace Stock.Tests
{
    /// <summary>
    /// Purchase in and purchase returns: the slips made on the phone through the goods picker, the
    /// line dialogs and the payment page, approved, and what that moved (stock, cash, what the
    /// supplier is owed), read back through the app's own queries; then the rules on the way.
    /// </summary>
    [Collection("app")]
    public class PurchaseTests
    {
        /// <summary>
        /// The fixture is shared by every test in the "app" collection, together with its store, so
        /// each test tells its own records apart by a new mark rather than by a clean database.
        /// </summary>
        readonly AppFixture app;
        public PurchaseTests(AppFixture app) { this.app = app; }

        /// <summary>
        /// Returns the screen text once the condition holds, which lets a test both wait and assert
        /// on the same snapshot.
        /// </summary>
        string 等到(Func<string, bool> 条件) => app.等到(条件);
        int 行(string 文字) => app.行(文字);
        /// <summary>The entry after the label that reads exactly so.</summary>
        int 框(string 标签)
        {
            // Show is called first so that Lines holds the page as it is now before the search.
            app.Screen.Show();
            return app.Screen.Lines.ToList().FindIndex(l => l.EndsWith(". " + 标签)) + 2;
        }
        void 点(string 文字) => app.Screen.Tap(行(文字));

        /// <summary>A buyer (the slips need one to be approved), a new supplier and two new goods items.</summary>
        (SupplierChoose 供应商, int 甲, int 乙, string 标记) 准备()
        {
            string 标记 = AppFixture.新标记();
            // A buyer is added only when none exists yet, because 存票 reads the first buyer's name
            // for every slip it saves.
            if (Biz_所有业务.doc_员工.Query_员工(EmployeeType.采购员).Result_Data.Count == 0)
                Assert.True(Biz_所有业务.doc_员工.Save_员工(new Employee { 姓名 = "采购员", 采购管理权 = 1 }).Result_Data);
            Assert.True(Biz_所有业务.doc_供应商.Save_供应商(new SupplierChoose { 名称 = "供应商" + 标记, 默认资产分类ID = 1 }).Result_Data);
            // 拼音码 starts with the mark, so typing the mark in the goods picker finds both items.
            // The cost is 2 or 3 and the retail price is twice that.
            foreach (var (名, 价) in new[] { ("甲", 2m), ("乙", 3m) })
                Assert.True(Biz_所有业务.doc_商品.Save_商品(new Save_Goods { 品名 = 名 + 标记, 拼音码 = 标记 + 名, 默认进价 = 价, 零售价 = 价 * 2, 分类编号 = "001" }).Result_Data);
            var store = app.Server.Store;
            // Single requires exactly one item of that name, and the mark guarantees this across
            // tests that share the store.
            int ID(string 品名) { lock (store) return store.商品.Single(g => g.品名 == 品名).商品ID; }
            return (Biz_所有业务.doc_供应商.Query_开单选择供应商(标记).Result_Data.Single(), ID("甲" + 标记), ID("乙" + 标记), 标记);
        }

        /// <summary>A draft saved the way the slip page saves it, approved when a payment is given.</summary>
        int 存票(SupplierChoose 供应商, Enum_PiaoIn入库方式 方式, Buy_ShouFuKuan 付款, params SaveZhangIn[] 帐)
        {
            // 品种数 is the number of lines and 入库金额 their summed 金额. For example, 10×2 plus 6×2.5
            // gives 35.
            var 票 = new SavePiaoIn
            {
                供应商ID = 供应商.供应商ID, 入库方式 = 方式.ToString(), 仓库ID = 1, 日期 = DateTime.Today, 操作员 = "管理员",
                采购员 = Biz_所有业务.doc_员工.Query_员工(EmployeeType.采购员).Result_Data.First().姓名,
                品种数 = 帐.Length, 入库金额 = 帐.Sum(z => z.金额),
            };
            int id = 0;
            // The save fills id through ref, and an empty ErrorMessage means the draft was stored.
            Assert.Equal("", Biz_所有业务.libIn_编辑.Save_票(票, 帐, Enum_SaveType.退出, true, global_Set.Instance.benJiHao, ref id).ErrorMessage);
            // A null payment leaves the slip a draft, which tests that approve on the screen rely
            // on.
            if (付款 != null)
                Assert.True(Biz_所有业务.libIn_编辑.ShenHe_票(id, 付款, global_Set.Instance.benJiHao).Result_Data);
            return id;
        }

        /// <summary>
        /// 金额 is derived here as 数量×进价 so that 存票's total always matches its lines.
        /// </summary>
        static SaveZhangIn 帐(int 商品ID, decimal 数量, decimal 进价, string 批号 = "") =>
            new SaveZhangIn { 商品ID = 商品ID, 数量 = 数量, 进价 = 进价, 金额 = 数量 * 进价, 批号 = 批号 };

        static Buy_ShouFuKuan 全额欠款()
        {
            var 付款 = new Buy_ShouFuKuan { 日期 = DateTime.Today };
            var 方式 = Biz_所有业务.finance_资金管理.Query_付款方式(FuKuanType.支出, 1).Result_Data.Single(z => z.名称 == "全额欠款");
            // The detail carries no 金额, so nothing is paid and the whole slip becomes debt. The
            // return test expects 35 owed after such a slip.
            付款.Add_收付款明细(new ShouFuKuan_MingXi { 资产分类ID = 方式.资产分类ID, 付款方式 = 方式.名称 });
            return 付款;
        }

        static decimal 现金() => Biz_所有业务.finance_资金管理.Query_付款方式(FuKuanType.支出, 0).Result_Data.Single(z => z.名称 == "现金").金额;

        static decimal 应付额(SupplierChoose 供应商) => Biz_所有业务.doc_供应商.Query_开单选择供应商(供应商.名称).Result_Data.Single().应付额;

        /// <summary>
        /// Gives one record per batch in warehouse 1, which is why the return test finds B1 and B2
        /// as separate records.
        /// </summary>
        static IList<NowLib_Query> 库存(int 商品ID) => Biz_所有业务.nowLib_查询.Choose_库存_有库存记录(1, 商品ID).Result_Data;

        /// <summary>From a slip list: 新增, the supplier from its chooser, and the goods picker opened on the goods found by the keyword.</summary>
        void 新单选商品(SupplierChoose 供应商, string 关键字)
        {
            点("[button] 新增");
            // The supplier is chosen before 添加商品, and the picker's search box is then reused for
            // the goods keyword.
            点("供应商");
            app.Screen.Type(行("[entry 请输入查询的内容]"), 供应商.名称);
            点("[row] " + 供应商.名称);
            点("[button] 添加商品");
            app.Screen.Type(行("[entry 请输入查询的内容]"), 关键字);
            // Waits for the first result row, since the picker fills its list after the keyword is
            // typed.
            等到(s => s.Contains("[row] "));
        }

        /// <summary>The line dialog open: quantity, price (and batch), then 保存.</summary>
        void 填帐(decimal 数量, decimal 进价, string 批号 = null)
        {
            app.Screen.Type(框("数量:"), 数量.ToString());
            app.Screen.Type(框("进价:"), 进价.ToString());
            // The batch is typed only when one is given. In the return dialog, choosing the stock
            // record already fills the batch.
            if (批号 != null)
                app.Screen.Type(框("批号:"), 批号);
            点("[button] 保存");
        }

        /// <summary>The slip page: 审核, and the payment page that opens for it.</summary>
        void 审核到付款页()
        {
            点("[button] 审核");
            等到(s => s.Contains("[button] 付款"));
        }

        /// <summary>The payment page: pay, confirm, and back on the slip list once the slip is approved.</summary>
        void 付款(string 列表页)
        {
            点("[button] 付款");
            app.Screen.Answer("y");
            // Page type names appear in parentheses in the screen text, so this waits until the
            // named slip list is back on top.
            等到(s => s.Contains("(" + 列表页 + ")"));
        }

        [Fact]
        public void A_purchase_of_two_goods_paid_in_part_is_approved_into_the_warehouse_the_cash_pays_and_the_supplier_is_owed_the_rest()
        {
            // Worked figures: 甲 10×2=20 plus 乙 5×3=15 gives 35. With 20 paid in cash, 15 stays
            // owed.
            var (供应商, 甲, 乙, 标记) = 准备();
            decimal 现金前 = 现金();
            app.登录();
            等到(s => s.Contains("[tile] 采购入库"));
            点("[tile] 采购入库");

            新单选商品(供应商, 标记);
            点("[row] 甲" + 标记);
            填帐(10, 2, "B1");
            点("[row] 乙" + 标记);
            填帐(5, 3);
            // The cart counts lines, not units, so two goods items show as 2.
            Assert.Contains("[button] 购物车(2)", app.Screen.Show());
            Assert.Contains("总金额:35", app.Screen.Show());
            点("[button] 选好了");

            var screen = 等到(s => s.Contains("(EditPiaoView)"));
            Assert.Contains(供应商.名称, screen);
            Assert.Contains("[row] 甲" + 标记 + " () () 进价:2 *10 () =20元", screen);
            Assert.Contains("入库金额：35", screen);
            审核到付款页();
            Assert.Contains("[picker 请选择付款方式] 现金", app.Screen.Show());
            app.Screen.Type(框("付款金额"), "20");
            int 欠款 = 行("欠款金额");
            // 行 gives a one-based line number, so Lines[欠款] is the next line, the amount field. It
            // holds 35−20=15.
            Assert.EndsWith(". 15", app.Screen.Lines[欠款]);
            付款("InLibView");

            Assert.Contains("审核采购票成功", app.Screen.Messages);
            var 甲库存 = 库存(甲).Single();
            // The batch and the cost typed in the line dialog are kept on the stock record.
            Assert.Equal((10m, "B1", 2m), (甲库存.数量, 甲库存.批号, 甲库存.进价));
            Assert.Equal(5m, 库存(乙).Single().数量);
            Assert.Equal(现金前 - 20, 现金());
            Assert.Equal(15m, 应付额(供应商));
            // The 审核单 list holds approved slips, so the slip reappears there with its total.
            点("[button] 审核单");
            screen = 等到(s => s.Contains("[row] " + 供应商.名称));
            Assert.Contains("入库金额:35", screen);
        }

        [Fact]
        public void A_return_of_one_batch_takes_it_out_of_stock_the_refund_comes_into_cash_and_the_rest_lowers_the_debt()
        {
            var (供应商, 甲, _, 标记) = 准备();
            // Stock starts as B1 10 at 2 plus B2 6 at 2.5, all on debt: 20+15=35 owed.
            存票(供应商, Enum_PiaoIn入库方式.采购入库, 全额欠款(), 帐(甲, 10, 2, "B1"), 帐(甲, 6, 2.5m, "B2"));
            Assert.Equal(35m, 应付额(供应商));
            decimal 现金前 = 现金();
            app.登录();
            点("[tab] 开单");
            点("[tile] 采购退货");

            新单选商品(供应商, 标记);
            点("[row] 甲" + 标记);
            // Two stock records: the chooser asks which batch goes back.
            var screen = 等到(s => s.Contains("的库存"));
            Assert.Contains("甲" + 标记 + "-的库存", screen);
            点("B2");
            // Here the batch entry's line index is 批号−1, and it already shows the batch chosen in
            // the stock chooser.
            int 批号 = 框("批号:");
            Assert.EndsWith("B2", app.Screen.Lines[批号 - 1]);
            // Returning 4 of B2 at 2.5 gives −10. A payment of −6 brings 6 back into cash, and the
            // remaining 4 lowers the debt from 35 to 31 while B2 drops from 6 to 2.
            填帐(4, 2.5m);
            点("[button] 选好了");

            screen = 等到(s => s.Contains("(EditPiaoInTuiHuoView)"));
            Assert.Contains("入库金额：-10", screen);
            审核到付款页();
            app.Screen.Type(框("付款金额"), "-6");
            付款("InLibTuiHuoView");

            Assert.Contains("审核采购票成功", app.Screen.Messages);
            var 记录 = 库存(甲);
            Assert.Equal(10m, 记录.Single(r => r.批号 == "B1").数量);
            Assert.Equal(2m, 记录.Single(r => r.批号 == "B2").数量);
            Assert.Equal(现金前 + 6, 现金());
            Assert.Equal(31m, 应付额(供应商));
        }

        [Fact]
        public void Approval_without_the_approval_right_is_refused_and_the_slip_stays_a_draft()
        {
            var (供应商, 甲, _, _) = 准备();
            int id = 存票(供应商, Enum_PiaoIn入库方式.采购入库, null, 帐(甲, 4, 2));
            var store = app.Server.Store;
            // The clerk's only right is the one marked below, so signing in is possible but
            // approval is not.
            var 店员 = new Operator { 姓名 = "店员" + AppFixture.新标记(), 是否停用 = "否" };
            lock (store)
            {
                // 新ID computes the next free operator ID from the list. The ID, password and
                // rights are all set under one lock before the operator is added.
                店员.操作员ID = global::Server.Store.新ID(store.操作员, o => o.操作员ID);
                store.操作员密码[店员.操作员ID] = "1";
                store.操作员权限[店员.操作员ID] = new List<int> { 184 }; // 采购入库, and no 单据审核权
                store.操作员.Add(店员);
            }
            app.登录(店员.姓名, "1");
            等到(s => s.Contains("[tile] 采购入库"));
            点("[tile] 采购入库");
            点("[row] " + 供应商.名称);
            等到(s => s.Contains("(EditPiaoView)"));

            点("[button] 审核");

            Assert.Equal("没有单据审核权，不能审核", app.Screen.Messages.Last());
            // The refusal keeps the slip page open, and the slip stays a draft with nothing put
            // into stock.
            Assert.IsType<EditPiaoView>(app.Run(() => app.Screen.TopPage));
            Assert.Equal("草稿", Biz_所有业务.libIn_查询.Query_一张采购票(id).Result_Data.piao.票状态);
            Assert.Empty(库存(甲));
            点("[image fanhui.png]");
        }

        [Fact]
        public void The_payment_page_refuses_overpaying_an_empty_prepayment_and_paying_under_full_debt_then_full_debt_leaves_it_all_owed()
        {
            var (供应商, 甲, _, _) = 准备();
            // The slip comes to 4×2=8, which bounds every amount tried below.
            存票(供应商, Enum_PiaoIn入库方式.采购入库, null, 帐(甲, 4, 2));
            decimal 现金前 = 现金();
            app.登录();
            等到(s => s.Contains("[tile] 采购入库"));
            点("[tile] 采购入库");
            点("[row] " + 供应商.名称);
            等到(s => s.Contains("(EditPiaoView)"));
            审核到付款页();

            // 9 is above the 8 due, so it is refused.
            app.Screen.Type(框("付款金额"), "9");
            点("[button] 付款");
            Assert.Equal("付款金额应小于应付金额", app.Screen.Messages.Last());

            app.Screen.Type(框("付款金额"), "8");
            // A new supplier has no prepayment, so paying 8 by 预付款 is refused.
            app.Screen.Pick(行("[picker 请选择付款方式]"), "预付款");
            点("[button] 付款");
            Assert.Equal("供应商预付款金额不足", app.Screen.Messages.Last());

            app.Screen.Pick(行("[picker 请选择付款方式]"), "全额欠款");
            int 付款金额 = 框("付款金额");
            // Choosing 全额欠款 sets the amount field to 0.
            Assert.EndsWith("[entry ] 0", app.Screen.Lines[付款金额 - 1]);
            var vm = (PayInLibViewModel)app.Run(() => app.Screen.TopPage.BindingContext);
            // The amount is set on the view model directly, on the app's thread through app.Run,
            // so that the 全额欠款 check sees a nonzero amount.
            app.Run(() => vm.付款金额 = 5);
            点("[button] 付款");
            Assert.Equal("全额欠款 付款方式下，付款金额应零", app.Screen.Messages.Last());

            // With 0 the slip is approved: 4 units enter stock, all 8 is owed and cash does not
            // change.
            app.Run(() => vm.付款金额 = 0);
            付款("InLibView");
            Assert.Equal(4m, 库存(甲).Single().数量);
            Assert.Equal(8m, 应付额(供应商));
            Assert.Equal(现金前, 现金());
        }

        [Fact]
        public void A_supplier_paid_by_full_debt_by_default_is_owed_the_whole_slip_as_the_payment_page_opens()
        {
            var (供应商, 甲, _, _) = 准备();
            // The supplier's default payment class becomes the 全额欠款 class, so the payment page
            // opens on it and a plain 付款 pays nothing.
            供应商.默认资产分类ID = 全额欠款().收款明细[0].资产分类ID;
            Assert.True(Biz_所有业务.doc_供应商.Save_供应商(供应商).Result_Data);
            存票(供应商, Enum_PiaoIn入库方式.采购入库, null, 帐(甲, 4, 2));
            decimal 现金前 = 现金();
            app.登录();
            等到(s => s.Contains("[tile] 采购入库"));
            点("[tile] 采购入库");
            点("[row] " + 供应商.名称);
            等到(s => s.Contains("(EditPiaoView)"));
            审核到付款页();
            付款("InLibView");
            Assert.Equal(8m, 应付额(供应商));
            Assert.Equal(现金前, 现金());
        }

        [Fact]
        public void A_slip_open_on_another_terminal_is_refused_here_until_that_terminal_lets_it_go()
        {
            var (供应商, 甲, 乙, _) = 准备();
            int 草稿 = 存票(供应商, Enum_PiaoIn入库方式.采购入库, null, 帐(甲, 4, 2));
            int 已入库 = 存票(供应商, Enum_PiaoIn入库方式.采购入库, 全额欠款(), 帐(乙, 1, 3));
            // Adding 100 to this terminal's number makes sure the busy marks belong to a different
            // terminal.
            int 别的终端 = global_Set.Instance.benJiHao + 100;
            var 忙 = Biz_所有业务.sys_忙状态;
            // The draft is marked as busy on the other terminal, and the approved slip as opened
            // there.
            Assert.True(忙.Set_票(BusyStatePiaoType.采购入库, 别的终端, 草稿).Result_Data);
            Assert.True(忙.Set_票是否被打开(BusyStatePiaoType.采购入库, 别的终端, 已入库).Result_Data);
            app.登录();
            等到(s => s.Contains("[tile] 采购入库"));
            点("[tile] 采购入库");

            点("[row] " + 供应商.名称);
            // Opening the draft fails because its busy mark cannot be set for this terminal.
            Assert.Equal("设置忙状态失败", app.Screen.Messages.Last());
            点("[button] 审核单");
            等到(s => s.Contains("[row] " + 供应商.名称));
            点("[row] " + 供应商.名称);
            Assert.Equal("这张票已经被别人打开", app.Screen.Messages.Last());
            // The approved slip is refused as well, and the list stays on top.
            Assert.IsType<InLibView>(app.Run(() => app.Screen.TopPage));

            // Once the other terminal clears its mark, the draft opens here. This terminal then
            // holds it, so the other terminal's Set_票 returns false.
            Assert.True(忙.Clear_票(BusyStatePiaoType.采购入库, 别的终端, 草稿).Result_Data);
            点("[button] 草稿单");
            点("[row] " + 供应商.名称);
            var screen = 等到(s => s.Contains("(EditPiaoView)"));
            Assert.Contains("进价:2 *4", screen);
            Assert.False(忙.Set_票(BusyStatePiaoType.采购入库, 别的终端, 草稿).Result_Data);
            点("[image fanhui.png]");
        }

        [Fact]
        public void A_draft_whose_lines_are_all_deleted_is_deleted_when_the_slip_closes()
        {
            var (供应商, 甲, _, _) = 准备();
            int id = 存票(供应商, Enum_PiaoIn入库方式.采购入库, null, 帐(甲, 4, 2));
            app.登录();
            等到(s => s.Contains("[tile] 采购入库"));
            点("[tile] 采购入库");
            点("[row] " + 供应商.名称);
            等到(s => s.Contains("(EditPiaoView)"));

            点("[row] 甲");
            // Deleting the only line leaves 品种数 at 0. Closing the page then deletes the whole
            // draft rather than saving an empty one.
            点("[image dele1.png]");
            Assert.Contains("品种数：0", app.Screen.Show());
            点("[image fanhui.png]");

            等到(s => s.Contains("(InLibView)"));
            Assert.Equal("采购票不存在", Biz_所有业务.libIn_查询.Query_一张采购票(id).ErrorMessage);
            点("[button] 审核单");
            点("[button] 草稿单");
            Assert.DoesNotContain(供应商.名称, app.Screen.Show());
        }

        [Fact]
        public void The_goods_picker_finds_a_goods_item_by_its_barcode_held_to_the_camera()
        {
            var (供应商, 甲, _, 标记) = 准备();
            // The barcode is 69 plus the mark, so it is unique. It is written onto 甲 only, which
            // lets the test check that 乙 is not found.
            string 条码 = "69" + 标记;
            var store = app.Server.Store;
            lock (store) store.商品.Single(g => g.商品ID == 甲).条码 = 条码;
            // ZXing renders the code as CODE_128 pixel data, 300×100 with a margin of 10.
            var data = new ZXing.BarcodeWriterPixelData { Format = ZXing.BarcodeFormat.CODE_128, Options = { Width = 300, Height = 100, Margin = 10 } }.Write(条码);
            using var bitmap = new SKBitmap(new SKImageInfo(data.Width, data.Height, SKColorType.Bgra8888));
            // The pixel bytes are copied straight into a Bgra8888 bitmap of the same width and
            // height, so the copy length must match 4 bytes per pixel.
            Marshal.Copy(data.Pixels, 0, bitmap.GetPixels(), data.Pixels.Length);
            string 图 = Path.Combine(Path.GetTempPath(), 条码 + ".png");
            // The PNG goes to the temp folder so that Scan can hand the file to the camera page.
            File.WriteAllBytes(图, bitmap.Encode(SKEncodedImageFormat.Png, 100).ToArray());
            app.登录();
            等到(s => s.Contains("[tile] 采购入库"));
            点("[tile] 采购入库");
            点("[button] 新增");
            点("[button] 添加商品");

            点("[image scan.png]");
            app.Screen.Scan(图);

            var screen = 等到(s => s.Contains("[row] 甲" + 标记));
            Assert.Contains("[row] 甲" + 标记, screen);
            Assert.DoesNotContain("乙" + 标记, screen);
            // Two backs close the goods picker and then the new slip.
            点("[image fanhui.png]");
            点("[image fanhui.png]");
        }
    }
}
