/*
 * Drives the app's stocktake, loss-slip and overflow-slip screens through the fixture's simulated
 * screen (tapping, typing, scanning and answering dialogs) and checks the results both on screen
 * and through the business layer's queries. Goods, warehouses, operators and opening stock are put
 * straight into the server's store under lock(store) instead of through the UI. Each test builds
 * its data from a mark taken from AppFixture.新标记, and later Single lookups by that mark rely on it
 * not being reused. Because the fixture and its screen carry over between tests, several tests
 * finish by tapping back so the next one starts from the expected page.
 */
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Business;
using SkiaSharp;
using Xunit;

namespace Stock.Tests
{
    /// <summary>
    /// 库存盘点, 报损单 and 报溢单, reached from their 开单 tiles; stock is checked through the app's
    /// stock query (nowLib_查询).
    /// </summary>
    [Collection("app")]
    public class StocktakingTests
    {
        /// <summary>
        /// Supplied by xUnit through the "app" collection, so the same app, screen and store carry
        /// over from one test to the next.
        /// </summary>
        readonly AppFixture app;
        public StocktakingTests(AppFixture app) { this.app = app; }

        /// <summary>
        /// Tap and Type take the screen position this returns, so 行(x) - 1 addresses the line just
        /// above the one showing x.
        /// </summary>
        int 行(string 文字) => app.行(文字);
        /// <summary>
        /// The server's store, which the tests both seed and inspect directly; additions to it are
        /// made under lock(store).
        /// </summary>
        global::Server.Store store => app.Server.Store;

        /// <summary>A goods item (its 拼音码 is the mark) and a warehouse of its own holding 库存 of it at cost 3.</summary>
        (int 商品ID, Lib 仓库) 商品和仓库(string 标记, decimal 库存)
        {
            // The barcode "69" + mark is the value that 条码图片 encodes, so scanning that picture
            // finds this goods item; the default cost of 3 is what later lines show as the price.
            Assert.True(Biz_所有业务.doc_商品.Save_商品(new Save_Goods { 品名 = "商品" + 标记, 拼音码 = 标记, 条码 = "69" + 标记, 零售价 = 5, 默认进价 = 3 }).Result_Data);
            // Single throws if an earlier item already used this 拼音码.
            int 商品ID = store.商品.Single(g => g.拼音码 == 标记).商品ID;
            // The new warehouse gets its ID from 新ID over the existing warehouse IDs and is named
            // "仓" + mark, which is the text 新盘点 taps to pick it.
            var 仓库 = new Lib { 仓库ID = global::Server.Store.新ID(store.仓库, l => l.仓库ID), 仓库名称 = "仓" + 标记 };
            lock (store)
            {
                store.仓库.Add(仓库);
                // With zero stock no ledger entry is made, so the warehouse has no stock record
                // for the goods at all; tests that need batches or stock elsewhere add their own
                // entries.
                if (库存 != 0) global::Server.Ledger.入库(store, 商品ID, 仓库.仓库ID, 0, "", null, 库存, 3);
            }
            return (商品ID, 仓库);
        }

        /// <summary>A picture of the goods' barcode, for the phone's camera.</summary>
        static string 条码图片(string 标记)
        {
            // Encodes the same "69" + mark value as the saved 条码 as Code 128, 300×80 with a
            // 10-pixel margin.
            var pixels = new ZXing.BarcodeWriterPixelData
            {
                Format = ZXing.BarcodeFormat.CODE_128,
                Options = new ZXing.Common.EncodingOptions { Width = 300, Height = 80, Margin = 10 },
            }.Write("69" + 标记);
            // Named by the mark in the temp folder; File.Create overwrites a file of the same
            // name.
            string file = Path.Combine(Path.GetTempPath(), 标记 + ".png");
            // The bitmap takes its size from the pixel data, and its 4-byte BGRA layout has to
            // match pixels.Pixels because the raw bytes are copied straight into it.
            using (var bitmap = new SKBitmap(pixels.Width, pixels.Height, SKColorType.Bgra8888, SKAlphaType.Premul))
            using (var stream = File.Create(file))
            {
                Marshal.Copy(pixels.Pixels, 0, bitmap.GetPixels(), pixels.Pixels.Length);
                bitmap.Encode(stream, SKEncodedImageFormat.Png, 100);
            }
            return file;
        }

