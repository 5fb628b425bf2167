// Stands in for the server's goods file: goods, goods classes, goods pictures, the goods chooser
// of the slips, and the small items (units, brands, areas).
using System;
using System.Linq;
using Business;

namespace Server
{
    static class Goods
    {
        static string 是否(bool b) => b ? "是" : "否";

        static bool 合状态(Save_Goods g, GoodsState 状态)
        {
            switch (状态)
            {
                case GoodsState.Disable: return g.已停用 == 1;
                case GoodsState.NoDisable: return g.已停用 != 1;
                case GoodsState.Promotion: return g.是否特价商品 == 1;
                case GoodsState.NoPromotion: return g.是否特价商品 != 1;
                default: return true;
            }
        }

        static bool 在分类(Save_Goods g, string 分类编号) => 分类编号 == "" || (g.分类编号 ?? "").StartsWith(分类编号, StringComparison.Ordinal);

        static bool 含关键字(Save_Goods g, string 关键字) => 查询.含(关键字, g.品名, g.拼音码, g.条码, g.商家编码, g.规格);

        static Save_Goods 找(Store s, int id) => s.商品.FirstOrDefault(g => g.商品ID == id) ?? throw new Refuse("商品不存在");

        static GoodsQuery ToQuery(Store s, Save_Goods g)
        {
            s.商品图片.TryGetValue(g.商品ID, out var 图);
            return new GoodsQuery
            {
                商品ID = g.商品ID, 品名 = g.品名, 规格 = g.规格, 单位 = g.单位, 品牌 = g.品牌, 条码 = g.条码, 拼音码 = g.拼音码,
                商家编码 = g.商家编码, 商品备注 = g.商品备注, 分类编号 = g.分类编号,
                分类 = s.商品分类.FirstOrDefault(t => t.分类编号 == g.分类编号)?.名称 ?? "",
                零售价 = g.零售价, 默认进价 = g.默认进价, 特价 = g.特价, 最低限价 = g.最低限价, 普通限价 = g.普通限价,
                商品折扣 = g.商品折扣, 积分金额 = g.积分金额, 预警下限 = g.预警下限, 数量 = s.库存数量(g.商品ID),
                是否已停用 = 是否(g.已停用 == 1), 是否特价商品 = 是否(g.是否特价商品 == 1), 是否计算库存 = 是否(g.不计算库存 != 1),
                是否启用序列号 = "否", 图片ID = 图.图片ID, 图片长度 = 图.图片?.Length ?? 0,
            };
        }

        /// <summary>query_Goods(searchKeywords,type,pn,ps,brand,classNumber): the goods list, filtered and paged.</summary>
        public static object QueryGoods(Store s, Req r)
        {
            string 关键字 = r.S("searchKeywords"), 品牌 = r.S("brand"), 分类 = r.S("classNumber");
            if (品牌 == "所有品牌") 品牌 = ""; // the goods list's first brand entry
            var 状态 = r.E<GoodsState>("type") ?? GoodsState.All;
            var rows = s.商品.Where(g => 含关键字(g, 关键字) && (品牌 == "" || g.品牌 == 品牌) && 在分类(g, 分类) && 合状态(g, 状态))
                .OrderBy(g => g.商品ID).Select(g => ToQuery(s, g));
            return 查询.分页(rows, r.I("pn"), r.I("ps"));
        }

        /// <summary>query_Goods_ByID(goodsID): the goods, its class and its picture.</summary>
        public static object QueryGoodsByID(Store s, Req r)
        {
            var g = 找(s, r.I("goodsID"));
            s.商品图片.TryGetValue(g.商品ID, out var 图);
            return new GoodsAndGoodsType { goods = g, goodsType = s.商品分类.FirstOrDefault(t => t.分类编号 == g.分类编号), picture = 图.图片 ?? "" };
        }

        /// <summary>query_GoodsType(pinYinMa): the goods classes whose name or number holds the text.</summary>
        public static object QueryGoodsType(Store s, Req r)
        {
            string 关键字 = r.S("pinYinMa");
            return s.商品分类.Where(t => 查询.含(关键字, t.名称, t.分类编号)).OrderBy(t => t.分类编号).ToList();
        }

        static GoodsTypeQuery 找分类(Store s, int id) => s.商品分类.FirstOrDefault(t => t.分类ID == id) ?? throw new Refuse("商品分类不存在");

        /// <summary>
        /// save_GoodsType(goodsType): 分类ID 0 adds the class under 上级ID (0 = top level), numbered
        /// with its parent's number and the next three digits among its siblings; otherwise renames it.
        /// </summary>
        public static object SaveGoodsType(Store s, Req r)
        {
            var t = r.O<GoodsType>("goodsType") ?? throw new Refuse("商品分类为空");
            if (string.IsNullOrEmpty(t.名称)) throw new Refuse("分类名称为空");
            var old = t.分类ID == 0 ? null : 找分类(s, t.分类ID);
            int 上级ID = old?.上级ID ?? t.上级ID;
            if (s.商品分类.Any(x => x.上级ID == 上级ID && x.名称 == t.名称 && x.分类ID != t.分类ID)) throw new Refuse("分类名称已存在");
            if (old != null)
            {
                old.名称 = t.名称;
                return true;
            }
            string 上级编号 = 上级ID == 0 ? "" : 找分类(s, 上级ID).分类编号;
            var 同级 = s.商品分类.Where(x => x.上级ID == 上级ID).ToList();
            int 号 = 同级.Select(x => int.Parse(x.分类编号.Substring(上级编号.Length))).DefaultIfEmpty(0).Max() + 1;
            if (号 > 999) throw new Refuse("这一级的分类编号已用完");
            s.商品分类.Add(new GoodsTypeQuery(t.名称, 上级编号 + 号.ToString("000")) { 分类ID = Store.新ID(s.商品分类, x => x.分类ID), 上级ID = 上级ID, 序号 = 同级.Count + 1 });
            return true;
        }

