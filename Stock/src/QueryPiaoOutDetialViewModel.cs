/*
 * Shows the lines of one sales slip. InitializeAsync stores the slip id from the navigation data,
 * and 查询 returns the whole slip on page one and an empty list for every later page.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Business;

namespace Stock
{
    /// <summary>销售单详情: the lines of one sales slip (its 销售票ID), opened from 销售单查询.</summary>
    public class QueryPiaoOutDetialViewModel : QueryViewModelBase<ZhangOutQuery>
    {
        public static string SelectedColumnNames { get; set; } = "";
        protected override string 选中列 { set { SelectedColumnNames = value; } }
        protected override string 全部列 => "品牌,单位,数量,卖价,批号,条码,序列号,帐备注,销售额,仓库名称,商品备注";
        protected override string 默认列 => "单位,数量,卖价,销售额";
        protected override string 行名 => "zhangInQueryByPiaoIDs";
        public ObservableCollection<ZhangOutQuery> zhangInQueryByPiaoIDs => 行;

        int 销售票ID;

        protected override BizResult<IList<ZhangOutQuery>> 查询(int 页号, int 页长)
        {
            // One slip's lines come whole on the first page.
            if (页号 > 1)
                return new BizResult<IList<ZhangOutQuery>> { Result_Data = new List<ZhangOutQuery>() };
            var r = Biz_所有业务.libOut_查询.Query_一张销售单(销售票ID);
            // If Result_Data is null, null rows are passed on and the error message is still kept.
            return new BizResult<IList<ZhangOutQuery>> { ErrorMessage = r.ErrorMessage, Result_Data = r.Result_Data?.zhang };
        }

        public override void InitializeAsync(object navigationData)
        {
            // The cast throws unless the navigation data is a boxed int. The id is stored before
            // the base call.
            销售票ID = (int)navigationData;
            base.InitializeAsync(navigationData);
        }
    }
}
