/*
 * Pages sales-slip goods totals for a date range, keyword, warehouse, sale mode and slip state,
 * with the shared query base handling paging and column choice. 查询 and 合计 send the same filters to
 * the business layer, so the totals line matches the listed rows. The base calls both of them, and
 * both read lib_Now.仓库ID, so InitializeAsync must set lib_Now first. Tapping a row opens that
 * goods item's detail with the current filters.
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
    /// 销售商品汇总查询: the goods of the sales slips chosen (date range, keyword, warehouse, sale
    /// mode, state), each with its quantity, sales, cost and profit summed; a row opens that goods
    /// item's lines (QueryPiao_ZhangOutDetialViewModel).
    /// </summary>
    public class QueryZhangOutViewModel : QueryViewModelBase<ZhangOutQueryHuiZong>
    {
        /// <summary>
        /// This is static, so the last column choice written through 选中列 is shared by every
        /// instance of this view model.
        /// </summary>
        public static string SelectedColumnNames { get; set; } = "";
        protected override string 选中列 { set { SelectedColumnNames = value; } }
        protected override string 全部列 => "日期,品牌,数量,单位,利润,条码,拼音码,销售额,成本金额,商家编码,商品备注";
        protected override string 默认列 => "单位,数量,销售额,利润";
        protected override string 成本列 => "利润,成本金额";
        protected override string 行名 => "zhangOutQueries";
        public ObservableCollection<ZhangOutQueryHuiZong> zhangOutQueries => 行;

        public ObservableCollection<PiaoOut_ZhuangTai> PiaoStates { get; } = new ObservableCollection<PiaoOut_ZhuangTai> { PiaoOut_ZhuangTai.全部, PiaoOut_ZhuangTai.草稿, PiaoOut_ZhuangTai.已收款 };
        public ObservableCollection<PiaoOut_XiaoShouFangShi> XiaoShouFangShis { get; } = new ObservableCollection<PiaoOut_XiaoShouFangShi> { PiaoOut_XiaoShouFangShi.全部, PiaoOut_XiaoShouFangShi.销售退货 };
        /// <summary>
        /// Defaults to 已收款 slips and every sale mode, so an untouched query counts only 已收款 slips.
        /// </summary>
        PiaoOut_ZhuangTai _Now_PiaoState = PiaoOut_ZhuangTai.已收款;
        public PiaoOut_ZhuangTai Now_PiaoState { get { return _Now_PiaoState; } set { _Now_PiaoState = value; OnPropertyChanged("Now_PiaoState"); } }
        PiaoOut_XiaoShouFangShi _Now_XiaoShouFangShi = PiaoOut_XiaoShouFangShi.全部;
        public PiaoOut_XiaoShouFangShi Now_XiaoShouFangShi { get { return _Now_XiaoShouFangShi; } set { _Now_XiaoShouFangShi = value; OnPropertyChanged("Now_XiaoShouFangShi"); } }
        string _关键字 = "";
        public string 关键字 { get { return _关键字; } set { _关键字 = value; OnPropertyChanged("关键字"); } }
        public ObservableCollection<Lib> libs { get; }
        Lib _lib_Now;
        public Lib lib_Now { get { return _lib_Now; } set { _lib_Now = value; OnPropertyChanged("lib_Now"); } }

        public QueryZhangOutViewModel()
        {
            libs = 仓库列表();
        }

        protected override BizResult<IList<ZhangOutQueryHuiZong>> 查询(int 页号, int 页长) =>
            Biz_所有业务.libOut_查询.Query_销售明汇总(开始日期, 结束日期, 关键字, lib_Now.仓库ID, 页号, 页长, Now_PiaoState, Now_XiaoShouFangShi);

        protected override Func<IEnumerable<string>> 合计 => () =>
        {
            var r = Biz_所有业务.libOut_查询.Query_销售明汇总_合计(开始日期, 结束日期, 关键字, lib_Now.仓库ID, Now_PiaoState, Now_XiaoShouFangShi);
            // A failed totals query shows the error and returns null instead of a list.
            if (!string.IsNullOrEmpty(r.ErrorMessage)) { Toast(r.ErrorMessage); return null; }
            // Amounts use the "0.##" format, which keeps at most two decimals and drops trailing
            // zeros: 12.50 shows as 12.5, 3.456 as 3.46 and 10 as 10.
            var lines = new List<string> { "总数量：" + r.Result_Data.总数量.ToString("0.##"), "销售总金额：" + r.Result_Data.销售总金额.ToString("0.##") };
            // Cost and profit totals are added only when the operator holds the
            // purchase-price-and-profit right; otherwise only the two quantity and sales lines are
            // returned.
            if (Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权())
                lines.AddRange(new[] { "成本总金额：" + r.Result_Data.成本总金额.ToString("0.##"), "总利润：" + r.Result_Data.总利润.ToString("0.##") });
            return lines;
        };

        protected override Action 开关查询面板 => () => MessagingCenter.Send(this, "OpenOrCloseLayoutZhangOut");

        public ICommand QueryDetial_Command => new Command<ZhangOutQueryHuiZong>(async goods =>
        {
            // The detail page gets the dates, warehouse, state and sale mode now in force, plus
            // the tapped row's 商品ID. Its title is the goods name.
            await Service_界面跳转.ShowWindows(typeof(QueryPiao_ZhangOutDetialViewModel), new QueryPiao_ZhangOutDetialViewModel.InitParameter
            {
                开始日期 = 开始日期, 结束日期 = 结束日期, 商品ID = goods.商品ID, 仓库ID = lib_Now.仓库ID, 票状态 = Now_PiaoState, 销售方式 = Now_XiaoShouFangShi,
            }, false, goods.品名);
        });

        public override void InitializeAsync(object navigationData)
        {
            // Picks the starting warehouse from libs before the base initialization runs, so
            // lib_Now is in place when the queries read it.
            lib_Now = 起始仓库(libs);
            base.InitializeAsync(navigationData);
        }
    }
}
