/*
 * Stock queries against the server. Choose_库存_有库存数量, Choose_库存_有库存记录 and Query_库存查询 all pass
 * through the private Query_库存, which calls nowLib_Query. The totals, warning and summary
 * endpoints are called directly. 数量关系 is an operator string that accompanies the 数量 value, and
 * results come back as BizResult lists or as single totals objects.
 */
using System.Collections.Generic;

namespace Business
{
    public class Biz_库存_查询
    {
        /// <summary>
        /// 无条件，按仓库查询，
        /// </summary>
        /// 这个用于所有业务的 选择 库存商品
        /// <returns></returns>
        public BizResult<IList<NowLib_Query>> Choose_库存_有库存数量(int 仓库ID, int 商品ID)
        {
            // Uses "<>" with 0 and passes 0 for both 页号 and 页长; for example, with 仓库ID 3 and 商品ID
            // 0, the request carries libID 3, shuLiangGuanXi "<>", kuCunShuLiang 0.
            return Query_库存(仓库ID, "", "<>", 0, 商品ID, 0, 0);
        }
        /// <summary>
        /// 无条件，按仓库查询，
        /// </summary>
        /// 这个用于登记期初库存账，无论有没有库存数量，查询符合条件的库存
        /// <returns></returns>
        public BizResult<IList<NowLib_Query>> Choose_库存_有库存记录(int 仓库ID, int 商品ID)
        {
            // Same as the call above, except 数量关系 is an empty string, so no operator accompanies
            // the quantity 0.
            return Query_库存(仓库ID, "", "", 0, 商品ID, 0, 0);
        }
        /// <summary>
        /// 查询库存，供查询界面查询库存商品
        /// </summary>
        /// <param name="仓库ID"></param>
        /// <param name="搜索关键字"></param>
        /// <param name="数量关系"></param>
        /// <param name="数量"></param>
        /// <param name="页号"></param>
        /// <param name="页长"></param>
        /// <returns></returns>
        public BizResult<IList<NowLib_Query>> Query_库存查询(int 仓库ID, string 搜索关键字, string 数量关系, decimal 数量
            , int 页号, int 页长)
        {
            // 商品ID is fixed at 0, which the parameter doc for Query_库存 describes as all products.
            return Query_库存(仓库ID, 搜索关键字, 数量关系, 数量, 0, 页号, 页长);
        }

        /// <summary>
        /// 查询库存的合计
        /// </summary>
        /// <returns></returns>
        public BizResult<NowLib_Query_HeJi> Query_库存查询_合计(int 仓库ID, string 搜索关键字, string 数量关系, decimal 数量) 
        {
            // The trailing 0 fills goodsID; there are no paging values, because this returns one
            // totals object for the same filters as Query_库存查询.
            return myNetwork.request_BizResult<NowLib_Query_HeJi>("nowLib_Query_HeJi"
                , "libID,searchKeywords,shuLiangGuanXi,kuCunShuLiang,goodsID"
                , new object[] { 仓库ID, 搜索关键字, 数量关系, 数量, 0 });       
        }

        /// <summary>
        /// 库存预警：查询库存不足数量的商品
        /// </summary>
        public BizResult<IList<NowLibYuJing>> 库存预警_查询(string 搜索关键字,int 页号,int 页长) 
        {
            // A keyword with paging only; no warehouse or quantity filter is sent.
            return myNetwork.request_BizResult<IList<NowLibYuJing>>("nowLib_Query_YuJing"
                ,"searchKeywords,pn,ps"
                ,new object[]{ 搜索关键字,页号,页长});         
        }
        
        /// <summary>
        /// 库存预警：查询库存不足数量的合计
        /// </summary>
        public BizResult<NowLibYuJing_HeJi> 库存预警_查询_合计(string 搜索关键字) 
        {
            // Totals counterpart of 库存预警_查询, using the same keyword and no paging.
            return myNetwork.request_BizResult<NowLibYuJing_HeJi>("nowLib_Query_YuJing_HeJi"
                , "searchKeywords"
                , new object[] { 搜索关键字 });             
        }

        /// <summary>
        /// 查询库存
        /// </summary>
        /// <param name="仓库ID"></param>
        /// <param name="搜索关键字"></param>
        /// <param name="数量关系"></param>
        /// <param name="数量"></param>
        /// <param name="商品ID">如果为0表示全部</param>
        /// <param name="页号"></param>
        /// <param name="页长"></param>
        /// <returns></returns>
        private BizResult<IList<NowLib_Query>> Query_库存(int 仓库ID, string 搜索关键字, string 数量关系, decimal 数量
            , int 商品ID, int 页号, int 页长)
        {
            // Value order must match the name list exactly, because each value pairs with the name
            // at the same position.
            return myNetwork.request_BizResult<IList<NowLib_Query>>("nowLib_Query"
                , "libID,searchKeywords,shuLiangGuanXi,kuCunShuLiang,goodsID,pn,ps"
                , new object[] { 仓库ID, 搜索关键字, 数量关系, 数量, 商品ID, 页号, 页长 });
        }


        /// <summary>
        /// 查询库存汇总
        /// </summary>
        /// <param name="仓库ID"></param>
        /// <param name="搜索关键字"></param>
        /// <param name="数量关系"></param>
        /// <param name="数量"></param>
        /// <param name="页号"></param>
        /// <param name="页长"></param>
        /// <param name="分类编号"></param>
        /// <returns></returns>
        public BizResult<IList<NowLib_Query_HuiZong>> Query_库存汇总(int 仓库ID, string 搜索关键字
            , string 数量关系, decimal 数量, int 页号, int 页长,string 分类编号) 
        {
            // 分类编号 is sent last as classNumber, after the paging values.
            return myNetwork.request_BizResult<IList<NowLib_Query_HuiZong>>("nowLib_Query_HuiZong"
                , "libID,searchKeywords,shuLiangGuanXi,kuCunShuLiang,pn,ps,classNumber"
                , new object[] { 仓库ID, 搜索关键字, 数量关系, 数量, 页号, 页长,分类编号});
        }

        /// <summary>
        /// 查询库存汇总的合计
        /// </summary>
        /// <returns></returns>
        public BizResult<NowLib_Query_HuiZong_HeJi> Query_库存汇总_合计(int 仓库ID, string 搜索关键字
            , string 数量关系, decimal 数量, string 分类编号) 
        {
            // Same filters as Query_库存汇总, without paging, so the result is a single totals object.
            return myNetwork.request_BizResult<NowLib_Query_HuiZong_HeJi>("nowLib_Query_HuiZong_HeJi"
                , "libID,searchKeywords,shuLiangGuanXi,kuCunShuLiang,classNumber"
                , new object[] { 仓库ID, 搜索关键字, 数量关系, 数量, 分类编号 });                
        }
    }
}
