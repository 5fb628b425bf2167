/*
 * Shows the lines of one purchase slip in the shared query list. InitializeAsync takes the slip id
 * from the navigation data. 查询 then fetches the whole slip on page one and answers every later
 * page with an empty list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Business;

namespace Stock
{
    /// <summary>采购单详情: the lines of one purchase slip (its 入库票ID), opened from 采购单查询.</summary>
    public class QueryPiaoInDetialViewModel : QueryViewModelBase<Query_ZhangIn>
    {
        public static string SelectedColumnNames { get; set; } = "";
        protected override string 选中列 { set { SelectedColumnNames = value; } }
        protected override string 全部列 => "单位,数量,进价,金额,批号,条码,品牌,备注,序列号,商品备注";
        protected override string 默认列 => "单位,数量,进价,金额,批号";
        protected override string 成本列 => "进价,金额";
        protected override string 行名 => "Query_ZhangIns";
        public ObservableCollection<Query_ZhangIn> Query_ZhangIns => 行;

        int 入库票ID;

        protected override BizResult<IList<Query_ZhangIn>> 查询(int 页号, int 页长)
        {
            // One slip's lines come whole on the first page.
            if (页号 > 1)
                return new BizResult<IList<Query_ZhangIn>> { Result_Data = new List<Query_ZhangIn>() };
            var r = Biz_所有业务.libIn_查询.Query_一张采购票(入库票ID);
            // If Result_Data is null, null rows are passed on and the error message is still kept.
            return new BizResult<IList<Query_ZhangIn>> { ErrorMessage = r.ErrorMessage, Result_Data = r.Result_Data?.zhang };
        }

        public override void InitializeAsync(object navigationData)
        {
            // The cast throws unless the navigation data is a boxed int.
            入库票ID = (int)navigationData;
            base.InitializeAsync(navigationData);
        }
    }
}
