using System;
using System.Linq;
using Business;
using Frame;
using Xamarin.Forms;
using Xunit;

namespace Stock.Tests
{
    /// <summary>
    /// Goods master data on the phone: small items (brands, units, areas), goods classes.
    /// </summary>
    [Collection("app")]
    public class GoodsTests
    {
        readonly AppFixture app;
        public GoodsTests(AppFixture app) { this.app = app; }

        static string 新标记() => AppFixture.新标记();
        string 等到(Func<string, bool> 条件) => app.等到(条件);
        int 行(string 文字) => app.行(文字);

        /// <summary>A long press on a list row and a tap on its menu item (ContextActions).</summary>
        void 长按(string 列表, Func<object, bool> 行, string 菜单)
        {
            app.Run(() =>
            {
                var list = app.Screen.TopPage.FindByName<ListView>(列表);
                var cell = list.TemplatedItems.Cast<Cell>().First(c => 行(c.BindingContext));
                ((IMenuItemController)cell.ContextActions.First(m => m.Text == 菜单)).Activate();
            });
        }

        static SmallItems[] 品牌() => Biz_所有业务.doc_小资料.Query_小资料(SmallItemsType.商品品牌, "").Result_Data.ToArray();

        [Fact]
        public void A_brand_is_added_renamed_and_deleted_on_the_small_items_page()
        {
            string 标记 = 新标记();
            app.登录();
            等到(s => s.Contains("[tile]"));
            app.Run(() => Service_界面跳转.ShowWindows(typeof(SmallItemViewModel), SmallItemsType.商品品牌, false, "编辑商品品牌"));

            app.Screen.Tap(行("[button] 新增"));
            app.Screen.Type(行("名称") + 1, "牌" + 标记);
            app.Screen.Tap(行("[button] 保存"));
            Assert.Contains("[row] 牌" + 标记, app.Screen.Show());
            var 新 = Assert.Single(品牌(), i => i.名称 == "牌" + 标记);

            app.Screen.Tap(行("[row] 牌" + 标记));
            app.Screen.Type(行("名称") + 1, "新牌" + 标记);
            app.Screen.Tap(行("[button] 保存"));
            Assert.Contains("[row] 新牌" + 标记, app.Screen.Show());
            Assert.Equal("新牌" + 标记, Assert.Single(品牌(), i => i.Guid == 新.Guid).名称);

            长按("smallList", i => ((SmallItems)i).Guid == 新.Guid, "删除本行");
            Assert.DoesNotContain("牌" + 标记, app.Screen.Show());
            Assert.DoesNotContain(品牌(), i => i.Guid == 新.Guid);
        }

        [Fact]
        public void A_goods_class_is_added_under_its_parent_renamed_and_deleted_and_one_holding_goods_stays()
        {
            string 标记 = 新标记();
            app.登录();
            等到(s => s.Contains("[tile]"));
            app.Run(() => Service_界面跳转.ShowWindows(typeof(SelectGoodsClassViewModel), "SelectGoodsClassInManage", false, "选择商品分类"));

            app.Screen.Tap(行("[row] 默认分类"));
            app.Screen.Tap(行("[image jiahao.png]"));
            Assert.Contains("[picker ] 默认分类", app.Screen.Show());
            app.Screen.Type(行("名称") + 1, "类" + 标记);
            app.Screen.Tap(行("[button] 保存"));
            var 分类 = Biz_所有业务.doc_商品.Query_商品分类(标记).Result_Data.Single();
            Assert.Equal(1, 分类.上级ID);
            Assert.Matches("^001[0-9]{3}$", 分类.分类编号);

            app.Screen.Tap(行("[row] 默认分类"));
            Assert.Contains("[row] 类" + 标记, app.Screen.Show());
            app.Screen.Tap(行("[row] 类" + 标记));
            app.Screen.Tap(行("[image pencil.png]"));
            app.Screen.Type(行("名称") + 1, "新类" + 标记);
            app.Screen.Tap(行("[button] 保存"));
            Assert.Equal("新类" + 标记, Biz_所有业务.doc_商品.Query_商品分类(标记).Result_Data.Single().名称);

            Assert.True(Biz_所有业务.doc_商品.Save_商品(new Save_Goods { 品名 = "品" + 标记, 分类编号 = 分类.分类编号 }).Result_Data);
            app.Screen.Tap(行("[row] 默认分类"));
            app.Screen.Tap(行("[row] 新类" + 标记));
            app.Screen.Tap(行("[image pencil.png]"));
            app.Screen.Tap(行("[image dele1]"));
            Assert.Equal("该分类下还有商品，不能删除", app.Screen.Messages.Last());
            Assert.Single(Biz_所有业务.doc_商品.Query_商品分类(标记).Result_Data);
        }
    }
}