        /// <summary>
        /// Adds 数量 across every stock record of the goods in that warehouse, so batches A 5 and B 5
        /// give 10, and no records gives 0.
        /// </summary>
        decimal 库存(int 商品ID, Lib 仓库) => Biz_所有业务.nowLib_查询.Choose_库存_有库存记录(仓库.仓库ID, 商品ID).Result_Data.Sum(k => k.数量);

        /// <summary>Signed in, 开单 › 库存盘点 › 新增盘点单 › 确定 › the warehouse: the stocktake editor.</summary>
        void 新盘点(Lib 仓库, bool 区分批号 = false)
        {
            app.登录();
            // Waits for the tiles after signing in, because tapping earlier would not find the 开单
            // tab's tiles.
            app.等到(s => s.Contains("[tile]"));
            app.Screen.Tap(行("[tab] 开单"));
            app.Screen.Tap(行("[tile] 库存盘点"));
            app.Screen.Tap(行("[button] 新增盘点单"));
            if (区分批号)
                app.Screen.Tap(行("是否区分批号") - 1);
            app.Screen.Tap(行("[button] 确定"));
            app.Screen.Tap(行("仓库名称:" + 仓库.仓库名称));
            // Confirms the editor is the top page before the caller starts counting.
            Assert.IsType<PianDianEditorView>(app.Run(() => app.Screen.TopPage));
        }

        /// <summary>Searches the goods and counts 数量 of it (the 新增 dialog).</summary>
        void 盘点(string 标记, string 数量)
        {
            // The search matches the mark through the goods' 拼音码.
            app.Screen.Type(行("[entry 品名/拼音码/条码]"), 标记);
            app.Screen.Tap(行("[button] 搜索商品"));
            // The quantity entry is found by the value 1 it shows by default.
            app.Screen.Type(行("[entry ] 1"), 数量);
            app.Screen.Tap(行("[button] 新增"));
        }

        [Fact]
        public void A_stocktake_where_a_goods_item_is_counted_two_short_lowers_its_stock_by_two()
        {
            string 标记 = AppFixture.新标记();
            var (商品ID, 仓库) = 商品和仓库(标记, 10);
            新盘点(仓库);

            // The scan icon opens the camera, and the picture scanned next stands in front of it.
            app.Screen.Tap(行("[image scanblue.png]"));
            app.Screen.Scan(条码图片(标记));
            app.Screen.Type(行("[entry ] 1"), "8");
            app.Screen.Tap(行("[button] 新增"));
            // Counted 8 against 10 in stock gives a difference of 8 − 10 = −2.
            Assert.Contains("库存数量:10 盘点数量:8 差异数量:-2", app.Screen.Show());
            app.Screen.Tap(行("[button] 下一步"));

            Assert.IsType<PanDianShenHeView>(app.Run(() => app.Screen.TopPage));
            // The review page shows the same three numbers in a different order.
            Assert.Contains("盘点数量:8 库存数量:10 差异数量:-2", app.Screen.Show());
            app.Screen.Tap(行("[button] 修正库存(" + 仓库.仓库名称 + ")"));
            app.Screen.Answer("y");

            Assert.Equal("修正库存成功", app.Screen.Messages.Last());
            Assert.Equal(8, 库存(商品ID, 仓库));
            Assert.IsType<PanDianMangerView>(app.Run(() => app.Screen.TopPage));
            // The warehouse belongs to this test alone, so the stocktake holding its counts is
            // found by that key, and its number must have gone from the list once stock is
            // corrected.
            Assert.DoesNotContain("盘点单号:" + store.盘点单.Single(p => p.盘点数量.ContainsKey(仓库.仓库ID)).盘点ID + " ", app.Screen.Show());
            app.Screen.Tap(行("[image fanhui.png]")); // the list leaves as a user leaves it, so it does not open a later test's editor too
        }

