/*
 * Does for sales slips what the order query does for orders. 查询 and 合计 filter by the same date
 * range, state, warehouse, customer name and sale mode. The totals add a profit line only for
 * operators who hold the profit-view right. The default state is 已收款, whereas the order query
 * starts at 全部.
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
    /// 销售单查询: the sales slips by date range, customer, warehouse, sale mode and state; a row
    /// opens its lines (QueryPiaoOutDetialViewModel).
    /// </summary>
    public class QueryPiaoOutViewModel : QueryViewModelBase<PiaoOutQuery>
    {
        /// <summary>
        /// Static and shared by every instance; 选中列 writes it, and it is separate from the order
        /// query's own list.
        /// </summary>
        public static string SelectedColumnNames { get; set; } = "";
        protected override string 选中列 { set { SelectedColumnNames = value; } }
        protected override string 全部列 => "票号,单据号,时间,仓库,销售方式,品种数,销售额,成本金额,利润,优惠后利润,收款额,优惠额,欠款额,付款方式,业务员,收款员,操作员,顾客电话,顾客地址,顾客分类,备注";
        protected override string 默认列 => "票号,品种数,销售额,利润,收款额,欠款额";
        /// <summary>
        /// 成本金额, 利润 and 优惠后利润 are the cost-related columns, a subset of 全部列.
        /// </summary>
        protected override string 成本列 => "成本金额,利润,优惠后利润";
        protected override string 行名 => "PiaoOutQueries";
        public ObservableCollection<PiaoOutQuery> PiaoOutQueries => 行;

        public ObservableCollection<PiaoOut_ZhuangTai> PiaoStates { get; } = new ObservableCollection<PiaoOut_ZhuangTai> { PiaoOut_ZhuangTai.全部, PiaoOut_ZhuangTai.草稿, PiaoOut_ZhuangTai.已收款 };
        public ObservableCollection<PiaoOut_XiaoShouFangShi> XiaoShouFangShis { get; } = new ObservableCollection<PiaoOut_XiaoShouFangShi> { PiaoOut_XiaoShouFangShi.全部, PiaoOut_XiaoShouFangShi.销售退货 };
        PiaoOut_ZhuangTai _Now_PiaoState = PiaoOut_ZhuangTai.已收款;
        public PiaoOut_ZhuangTai Now_PiaoState { get { return _Now_PiaoState; } set { _Now_PiaoState = value; OnPropertyChanged("Now_PiaoState"); } }
        PiaoOut_XiaoShouFangShi _Now_XiaoShouFangShi = PiaoOut_XiaoShouFangShi.全部;
        public PiaoOut_XiaoShouFangShi Now_XiaoShouFangShi { get { return _Now_XiaoShouFangShi; } set { _Now_XiaoShouFangShi = value; OnPropertyChanged("Now_XiaoShouFangShi"); } }
        string _CustOmerName = "";
        public string CustOmerName { get { return _CustOmerName; } set { _CustOmerName = value; OnPropertyChanged("CustOmerName"); } }
        public ObservableCollection<Lib> Libs { get; }
        Lib _Now_Lib;
        public Lib Now_Lib { get { return _Now_Lib; } set { _Now_Lib = value; OnPropertyChanged("Now_Lib"); } }

        public QueryPiaoOutViewModel()
        {
            Libs = 仓库列表();
        }

        /// <summary>
        /// The argument order differs from the order query: state comes before the warehouse, and
        /// page number and length go last. Now_Lib must be set first, or Now_Lib.仓库ID throws.
        /// </summary>
        protected override BizResult<IList<PiaoOutQuery>> 查询(int 页号, int 页长) =>
            Biz_所有业务.libOut_查询.Query_销售单(开始日期, 结束日期, Now_PiaoState, Now_Lib.仓库ID, CustOmerName, Now_XiaoShouFangShi, 页号, 页长);

        protected override Func<IEnumerable<string>> 合计 => () =>
        {
            var r = Biz_所有业务.libOut_查询.Query_销售单_合计(开始日期, 结束日期, Now_PiaoState, Now_Lib.仓库ID, CustOmerName, Now_XiaoShouFangShi);
            if (!string.IsNullOrEmpty(r.ErrorMessage)) { Toast(r.ErrorMessage); return null; }
            var lines = new List<string> { "记录数：" + r.Result_Data.记录数, "销售金额：" + r.Result_Data.销售金额.ToString("0.##") };
            // Profit is shown only with the right. For example, 8 slips with sales of 560.00 and
            // profit of 120.5 give 记录数：8 and 销售金额：560, plus 利润：120.5 for a permitted operator.
            if (Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权())
                lines.Add("利润：" + r.Result_Data.利润.ToString("0.##"));
            return lines;
        };

        /// <summary>
        /// The message name differs from the order query's OpenOrCloseLayoutPiaoOutOrder.
        /// </summary>
        protected override Action 开关查询面板 => () => MessagingCenter.Send(this, "OpenOrCloseLayoutPiaoOut");

        /// <summary>
        /// Opens the slip's detail view with its 销售票ID; as in the order query, a new Command is
        /// built on each read.
        /// </summary>
        public ICommand QueryDetial_Command => new Command<PiaoOutQuery>(async piao =>
        {
            await Service_界面跳转.ShowWindows(typeof(QueryPiaoOutDetialViewModel), piao.销售票ID, false, "销售单详情");
        });

        public override void InitializeAsync(object navigationData)
        {
            // Chooses the starting warehouse from Libs before the base initialization runs.
            Now_Lib = 起始仓库(Libs);
            base.InitializeAsync(navigationData);
        }
    }
}
