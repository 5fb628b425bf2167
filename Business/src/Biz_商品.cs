using System;
using System.Collections.Generic;

namespace Business
{
    /// <summary>
    /// Goods: the goods file, goods classes, pictures, the goods chooser of the slips, and the
    /// conversion of a chosen goods into a new slip line.
    /// </summary>
    public class Biz_商品
    {
        #region 查询
        /// <summary>
        /// 商品管理列表. 商品状态 All is sent as "" (no filter); "" 品牌 or 分类编号 leaves that filter out,
        /// and so does 品牌 "所有品牌" (the list's first brand entry).
        /// </summary>
        public BizResult<IList<GoodsQuery>> Query_商品资料(string 关键字, GoodsState 商品状态, int 页号, int 页长, string 品牌, string 分类编号)
        {
            return myNetwork.request_BizResult<IList<GoodsQuery>>("query_Goods",
                "searchKeywords,type,pn,ps,brand,classNumber",
                new object[] { 关键字, 商品状态 == GoodsState.All ? "" : 商品状态.ToString(), 页号, 页长, 品牌, 分类编号 });
        }
        public BizResult<GoodsAndGoodsType> Query_商品资料(int 商品ID)
        {
            if (商品ID == 0) { return new BizResult<GoodsAndGoodsType>("商品ID错误"); }
            return myNetwork.request_BizResult<GoodsAndGoodsType>("query_Goods_ByID", "goodsID", new object[] { 商品ID });
        }
        public BizResult<IList<GoodsTypeQuery>> Query_商品分类(string 拼音码)
        {
            return myNetwork.request_BizResult<IList<GoodsTypeQuery>>("query_GoodsType", "pinYinMa", new object[] { 拼音码 });
        }
        /// <summary>
        /// The goods picture as Base64: the preview when isYuLan, otherwise the full image.
        /// </summary>
        public BizResult<string> Query_商品图片(int 商品ID, bool isYuLan)
        {
            if (商品ID == 0) { return new BizResult<string>("商品ID错误"); }
            return myNetwork.request_BizResult<string>("query_Goods_Picture", "goodsID,isYuLan", new object[] { 商品ID, isYuLan });
        }
        /// <summary>
        /// 开单选择商品: goods for the slip kind 选择商品类型 in one warehouse; 顾客ID (0 for none)
        /// lets the server price for that customer.
        /// </summary>
        public BizResult<IList<GoodsChoose>> Query_开票选择商品(string 拼音码, int 仓库ID, Choose_GoodsState 选择商品类型, int 顾客ID, string 分类编号, int 页号, int 页长)
        {
            return myNetwork.request_BizResult<IList<GoodsChoose>>("query_Goods_Choose",
                "pinYinMa,libID,type,customerID,classNumber,pn,ps",
                new object[] { 拼音码, 仓库ID, 选择商品类型.ToString(), 顾客ID, 分类编号, 页号, 页长 });
        }
        #endregion
        #region 编辑
        public BizResult<bool> Save_商品(Save_Goods goods)
        {
            if (goods == null) { return new BizResult<bool>("商品为空"); }
            if (string.IsNullOrEmpty(goods.品名)) { return new BizResult<bool>("品名为空"); }
            return myNetwork.request_BizResult<bool>("save_Goods", "goods", new object[] { goods });
        }
        public BizResult<bool> Delete_商品资料(int 商品ID)
        {
            if (商品ID == 0) { return new BizResult<bool>("商品ID错误"); }
            return myNetwork.request_BizResult<bool>("delete_Goods", "goodsID", new object[] { 商品ID });
        }
        /// <summary>
        /// 分类ID 0 adds the class under 上级ID (0 = top level); the server numbers it after its parent.
        /// </summary>
        public BizResult<bool> Save_商品分类(GoodsType 分类)
        {
            if (分类 == null) { return new BizResult<bool>("商品分类为空"); }
            if (string.IsNullOrEmpty(分类.名称)) { return new BizResult<bool>("分类名称为空"); }
            return myNetwork.request_BizResult<bool>("save_GoodsType", "goodsType", new object[] { 分类 });
        }
        public BizResult<bool> Delete_商品分类(int 分类ID)
        {
            if (分类ID == 0) { return new BizResult<bool>("分类ID错误"); }
            return myNetwork.request_BizResult<bool>("delete_GoodsType", "goodsTypeID", new object[] { 分类ID });
        }
        #endregion
        #region 本地数据处理
        /// <summary>
        /// A new sales line (new Guid) for the chosen goods, priced at its retail price.
        /// </summary>
        public ZhangOutQuery convert(GoodsChoose goods)
        {
            if (goods == null) return null;
            return new ZhangOutQuery
            {
                商品ID = goods.商品ID, 品名 = goods.品名, 规格 = goods.规格, 单位 = goods.单位, 品牌 = goods.品牌, 条码 = goods.条码,
                零售价 = goods.零售价, 卖价 = goods.零售价, 进价 = goods.默认进价
            };
        }
        /// <summary>
        /// A new sales order line (new Guid) for the chosen goods, priced at its retail price.
        /// </summary>
        public QueryZhangOutOrder convertOrder(GoodsChoose goods)
        {
            if (goods == null) return null;
            return new QueryZhangOutOrder
            {
                商品ID = goods.商品ID, 品名 = goods.品名, 规格 = goods.规格, 单位 = goods.单位, 品牌 = goods.品牌, 条码 = goods.条码,
                售价 = goods.零售价
            };
        }
        /// <summary>
        /// A new stock-in line (new Guid) for the chosen goods at its default purchase price; the
        /// expiry date 9999-01-01 stands for none.
        /// </summary>
        public Query_ZhangIn convertZhangIn(GoodsChoose goods)
        {
            if (goods == null) return null;
            return new Query_ZhangIn
            {
                商品ID = goods.商品ID, 品名 = goods.品名, 规格 = goods.规格, 单位 = goods.单位, 品牌 = goods.品牌, 条码 = goods.条码,
                进价 = goods.默认进价, 有效期 = new DateTime(9999, 1, 1)
            };
        }
        #endregion
    }
}