        [Fact]
        public void Counts_of_one_goods_item_add_up_and_leaving_the_review_and_the_editor_does_not_count_them_again()
        {
            string 标记 = AppFixture.新标记();
            var (商品ID, 仓库) = 商品和仓库(标记, 10);
            新盘点(仓库);
            盘点(标记, "8");
            盘点(标记, "3");
            // Two counts of the same goods merge into one line: 8 + 3 = 11 against 10 in stock, a
            // difference of +1.
            Assert.Contains("盘点数量:11 差异数量:1", app.Screen.Show());
            app.Screen.Tap(行("[button] 下一步"));
            // Going back from the review returns to the editor, which the search entry confirms.
            app.Screen.Tap(行("[image fanhui.png]"));
            Assert.Contains("[entry 品名/拼音码/条码]", app.Screen.Show());
            app.Screen.Tap(行("[image fanhui.png]"));

            Assert.IsType<PanDianMangerView>(app.Run(() => app.Screen.TopPage));
            int 盘点单ID = store.盘点单.Single(p => p.盘点数量.ContainsKey(仓库.仓库ID)).盘点ID;
            var 明细 = Biz_所有业务.nowLib_盘点.Query_盘点明细(盘点单ID, 仓库.仓库ID).Result_Data.Single(d => d.商品ID == 商品ID);
            // Leaving saved the merged count of 11 once, not 11 added again.
            Assert.Equal(11, 明细.盘点数量);
            // Stock stays at 10 because leaving never corrects it.
            Assert.Equal(10, 库存(商品ID, 仓库));
            app.Screen.Tap(行("[image fanhui.png]")); // as above
        }

        [Fact]
        public void A_stocktake_by_batch_corrects_each_counted_batch_on_its_own()
        {
            string 标记 = AppFixture.新标记();
            // Zero opening stock means the warehouse has only the batch records added next, each 5
            // at cost 3.
            var (商品ID, 仓库) = 商品和仓库(标记, 0);
            lock (store)
                foreach (var 批号 in new[] { "A", "B" })
                    global::Server.Ledger.入库(store, 商品ID, 仓库.仓库ID, 0, 批号, null, 5, 3);
            新盘点(仓库, true);
            foreach (var (批号, 数量) in new[] { ("A", "4"), ("B", "7") })
            {
                app.Screen.Type(行("[entry 品名/拼音码/条码]"), 标记);
                app.Screen.Tap(行("[button] 搜索商品"));
                app.Screen.Tap(行("供应商: 批号:" + 批号)); // the chooser's row
                app.Screen.Type(行("[entry ] 1"), 数量);
                app.Screen.Tap(行("[button] 新增"));
            }
            // The counts are A 4 (one under its 5) and B 7 (two over its 5).
            app.Screen.Tap(行("[button] 下一步"));
            app.Screen.Tap(行("[button] 修正库存(" + 仓库.仓库名称 + ")"));
            app.Screen.Answer("y");

            var 批 = Biz_所有业务.nowLib_查询.Choose_库存_有库存记录(仓库.仓库ID, 商品ID).Result_Data;
            // Each batch is set to its own count rather than the 11 being spread over both
            // batches.
            Assert.Equal(4, 批.Single(k => k.批号 == "A").数量);
            Assert.Equal(7, 批.Single(k => k.批号 == "B").数量);
            app.Screen.Tap(行("[image fanhui.png]")); // as above
        }

