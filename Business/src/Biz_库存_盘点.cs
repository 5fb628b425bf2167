/*
 * Stock-count operations: listing unfinished counts, creating, saving counted quantities, querying
 * details, approving and deleting, each through a myNetwork.request_BizResult call. Zero IDs, an
 * empty 操作员 and an empty detail list return error results before any request is sent. The second
 * Query_盘点明细 overload sends nothing to the server. It filters a detail list that has already been
 * fetched, by keyword.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Business
{
    public class Biz_库存_盘点
    {
        /// <summary>
        /// 查询 未完成的盘点单
        /// </summary>
        /// <returns></returns>
        public BizResult<IList<PanDian>> Query_未完成盘点单() 
        {
            // Takes no parameters, so both the name string and the value array are empty.
            return myNetwork.request_BizResult<IList<PanDian>>("query_PanDian",""
                , new object[] {});        
        }

        /// <summary>
        /// 删除一个盘点单
        /// </summary>
        /// <returns></returns>
        public BizResult<bool> Delete_盘点单(int 盘点单ID) 
        {
            // An ID of 0 is treated as missing and is not sent.
            if (盘点单ID == 0) 
            {
                return new BizResult<bool>("盘点单ID为空");
            }
            return myNetwork.request_BizResult<bool>("delete_PanDian"
                , "panDianID" , new object[] {盘点单ID});
        }

        /// <summary>
        /// 这个明细，数据库会删除 审核 或者 修正，如果是审核(把差异数量，差异金额的为零的删除)
        /// </summary>
        /// <param name="盘点单ID"></param>
        /// <returns></returns>
        public BizResult<IList<QueryPanDianDetail>> Query_盘点明细(int 盘点单ID, int 仓库ID,bool 是否差异数量=false)
        {
            // Both IDs are required. 是否差异数量 defaults to false and is sent as isChaYiShuLiang.
            if (盘点单ID == 0)
            {
                return new BizResult<IList<QueryPanDianDetail>>("盘点单ID为空");
            }
            if (仓库ID == 0)
            {
                return new BizResult<IList<QueryPanDianDetail>>("仓库ID为空");
            }

            return myNetwork.request_BizResult<IList<QueryPanDianDetail>>("query_PanDian_Detail"
                , "panDianID,libID,isChaYiShuLiang"
                , new object[] { 盘点单ID, 仓库ID, 是否差异数量 });
        }

        /// <summary>
        /// 审核盘点单
        /// </summary>
        public BizResult<bool> ShenHe_盘点单(int 盘点单ID, int 仓库ID) 
        {
            if (盘点单ID == 0)
            {
                return new BizResult<bool>("盘点单ID为空");
            }
            if (仓库ID == 0)
            {
                return new BizResult<bool>("仓库ID为空");
            }

            // The approval request sends the count ID and warehouse ID; the result is a bool
            // payload.
            return myNetwork.request_BizResult<bool>("revised_Inventory_PanDian"
                , "panDianID,libId"
                , new object[] { 盘点单ID, 仓库ID });        
        }

        /// <summary>
        /// 添加一个搜索关键字
        /// </summary>
        /// <param name="searchWords"></param>
        /// <returns></returns>
        public IList<QueryPanDianDetail> Query_盘点明细(IList<QueryPanDianDetail> list,string searchWords) 
        {
            // A null list gives null rather than an empty list.
            if (list == null)
            {
                return null;
            }
            // An item is kept if any of 品名, 拼音码 or 条码 contains searchWords as a substring,
            // compared case-sensitively. For example, "AB" keeps an item whose 拼音码 is "XABY". The
            // result is a new list.
            return list.Where(item => item.品名.Contains(searchWords) || item.拼音码.Contains(searchWords) ||item.条码.Contains(searchWords)).ToList();
        }

        /// <summary>
        /// 建立盘点单
        /// </summary>
        /// <param name="is区分供应商"></param>
        /// <param name="is区分批号"></param>
        /// <returns></returns>
        public BizResult<int> Create_盘点单(bool is区分供应商, bool is区分批号,int 仓库Id=0) 
        {
            // The flags are sent as the integers 1 and 0; 仓库Id defaults to 0 when omitted.
            return myNetwork.request_BizResult<int>("setUp_PanDian"
                , "quFenSupplier,quFenPiHao,libID"
                , new object[] { is区分供应商 ?1:0 , is区分批号 ? 1:0, 仓库Id});       
        }

        /// <summary>
        /// 保存盘点单（修改）
        /// </summary>
        /// <param name="盘点单ID"></param>
        /// <param name="仓库ID"></param>
        /// <param name="操作员"></param>
        /// <param name="panDianSaves"></param>
        /// <returns></returns>
        public BizResult<bool> Save_盘点单(int 盘点单ID, int 仓库ID, string 操作员,IList<PanDianSave> panDianSaves)
        {
            if (盘点单ID == 0)
            {
                return new BizResult<bool>("盘点单ID为空");
            }
            if (仓库ID == 0)
            {
                return new BizResult<bool>("仓库ID为空");
            }
            // A null or empty 操作员 is rejected.
            if (string.IsNullOrEmpty(操作员))
            {
                return new BizResult<bool>("操作员为空");
            }
            if (panDianSaves == null|| panDianSaves.Count==0)
            {
                return new BizResult<bool>("保存盘点明细为空");
            }

            // The detail rows are sent under the name panDianShuLiang.
            return myNetwork.request_BizResult<bool>("save_PanDian_Detail"
                , "panDianID,libId,caoZuoYuan,panDianShuLiang"
                , new object[] { 盘点单ID, 仓库ID, 操作员 , panDianSaves });        
        }
    }
}
