/*
 * Shows the lines of one sales order. InitializeAsync stores the order id from the navigation
 * data, and 查询 fetches the order's lines once on page one and answers later pages with an empty
 * list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Business;

namespace Stock
{
    /// <summary>订单详情: the lines of one sales order (its 订单票ID), opened from 销售订单查询.</summary>
    public class QueryPiaoOutOrderDetailViewModel : QueryViewModelBase<QueryZhangOutOrder>
    {
        public static string SelectedColumnNames { get; set; } = "";
        protected override string 选中列 { set { SelectedColumnNames = value; } }
        protected override string 全部列 => "单位,数量,售价,品牌,状态,条码,帐备注,订单总额,商品备注";
        protected override string 默认列 => "单位,数量,售价,订单总额,状态";
        protected override string 行名 => "zhangInQueryByPiaoIDs";
        public ObservableCollection<QueryZhangOutOrder> zhangInQueryByPiaoIDs => 行;

        int 订单票ID;

        protected override BizResult<IList<QueryZhangOutOrder>> 查询(int 页号, int 页长)
        {
            // One order's lines come whole on the first page.
            if (页号 > 1)
                return new BizResult<IList<QueryZhangOutOrder>> { Result_Data = new List<QueryZhangOutOrder>() };
            var r = Biz_所有业务.libOut_订单.Query_一张销售订单(订单票ID);
            // The rows come from zhangOutOrder. A null Result_Data gives null rows, and the error
            // message is still kept.
            return new BizResult<IList<QueryZhangOutOrder>> { ErrorMessage = r.ErrorMessage, Result_Data = r.Result_Data?.zhangOutOrder };
        }

        public override void InitializeAsync(object navigationData)
        {
            // The cast throws unless the navigation data is a boxed int. The id is stored before
            // the base call.
            订单票ID = (int)navigationData;
            base.InitializeAsync(navigationData);
        }
    }
}