        [Fact]
        public void A_warehouse_being_counted_is_not_offered_to_another_stocktake_until_it_is_approved()
        {
            string 标记 = AppFixture.新标记();
            var (商品ID, 仓库) = 商品和仓库(标记, 5);
            var 盘点 = Biz_所有业务.nowLib_盘点;
            // Two stocktakes are created directly through the business layer, with no screen
            // involved.
            int a = 盘点.Create_盘点单(false, false).Result_Data;
            // Opening the warehouse's detail under a succeeds with an empty ErrorMessage, and from
            // then on a holds the warehouse.
            Assert.Empty(盘点.Query_盘点明细(a, 仓库.仓库ID).ErrorMessage);
            int b = 盘点.Create_盘点单(false, false).Result_Data;

            var 仓库s = Biz_所有业务.doc_仓库.Query_盘点单未盘仓库(b).Result_Data.Select(l => l.仓库ID).ToList();
            Assert.DoesNotContain(仓库.仓库ID, 仓库s);
            // Warehouse 1 is still offered to b, so only the warehouse being counted is withheld.
            Assert.Contains(1, 仓库s);
            Assert.Contains(仓库.仓库ID, Biz_所有业务.doc_仓库.Query_盘点单未盘仓库(a).Result_Data.Select(l => l.仓库ID));
            // b cannot open the warehouse's detail while a holds it.
            Assert.NotEmpty(盘点.Query_盘点明细(b, 仓库.仓库ID).ErrorMessage);

            // Counted 7 against 5 in stock; approving corrects the stock to 7 and ends a.
            Assert.True(盘点.Save_盘点单(a, 仓库.仓库ID, "管理员", new[] { new PanDianSave { 商品ID = 商品ID, 批号 = "", 盘点数量 = 7 } }).Result_Data);
            Assert.True(盘点.ShenHe_盘点单(a, 仓库.仓库ID).Result_Data);

            Assert.Equal(7, 库存(商品ID, 仓库));
            Assert.DoesNotContain(a, 盘点.Query_未完成盘点单().Result_Data.Select(p => p.盘点ID));
            // Once a is approved, the warehouse is offered to b again.
            Assert.Contains(仓库.仓库ID, Biz_所有业务.doc_仓库.Query_盘点单未盘仓库(b).Result_Data.Select(l => l.仓库ID));
        }

        /// <summary>Signed in as 操作员, 开单 › the slip's tile › 新增 › 添加商品 › the goods by keyword (none: the picker) › its line dialog.</summary>
        void 新单选商品(string 单, string 标记, string 操作员 = "管理员", string 密码 = global::Server.Store.管理员密码)
        {
            // Signs in with the given operator and password, so a test can act as an operator with
            // fewer rights.
            app.登录(操作员, 密码);
            app.等到(s => s.Contains("[tile]"));
            app.Screen.Tap(行("[tab] 开单"));
            app.Screen.Tap(行("[tile] " + 单));
            app.Screen.Tap(行("[button] 新增"));
            app.等到(s => s.Contains("[picker ] 默认仓库")); // the loss slip loads its warehouses in the background
            app.Screen.Tap(行("[button] 添加商品"));
            // With no mark, the goods picker is left open for the caller, who then picks by
            // scanning.
            if (标记 == null)
                return;
            app.Screen.Type(行("[entry 请输入查询的内容]"), 标记);
            // Search results arrive later, so the row is awaited before it is tapped.
            app.等到(s => s.Contains("[row] 商品" + 标记));
            app.Screen.Tap(行("[row] 商品" + 标记));
        }

        /// <summary>In the line dialog: the quantity, 保存, then 选好了: back on the slip.</summary>
        void 数量选好(string 数量)
        {
            app.Screen.Type(行("[entry ] 1"), 数量);
            app.Screen.Tap(行("[button] 保存"));
            // 选好了 closes the picker and returns to the slip with the saved line.
            app.Screen.Tap(行("[button] 选好了"));
        }

        [Fact]
        public void A_loss_slip_takes_its_goods_out_of_the_warehouse_at_cost()
        {
            string 标记 = AppFixture.新标记();
            var (商品ID, _) = 商品和仓库(标记, 0);
            // Stock goes into warehouse 1, which the slip offers by default, while the test's own
            // warehouse stays empty.
            lock (store) global::Server.Ledger.入库(store, 商品ID, 1, 0, "", null, 10, 3);
            var 默认仓库 = new Lib { 仓库ID = 1 };
            新单选商品("报损单", 标记);
            // The line dialog fills the price with the goods' cost of 3.
            Assert.Contains("[entry ] 3", app.Screen.Show());
            数量选好("4");

            Assert.IsType<EditLossView>(app.Run(() => app.Screen.TopPage));
            // 4 × 3 = 12.
            Assert.Contains("入库金额：12", app.Screen.Show());
            app.Screen.Tap(行("[button] 审核"));
            app.Screen.Answer("y");

            Assert.Equal("审核成功！", app.Screen.Messages.Last());
            // 10 − 4 = 6 left in warehouse 1.
            Assert.Equal(6, 库存(商品ID, 默认仓库));
            app.Screen.Tap(行("[button] 审核单"));
            Assert.Contains("操作员:管理员 品种数:1 入库金额:12", app.Screen.Show());
        }

