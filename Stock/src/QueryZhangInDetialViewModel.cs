/*
 * Loads the purchase lines page by page, filtered by the values handed over at navigation.
 * InitializeAsync stores those filters in 参数, and 查询 passes them, with the page number and size,
 * to Query_采购商品. Chosen columns are written through 选中列 into a static, so every instance shares
 * them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Business;

namespace Stock
{
    /// <summary>One goods item's purchase lines, opened from a row of 采购商品汇总查询 with its filters.</summary>
    public class QueryZhangInDetialViewModel : QueryViewModelBase<Query_ZhangIn>
    {
        public class InitParameter
        {
            public DateTime 开始日期, 结束日期;
            public int 商品ID, 仓库ID;
            public string 票状态;
            public Enum_PiaoIn入库方式 入库方式;
        }

        public static string SelectedColumnNames { get; set; } = "";
        protected override string 选中列 { set { SelectedColumnNames = value; } }
        protected override string 全部列 => "日期,票号,单位,数量,进价,金额,备注,仓库名称";
        protected override string 默认列 => "日期,票号,数量,进价,金额";
        protected override string 成本列 => "进价,金额";
        protected override string 行名 => "zhangInQuery_PiaoIns";
        public ObservableCollection<Query_ZhangIn> zhangInQuery_PiaoIns => 行;

        InitParameter 参数;

        protected override BizResult<IList<Query_ZhangIn>> 查询(int 页号, int 页长) =>
            Biz_所有业务.libIn_查询.Query_采购商品(参数.开始日期, 参数.结束日期, 参数.商品ID, 参数.仓库ID, 页号, 页长, 参数.票状态, 参数.入库方式);

        public override void InitializeAsync(object navigationData)
        {
            // The cast throws if navigationData is some other type. It runs before the base call,
            // so 参数 is set if the base starts a query.
            参数 = (InitParameter)navigationData;
            base.InitializeAsync(navigationData);
        }
    }
}
