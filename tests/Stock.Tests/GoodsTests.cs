/*
 * Drives the goods pages of the running app through the fixture's text screen, then checks each
 * result twice: in the screen text and through the Biz_商品 queries. Every test builds its names
 * from a fresh 新标记, so keyword searches and the SingleOrDefault in 查商品 match only what that test
 * made, even though the "app" collection shares one fixture and its data. The screen helpers turn
 * text into 1-based line numbers for Tap and Type. 商品管理 signs in and opens the list, and must come
 * first. Long presses and the list's picture tap are done on the views and view models inside
 * app.Run instead.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Business;
using Frame;
using SkiaSharp;
using Xamarin.Forms;
using Xunit;

namespace Stock.Tests
{
    /// <summary>
    /// 商品管理 on the phone, from its home tile: the goods list, a goods item's page (EditGoodsView),
    /// goods classes, brands and units (SmallItemView), photos and scanning.
    /// </summary>
    [Collection("app")]
    public class GoodsTests
    {
        /// <summary>
        /// One fixture is shared by every class in the "app" collection, and xUnit runs that
        /// collection's tests one at a time, so what one test saves is still there for the next.
        /// </summary>
        readonly AppFixture app;
        public GoodsTests(AppFixture app) { this.app = app; }

        /// <summary>
        /// The mark is added to every name a test creates, so searches by it find only that test's
        /// rows.
        /// </summary>
        static string 新标记() => AppFixture.新标记();
        string 等到(Func<string, bool> 条件) => app.等到(条件);
        int 行(string 文字) => app.行(文字);
        /// <summary>
        /// 点 taps the line that 行 finds for the text, so the text must be on screen when it is
        /// called.
        /// </summary>
        void 点(string 文字) => app.Screen.Tap(行(文字));
        /// <summary>The last line that holds the text: a dialog shows below its page.</summary>
        int 末行(string 文字)
        {
            // Show is called first so that Lines is read from the screen as it now stands.
            app.Screen.Show();
            // Each line is paired with its 0-based index, the last one that contains the text is
            // taken, and 1 is added because Tap and Type take 1-based numbers: a match at index 7
            // returns 8. Last throws when no line holds the text.
            return app.Screen.Lines.Select((l, i) => (l, i)).Last(x => x.l.Contains(文字)).i + 1;
        }
        void 点末(string 文字) => app.Screen.Tap(末行(文字));
        /// <summary>Types into the entry on the line after the (last) label.</summary>
        void 填(string 标签, string 文字) => app.Screen.Type(末行(标签) + 1, 文字);

        static Biz_商品 商品 => Biz_所有业务.doc_商品;
        /// <summary>
        /// Asks for page 1 of 20 over all states. SingleOrDefault gives null when nothing matches,
        /// which the delete test relies on, and throws when two items match, so the keyword must
        /// belong to one item only.
        /// </summary>
        static GoodsQuery 查商品(string 关键字) => 商品.Query_商品资料(关键字, GoodsState.All, 1, 20, "", "").Result_Data.SingleOrDefault();

        /// <summary>Behind the card check: the home tile 商品管理 opens the goods list.</summary>
        GoodsManagerViewModel 商品管理()
        {
            app.登录();
            // The home page must be drawn with its tiles before a tile is tapped.
            等到(s => s.Contains("[tile]"));
            点("[tile] 商品管理");
            Assert.IsType<GoodsManagerView>(app.Run(() => app.Screen.TopPage));
            var vm = (GoodsManagerViewModel)app.Run(() => app.Screen.TopPage.BindingContext);
            // The first page loads on a background task; a search typed before it ends would get it appended.
            等到(_ => app.Run(() => vm.GoodsQueries.Count > 0 || vm.IsLoadAll));
            return vm;
        }

        /// <summary>Searches the list by keyword and waits for the answer.</summary>
        string 搜索(string 关键字, string 等)
        {
            // The keyword goes into the list's search entry. The wait then returns the screen text
            // that met it, and callers assert on that text.
            app.Screen.Type(行("[entry 拼音码/条码/名称]"), 关键字);
            return 等到(s => s.Contains(等));
        }

        /// <summary>A long press on a list row and a tap on its menu item (ContextActions).</summary>
        void 长按(string 列表, Func<object, bool> 行, string 菜单)
        {
            app.Run(() =>
            {
                // Finds the ListView by its x:Name and takes the first templated cell whose bound
                // item passes the row test. It then activates that cell's context action with the
                // given text, which does in code what a long press and a menu tap do. First throws
                // if no cell or item matches.
                var list = app.Screen.TopPage.FindByName<ListView>(列表);
                var cell = list.TemplatedItems.Cast<Cell>().First(c => 行(c.BindingContext));
                ((IMenuItemController)cell.ContextActions.First(m => m.Text == 菜单)).Activate();
            });
        }

        /// <summary>In the class dialog: a parent class, then optionally one of its classes, then 确定.</summary>
        void 选分类(string 上级, string 下级 = null)
        {
            // The child is tapped after its parent, since the dialog lists a parent's classes once
            // the parent is tapped. 确定 is taken from the last match because the dialog shows below
            // the page.
            点("[row] " + 上级);
            if (下级 != null)
                点("[row] " + 下级);
            点末("[button] 确定");
        }

        /// <summary>A Code 128 barcode image of the text, as the camera would see it.</summary>
        static string 条码图(string 条码)
        {
            // ZXing draws the text as a 300 by 100 Code 128 image with a 10-pixel margin and
            // returns its raw pixels.
            var data = new ZXing.BarcodeWriterPixelData { Format = ZXing.BarcodeFormat.CODE_128, Options = { Width = 300, Height = 100, Margin = 10 } }.Write(条码);
            using var bitmap = new SKBitmap(new SKImageInfo(data.Width, data.Height, SKColorType.Bgra8888));
            // The raw pixels are copied straight into the bitmap, so they must already be four
            // bytes per pixel in Bgra8888 order and no longer than the bitmap's buffer.
            Marshal.Copy(data.Pixels, 0, bitmap.GetPixels(), data.Pixels.Length);
            using var png = bitmap.Encode(SKEncodedImageFormat.Png, 100);
            // The file is named after the barcode text in the temp folder, and this path is what
            // Screen.Scan is given.
            string file = Path.Combine(Path.GetTempPath(), 条码 + ".png");
            File.WriteAllBytes(file, png.ToArray());
            return file;
        }

        /// <summary>A photo, the newest in the phone's gallery.</summary>
        static void 相册照片(string 名字)
        {
            // The gallery folder may not exist yet; CreateDirectory does nothing when it does.
            Directory.CreateDirectory(Plugin.Media.CrossMedia.GalleryFolder);
            // A 40 by 30 red bitmap; the photo test expects exactly these dimensions after the app
            // compresses the photo.
            using var bitmap = new SKBitmap(40, 30);
            bitmap.Erase(SKColors.Red);
            using var png = bitmap.Encode(SKEncodedImageFormat.Png, 100);
            File.WriteAllBytes(Path.Combine(Plugin.Media.CrossMedia.GalleryFolder, 名字 + ".png"), png.ToArray());
        }

        [Fact]
        public void A_goods_item_added_with_brand_unit_class_and_barcode_is_found_in_the_list_by_keyword()
        {
            string 标记 = 新标记();
            var 小资料 = Biz_所有业务.doc_小资料;
            // The brand and unit are saved through the business layer before the page opens, so
            // the item page's pickers can offer them.
            Assert.True(小资料.Save_小资料(new SmallItems("牌" + 标记, SmallItemsType.商品品牌.ToString())).Result_Data);
            Assert.True(小资料.Save_小资料(new SmallItems("箱" + 标记, SmallItemsType.商品单位.ToString())).Result_Data);
            商品管理();

            点("[image jiahao.png]");
            Assert.IsType<EditGoodsView>(app.Run(() => app.Screen.TopPage));
            app.Screen.Type(行("[entry 请输入品名]"), "水" + 标记);
            // 生成 fills the pinyin code from the name. The saved value checked below is S followed
            // by the mark in upper case, which is why the list is searched with 标记.ToUpper().
            点("[button] 生成");
            // 填 takes the last 条码 label on screen and types into the entry under it.
            填("条码", "69" + 标记);
            app.Screen.Pick(行("[picker 请选择商品品牌]"), "牌" + 标记);
            app.Screen.Pick(行("[picker 请选择商品单位]"), "箱" + 标记);
            点("分类");
            // Only the parent is picked. 默认分类 is stored with class code 001, as the final check
            // expects.
            选分类("默认分类");
            填("零售价", "9.9");
            点("[button] 保存");

            Assert.Equal("保存成功!", app.Screen.Messages.Last());
            Assert.IsType<GoodsManagerView>(app.Run(() => app.Screen.TopPage));
            var screen = 搜索(标记.ToUpper(), "[row] 水" + 标记);
            // The row text joins the name, 品牌：, 单位： and 售价： on one line, and the typed 9.9 comes
            // back as 9.9.
            Assert.Contains("[row] 水" + 标记 + " 品牌：牌" + 标记 + " 单位：箱" + 标记 + " 售价：9.9", screen);
            var 存 = 查商品(标记);
            // The stored fields are compared as one tuple, so a mismatch shows all five values at
            // once.
            Assert.Equal(("S" + 标记.ToUpper(), "69" + 标记, "001", "默认分类", 9.9m), (存.拼音码, 存.条码, 存.分类编号, 存.分类, 存.零售价));
        }

        [Fact]
        public void A_goods_item_is_edited_stopped_found_under_停用商品_and_deleted()
        {
            string 标记 = 新标记();
            // The item is seeded through the business layer, with the mark as its pinyin code so
            // the search finds it.
            Assert.True(商品.Save_商品(new Save_Goods { 品名 = "面" + 标记, 拼音码 = 标记, 零售价 = 3 }).Result_Data);
            商品管理();
            搜索(标记, "[row] 面" + 标记);

            点("[row] 面" + 标记);
            // Tapping the row opens the item's page with its name already in the name entry.
            Assert.Contains("[entry 请输入品名] 面" + 标记, app.Screen.Show());
            填("零售价", "12.5");
            点("显示更多信息");
            // The switch is on the line below the 停用 label, which appears only after 显示更多信息 is
            // tapped.
            app.Screen.Tap(行("停用") + 1);
            点("[button] 保存");
            // The list query gives the price, and the detail query by 商品ID gives 已停用, where 1
            // marks the item as stopped.
            Assert.Equal((12.5m, 1), (查商品(标记).零售价, 商品.Query_商品资料(查商品(标记).商品ID).Result_Data.goods.已停用));
            // The list shows goods in use (非停用商品) unless told otherwise.
            Assert.DoesNotContain("面" + 标记, 等到(s => !s.Contains("面" + 标记)));
            // The filter opens from the title bar's shaixuan image, and choosing 停用商品 brings the
            // stopped item back into the list.
            点("[image shaixuan.png]");
            app.Screen.Pick(行("[picker 请选择商品状态]"), "停用商品");
            点("[button] 确定");
            Assert.Contains("售价：12.5", 等到(s => s.Contains("[row] 面" + 标记)));

            点("[row] 面" + 标记);
            // Delete is tapped on the item's own page and returns to the list, where the row is
            // gone and 查商品 finds nothing.
            点("[image whitedelete.png]");
            Assert.IsType<GoodsManagerView>(app.Run(() => app.Screen.TopPage));
            Assert.DoesNotContain("面" + 标记, 等到(s => !s.Contains("面" + 标记)));
            Assert.Null(查商品(标记));
        }

        [Fact]
        public void A_barcode_scanned_on_the_goods_page_is_saved_and_scanning_its_image_on_the_list_finds_the_item()
        {
            string 标记 = 新标记();
            // The barcode image is made up front, and both scans below use the same file.
            string 图 = 条码图("69" + 标记);
            // This second item shares the mark but has barcode 70 plus the mark, so it must not
            // appear when the list is searched by the scanned 69 code.
            Assert.True(商品.Save_商品(new Save_Goods { 品名 = "别的" + 标记, 条码 = "70" + 标记 }).Result_Data);
            商品管理();

            点("[image jiahao.png]");
            app.Screen.Type(行("[entry 请输入品名]"), "扫" + 标记);
            点("[image grayscan.png]");
            // Scan hands the image to the scanner opened by the grayscan tap. The item page stays
            // on top with the decoded text in its barcode entry.
            app.Screen.Scan(图);
            Assert.IsType<EditGoodsView>(app.Run(() => app.Screen.TopPage));
            Assert.Contains("[entry ] 69" + 标记, app.Screen.Show());
            点("[button] 保存");

            // On the list, the same scan fills the search entry, and the list then shows only the
            // scanned item.
            点("[image grayscan.png]");
            app.Screen.Scan(图);
            var screen = 等到(s => s.Contains("[row] 扫" + 标记));
            Assert.Contains("[entry 拼音码/条码/名称] 69" + 标记, screen);
            Assert.DoesNotContain("别的" + 标记, screen);
            // Here 查商品 searches by name, which shows that the barcode was stored on save.
            Assert.Equal("69" + 标记, 查商品("扫" + 标记).条码);
        }

        [Fact]
        public void A_photo_picked_from_the_gallery_is_compressed_saved_with_the_item_and_shown_from_the_list()
        {
            string 标记 = 新标记();
            // The view model is kept so the row's picture command can be reached later.
            var vm = 商品管理();
            点("[image jiahao.png]");
            app.Screen.Type(行("[entry 请输入品名]"), "图" + 标记);
            // The photo is written before the picker opens, so it is the newest one the gallery
            // answer picks.
            相册照片(标记);
            点("[image zanwutupian.png]");
            // Answer picks 相册选取 from the choice that the empty-picture tap raises.
            app.Screen.Answer("相册选取");
            // An image line with a blank label shows that the photo was loaded onto the page.
            Assert.Contains("[image ]", app.Screen.Show());
            点("[button] 保存");

            // The stored picture comes back as Base64 text and is decoded to bytes.
            byte[] 图片 = Convert.FromBase64String(商品.Query_商品图片(查商品(标记).商品ID, false).Result_Data);
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, 图片.Take(2)); // compressed to JPEG by the device
            // DecodeBounds reads only the width and height, which must be the 40 by 30 written to
            // the gallery.
            var 大小 = SKBitmap.DecodeBounds(图片);
            Assert.Equal((40, 30), (大小.Width, 大小.Height));

            搜索(标记, "[row] 图" + 标记);
            // Single: the search by mark leaves exactly one row.
            var 列表行 = app.Run(() => vm.GoodsQueries.Single());
            app.Run(() => vm.QueryPicture_Command.Execute(列表行)); // the row's picture tapped
            // The shown picture's line reads "[image " followed by a file path, and the last such
            // line is the one on top.
            int 图行 = 末行("[image /");
            // 末行 is 1-based and Lines is 0-based, hence the minus one.
            string 文件 = app.Screen.Lines[图行 - 1];
            // The path runs from the first slash to the closing bracket, so "[image /tmp/a.jpg]"
            // gives /tmp/a.jpg. That file must hold exactly the stored bytes.
            Assert.Equal(图片, File.ReadAllBytes(文件.Substring(文件.IndexOf('/')).TrimEnd(']')));
        }

        [Fact]
        public void A_goods_class_added_under_a_parent_on_the_goods_page_lists_the_item_filed_under_it_by_that_class_and_by_its_parent()
        {
            string 标记 = 新标记();
            // This item is filed directly under 默认分类 (001). It must show under the parent but not
            // under the new child class.
            Assert.True(商品.Save_商品(new Save_Goods { 品名 = "上" + 标记, 分类编号 = "001" }).Result_Data);
            商品管理();

            点("[image jiahao.png]");
            app.Screen.Type(行("[entry 请输入品名]"), "下" + 标记);
            点("分类");
            点("[row] 默认分类");
            // With 默认分类 selected, the dialog's plus, which is the last one on screen, adds a class
            // under it, as the parent picker then shows.
            点末("[image jiahao.png]");
            Assert.Contains("[picker ] 默认分类", app.Screen.Show());
            填("名称", "类" + 标记);
            // 点末 reaches the add dialog's 保存, not the item page's.
            点末("[button] 保存");
            选分类("默认分类", "类" + 标记);
            Assert.Contains("类" + 标记, app.Screen.Show());
            点("[button] 保存");
            var 分类 = 商品.Query_商品分类(标记).Result_Data.Single();
            // A child's code is its parent's 001 followed by three digits.
            Assert.Matches("^001[0-9]{3}$", 分类.分类编号);
            // The new item was saved under that child code.
            Assert.Equal(分类.分类编号, 查商品("下" + 标记).分类编号);

            app.Screen.Type(行("[entry 拼音码/条码/名称]"), 标记);
            点("[image shaixuan.png]");
            点("商品分类");
            选分类("默认分类", "类" + 标记);
            点("[button] 确定");
            // Filtering by the child shows only the new item, and the wait holds until the
            // parent's item is gone too.
            var screen = 等到(s => s.Contains("[row] 下" + 标记) && !s.Contains("上" + 标记));
            Assert.DoesNotContain("上" + 标记, screen);

            点("[image shaixuan.png]");
            点("商品分类");
            // Filtering by the parent alone lists both items, including the one in the child
            // class.
            选分类("默认分类");
            点("[button] 确定");
            screen = 等到(s => s.Contains("[row] 上" + 标记));
            Assert.Contains("[row] 下" + 标记, screen);
        }

        [Fact]
        public void A_goods_class_is_renamed_and_one_holding_classes_or_goods_is_not_deleted_but_an_empty_one_is()
        {
            string 标记 = 新标记();
            var vm = 商品管理();
            点("[image shaixuan.png]");
            点("商品分类");
            点末("[image jiahao.png]"); // no class chosen: a top-level class
            // A top-level class has no parent field.
            Assert.DoesNotContain("上级分类", app.Screen.Show());
            填("名称", "甲" + 标记);
            点末("[button] 保存");
            // Tapping 甲 selects it, so the next plus adds 乙 under it.
            点("[row] 甲" + 标记);
            点末("[image jiahao.png]");
            填("名称", "乙" + 标记);
            点末("[button] 保存");
            var 甲 = 商品.Query_商品分类("甲" + 标记).Result_Data.Single();
            var 乙 = 商品.Query_商品分类("乙" + 标记).Result_Data.Single();
            Assert.Matches("^[0-9]{3}$", 甲.分类编号);
            // Codes grow by three digits per level, so a top-level 002 would give a first child
            // 002001.
            Assert.Equal(甲.分类编号 + "001", 乙.分类编号);
            // An item filed under 乙 will block that class's deletion later.
            Assert.True(商品.Save_商品(new Save_Goods { 品名 = "货" + 标记, 分类编号 = 乙.分类编号 }).Result_Data);

            点("[row] 甲" + 标记);
            点("[row] 乙" + 标记);
            // The pencil edits the selected class, and its code shows in an entry.
            点末("[image pencil.png]");
            Assert.Contains("[entry ] " + 乙.分类编号, app.Screen.Show());
            填("名称", "丙" + 标记);
            点末("[button] 保存");
            // Queried by its code, the class now carries the new name.
            Assert.Equal("丙" + 标记, 商品.Query_商品分类(乙.分类编号).Result_Data.Single().名称);

            点("[row] 甲" + 标记);
            点末("[image pencil.png]");
            // 甲 still has 丙 under it, so its delete is refused.
            点("[image dele1]");
            Assert.Equal("该分类下还有下级分类，不能删除", app.Screen.Messages.Last());
            点("[image fanhui.png]"); // the title bar's back closes the dialog on top
            点("[row] 甲" + 标记);
            点("[row] 丙" + 标记);
            点末("[image pencil.png]");
            // 丙 has no classes under it but holds the item, so this refusal comes from the goods
            // check.
            点("[image dele1]");
            Assert.Equal("该分类下还有商品，不能删除", app.Screen.Messages.Last());
            点("[image fanhui.png]"); // the title bar's back closes the dialog on top

            // Once the item is deleted through the business layer, 丙 is empty and its delete goes
            // through.
            Assert.True(商品.Delete_商品资料(查商品(标记).商品ID).Result_Data);
            点("[row] 甲" + 标记);
            点("[row] 丙" + 标记);
            点末("[image pencil.png]");
            点("[image dele1]");
            Assert.Empty(商品.Query_商品分类("丙" + 标记).Result_Data);
            点("[row] 甲" + 标记);
            // Reopening 甲 no longer lists 丙.
            Assert.DoesNotContain("丙" + 标记, app.Screen.Show());
        }

        [Fact]
        public void A_class_menu_closed_by_tapping_the_dimmed_backdrop_leaves_no_class_picker_after_the_next_pick()
        {
            商品管理();
            点("[image shaixuan.png]");
            点("商品分类");
            点("[row] 默认分类");
            点末("[image pencil.png]");
            app.Screen.Tap(行("编辑分类") - 1); // the dimmed backdrop around the class's menu
            Assert.DoesNotContain("编辑分类", app.Screen.Show());

            点("商品分类");
            选分类("默认分类");
            var screen = app.Screen.Show();
            Assert.Contains("默认分类", screen);
            // The chosen class shows on the filter, but no class row is left on screen, so no
            // second class picker stayed open.
            Assert.DoesNotContain("[row] 默认分类", screen);
        }

        [Fact]
        public void A_brand_added_renamed_and_deleted_on_the_small_items_page_is_offered_on_the_goods_page_accordingly()
        {
            string 标记 = 新标记();
            商品管理();
            点("[image jiahao.png]");
            // The control two lines below the brand picker opens SmallItemView for brands.
            app.Screen.Tap(行("[picker 请选择商品品牌]") + 2);
            Assert.IsType<SmallItemView>(app.Run(() => app.Screen.TopPage));

            点("[button] 新增");
            填("名称", "牌" + 标记);
            点("[button] 保存");
            Assert.Contains("[row] 牌" + 标记, app.Screen.Show());
            // Back returns to the item page, whose brand picker now offers the new brand.
            点("[image fanhui.png]");
            app.Screen.Pick(行("[picker 请选择商品品牌]"), "牌" + 标记);
            Assert.Contains("[picker 请选择商品品牌] 牌" + 标记, app.Screen.Show());

            app.Screen.Tap(行("[picker 请选择商品品牌]") + 2);
            点("[row] 牌" + 标记);
            填("名称", "新牌" + 标记);
            点("[button] 保存");
            Assert.Contains("[row] 新牌" + 标记, app.Screen.Show());
            // The renamed brand's record gives the Guid that the long press needs, because the row
            // is matched by Guid and not by its text.
            var 新牌 = Biz_所有业务.doc_小资料.Query_小资料(SmallItemsType.商品品牌, "新牌" + 标记).Result_Data.Single();
            点("[image fanhui.png]");
            app.Screen.Pick(行("[picker 请选择商品品牌]"), "新牌" + 标记);

            app.Screen.Tap(行("[picker 请选择商品品牌]") + 2);
            长按("smallList", i => ((SmallItems)i).Guid == 新牌.Guid, "删除本行");
            // The text 牌 plus the mark matches both the old and the new name, so neither one
            // shows.
            Assert.DoesNotContain("牌" + 标记, app.Screen.Show());
            点("[image fanhui.png]");
            // The picker's choices are read from EditGoodsViewModel rather than from the screen.
            var 品牌 = app.Run(() => ((EditGoodsViewModel)app.Screen.TopPage.BindingContext).品牌List.Select(i => i.名称).ToList());
            Assert.DoesNotContain("新牌" + 标记, 品牌);
            // A query by the mark finds no brand at all.
            Assert.Empty(Biz_所有业务.doc_小资料.Query_小资料(SmallItemsType.商品品牌, 标记).Result_Data);
        }

        [Fact]
        public void A_column_chosen_in_the_custom_columns_dialog_shows_on_the_rows()
        {
            string 标记 = 新标记();
            Assert.True(商品.Save_商品(new Save_Goods { 品名 = "列" + 标记, 拼音码 = 标记, 条码 = "69" + 标记 }).Result_Data);
            商品管理();
            // SelectedColumnNames is static and is also stored in Base_GlobalSet under the view
            // model's type name. Both are put back in finally, so later tests see the usual
            // columns.
            string 原来的列 = GoodsManagerViewModel.SelectedColumnNames;
            try
            {
                Assert.DoesNotContain("条码：", 搜索(标记, "[row] 列" + 标记));
                点("[image liebiao.png]");
                // The check box is on the line above the 条码 column name in the dialog.
                app.Screen.Tap(末行("条码") - 1);
                点末("[button] 确定");
                // Unset fields still show their labels: no brand or unit, a price of 0 and stock
                // of 0, followed by the chosen 条码 column.
                Assert.Contains("[row] 列" + 标记 + " 品牌： 单位： 售价：0 条码：69" + 标记 + " 库存数量：0", 等到(s => s.Contains("条码：")));
            }
            finally
            {
                Base_GlobalSet._instant.AddOrUpdateValue(typeof(GoodsManagerViewModel).ToString(), 原来的列);
                GoodsManagerViewModel.SelectedColumnNames = 原来的列;
            }
        }

        [Fact]
        public void The_goods_pages_own_checks_stop_what_they_must()
        {
            var vm = 商品管理();
            // Running the picture command with no row gives the no-picture message.
            app.Run(() => vm.QueryPicture_Command.Execute(null));
            Assert.Equal("该商品暂时没有图片!", app.Screen.Messages.Last());

            点("[image jiahao.png]");
            // Saving with no name is refused, and the item page stays open.
            点("[button] 保存");
            Assert.Equal("请输入品名", app.Screen.Messages.Last());
            Assert.IsType<EditGoodsView>(app.Run(() => app.Screen.TopPage));

            点("分类");
            // 确定 with no class chosen and the pencil with no class chosen are each refused with
            // their own message.
            点("[button] 确定");
            Assert.Equal("请选择商品分类！", app.Screen.Messages.Last());
            点末("[image pencil.png]");
            Assert.Equal("请选择要编辑的商品分类！", app.Screen.Messages.Last());
        }
    }
}