        [Fact]
        public void An_overflow_slip_puts_its_goods_into_the_warehouse_at_its_price()
        {
            string 标记 = AppFixture.新标记();
            var (商品ID, _) = 商品和仓库(标记, 0);
            var 默认仓库 = new Lib { 仓库ID = 1 };
            新单选商品("报溢单", null);
            app.Screen.Tap(行("[image scan.png]"));
            app.Screen.Scan(条码图片(标记));
            app.Screen.Tap(行("[row] 商品" + 标记));
            // The price is changed from the cost of 3 to 2.5.
            app.Screen.Type(行("[entry ] 3"), "2.5");
            数量选好("5");

            Assert.IsType<EditSpilloverView>(app.Run(() => app.Screen.TopPage));
            // 5 × 2.5 = 12.5.
            Assert.Contains("入库金额：12.5", app.Screen.Show());
            app.Screen.Tap(行("[button] 审核"));
            app.Screen.Answer("y");

            Assert.Equal("审核成功！", app.Screen.Messages.Last());
            var 记录 = Biz_所有业务.nowLib_查询.Choose_库存_有库存记录(1, 商品ID).Result_Data.Single();
            // There is a single record because this goods item had no stock in warehouse 1 before,
            // and it carries the slip's price as its cost.
            Assert.Equal((5m, 2.5m), (记录.数量, 记录.进价));
        }

        [Fact]
        public void An_overflow_slip_whose_first_save_is_refused_is_stored_once_after_its_line_is_replaced()
        {
            string 标记 = AppFixture.新标记();
            var (甲, _) = 商品和仓库(标记 + "a", 0);
            var (乙, _) = 商品和仓库(标记 + "b", 0);
            新单选商品("报溢单", 标记 + "a");
            数量选好("5");
            // Another phone deletes the goods: leaving saves the slip, which the server refuses.
            Assert.True(Biz_所有业务.doc_商品.Delete_商品资料(甲).Result_Data);
            app.Screen.Tap(行("[image fanhui.png]"));
            Assert.EndsWith("商品不存在", app.Screen.Messages.Last());

            app.Screen.Tap(行("商品" + 标记 + "a"));
            // Opening the line and tapping the delete icon removes it from the slip.
            app.Screen.Tap(行("[image dele1.png]"));
            app.Screen.Tap(行("[button] 添加商品"));
            app.Screen.Type(行("[entry 请输入查询的内容]"), 标记 + "b");
            app.等到(s => s.Contains("[row] 商品" + 标记 + "b"));
            app.Screen.Tap(行("[row] 商品" + 标记 + "b"));
            数量选好("5");
            app.Screen.Tap(行("[button] 审核"));
            // Approval is declined, and going back saves the slip as a draft.
            app.Screen.Answer("n");
            app.Screen.Tap(行("[image fanhui.png]"));

            Assert.IsType<ReportSpilloverView>(app.Run(() => app.Screen.TopPage));
            // The refused save must not leave a second copy, so exactly one slip holds the goods
            // 乙.
            Assert.Single(store.报损报溢单, p => p.帐.Any(z => z.商品ID == 乙));
        }

