/*
 * Feeds the sales-line page: 查询 fetches one page by date range, the logged-in operator's 操作员ID,
 * and the customer, 拼音码 and 品名 texts that the search panel binds two-way.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Business;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>销售明细查询: the lines of the approved sales slips by date range, customer, goods code and name.</summary>
    public class QueryZhangOutMingXiViewModel : QueryViewModelBase<ZhangOut_Mingxi>
    {
        /// <summary>
        /// Set through 选中列 and shared by every instance.
        /// </summary>
        public static string SelectedColumnNames { get; set; } = "";
        protected override string 选中列 { set { SelectedColumnNames = value; } }
        protected override string 全部列 => "日期,票号,单据号,顾客名称,仓库名称,单位,数量,卖价,销售金额,进价,成本金额,利润,折扣,批号,序列号,条码,商家编码,业务员,收款员,付款方式,销售方式,帐备注";
        protected override string 默认列 => "日期,票号,顾客名称,数量,卖价,销售金额";
        protected override string 成本列 => "进价,成本金额,利润";
        protected override string 行名 => "zhangOutQueries";
        public ObservableCollection<ZhangOut_Mingxi> zhangOutQueries => 行;

        string _顾客名称 = "", _拼音码 = "", _品名 = "";
        public string 顾客名称 { get { return _顾客名称; } set { _顾客名称 = value; OnPropertyChanged("顾客名称"); } }
        public string 拼音码 { get { return _拼音码; } set { _拼音码 = value; OnPropertyChanged("拼音码"); } }
        public string 品名 { get { return _品名; } set { _品名 = value; OnPropertyChanged("品名"); } }

        protected override BizResult<IList<ZhangOut_Mingxi>> 查询(int 页号, int 页长) =>
            Biz_所有业务.libOut_查询.get_销售明细查询(页号, 开始日期, 结束日期, Biz_操作员和权限.Instance.nowOperator.操作员ID, 拼音码, 品名, 顾客名称);

        /// <summary>
        /// The page opens or closes its search panel on this message, so the name must match the
        /// one it subscribes to.
        /// </summary>
        protected override Action 开关查询面板 => () => MessagingCenter.Send(this, "OpenOrCloseLayoutZhangOut");
    }
}
