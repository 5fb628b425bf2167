/*
 * Queries purchase detail lines by date range and three search texts. The texts bind two-way to
 * the page's search entries. 查询 passes them, with the inherited date range and the page number and
 * size, to get_采购明细查询. The chosen columns go into a static that the list's item template reads
 * when it builds each cell.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Business;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>采购明细查询: the lines of the approved purchase slips by date range, supplier, goods code and name.</summary>
    public class QueryZhangInMingXiViewModel : QueryViewModelBase<ZhangOut_Mingxi>
    {
        public static string SelectedColumnNames { get; set; } = "";
        protected override string 选中列 { set { SelectedColumnNames = value; } }
        protected override string 全部列 => "日期,票号,单据号,供应商名称,仓库名称,单位,数量,进价,成本金额,品牌,批号,有效期,序列号,条码,商家编码,帐备注,备注";
        protected override string 默认列 => "日期,票号,供应商名称,数量,进价,成本金额";
        protected override string 成本列 => "进价,成本金额";
        protected override string 行名 => "ZhangInQueries";
        public ObservableCollection<ZhangOut_Mingxi> ZhangInQueries => 行;

        string _供应商名称 = "", _拼音码 = "", _品名 = "";
        /// <summary>
        /// Each setter raises PropertyChanged even when the value is unchanged. The fields start as
        /// "" rather than null.
        /// </summary>
        public string 供应商名称 { get { return _供应商名称; } set { _供应商名称 = value; OnPropertyChanged("供应商名称"); } }
        public string 拼音码 { get { return _拼音码; } set { _拼音码 = value; OnPropertyChanged("拼音码"); } }
        public string 品名 { get { return _品名; } set { _品名 = value; OnPropertyChanged("品名"); } }

        protected override BizResult<IList<ZhangOut_Mingxi>> 查询(int 页号, int 页长) =>
            Biz_所有业务.libIn_查询.get_采购明细查询(页号, 页长, 开始日期, 结束日期, 供应商名称, 拼音码, 品名);

        /// <summary>
        /// MessagingCenter matches subscribers by sender type and message text. A listener must
        /// subscribe with QueryZhangInMingXiViewModel and this exact string.
        /// </summary>
        protected override Action 开关查询面板 => () => MessagingCenter.Send(this, "OpenOrCloseLayoutZhangIn");
    }
}