        [Fact]
        public void A_draft_loss_slip_is_kept_on_leaving_and_deleted_from_the_list()
        {
            string 标记 = AppFixture.新标记();
            var (商品ID, _) = 商品和仓库(标记, 0);
            lock (store) global::Server.Ledger.入库(store, 商品ID, 1, 0, "", null, 10, 3);
            新单选商品("报损单", 标记);
            数量选好("1");
            app.Screen.Tap(行("[image fanhui.png]"));

            Assert.IsType<ReportLossView>(app.Run(() => app.Screen.TopPage));
            var 草稿 = store.报损报溢单.Single(p => p.帐.Any(z => z.商品ID == 商品ID));
            string 票号 = "票号:" + 草稿.票号;
            app.Screen.Tap(行(票号));
            // Opening the draft marks it busy, under the slip type and its 入库票ID, with this
            // device's number.
            Assert.Equal(Frame.global_Set.Instance.benJiHao, store.忙状态[("票", (int)BusyStatePiaoType.报损, 草稿.票.入库票ID)]);
            app.Screen.Tap(行("[image whitedelete.png]"));
            // The first answer picks the delete-draft option and the second confirms it.
            app.Screen.Answer("删除草稿票");
            app.Screen.Answer("y");

            Assert.IsType<ReportLossView>(app.Run(() => app.Screen.TopPage));
            Assert.DoesNotContain(票号, app.Screen.Show());
            Assert.DoesNotContain(草稿, store.报损报溢单);
            // The draft was never approved, so stock in warehouse 1 is untouched at 10.
            Assert.Equal(10, 库存(商品ID, new Lib { 仓库ID = 1 }));
        }

        [Fact]
        public void While_negative_stock_is_forbidden_goods_without_stock_cannot_be_picked_and_a_loss_past_the_stock_is_not_approved()
        {
            string 标记 = AppFixture.新标记();
            var (没库存, _) = 商品和仓库(标记 + "a", 0);
            var (商品ID, _) = 商品和仓库(标记 + "b", 0);
            lock (store) global::Server.Ledger.入库(store, 商品ID, 1, 0, "", null, 2, 3);
            // Precondition: the store must forbid negative stock for what follows to hold.
            Assert.False(store.系统设置.is允许销售产生负库存);

            新单选商品("报损单", 标记 + "a");
            Assert.Equal("没有库存信息", app.Screen.Messages.Last());
            // Goods with no stock do not open a line dialog, so the picker stays open for the next
            // search.
            Assert.DoesNotContain("[button] 保存", app.Screen.Show());
            app.Screen.Type(行("[entry 请输入查询的内容]"), 标记 + "b");
            app.等到(s => s.Contains("[row] 商品" + 标记 + "b"));
            app.Screen.Tap(行("[row] 商品" + 标记 + "b"));
            // 5 is more than the 2 in stock.
            数量选好("5");
            app.Screen.Tap(行("[button] 审核"));
            app.Screen.Answer("y");

            Assert.StartsWith("至少有一种商品报损或者报溢数量超过库存数量", app.Screen.Messages.Last());
            Assert.Equal(2, 库存(商品ID, new Lib { 仓库ID = 1 }));
            // The slip is still stored, just left unapproved.
            Assert.False(store.报损报溢单.Single(p => p.帐.Any(z => z.商品ID == 商品ID)).已审核);
        }

        [Fact]
        public void Without_the_right_to_approve_slips_an_operator_cannot_approve_an_overflow_slip()
        {
            string 标记 = AppFixture.新标记();
            var (商品ID, _) = 商品和仓库(标记, 0);
            // The operator is active (是否停用 "否") and signs in with password "1".
            var 店员 = new Operator { 操作员ID = global::Server.Store.新ID(store.操作员, o => o.操作员ID), 姓名 = "店员" + 标记, 是否停用 = "否" };
            lock (store)
            {
                store.操作员密码[店员.操作员ID] = "1";
                store.操作员权限[店员.操作员ID] = new[] { 230 }.ToList(); // 报溢单, without 单据审核权 (333)
                store.操作员.Add(店员);
            }
            新单选商品("报溢单", 标记, 店员.姓名, "1");
            数量选好("5");
            app.Screen.Tap(行("[button] 审核"));

            Assert.Equal("没有单据审核权，不能审核", app.Screen.Messages.Last());
            // The refusal leaves no stock record, so the sum is 0.
            Assert.Equal(0, 库存(商品ID, new Lib { 仓库ID = 1 }));
        }
    }
}
