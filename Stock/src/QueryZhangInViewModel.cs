/*
 * Summarises purchased goods: 查询 fetches one page of per-goods totals and 合计 fetches the grand
 * totals, both with the same date range, keyword, warehouse, state and kind filters. Both read
 * Lib_Now.仓库ID, so InitializeAsync must choose the warehouse before either runs. Tapping a row
 * passes those same filters, plus the goods ID, to the detail page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 采购商品汇总查询: the goods of the purchase slips chosen (date range, keyword, warehouse,
    /// state, kind), each with its quantity and amount summed; a row opens that goods item's lines
    /// (QueryZhangInDetialViewModel).
    /// </summary>
    public class QueryZhangInViewModel : QueryViewModelBase<ZhangInQueryHuiZong>
    {
        /// <summary>
        /// Written through 选中列, so the column choice is kept on the type and shared by every
        /// instance of this view model.
        /// </summary>
        public static string SelectedColumnNames { get; set; } = "";
        protected override string 选中列 { set { SelectedColumnNames = value; } }
        protected override string 全部列 => "单位,品牌,条码,数量,金额,拼音码,商家编码,商品备注";
        protected override string 默认列 => "单位,数量,金额";
        protected override string 成本列 => "金额";
        protected override string 行名 => "zhangInQueries";
        public ObservableCollection<ZhangInQueryHuiZong> zhangInQueries => 行;

        /// <summary>
        /// 方式 parses each entry with Enum.Parse, so each one, 全部 included, must be a member name of
        /// Enum_PiaoIn入库方式 or the parse throws.
        /// </summary>
        public ObservableCollection<string> 入库方式s { get; } = new ObservableCollection<string> { "全部", "采购入库", "采购进货" };
        public ObservableCollection<string> 票状态s { get; } = new ObservableCollection<string> { "全部", "草稿", "已入库" };
        string _搜索关键字 = "", _入库方式_Now = "全部", _票状态_Now = "已入库";
        public string 搜索关键字 { get { return _搜索关键字; } set { _搜索关键字 = value; OnPropertyChanged("搜索关键字"); } }
        public string 入库方式_Now { get { return _入库方式_Now; } set { _入库方式_Now = value; OnPropertyChanged("入库方式_Now"); } }
        public string 票状态_Now { get { return _票状态_Now; } set { _票状态_Now = value; OnPropertyChanged("票状态_Now"); } }
        public ObservableCollection<Lib> Libs { get; }
        Lib _Lib_Now;
        public Lib Lib_Now { get { return _Lib_Now; } set { _Lib_Now = value; OnPropertyChanged("Lib_Now"); } }

        public QueryZhangInViewModel()
        {
            Libs = 仓库列表();
        }

        /// <summary>
        /// 全部 is sent as an empty string; 草稿 or 已入库 is sent as it reads.
        /// </summary>
        string 状态 => 票状态_Now == "全部" ? "" : 票状态_Now;
        Enum_PiaoIn入库方式 方式 => (Enum_PiaoIn入库方式)Enum.Parse(typeof(Enum_PiaoIn入库方式), 入库方式_Now);

        protected override BizResult<IList<ZhangInQueryHuiZong>> 查询(int 页号, int 页长) =>
            Biz_所有业务.libIn_查询.Query_采购商品汇总(开始日期, 结束日期, 搜索关键字, Lib_Now.仓库ID, 页号, 页长, 状态, 方式);

        protected override Func<IEnumerable<string>> 合计 => () =>
        {
            var r = Biz_所有业务.libIn_查询.Query_采购商品汇总_合计(开始日期, 结束日期, 搜索关键字, Lib_Now.仓库ID, 状态, 方式);
            // A failed total toasts its message and yields null instead of lines.
            if (!string.IsNullOrEmpty(r.ErrorMessage)) { Toast(r.ErrorMessage); return null; }
            // The 0.## format turns 12.50 into 12.5 and 3.00 into 3; 总金额 is added only for
            // operators with the 进价利润查看 right.
            var lines = new List<string> { "总数量：" + r.Result_Data.总数量.ToString("0.##") };
            if (Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权())
                lines.Add("总金额：" + r.Result_Data.总金额.ToString("0.##"));
            return lines;
        };

        protected override Action 开关查询面板 => () => MessagingCenter.Send(this, "OpenOrCloseLayoutZhangIn");

        public ICommand QueryDetial_Command => new Command<ZhangInQueryHuiZong>(async goods =>
        {
            await Service_界面跳转.ShowWindows(typeof(QueryZhangInDetialViewModel), new QueryZhangInDetialViewModel.InitParameter
            {
                开始日期 = 开始日期, 结束日期 = 结束日期, 商品ID = goods.商品ID, 仓库ID = Lib_Now.仓库ID, 票状态 = 状态, 入库方式 = 方式,
            }, false, goods.品名);
        });

        public override void InitializeAsync(object navigationData)
        {
            // Warehouse and start date are set before the base call so whatever it runs sees them;
            // on the 10th, for example, the range starts at 00:00 on the 9th.
            Lib_Now = 起始仓库(Libs);
            // This page sets no dates itself: yesterday to today, and its date and unit pickers
            // answer once InitEvent has come.
            开始日期 = DateTime.Now.Date.AddDays(-1);
            base.InitializeAsync(navigationData);
            MessagingCenter.Send(this, "InitEvent");
        }
    }
}