        /// <summary>delete_GoodsType(goodsTypeID): refused while the class holds classes or goods.</summary>
        public static object DeleteGoodsType(Store s, Req r)
        {
            var t = 找分类(s, r.I("goodsTypeID"));
            if (s.商品分类.Any(x => x.上级ID == t.分类ID)) throw new Refuse("该分类下还有下级分类，不能删除");
            if (s.商品.Any(g => g.分类编号 == t.分类编号)) throw new Refuse("该分类下还有商品，不能删除");
            s.商品分类.Remove(t);
            return true;
        }

        /// <summary>query_Goods_Picture(goodsID,isYuLan): the picture as Base64 ("" for none); the preview is the picture.</summary>
        public static object QueryGoodsPicture(Store s, Req r)
        {
            var g = 找(s, r.I("goodsID"));
            return s.商品图片.TryGetValue(g.商品ID, out var 图) ? 图.图片 : "";
        }

        /// <summary>
        /// query_Goods_Choose(pinYinMa,libID,type,customerID,classNumber,pn,ps): goods not stopped,
        /// with their stock in the warehouse (0 = all), for a slip line.
        /// </summary>
        public static object QueryGoodsChoose(Store s, Req r)
        {
            string 关键字 = r.S("pinYinMa"), 分类 = r.S("classNumber");
            int 仓库ID = r.I("libID");
            r.E<Choose_GoodsState>("type");
            var rows = s.商品.Where(g => g.已停用 != 1 && 含关键字(g, 关键字) && 在分类(g, 分类)).OrderBy(g => g.商品ID).Select(g =>
            {
                s.商品图片.TryGetValue(g.商品ID, out var 图);
                return new GoodsChoose
                {
                    商品ID = g.商品ID, 品名 = g.品名, 规格 = g.规格, 单位 = g.单位, 品牌 = g.品牌, 条码 = g.条码, 零售价 = g.零售价,
                    默认进价 = g.默认进价, 总数量 = s.库存数量(g.商品ID, 仓库ID), 不计算库存 = g.不计算库存,
                    图片ID = 图.图片ID, 图片长度 = 图.图片?.Length ?? 0,
                };
            });
            return 查询.分页(rows, r.I("pn"), r.I("ps"));
        }

        /// <summary>save_Goods(goods): 商品ID 0 adds (new id), otherwise updates; a picture sent replaces the old one.</summary>
        public static object SaveGoods(Store s, Req r)
        {
            var g = r.O<Save_Goods>("goods") ?? throw new Refuse("商品为空");
            if (string.IsNullOrEmpty(g.品名)) throw new Refuse("品名为空");
            if (g.商品ID == 0)
            {
                g.商品ID = Store.新ID(s.商品, x => x.商品ID);
                s.商品.Add(g);
            }
            else
            {
                s.商品[s.商品.IndexOf(找(s, g.商品ID))] = g;
            }
            if (!string.IsNullOrEmpty(g.图片)) s.商品图片[g.商品ID] = (++s.图片ID, g.图片);
            g.图片 = "";
            return true;
        }

        /// <summary>delete_Goods(goodsID): removes the goods, its picture and its stock.</summary>
        public static object DeleteGoods(Store s, Req r)
        {
            var g = 找(s, r.I("goodsID"));
            if (s.库存.Any(k => k.商品ID == g.商品ID && k.数量 != 0)) throw new Refuse("该商品还有库存，不能删除");
            s.商品.Remove(g);
            s.商品图片.Remove(g.商品ID);
            return true;
        }

        static int 小资料类型(string 类型) => Enum.TryParse(类型, out SmallItemsType t) ? (int)t : throw new Refuse("不认识的小资料类型：" + 类型);

        /// <summary>query_SmallItems(type,pinYinMa): the items of one kind (aliases compare by value).</summary>
        public static object QuerySmallItems(Store s, Req r)
        {
            int 类型 = (int)(r.E<SmallItemsType>("type") ?? throw new Refuse("小资料类型为空"));
            string 关键字 = r.S("pinYinMa");
            return s.小资料.Where(i => 小资料类型(i.类型) == 类型 && 查询.含(关键字, i.名称)).OrderBy(i => i.序号).ToList();
        }

        /// <summary>delete_SmallItems(guid)</summary>
        public static object DeleteSmallItems(Store s, Req r)
        {
            if (s.小资料.RemoveAll(i => i.Guid == r.S("guid")) == 0) throw new Refuse("小资料不存在");
            return true;
        }

        /// <summary>save_SmallItems(smallItems): an empty Guid adds (new Guid), otherwise updates.</summary>
        public static object SaveSmallItems(Store s, Req r)
        {
            var item = r.O<SmallItems>("smallItems") ?? throw new Refuse("保存的数据为空");
            if (string.IsNullOrEmpty(item.名称)) throw new Refuse("名称为空");
            int 类型 = 小资料类型(item.类型);
            if (string.IsNullOrEmpty(item.Guid))
            {
                if (s.小资料.Any(i => 小资料类型(i.类型) == 类型 && i.名称 == item.名称)) throw new Refuse("名称已存在");
                item.Guid = Guid.NewGuid().ToString();
                s.小资料.Add(item);
                return true;
            }
            int at = s.小资料.FindIndex(i => i.Guid == item.Guid);
            if (at < 0) throw new Refuse("小资料不存在");
            s.小资料[at] = item;
            return true;
        }
    }
}
